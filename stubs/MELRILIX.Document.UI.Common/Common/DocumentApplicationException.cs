// Stand-in for MELRILIX.Document.UI.Common.DocumentApplicationException: a rule of the application that the user's input breaks, with the message to show.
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
