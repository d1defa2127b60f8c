// Stand-in for the product's resource strings (Module): each key returns its own name, a format string also carries its placeholders.

namespace Melrilix.Document.Ui.Resources
{
    public static class Module
    {
        public static string AddFiles_Msg_PermanentFileExpiryDesc { get { return "AddFiles_Msg_PermanentFileExpiryDesc"; } }
        public static string AddFiles_Title { get { return "AddFiles_Title"; } }
        public static string DeleteFile_Msg_Success { get { return "DeleteFile_Msg_Success"; } }
        public static string DeleteFiles_Msg_Success { get { return "DeleteFiles_Msg_Success"; } }
        public static string ExpireFile_Msg_Success { get { return "ExpireFile_Msg_Success"; } }
        public static string ExpireFiles_Msg_Success { get { return "ExpireFiles_Msg_Success"; } }
        public static string Grid_GroupByText_Item { get { return "Grid_GroupByText_Item"; } }
        public static string Grid_GroupByText_Items { get { return "Grid_GroupByText_Items"; } }
        public static string HyperlinkOptions_ActionTitle { get { return "HyperlinkOptions_ActionTitle"; } }
        public static string HyperlinkOptions_DirectEdit_Content { get { return "HyperlinkOptions_DirectEdit_Content"; } }
        public static string HyperlinkOptions_Download_Content { get { return "HyperlinkOptions_Download_Content"; } }
        // Used as a string.Format format with 1 argument.
        public static string HyperlinkOptions_Msg_AlreadyDirectEditing { get { return "HyperlinkOptions_Msg_AlreadyDirectEditing {0}"; } }
        public static string HyperlinkOptions_Msg_FileDeleteButtonTitle { get { return "HyperlinkOptions_Msg_FileDeleteButtonTitle"; } }
        public static string HyperlinkOptions_Msg_FileDeleteConfirmation { get { return "HyperlinkOptions_Msg_FileDeleteConfirmation"; } }
        // Used as a string.Format format with 1 argument.
        public static string HyperlinkOptions_Msg_FileNotFound_Hyperlink { get { return "HyperlinkOptions_Msg_FileNotFound_Hyperlink {0}"; } }
        // Used as a string.Format format with 1 argument.
        public static string HyperlinkOptions_Msg_FileNotFound_Shortcut { get { return "HyperlinkOptions_Msg_FileNotFound_Shortcut {0}"; } }
        public static string HyperlinkOptions_Msg_Title_Hyperlink { get { return "HyperlinkOptions_Msg_Title_Hyperlink"; } }
        public static string HyperlinkOptions_Msg_Title_Shortcut { get { return "HyperlinkOptions_Msg_Title_Shortcut"; } }
        public static string HyperlinkOptions_OpenFile_Content { get { return "HyperlinkOptions_OpenFile_Content"; } }
        public static string HyperlinkOptions_Window_Title { get { return "HyperlinkOptions_Window_Title"; } }
        public static string Msg_Title_Expire100Files { get { return "Msg_Title_Expire100Files"; } }
        public static string Msg_Title_ExpireFile { get { return "Msg_Title_ExpireFile"; } }
        public static string Msg_Title_ShareSafe { get { return "Msg_Title_ShareSafe"; } }
        public static string ShareSafeFirmURL_ActionTitle { get { return "ShareSafeFirmURL_ActionTitle"; } }
        public static string ShareSafeFirmURL_Window_Title { get { return "ShareSafeFirmURL_Window_Title"; } }
    }
}
