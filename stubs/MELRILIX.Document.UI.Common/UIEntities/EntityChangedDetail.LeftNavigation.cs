// Stand-in for MELRILIX.Document.UI.Common.UIEntities.EntityChangedDetail: the storage category of a removed folder.
namespace MELRILIX.Document.UI.Common.UIEntities
{
    public partial class EntityChangedDetail
    {
        public string StorageCategory { get; set; }
    }
}
