// Stand-in for MELRILIX.Document.UI.Common.DocumentUIException: the exception the document UI raises with a message meant for the user.
namespace MELRILIX.Document.UI.Common
{
    using System;

    /// <summary>
    /// An error whose message is shown to the user as it is (callers read Message and StackTrace).
    /// </summary>
    public class DocumentUIException : Exception
    {
        public DocumentUIException(string message)
            : base(message)
        {
        }
    }
}
