// Stand-in for MELRILIX.Document.UI.Common.DocumentApplicationException: an error whose message is shown to the user as it is.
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
