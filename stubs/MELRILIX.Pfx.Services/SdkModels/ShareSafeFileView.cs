// Stand-in for the document SDK's choice of active ShareSafe files (ELDETEC.Axcess.Document.Common.Models.ShareSafeFileView).
namespace ELDETEC.Axcess.Document.Common.Models
{
    /// <summary>Which active ShareSafe files a list shows.</summary>
    public enum ShareSafeFileView
    {
        /// <summary>The files one user sent.</summary>
        Sender,

        /// <summary>The files the whole firm sent.</summary>
        All,
    }
}
