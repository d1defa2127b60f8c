using System.Collections.Generic;
using MELRILIX.Document.UI.Common.UIEntities;

namespace MELRILIX.Document.UI.DocumentCentral.Interface.Entities
{
    /// <summary>
    /// The entities and folders the file list is to add, remove or move in one go (DataEventArgs of the
    /// "MutipleEntityChanged" topic), and the title of the tab that shows them.
    /// </summary>
    public class MultipleEntityChangedDetail
    {
        /// <summary>
        /// The changes, in order; the first one decides how the selection is kept.
        /// </summary>
        public List<EntityChangedAction> Actions { get; set; } = new List<EntityChangedAction>();

        /// <summary>
        /// The title of the tab that shows the files.
        /// </summary>
        public string tabSmartPartInfoTitle { get; set; }
    }
}
