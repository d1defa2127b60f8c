/*
 * Kinds of link an item can open: a hyperlink or a file shortcut.
 */
namespace MELRILIX.Document.UI.DocumentCentral.UIClasses
{
    internal enum UrlAction
    {
        HyperLink = 0,
        FileShortcut = 1
    }
}
