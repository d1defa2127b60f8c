// Stand-in for CommonUIFramework namespaces that files of the module import (using directives) but take no type from.
// A namespace exists in an assembly only through a type in it, so each one holds an empty internal marker class.

namespace MELRILIX.CommonUIFramework.Controls.Mvvm
{
    /// <summary>Marks the namespace; nothing in it is used.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace MELRILIX.CommonUIFramework.Container.Window
{
    /// <summary>Marks the namespace (the target of a using alias); nothing in it is used.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Infrastructure.Interface
{
    /// <summary>Marks the namespace; nothing in it is used.</summary>
    internal static class NamespaceMarker
    {
    }
}

namespace Infrastructure.Library
{
    /// <summary>Marks the namespace; nothing in it is used.</summary>
    internal static class NamespaceMarker
    {
    }
}
