// Stand-in for the namespace MELRILIX.Document.UI.Common.UIClasses.Delegates, which a caller imports without using a type of it.
namespace MELRILIX.Document.UI.Common.UIClasses.Delegates
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}
