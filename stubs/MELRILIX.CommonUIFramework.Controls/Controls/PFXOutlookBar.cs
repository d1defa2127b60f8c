// Stand-in for the CommonUIFramework PFXOutlookBar and PFXOutlookBarGroup: the Infragistics outlook bar and its group as the product ships them.
using Infragistics.Windows.OutlookBar;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>The navigation bar of groups.</summary>
    public class PFXOutlookBar : XamOutlookBar
    {
    }

    /// <summary>A group of a <see cref="PFXOutlookBar"/>.</summary>
    public class PFXOutlookBarGroup : OutlookBarGroup
    {
    }
}
