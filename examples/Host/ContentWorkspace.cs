namespace MELRILIX.Document.UI.DocumentCentral.Host
{
    using System.Collections.ObjectModel;
    using System.Windows.Controls;
    using Microsoft.Practices.CompositeUI.SmartParts;

    /// <summary>
    /// The shell's workspace for one view at a time (the top frame, the left navigation bar): showing a view puts it
    /// in place of the one shown before.
    /// </summary>
    public class ContentWorkspace : ContentControl, IWorkspace
    {
        public ReadOnlyCollection<object> SmartParts
        {
            get { return new ReadOnlyCollection<object>(Content == null ? new object[0] : new[] { Content }); }
        }

        public void Show(object smartPart)
        {
            Content = smartPart;
        }

        public void Show(object smartPart, ISmartPartInfo smartPartInfo)
        {
            Content = smartPart;
        }

        public void Activate(object smartPart)
        {
            Focus();
        }

        public void Close(object smartPart)
        {
            if (Content == smartPart)
                Content = null;
        }
    }
}
