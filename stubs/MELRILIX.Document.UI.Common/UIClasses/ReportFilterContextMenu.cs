// Stand-in for the shared document UI's report column filter menu (MELRILIX.Document.UI.Common.UIClasses.ReportFilterContextMenu).
namespace MELRILIX.Document.UI.Common.UIClasses
{
    using System;
    using System.ComponentModel;
    using System.Linq;
    using System.Windows.Controls;
    using System.Windows.Controls.Primitives;
    using MELRILIX.CommonUIFramework.Controls;
    using MELRILIX.Pfx.Document.Services.SearchService;
    using Microsoft.Practices.CompositeUI.Utility;

    /// <summary>
    /// The filter menu of a report column header: it lists the column's distinct values in the full result list, and
    /// choosing one hands back the rows with that value (choosing "(All)" hands back every row).
    /// </summary>
    public class ReportFilterContextMenu : IDisposable
    {
        private ContextMenu menu;

        /// <summary>The kind of column the menu filters.</summary>
        public enum FilterMenuType
        {
            None,
            FileName,
            FileSize,
            RoutingSlipNumber,
            ExpectedCheckinDate,
            CheckOutDate,
        }

        /// <summary>Raised with the rows to show when the user picks a filter.</summary>
        public event EventHandler<DataEventArgs<BindingList<DocumentSearchResult>>> ReBindSearchList;

        /// <summary>
        /// Opens the menu under the filter button. The button's Tag names the DocumentSearchResult property to filter by.
        /// </summary>
        public void ShowFilterMenu(Image filterButton, FilterMenuType type, DocumentSearchResultList resultList, PFXDataGrid grid, string source)
        {
            string columnName = Convert.ToString(filterButton.Tag, System.Globalization.CultureInfo.CurrentCulture);
            System.Reflection.PropertyInfo property = typeof(DocumentSearchResult).GetProperty(columnName);
            DocumentSearchResultList rows = resultList ?? new DocumentSearchResultList();

            this.menu = new ContextMenu { PlacementTarget = filterButton, Placement = PlacementMode.Bottom };
            this.AddItem("(All)", rows);
            if (property != null)
            {
                foreach (var group in rows.GroupBy(row => Convert.ToString(property.GetValue(row), System.Globalization.CultureInfo.CurrentCulture)).OrderBy(g => g.Key))
                {
                    this.AddItem(string.IsNullOrEmpty(group.Key) ? "(Blanks)" : group.Key, group);
                }
            }

            this.menu.IsOpen = true;
        }

        /// <summary>Closes the menu.</summary>
        public void Dispose()
        {
            if (this.menu != null)
            {
                this.menu.IsOpen = false;
                this.menu.Items.Clear();
                this.menu = null;
            }
        }

        private void AddItem(string header, System.Collections.Generic.IEnumerable<DocumentSearchResult> rows)
        {
            BindingList<DocumentSearchResult> filtered = new BindingList<DocumentSearchResult>(rows.ToList());
            MenuItem item = new MenuItem { Header = header };
            item.Click += (sender, e) =>
            {
                EventHandler<DataEventArgs<BindingList<DocumentSearchResult>>> handler = this.ReBindSearchList;
                if (handler != null)
                {
                    handler(this, new DataEventArgs<BindingList<DocumentSearchResult>>(filtered));
                }
            };
            this.menu.Items.Add(item);
        }
    }
}
