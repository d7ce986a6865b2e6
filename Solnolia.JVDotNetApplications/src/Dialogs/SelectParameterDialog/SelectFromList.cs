/*
 * A single-choice list dialog over any item type. Before showing it, the caller sets ColumnNames,
 * Items and RetrieveColumnData, and may set SelectedItem. On load, the designer columns are
 * replaced, each item becomes a row tagged with itself, and the row equal to SelectedItem is
 * preselected. Each user selection writes the row's item back to SelectedItem, so the caller reads
 * it after the dialog closes. On load and on each resize, the last column is stretched or shrunk
 * so the columns fill the list width.
 */
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace Solnolia.JVDotNetApplications.Dialogs.SelectParameterDialog
{
    /// <summary>
    /// Eine Form zur Auswahl von Items
    /// </summary>
    /// <typeparam name="TItem">Generic Typ des Items</typeparam>
    [System.Runtime.InteropServices.ComVisible(false)]
    public partial class SelectFromList<TItem> : Form
    {
        public SelectFromList()
        {
            this.InitializeComponent();
            // Keeps SelectedItem in step with the user's row choice.
            this.listViewItems.ItemSelectionChanged += this.ListViewItemsItemSelectionChanged;
        }

        /// <summary>
        /// Die Namen der anzuzeigenden Spalten
        /// </summary>
        public IEnumerable<object> ColumnNames { get; set; }

        /// <summary>
        /// Anzuzeigende Elemente
        /// </summary>
        public IEnumerable<TItem> Items { get; set; }

        /// <summary>
        /// Funktion welche die anzuzeigenden Spalten Daten von einem Item zurück lifert.
        /// </summary>
        public System.Func<TItem, IEnumerable<object>> RetrieveColumnData { get; set; }

        /// <summary>
        /// Das ausgewählte Item
        /// </summary>
        public TItem SelectedItem { get; set; }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            // Columns must exist before the width fit runs. If ColumnNames is empty, Last() in
            // FitColumnsWidth throws.
            this.CreateColumns();
            this.CreateItems();
            this.FitColumnsWidth();
        }

        private void CreateColumns()
        {
            if (this.ColumnNames == null)
            {
                // A missing setup property aborts loading with this exception, which names the
                // property.
                throw new System.NullReferenceException("ColumnNames");
            }

            this.listViewItems.Columns.Clear();

            // Every column starts 100 wide, takes its name and caption from ToString, and keeps
            // the source object in Tag.
            this.listViewItems.Columns.AddRange(
                this.ColumnNames.Select(
                    colObj =>
                    new ColumnHeader { Width = 100, Name = colObj.ToString(), Text = colObj.ToString(), Tag = colObj })
                    .ToArray());
        }

        private void CreateItems()
        {
            if (this.Items == null)
            {
                throw new System.NullReferenceException("Items");
            }

            if (this.RetrieveColumnData == null)
            {
                throw new System.NullReferenceException("RetrieveColumnData");
            }

            this.listViewItems.Items.Clear();
            this.listViewItems.Items.AddRange(this.Items.Select(this.CreateListItem).ToArray());
        }

        private ListViewItem CreateListItem(TItem item)
        {
            // Each value becomes one cell in order, so a null value throws here.
            var lvItem = new ListViewItem(this.RetrieveColumnData(item).Select(obj => obj.ToString()).ToArray())
                             {
                                 // The selection handler casts this Tag back to TItem.
                                 Tag = item
                             };

            // Das aktuelle Item selektieren
            if (EqualityComparer<TItem>.Default.Equals(item, this.SelectedItem))
            {
                // Matching uses the default equality comparer, so reference types without an
                // Equals override match only the same instance.
                lvItem.Selected = true;
            }

            return lvItem;
        }

        protected override void OnSizeChanged(System.EventArgs e)
        {
            base.OnSizeChanged(e);
            this.FitColumnsWidth();
        }

        /// <summary>
        /// Anpassen der Spaltenbreite, damit die ListView ohne horizontale Scroll Bar angezeigt wird
        /// </summary>
        private void FitColumnsWidth()
        {
            // Example: widths 100+100 and a client width of 358 give a sum of 200, so the last
            // column becomes 100+158=258. The result is clamped at 0.
            int columnWidth = this.listViewItems.Columns.Cast<ColumnHeader>().Sum(column => column.Width);

            // Spalten müssen angepasst werden
            if (this.listViewItems.ClientSize.Width != columnWidth)
            {
                // Die letzte Spalte in der Breite verändern.
                var lastColumn = this.listViewItems.Columns.Cast<ColumnHeader>().Last();
                lastColumn.Width = System.Math.Max(
                    0, lastColumn.Width + this.listViewItems.ClientSize.Width - columnWidth);
            }
        }

        private void ListViewItemsItemSelectionChanged(object sender, ListViewItemSelectionChangedEventArgs e)
        {
            if (e.IsSelected)
            {
                // Deselection is ignored, so SelectedItem keeps the last selected item.
                this.SelectedItem = (TItem)e.Item.Tag;
            }
        }
    }
}
