// Stand-in for the CommonUIFramework MonthCalendar control: a WPF Calendar shown inside the module's date-filter menus.
using System.Windows.Controls;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A month calendar to pick one date.</summary>
    public class MonthCalendar : Calendar
    {
    }
}
