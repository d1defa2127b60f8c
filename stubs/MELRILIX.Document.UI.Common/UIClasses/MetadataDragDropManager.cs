// Stand-in for MELRILIX.Document.UI.Common.UIClasses.MetadataDragDropManager: the files of a drag between document views.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System.Windows;
    using MELRILIX.Pfx.Document.Services.FileService;

    /// <summary>A drag from a document list carries its files as a MetadataList in the drag data.</summary>
    public static partial class MetadataDragDropManager
    {
        public static bool IsMetadataDropped(DragEventArgs e)
        {
            return e != null && e.Data != null && e.Data.GetDataPresent(typeof(MetadataList));
        }

        public static MetadataList GetDroppedMetadataList(DragEventArgs e)
        {
            return IsMetadataDropped(e) ? e.Data.GetData(typeof(MetadataList)) as MetadataList : new MetadataList();
        }
    }
}
