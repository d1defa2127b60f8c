// Stand-in for namespaces that callers import without using a type of them (FAM interface and constants, shared document UI namespaces).
namespace MELRILIX.CommonUI.FAM.Interface.Constants
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Melrilix.CommonUI.FAM.Interface
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace ProSystemfx.MELRILIX.Document.UI.Document.Common
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace ProSystemfx.MELRILIX.Document.UI.Document.Common.Ui
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace MELRILIX.Document.UI.Common.Properties
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace MELRILIX.Document.UI.Common.Enums
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace MELRILIX.Document.UI.Common.Models
{
    /// <summary>Not part of the stood-in API: it only makes the namespace exist for the callers' using directive.</summary>
    internal static class NamespaceMarker
    {
    }
}
