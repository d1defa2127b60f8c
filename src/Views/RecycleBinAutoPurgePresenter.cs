/*
 * Wraps remote admin, organizational-unit and document service calls so the recycle bin auto-purge
 * view gets plain read and update methods. Each method opens a new service client in a using
 * block, makes one call and disposes the client before returning. A failure is caught and passed
 * first to PfxExceptionService, then to DocumentExceptionHandler with a resource message and a
 * numeric code. The caller then gets a fallback: null from four reads, an empty DiskSpaceUsage
 * from the disk read, and nothing from the updates. The presenter keeps no state between calls, so
 * the methods can be called in any order.
 */
using MELRILIX.CommonUIFramework.Infrastructure.Interface;
using MELRILIX.Document.UI.Common;
using MELRILIX.Document.UI.Common.Main;
using System;
using System.Diagnostics.CodeAnalysis;
using ADM = MELRILIX.Pfx.Document.Services.AdminService;
using DFS = MELRILIX.Pfx.Document.Services.FileService;
using RES = Melrilix.Document.Ui.Resources;
using FOU = MELRILIX.Pfx.MDS.Service.FirmOrganizationalUnits;

namespace MELRILIX.Document.UI.DocumentCentral.Views
{
    /// <summary>
    /// This is the RecycleBinAutoPurgePresenter class which inherits the Presenter class.
    /// </summary>
    public class RecycleBinAutoPurgePresenter : Presenter<IRecycleBinAutoPurge>
    {
        /// <summary>
        /// To Get purge config by firm ID.
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ADM.PurgeConfigure GetPurgeConfig()
        {
            try
            {
                ADM.PurgeConfigure purgeConfigureInfo = null;
                // The using block disposes the client as soon as the call returns or throws, so no
                // connection outlives this method.
                using (var adminServiceClient = new ADM.AdminServiceClient())
                    purgeConfigureInfo = adminServiceClient.GetPurgeConfigureByFirmIntID();
                return purgeConfigureInfo;
            }
            catch (Exception ex)
            {
                // Both handlers run in this order on every failure; the second adds the
                // purge-config message and code 1060.
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_GetPurgeConfigFailed, 1060);
            }
            // Reached only after the catch has run, so callers must treat null as "load failed".
            return null;
        }

        /// <summary>
        /// To Get user by firm int ID
        /// </summary>
        /// <param name="firmIntID">int ID</param>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ADM.UserList GetPurgeUsers(long firmIntID)
        {
            try
            {
                ADM.UserList userList = null;
                // The firmIntID argument is not passed on; the service call itself takes no
                // parameters.
                using (var adminServiceClient = new ADM.AdminServiceClient())
                    userList = adminServiceClient.GetUserByFirmIntID();
                return userList;
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_GetPurgeUserFailed, 1061);
            }
            // A null list means the user lookup failed and has already been reported.
            return null;
        }

        /// <summary>
        /// To Get client responsible staff configure information
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public FOU.FirmClientStaffAssignmentList GetFirmClientStaffAssignment()
        {
            try
            {
                FOU.FirmClientStaffAssignmentList firmClientStaffAssignmentInfo = null;
                // Fetches all client staff assignments in one call, using the organizational-unit
                // service rather than the admin service.
                using (var firmOrganizationalUnitsServiceClient = new FOU.FirmOrganizationalUnitsServiceClient())
                    firmClientStaffAssignmentInfo = firmOrganizationalUnitsServiceClient.GetAllFirmClientStaffAssignments();
                return firmClientStaffAssignmentInfo;
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_GetClientResponsibleStaffFailed, 1054);
            }
            // Null here signals a failed lookup that has already been reported.
            return null;
        }

        /// <summary>
        ///To Update purge config by firm IntID
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdatePurgeConfig(ADM.PurgeConfigure purgeConfigure)
        {
            try
            {
                // The update returns nothing. A failure is only reported through the handlers, so
                // the caller cannot tell success from failure.
                using (var adminServiceClient = new ADM.AdminServiceClient())
                    adminServiceClient.UpdatePurgeConfigure(purgeConfigure);
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_UpdatePurgeConfigFailed, 1062);
            }
        }

        /// <summary>
        /// To Get recycle bin config by firmIntID
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public ADM.RecycleBinConfigure GetRecycleBinConfig()
        {
            try
            {
                ADM.RecycleBinConfigure recycleBinConfigInfo = null;
                // Opens its own client rather than sharing one with the purge-config calls, so
                // each read stands alone.
                using (var adminServiceClient = new ADM.AdminServiceClient())
                    recycleBinConfigInfo = adminServiceClient.GetRecycleBinConfigByFirmIntID();
                return recycleBinConfigInfo;
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_GetRecycleBinConfigFailed, 1054);
            }
            return null;
        }

        /// <summary>
        /// To update Recycle bin config by firmIntID
        /// </summary>
        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public void UpdateRecycleBinConfig(ADM.RecycleBinConfigure recycleBinConfigure)
        {
            try
            {
                // As with the purge update, an exception is swallowed after reporting, and the
                // caller sees a normal return.
                using (var adminServiceClient = new ADM.AdminServiceClient())
                    adminServiceClient.UpdateRecycleBinConfig(recycleBinConfigure);
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_UpdateRecycleBinConfigFailed, 1064);
            }
        }

        [SuppressMessage("Microsoft.Design", "CA1031:DoNotCatchGeneralExceptionTypes")]
        public DFS.DiskSpaceUsage GetDiskSpaceUsage()
        {
            try
            {
                // Unlike the other clients, this one is built from the named endpoint
                // configuration "DocumentServiceEndpoint".
                using (var documentServiceClient = new DFS.DocumentServiceClient("DocumentServiceEndpoint"))
                {
                    var diskSpaceUsage = documentServiceClient.GetDiskSpaceUsage();
                    // Returning inside the using block still disposes the client once the usage
                    // value has been read.
                    return diskSpaceUsage;
                }
            }
            catch (Exception ex)
            {
                PfxExceptionService.HandleUIException(ex);
                DocumentExceptionHandler.HandleUIException(ex, RES.Central.RecycleAutoPurge_Msg_GetStorageFailed, 4008);
            }
            // Returns a newly built object instead of null, so callers can read the result without
            // a null check even after a failure.
            return new DFS.DiskSpaceUsage();
        }
    }
}
