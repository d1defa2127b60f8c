// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentHelper: the signed-in user's GUID as text.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    public static partial class DocumentHelper
    {
        /// <summary>The signed-in user's GUID as text (what a record's CreatedBy/LastUpdatedBy holds).</summary>
        public static string GetUserGuidAsString()
        {
            return GetUser().UserGuid.ToString();
        }
    }
}
