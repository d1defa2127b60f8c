// Stand-in for the product's resource strings (Branding): each key returns its own name, a letter group returns its letters, a feedback site an address.

namespace Melrilix.Document.Ui.Resources
{
    public static class Branding
    {
        // The top frame's feedback menu opens these as addresses.
        public static string Feedback_Site_ReportIssue { get { return "https://example.com/Feedback_Site_ReportIssue"; } }
        public static string Feedback_Site_RequestNewFeature { get { return "https://example.com/Feedback_Site_RequestNewFeature"; } }
        // Callers test whether a name's lower-case first character is in this group.
        public static string MenuItem_0123456789 { get { return "0123456789"; } }
        // Callers test whether a name's lower-case first character is in this group.
        public static string MenuItem_abcdefgh { get { return "abcdefgh"; } }
        // Callers test whether a name's lower-case first character is in this group.
        public static string MenuItem_ijklmnop { get { return "ijklmnop"; } }
        // Callers test whether a name's lower-case first character is in this group.
        public static string MenuItem_qrstuvwxyz { get { return "qrstuvwxyz"; } }
    }
}
