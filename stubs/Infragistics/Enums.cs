// Stand-in for Infragistics' WPF DataPresenter enumerations and commands (RecordType, CellClickAction, expansion modes, RecordUpdatingAction, DataPresenterCommands, SortStatus).
using System.Windows.Input;

namespace Infragistics.Windows.DataPresenter
{
    /// <summary>
    /// Only the members the module names are declared here; the Infragistics enumerations in this
    /// file have more.
    /// </summary>
    public enum RecordType
    {
        DataRecord,
        GroupByField
    }

    public enum CellClickAction
    {
        SelectCell
    }

    public enum ExpandableFieldRecordExpansionMode
    {
        Default,
        None,
        SelectedRecord,
        ShowExpansionIndicator
    }

    public enum ExpansionIndicatorDisplayMode
    {
        CheckOnExpand
    }

    public enum RecordUpdatingAction
    {
        CancelUpdateRetainChanges
    }

    public static class DataPresenterCommands
    {
        public static readonly RoutedCommand EndEditModeAndAcceptChanges = new RoutedCommand("EndEditModeAndAcceptChanges", typeof(DataPresenterCommands));
        public static readonly RoutedCommand EndEditModeAndCommitRecord = new RoutedCommand("EndEditModeAndCommitRecord", typeof(DataPresenterCommands));
    }
}

namespace Infragistics.Windows.Controls
{
    public enum SortStatus
    {
        NotSorted,
        Ascending,
        Descending
    }
}
