// Stand-in for MELRILIX.Document.UI.Common.DocumentApplicationException: an error of the document UI's own rules, with a message for the user.
namespace MELRILIX.Document.UI.Common
{
    using System;

    public class DocumentApplicationException : Exception
    {
        public DocumentApplicationException(string message)
            : base(message)
        {
        }
    }
}
