// Stand-in for the CommonUIFramework FaultRecords: a grid row paired with the error to show on it (PFXDataGrid.ShowInplaceError).
using Infragistics.Windows.DataPresenter;

namespace MELRILIX.CommonUIFramework.Controls
{
    /// <summary>A row of a grid with the message of what is wrong in it.</summary>
    public class FaultRecords
    {
        public FaultRecords(DataRecord record, string message)
        {
            Record = record;
            Message = message;
        }

        internal DataRecord Record { get; private set; }

        internal string Message { get; private set; }
    }
}
