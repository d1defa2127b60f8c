// Stand-in for the product's resource strings (Central): each key returns its own name, a format string also carries its placeholders.

namespace Melrilix.Document.Ui.Resources
{
    /// <summary>
    /// Every member is a static read-only property with no state: it returns a fixed literal, so no
    /// setup is needed, any thread may read it, and a key always yields the same text. Two keys do
    /// not echo their own names: SendEmail_Txt_Excel returns ".XLS" and SendEmail_Txt_PDF returns
    /// ".PDF". The format keys add their placeholders after the name, separated by spaces. For
    /// example, string.Format(FileListGrid_Footer_FilesCountFormat, 3, "KB") gives
    /// "FileListGrid_Footer_FilesCountFormat 3 KB". Passing fewer arguments than the highest
    /// placeholder index plus one throws FormatException, while extra arguments are ignored.
    /// SendtoSupport_Msg_MailFormat therefore needs at least six arguments.
    /// </summary>
    public static class Central
    {
        public static string AssignFileProperties_Title { get { return "AssignFileProperties_Title"; } }
        public static string Central_Title { get { return "Central_Title"; } }
        public static string CloudPurge_Msg_QueueRestoretoRecycleBin { get { return "CloudPurge_Msg_QueueRestoretoRecycleBin"; } }
        public static string CloudPurge_Msg_RestoretoRecycleBin { get { return "CloudPurge_Msg_RestoretoRecycleBin"; } }
        public static string CloudPurge_Title { get { return "CloudPurge_Title"; } }
        public static string Discussion_Msg_DiscussionFailed { get { return "Discussion_Msg_DiscussionFailed"; } }
        public static string DocSearch_Msg_SearchCancelled { get { return "DocSearch_Msg_SearchCancelled"; } }
        public static string DocSearch_Title { get { return "DocSearch_Title"; } }
        public static string EntFileLookup_Msg_GetDocSearchList { get { return "EntFileLookup_Msg_GetDocSearchList"; } }
        public static string EntFileLookup_Title { get { return "EntFileLookup_Title"; } }
        // Used as a string.Format format with 1 argument.
        public static string FileDeletionLog_Msg_ColumnDoesNotExist { get { return "FileDeletionLog_Msg_ColumnDoesNotExist {0}"; } }
        public static string FileDeletionLog_Msg_DeleteLayoutFailed { get { return "FileDeletionLog_Msg_DeleteLayoutFailed"; } }
        public static string FileDeletionLog_Msg_GetAllFailed { get { return "FileDeletionLog_Msg_GetAllFailed"; } }
        public static string FileDeletionLog_Msg_UpdateLayoutFailed { get { return "FileDeletionLog_Msg_UpdateLayoutFailed"; } }
        public static string FileDeletionLog_Title { get { return "FileDeletionLog_Title"; } }
        public static string FileGroup_Msg_AddFailed { get { return "FileGroup_Msg_AddFailed"; } }
        public static string FileGroup_Msg_AddedSuccess { get { return "FileGroup_Msg_AddedSuccess"; } }
        public static string FileGroup_Msg_DeleteConfirm { get { return "FileGroup_Msg_DeleteConfirm"; } }
        public static string FileGroup_Msg_DeleteFailed { get { return "FileGroup_Msg_DeleteFailed"; } }
        public static string FileGroup_Msg_FileGroupAlreasyExist { get { return "FileGroup_Msg_FileGroupAlreasyExist"; } }
        public static string FileGroup_Msg_FileGroupIsInUse { get { return "FileGroup_Msg_FileGroupIsInUse"; } }
        public static string FileGroup_Msg_GetFileGroupFailed { get { return "FileGroup_Msg_GetFileGroupFailed"; } }
        public static string FileGroup_Msg_InvalidCharsInFileGroupName { get { return "FileGroup_Msg_InvalidCharsInFileGroupName"; } }
        public static string FileGroup_Msg_Req_GroupName { get { return "FileGroup_Msg_Req_GroupName"; } }
        public static string FileGroup_Msg_UpdateFailed { get { return "FileGroup_Msg_UpdateFailed"; } }
        public static string FileGroup_Msg_UpdatedSuccess { get { return "FileGroup_Msg_UpdatedSuccess"; } }
        public static string FileGroup_Title { get { return "FileGroup_Title"; } }
        // Used as a string.Format format with 2 arguments.
        public static string FileListGrid_Footer_EntitiesCountFormat { get { return "FileListGrid_Footer_EntitiesCountFormat {0} {1}"; } }
        // Used as a string.Format format with 2 arguments.
        public static string FileListGrid_Footer_FilesCountFormat { get { return "FileListGrid_Footer_FilesCountFormat {0} {1}"; } }
        public static string FileProperty_Msg_ExitConfirm { get { return "FileProperty_Msg_ExitConfirm"; } }
        public static string FileProperty_Msg_InvalidCharsInFileName { get { return "FileProperty_Msg_InvalidCharsInFileName"; } }
        // Used as a string.Format format with 1 argument.
        public static string FileProperty_Msg_InvalidClass { get { return "FileProperty_Msg_InvalidClass {0}"; } }
        // Used as a string.Format format with 1 argument.
        public static string FileProperty_Msg_InvalidSubClass { get { return "FileProperty_Msg_InvalidSubClass {0}"; } }
        public static string Filegroup_Msg_GetDocumentFileGroupFailed { get { return "Filegroup_Msg_GetDocumentFileGroupFailed"; } }
        public static string IncomingFiles_Msg_Error { get { return "IncomingFiles_Msg_Error"; } }
        public static string LeftNavBar_Const_FilterResults { get { return "LeftNavBar_Const_FilterResults"; } }
        public static string LeftNavBar_Msg_AddFavoriteDenied { get { return "LeftNavBar_Msg_AddFavoriteDenied"; } }
        public static string LeftNavBar_Msg_CannotupoadedDisallowedFileType { get { return "LeftNavBar_Msg_CannotupoadedDisallowedFileType"; } }
        public static string LeftNavBar_Msg_DeleteSaveSearchFailed { get { return "LeftNavBar_Msg_DeleteSaveSearchFailed"; } }
        public static string LeftNavBar_Msg_Entity_AddFavorite { get { return "LeftNavBar_Msg_Entity_AddFavorite"; } }
        public static string LeftNavBar_Msg_File_AddFavorite { get { return "LeftNavBar_Msg_File_AddFavorite"; } }
        public static string LeftNavBar_Msg_FolderEmpty { get { return "LeftNavBar_Msg_FolderEmpty"; } }
        public static string LeftNavBar_Msg_Folder_AddFavorite { get { return "LeftNavBar_Msg_Folder_AddFavorite"; } }
        public static string LeftNavBar_Msg_GetEntityFolderFailed { get { return "LeftNavBar_Msg_GetEntityFolderFailed"; } }
        public static string LeftNavBar_Msg_GetFavoriteFailed { get { return "LeftNavBar_Msg_GetFavoriteFailed"; } }
        public static string LeftNavBar_Msg_GetFirmNameFailed { get { return "LeftNavBar_Msg_GetFirmNameFailed"; } }
        public static string LeftNavBar_Msg_GetRecentStffClientFailed { get { return "LeftNavBar_Msg_GetRecentStffClientFailed"; } }
        public static string LeftNavBar_Msg_Getofficefailed { get { return "LeftNavBar_Msg_Getofficefailed"; } }
        public static string LeftNavBar_Msg_InsertFailed { get { return "LeftNavBar_Msg_InsertFailed"; } }
        public static string LeftNavBar_Msg_SaverecententityFailed { get { return "LeftNavBar_Msg_SaverecententityFailed"; } }
        public static string LeftNavBar_Msg_SelectEntityOrStorageFolder { get { return "LeftNavBar_Msg_SelectEntityOrStorageFolder"; } }
        public static string LeftNavBar_Msg_SelectFileExtendStorageForCopyMove { get { return "LeftNavBar_Msg_SelectFileExtendStorageForCopyMove"; } }
        public static string LeftNavBar_Msg_SelectFileMangedStorageForCopyMove { get { return "LeftNavBar_Msg_SelectFileMangedStorageForCopyMove"; } }
        public static string LeftNavBar_Msg_SelectFileSameStorageForCopyMove { get { return "LeftNavBar_Msg_SelectFileSameStorageForCopyMove"; } }
        public static string LeftNavBar_Msg_UpdateListOptionState { get { return "LeftNavBar_Msg_UpdateListOptionState"; } }
        public static string LeftNavBar_Title_Fovorite { get { return "LeftNavBar_Title_Fovorite"; } }
        public static string LeftNavbar_Const_MulipleFolder { get { return "LeftNavbar_Const_MulipleFolder"; } }
        public static string ModuleController_Const_CheckOutFiles { get { return "ModuleController_Const_CheckOutFiles"; } }
        public static string ModuleController_Const_Discussions { get { return "ModuleController_Const_Discussions"; } }
        public static string ModuleController_Const_FileGroups { get { return "ModuleController_Const_FileGroups"; } }
        public static string ModuleController_Const_FileList { get { return "ModuleController_Const_FileList"; } }
        public static string ModuleController_Const_PendingApproval { get { return "ModuleController_Const_PendingApproval"; } }
        public static string ModuleController_Const_RecentEntities { get { return "ModuleController_Const_RecentEntities"; } }
        public static string ModuleController_Const_RecentFile { get { return "ModuleController_Const_RecentFile"; } }
        public static string ModuleController_Const_RecentaccessEntities { get { return "ModuleController_Const_RecentaccessEntities"; } }
        public static string ModuleController_Const_RecentaccessFile { get { return "ModuleController_Const_RecentaccessFile"; } }
        public static string ModuleController_Const_ShareSafe { get { return "ModuleController_Const_ShareSafe"; } }
        public static string ModuleController_Const_SynchronizeFiles { get { return "ModuleController_Const_SynchronizeFiles"; } }
        public static string ModuleController_Msg_GetOfflineSynFailed { get { return "ModuleController_Msg_GetOfflineSynFailed"; } }
        public static string ModuleController_Msg_PortalLicensingCheck { get { return "ModuleController_Msg_PortalLicensingCheck"; } }
        public static string ModuleController_Msg_SyncProcess { get { return "ModuleController_Msg_SyncProcess"; } }
        public static string PendingApproval_Msg_AddDocumentFalied { get { return "PendingApproval_Msg_AddDocumentFalied"; } }
        public static string PendingApproval_Msg_ApprovalFailed { get { return "PendingApproval_Msg_ApprovalFailed"; } }
        public static string PendingApproval_Msg_ApproveDeniedForClient { get { return "PendingApproval_Msg_ApproveDeniedForClient"; } }
        public static string PendingApproval_Msg_ApproveSuccess { get { return "PendingApproval_Msg_ApproveSuccess"; } }
        public static string PendingApproval_Msg_InReviewSuccess { get { return "PendingApproval_Msg_InReviewSuccess"; } }
        public static string PendingApproval_Msg_RejectDeniedForClient { get { return "PendingApproval_Msg_RejectDeniedForClient"; } }
        public static string PendingApproval_Msg_RejectFile { get { return "PendingApproval_Msg_RejectFile"; } }
        public static string PendingApproval_Msg_RequestForClarification { get { return "PendingApproval_Msg_RequestForClarification"; } }
        public static string PendingApproval_Msg_ShareSafeFailed { get { return "PendingApproval_Msg_ShareSafeFailed"; } }
        public static string PendingApproval_Title { get { return "PendingApproval_Title"; } }
        public static string PortalReport_Msg_FileCount { get { return "PortalReport_Msg_FileCount"; } }
        public static string PortalReport_Msg_FileList { get { return "PortalReport_Msg_FileList"; } }
        public static string PortalReport_Msg_FilesNotAccessed { get { return "PortalReport_Msg_FilesNotAccessed"; } }
        public static string PortalReport_Msg_FirmUserAccess { get { return "PortalReport_Msg_FirmUserAccess"; } }
        public static string PortalReport_Msg_GetFileListByPortalReportFailed { get { return "PortalReport_Msg_GetFileListByPortalReportFailed"; } }
        public static string PortalReport_Msg_GetFilesNotAccessedReportFailed { get { return "PortalReport_Msg_GetFilesNotAccessedReportFailed"; } }
        public static string PortalReport_Msg_GetFirmUserAccessPortalsReportFailed { get { return "PortalReport_Msg_GetFirmUserAccessPortalsReportFailed"; } }
        public static string PortalReport_Msg_GetPortalApproverListReportFailed { get { return "PortalReport_Msg_GetPortalApproverListReportFailed"; } }
        public static string PortalReport_Msg_GetPortalListReportFailed { get { return "PortalReport_Msg_GetPortalListReportFailed"; } }
        public static string PortalReport_Msg_GetPortalReportUsersFailed { get { return "PortalReport_Msg_GetPortalReportUsersFailed"; } }
        public static string PortalReport_Msg_GetPortalUploadedandCheckedInFilesReportsFailed { get { return "PortalReport_Msg_GetPortalUploadedandCheckedInFilesReportsFailed"; } }
        public static string PortalReport_Msg_PortalAdministrators { get { return "PortalReport_Msg_PortalAdministrators"; } }
        public static string PortalReport_Msg_PortalApprovers { get { return "PortalReport_Msg_PortalApprovers"; } }
        public static string PortalReport_Msg_PortalList { get { return "PortalReport_Msg_PortalList"; } }
        public static string PortalReport_Msg_PortalUsers { get { return "PortalReport_Msg_PortalUsers"; } }
        public static string PortalReport_Msg_PortalUsersNeverLoggedIn { get { return "PortalReport_Msg_PortalUsersNeverLoggedIn"; } }
        public static string PortalReport_Msg_SearchBackMessage { get { return "PortalReport_Msg_SearchBackMessage"; } }
        public static string PortalReport_Msg_UploadedandCheckedinFilesReport { get { return "PortalReport_Msg_UploadedandCheckedinFilesReport"; } }
        public static string PortalReport_Msg_ValidClient { get { return "PortalReport_Msg_ValidClient"; } }
        public static string PortalReport_Msg_ValidPortalReport { get { return "PortalReport_Msg_ValidPortalReport"; } }
        public static string PortalReport_Msg_searchBackMessageAll { get { return "PortalReport_Msg_searchBackMessageAll"; } }
        public static string PortalReport_Title_FileCountReport { get { return "PortalReport_Title_FileCountReport"; } }
        public static string PortalReport_Title_FileListReport { get { return "PortalReport_Title_FileListReport"; } }
        public static string PortalReport_Title_FileNotAccessedReport { get { return "PortalReport_Title_FileNotAccessedReport"; } }
        public static string PortalReport_Title_FirmUserAccessReport { get { return "PortalReport_Title_FirmUserAccessReport"; } }
        public static string PortalReport_Title_PortalAdministratorReport { get { return "PortalReport_Title_PortalAdministratorReport"; } }
        public static string PortalReport_Title_PortalApproversReport { get { return "PortalReport_Title_PortalApproversReport"; } }
        public static string PortalReport_Title_PortalListReport { get { return "PortalReport_Title_PortalListReport"; } }
        public static string PortalReport_Title_PortalReports { get { return "PortalReport_Title_PortalReports"; } }
        public static string PortalReport_Title_PortalStorage { get { return "PortalReport_Title_PortalStorage"; } }
        public static string PortalReport_Title_PortalUsage { get { return "PortalReport_Title_PortalUsage"; } }
        public static string PortalReport_Title_PortalUsers { get { return "PortalReport_Title_PortalUsers"; } }
        public static string PortalReport_Title_PortalUsersNeverLoggedIn { get { return "PortalReport_Title_PortalUsersNeverLoggedIn"; } }
        public static string PortalReport_Title_UploadedandCheckedinFilesReport { get { return "PortalReport_Title_UploadedandCheckedinFilesReport"; } }
        public static string PortalReport_Title_ValidStartDate { get { return "PortalReport_Title_ValidStartDate"; } }
        public static string ProcPendingApproval_Msg_ApproveSuccess { get { return "ProcPendingApproval_Msg_ApproveSuccess"; } }
        public static string ProcPendingApproval_Msg_ApproveSuccessFiles { get { return "ProcPendingApproval_Msg_ApproveSuccessFiles"; } }
        public static string ProcPendingApproval_Msg_Download { get { return "ProcPendingApproval_Msg_Download"; } }
        public static string ProcPendingApproval_Msg_DownloadAndReadonly { get { return "ProcPendingApproval_Msg_DownloadAndReadonly"; } }
        public static string ProcPendingApproval_Msg_DownloadSelectedFile { get { return "ProcPendingApproval_Msg_DownloadSelectedFile"; } }
        public static string ProcPendingApproval_Msg_DownloadSuccess { get { return "ProcPendingApproval_Msg_DownloadSuccess"; } }
        public static string ProcPendingApproval_Msg_FailedtoDownload { get { return "ProcPendingApproval_Msg_FailedtoDownload"; } }
        public static string ProcPendingApproval_Msg_FilesPendingApproval { get { return "ProcPendingApproval_Msg_FilesPendingApproval"; } }
        public static string ProcPendingApproval_Msg_InReviewSuccess { get { return "ProcPendingApproval_Msg_InReviewSuccess"; } }
        public static string ProcPendingApproval_Msg_InReviewSuccessFiles { get { return "ProcPendingApproval_Msg_InReviewSuccessFiles"; } }
        public static string ProcPendingApproval_Msg_RejectSuccess { get { return "ProcPendingApproval_Msg_RejectSuccess"; } }
        public static string ProcPendingApproval_Msg_Req_Class { get { return "ProcPendingApproval_Msg_Req_Class"; } }
        public static string ProcPendingApproval_Msg_Req_SubClass { get { return "ProcPendingApproval_Msg_Req_SubClass"; } }
        public static string ProcPendingApproval_Msg_Resolve { get { return "ProcPendingApproval_Msg_Resolve"; } }
        public static string ProcPendingApproval_Msg_ResolveToApproveSelectedFile { get { return "ProcPendingApproval_Msg_ResolveToApproveSelectedFile"; } }
        public static string ProcPendingApproval_Msg_ResolveToInReviewSelectedFile { get { return "ProcPendingApproval_Msg_ResolveToInReviewSelectedFile"; } }
        public static string ProcPendingApproval_Title { get { return "ProcPendingApproval_Title"; } }
        public static string ProcessPendingApproval_Msg_FilePunblishedThroughSDKInReview { get { return "ProcessPendingApproval_Msg_FilePunblishedThroughSDKInReview"; } }
        public static string ProcessPendingApproval_Msg_FilePunblishedThroughSDKclarification { get { return "ProcessPendingApproval_Msg_FilePunblishedThroughSDKclarification"; } }
        public static string ProcessPendingApproval_Msg_ProbleminOneMoreField { get { return "ProcessPendingApproval_Msg_ProbleminOneMoreField"; } }
        public static string ProcessPendingApproval_ResolveToRejectSelectedFiles { get { return "ProcessPendingApproval_ResolveToRejectSelectedFiles"; } }
        public static string ReasonForClarification_Msg_Title { get { return "ReasonForClarification_Msg_Title"; } }
        public static string ReasonForReject_Msg_Title { get { return "ReasonForReject_Msg_Title"; } }
        public static string RecentEntities_Msg_DeleteFailed { get { return "RecentEntities_Msg_DeleteFailed"; } }
        // Used as a string.Format format with 1 argument.
        public static string RecycleAutoPurge_Mag_InvalidMonthEvery { get { return "RecycleAutoPurge_Mag_InvalidMonthEvery {0}"; } }
        public static string RecycleAutoPurge_Msg_GetClientResponsibleStaffFailed { get { return "RecycleAutoPurge_Msg_GetClientResponsibleStaffFailed"; } }
        public static string RecycleAutoPurge_Msg_GetPurgeConfigFailed { get { return "RecycleAutoPurge_Msg_GetPurgeConfigFailed"; } }
        public static string RecycleAutoPurge_Msg_GetPurgeUserFailed { get { return "RecycleAutoPurge_Msg_GetPurgeUserFailed"; } }
        public static string RecycleAutoPurge_Msg_GetRecycleBinConfigFailed { get { return "RecycleAutoPurge_Msg_GetRecycleBinConfigFailed"; } }
        public static string RecycleAutoPurge_Msg_GetStorageFailed { get { return "RecycleAutoPurge_Msg_GetStorageFailed"; } }
        public static string RecycleAutoPurge_Msg_SavewithConfirm { get { return "RecycleAutoPurge_Msg_SavewithConfirm"; } }
        public static string RecycleAutoPurge_Msg_Title { get { return "RecycleAutoPurge_Msg_Title"; } }
        public static string RecycleAutoPurge_Msg_UpdatePurgeConfigFailed { get { return "RecycleAutoPurge_Msg_UpdatePurgeConfigFailed"; } }
        public static string RecycleAutoPurge_Msg_UpdateRecycleBinConfigFailed { get { return "RecycleAutoPurge_Msg_UpdateRecycleBinConfigFailed"; } }
        public static string RecycleBin_AutomaticPurge_Title { get { return "RecycleBin_AutomaticPurge_Title"; } }
        // Used as a string.Format format with 2 arguments.
        public static string RecycleBin_Const_SizeCountFormat { get { return "RecycleBin_Const_SizeCountFormat {0} {1}"; } }
        public static string RecycleBin_Msg_DeleteFileFailed { get { return "RecycleBin_Msg_DeleteFileFailed"; } }
        public static string RecycleBin_Msg_Deleteperemnantly { get { return "RecycleBin_Msg_Deleteperemnantly"; } }
        public static string RecycleBin_Msg_EmptyRecycleBinConfirmation { get { return "RecycleBin_Msg_EmptyRecycleBinConfirmation"; } }
        public static string RecycleBin_Msg_FileRestoredSuccess { get { return "RecycleBin_Msg_FileRestoredSuccess"; } }
        public static string RecycleBin_Msg_FilesRestoredSuccess { get { return "RecycleBin_Msg_FilesRestoredSuccess"; } }
        public static string RecycleBin_Msg_RestoreConfirmation { get { return "RecycleBin_Msg_RestoreConfirmation"; } }
        public static string RecycleBin_Msg_RestoreFileFailed { get { return "RecycleBin_Msg_RestoreFileFailed"; } }
        public static string RecycleBin_Msg_RestoretoOriginalLocation { get { return "RecycleBin_Msg_RestoretoOriginalLocation"; } }
        public static string Recyclebin_Download { get { return "Recyclebin_Download"; } }
        public static string Recyclebin_Title { get { return "Recyclebin_Title"; } }
        public static string Report_Msg_GetClassFailed { get { return "Report_Msg_GetClassFailed"; } }
        public static string Report_Msg_GetPortalClientListFailed { get { return "Report_Msg_GetPortalClientListFailed"; } }
        public static string Report_Msg_GetPortalMapReportFailed { get { return "Report_Msg_GetPortalMapReportFailed"; } }
        public static string Report_Msg_GetPortalStorageReportFailed { get { return "Report_Msg_GetPortalStorageReportFailed"; } }
        public static string Report_Msg_GetPortalUsagePortalUserFailed { get { return "Report_Msg_GetPortalUsagePortalUserFailed"; } }
        public static string Report_Msg_GetReportFailed { get { return "Report_Msg_GetReportFailed"; } }
        public static string Report_Msg_GetReportFileCountFailed { get { return "Report_Msg_GetReportFileCountFailed"; } }
        public static string Report_Msg_GetStandardReportFailed { get { return "Report_Msg_GetStandardReportFailed"; } }
        public static string Report_Msg_GetUserNotLoggedInFailed { get { return "Report_Msg_GetUserNotLoggedInFailed"; } }
        public static string Report_Msg_InvalidClient { get { return "Report_Msg_InvalidClient"; } }
        public static string Report_Msg_LocationNotExist { get { return "Report_Msg_LocationNotExist"; } }
        public static string Report_Msg_OfficeRequired { get { return "Report_Msg_OfficeRequired"; } }
        public static string Report_Msg_ReportExportInvalid { get { return "Report_Msg_ReportExportInvalid"; } }
        public static string Report_Msg_ReportExportRequired { get { return "Report_Msg_ReportExportRequired"; } }
        public static string Report_Msg_Req_OneField { get { return "Report_Msg_Req_OneField"; } }
        public static string Report_Title { get { return "Report_Title"; } }
        public static string ReqClarification_Msg_Success { get { return "ReqClarification_Msg_Success"; } }
        public static string SaveSearch_Msg_SearchDeletedSucessfully { get { return "SaveSearch_Msg_SearchDeletedSucessfully"; } }
        public static string SendEmail_Msg_InvalidReportName { get { return "SendEmail_Msg_InvalidReportName"; } }
        public static string SendEmail_Msg_Req_Address { get { return "SendEmail_Msg_Req_Address"; } }
        public static string SendEmail_Msg_Req_ReportnameField { get { return "SendEmail_Msg_Req_ReportnameField"; } }
        public static string SendEmail_Msg_SendMailFailed { get { return "SendEmail_Msg_SendMailFailed"; } }
        public static string SendEmail_Txt_AttachmentFileName { get { return "SendEmail_Txt_AttachmentFileName"; } }
        public static string SendEmail_Txt_EmailBody { get { return "SendEmail_Txt_EmailBody"; } }
        public static string SendEmail_Txt_EmailCc { get { return "SendEmail_Txt_EmailCc"; } }
        public static string SendEmail_Txt_EmailSubject { get { return "SendEmail_Txt_EmailSubject"; } }
        public static string SendEmail_Txt_EmailTo { get { return "SendEmail_Txt_EmailTo"; } }
        public static string SendEmail_Txt_Excel { get { return ".XLS"; } }
        public static string SendEmail_Txt_FileType { get { return "SendEmail_Txt_FileType"; } }
        public static string SendEmail_Txt_PDF { get { return ".PDF"; } }
        public static string SendtoSupport_Msg_EmailAddressesInvalid { get { return "SendtoSupport_Msg_EmailAddressesInvalid"; } }
        // Used as a string.Format format with 6 arguments.
        public static string SendtoSupport_Msg_MailFormat { get { return "SendtoSupport_Msg_MailFormat {0} {1} {2} {3} {4} {5}"; } }
        public static string SendtoSupport_Msg_ReportNotAvailable { get { return "SendtoSupport_Msg_ReportNotAvailable"; } }
        public static string SendtoSupport_Msg_ReportSent { get { return "SendtoSupport_Msg_ReportSent"; } }
        public static string SendtoSupport_Msg_Req_EmailAddress { get { return "SendtoSupport_Msg_Req_EmailAddress"; } }
        public static string SendtoSupport_Title { get { return "SendtoSupport_Title"; } }
        public static string ShareSafeActiveFiles_msg_ExpireFile { get { return "ShareSafeActiveFiles_msg_ExpireFile"; } }
        public static string ShareSafeActiveFiles_msg_Loaded { get { return "ShareSafeActiveFiles_msg_Loaded"; } }
        public static string TopFrame_Msg_AddFavoriteEntityFailed { get { return "TopFrame_Msg_AddFavoriteEntityFailed"; } }
        public static string TopFrame_Msg_DeleteEntityFromFavorites { get { return "TopFrame_Msg_DeleteEntityFromFavorites"; } }
        public static string TopFrame_Msg_DeleteFavoriteEntityFailed { get { return "TopFrame_Msg_DeleteFavoriteEntityFailed"; } }
        public static string TopFrame_Msg_DeleteFileFromFavorites { get { return "TopFrame_Msg_DeleteFileFromFavorites"; } }
        public static string TopFrame_Msg_DeleteFolderFromFavorites { get { return "TopFrame_Msg_DeleteFolderFromFavorites"; } }
        public static string TopFrame_Msg_NoEntitySelected { get { return "TopFrame_Msg_NoEntitySelected"; } }
    }
}
