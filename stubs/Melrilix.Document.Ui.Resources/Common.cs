// Stand-in for the product's resource strings (Common): each key returns its own name, a format string also carries its placeholders.

namespace Melrilix.Document.Ui.Resources
{
    /// <summary>
    /// Every member is a static read-only property returning a fixed literal, so reads need no
    /// setup and the same key always yields the same text. Each key here returns its own name, and
    /// only Format_Msg_FileNameWithMessage and Msg_FileTypeDisallowed add placeholders, " {0} {1}".
    /// For example, string.Format(Msg_FileTypeDisallowed, "a.exe", ".exe") gives
    /// "Msg_FileTypeDisallowed a.exe .exe", and passing fewer than two arguments throws
    /// FormatException.
    /// </summary>
    public static class Common
    {
        public static string Button_Cancel { get { return "Button_Cancel"; } }
        public static string Button_Close { get { return "Button_Close"; } }
        public static string Button_Copy { get { return "Button_Copy"; } }
        public static string Button_No { get { return "Button_No"; } }
        public static string Button_OK { get { return "Button_OK"; } }
        public static string Button_Yes { get { return "Button_Yes"; } }
        public static string Const_ClientOtherEntity { get { return "Const_ClientOtherEntity"; } }
        public static string Const_Entity_BU { get { return "Const_Entity_BU"; } }
        public static string Const_Entity_Client { get { return "Const_Entity_Client"; } }
        public static string Const_Entity_Firm { get { return "Const_Entity_Firm"; } }
        public static string Const_Entity_Nonclient { get { return "Const_Entity_Nonclient"; } }
        public static string Const_Entity_Office { get { return "Const_Entity_Office"; } }
        public static string Const_Entity_Staff { get { return "Const_Entity_Staff"; } }
        public static string Const_ExtStorage { get { return "Const_ExtStorage"; } }
        public static string Const_MangedStorage { get { return "Const_MangedStorage"; } }
        public static string Const_NonClients { get { return "Const_NonClients"; } }
        public static string Const_Portal { get { return "Const_Portal"; } }
        public static string Const_RootFolder { get { return "Const_RootFolder"; } }
        public static string EX_FileDownloadFailed { get { return "EX_FileDownloadFailed"; } }
        public static string EX_GetFirmConfigFailed { get { return "EX_GetFirmConfigFailed"; } }
        public static string EmailEncKey_EmailBodyRequired { get { return "EmailEncKey_EmailBodyRequired"; } }
        public static string EmailEncKey_EmailSubjectRequired { get { return "EmailEncKey_EmailSubjectRequired"; } }
        public static string EmailEncKey_InvalidEmailAddress { get { return "EmailEncKey_InvalidEmailAddress"; } }
        public static string EmailEncKey_ToAddressRequired { get { return "EmailEncKey_ToAddressRequired"; } }
        public static string FileServiceManager_Msg_Filesdownloadedsuccessfully { get { return "FileServiceManager_Msg_Filesdownloadedsuccessfully"; } }
        public static string FolderPicker_SelectValidFolder { get { return "FolderPicker_SelectValidFolder"; } }
        // Used as a string.Format format with 2 arguments.
        public static string Format_Msg_FileNameWithMessage { get { return "Format_Msg_FileNameWithMessage {0} {1}"; } }
        public static string GridHeader_CheckInBy { get { return "GridHeader_CheckInBy"; } }
        public static string GridHeader_CheckInDate { get { return "GridHeader_CheckInDate"; } }
        public static string GridHeader_CheckOutBy { get { return "GridHeader_CheckOutBy"; } }
        public static string GridHeader_CheckOutDate { get { return "GridHeader_CheckOutDate"; } }
        public static string GridHeader_Class { get { return "GridHeader_Class"; } }
        public static string GridHeader_CreatedBy { get { return "GridHeader_CreatedBy"; } }
        public static string GridHeader_DaysOverDue { get { return "GridHeader_DaysOverDue"; } }
        public static string GridHeader_DocTitle { get { return "GridHeader_DocTitle"; } }
        public static string GridHeader_EntityName { get { return "GridHeader_EntityName"; } }
        public static string GridHeader_EntityType { get { return "GridHeader_EntityType"; } }
        public static string GridHeader_ExpDate { get { return "GridHeader_ExpDate"; } }
        public static string GridHeader_FileSize { get { return "GridHeader_FileSize"; } }
        public static string GridHeader_Permanent { get { return "GridHeader_Permanent"; } }
        public static string GridHeader_Published { get { return "GridHeader_Published"; } }
        public static string GridHeader_RoutingSlipId { get { return "GridHeader_RoutingSlipId"; } }
        public static string GridHeader_SubClass { get { return "GridHeader_SubClass"; } }
        public static string GridHeader_Year { get { return "GridHeader_Year"; } }
        public static string Gridheader_ExpectedRtnDate { get { return "Gridheader_ExpectedRtnDate"; } }
        public static string MenuItem_0to10KB { get { return "MenuItem_0to10KB"; } }
        public static string MenuItem_0to9 { get { return "MenuItem_0to9"; } }
        public static string MenuItem_100KBto1MB { get { return "MenuItem_100KBto1MB"; } }
        public static string MenuItem_10KBto100KB { get { return "MenuItem_10KBto100KB"; } }
        public static string MenuItem_128MBto1GB { get { return "MenuItem_128MBto1GB"; } }
        public static string MenuItem_16MBto128MB { get { return "MenuItem_16MBto128MB"; } }
        public static string MenuItem_1MBto16MB { get { return "MenuItem_1MBto16MB"; } }
        public static string MenuItem_AddtoFavorite { get { return "MenuItem_AddtoFavorite"; } }
        public static string MenuItem_AtoH { get { return "MenuItem_AtoH"; } }
        public static string MenuItem_EarlierThisWeek { get { return "MenuItem_EarlierThisWeek"; } }
        public static string MenuItem_Earlierthisyear { get { return "MenuItem_Earlierthisyear"; } }
        public static string MenuItem_Greaterthan1GB { get { return "MenuItem_Greaterthan1GB"; } }
        public static string MenuItem_ItoP { get { return "MenuItem_ItoP"; } }
        public static string MenuItem_Lastweek { get { return "MenuItem_Lastweek"; } }
        public static string MenuItem_MangePortal { get { return "MenuItem_MangePortal"; } }
        public static string MenuItem_QtoZ { get { return "MenuItem_QtoZ"; } }
        public static string MenuItem_RemoveFavorites { get { return "MenuItem_RemoveFavorites"; } }
        public static string MenuItem_Today { get { return "MenuItem_Today"; } }
        public static string MenuItem_ViewAllFiles { get { return "MenuItem_ViewAllFiles"; } }
        public static string MenuItem_YesterDay { get { return "MenuItem_YesterDay"; } }
        public static string MenuItem_greater1GB { get { return "MenuItem_greater1GB"; } }
        public static string Msg_ExpiryDateLessThanCurrentDate { get { return "Msg_ExpiryDateLessThanCurrentDate"; } }
        // Used as a string.Format format with 2 arguments.
        public static string Msg_FileTypeDisallowed { get { return "Msg_FileTypeDisallowed {0} {1}"; } }
        public static string Msg_InvalidExpriyDate { get { return "Msg_InvalidExpriyDate"; } }
        public static string Msg_Req_FileName { get { return "Msg_Req_FileName"; } }
        public static string Msg_Title_Delete { get { return "Msg_Title_Delete"; } }
        public static string Msg_Title_Download { get { return "Msg_Title_Download"; } }
        public static string Msg_Title_EditShareSafeUrl_Blank { get { return "Msg_Title_EditShareSafeUrl_Blank"; } }
        public static string Msg_Title_EditShareSafeUrl_Invalid { get { return "Msg_Title_EditShareSafeUrl_Invalid"; } }
        public static string Msg_Title_EditShareSafeUrl_TooLong { get { return "Msg_Title_EditShareSafeUrl_TooLong"; } }
        public static string ValueConv_Msg_BusinessUnits { get { return "ValueConv_Msg_BusinessUnits"; } }
        public static string ValueConv_Msg_ClientList { get { return "ValueConv_Msg_ClientList"; } }
        public static string ValueConv_Msg_Clients { get { return "ValueConv_Msg_Clients"; } }
        public static string ValueConv_Msg_NonclientList { get { return "ValueConv_Msg_NonclientList"; } }
        public static string ValueConv_Msg_Offices { get { return "ValueConv_Msg_Offices"; } }
        public static string ValueConv_Msg_StaffList { get { return "ValueConv_Msg_StaffList"; } }
        public static string leftNav_Const_BU_List { get { return "leftNav_Const_BU_List"; } }
        public static string menuItem_ALongTimeAgo { get { return "menuItem_ALongTimeAgo"; } }
    }
}
