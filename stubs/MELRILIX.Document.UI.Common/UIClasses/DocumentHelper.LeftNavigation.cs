// Stand-in for MELRILIX.Document.UI.Common.UIClasses.DocumentHelper: the signed-in firm's GUID.
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using MELRILIX.Pfx.Services.InMemory;

    public static partial class DocumentHelper
    {
        /// <summary>The GUID of the signed-in firm (<see cref="ServiceStore.Firm"/>); Guid.Empty when none is stored.</summary>
        public static Guid GetFirmGuid()
        {
            return ServiceStore.Read(() => ServiceStore.Firm == null ? Guid.Empty : ServiceStore.Firm.FirmGuid);
        }
    }
}
