// Stand-in for the exception extension of MELRILIX.Document.UI.Common.UIClasses (Exception.Handle()).
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;

    public static class ExceptionExtensions
    {
        /// <summary>Reports an exception caught by a view, as <see cref="ExceptionHelper.Handle(Exception)"/> does.</summary>
        public static void Handle(this Exception exception)
        {
            ExceptionHelper.Handle(exception);
        }
    }
}
