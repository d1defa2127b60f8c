/*
 * Bindable list of ShareSafeMetadata that notifies bound controls of changes; adds no behavior.
 */
using System.ComponentModel;
using MELRILIX.Pfx.Document.Services.FileService;

namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    public class ShareSafeMetadataInfoList : BindingList<ShareSafeMetadata>
    {
		#region Constructor
        public ShareSafeMetadataInfoList()
		{

		}
		#endregion

    }
}
