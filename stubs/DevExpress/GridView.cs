// Stand-in for the DevExpress grid view: shows the bound rows in its GridControl (a DataGridView), sorted, selectable and editable; row handles are display positions.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Columns;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView
    {
        public abstract GridControl GridControl { get; set; }

        public abstract void RefreshData();
    }

    public delegate void CustomColumnSortEventHandler(object sender, CustomColumnSortEventArgs e);

    public class CustomColumnSortEventArgs : EventArgs
    {
        public CustomColumnSortEventArgs(GridColumn column, int listSourceRowIndex1, int listSourceRowIndex2)
        {
            Column = column;
            ListSourceRowIndex1 = listSourceRowIndex1;
            ListSourceRowIndex2 = listSourceRowIndex2;
        }

        public GridColumn Column { get; }
        public int ListSourceRowIndex1 { get; }
        public int ListSourceRowIndex2 { get; }
        public bool Handled { get; set; }
        public int Result { get; set; }
    }
}

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView, ISupportInitialize
    {
        private GridControl m_grid;
        private IList m_list;
        private PropertyDescriptorCollection m_properties;
        private List<int> m_order = new List<int>();
        private bool m_loading;
        private bool m_filling;

        public GridView()
        {
            Columns = new GridColumnCollection(this);
        }

        public GridColumnCollection Columns { get; }
        public List<GridSummaryItem> GroupSummary { get; } = new List<GridSummaryItem>();
        public string Name { get; set; }
        public GridViewAppearances Appearance { get; } = new GridViewAppearances();
        public GridOptionsCustomization OptionsCustomization { get; } = new GridOptionsCustomization();
        public GridOptionsDetail OptionsDetail { get; } = new GridOptionsDetail();
        public GridOptionsFilter OptionsFilter { get; } = new GridOptionsFilter();
        public GridOptionsFind OptionsFind { get; } = new GridOptionsFind();
        public GridOptionsLayout OptionsLayout { get; } = new GridOptionsLayout();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsSelection OptionsSelection { get; } = new GridOptionsSelection();
        public GridOptionsView OptionsView { get; } = new GridOptionsView();

        public event CustomColumnSortEventHandler CustomColumnSort;
        public event EventHandler DoubleClick;

        // The bound list: the DataView of a DataTable, or the BindingSource or list itself.
        public object DataSource => m_list;
        public int FocusedRowHandle => m_grid?.CurrentCellAddress.Y ?? -1;
        public int SelectedRowsCount => GetSelectedRows().Length;

        public override GridControl GridControl
        {
            get => m_grid;
            set
            {
                if (m_grid == value) return;
                m_grid = value;
                value.ColumnHeaderMouseClick += OnColumnHeaderMouseClick;
                value.CellDoubleClick += OnCellDoubleClick;
                value.CellValueChanged += OnCellValueChanged;
                value.EditingControlShowing += OnEditingControlShowing;
                value.MainView = this;
                RefreshData();
            }
        }

        public int[] GetSelectedRows()
        {
            return m_grid == null ? new int[0] : m_grid.SelectedRows.Cast<DataGridViewRow>().Select(r => r.Index).OrderBy(i => i).ToArray();
        }

        public object GetRow(int rowHandle)
        {
            return rowHandle >= 0 && rowHandle < m_order.Count ? m_list[m_order[rowHandle]] : null;
        }

        public DataRow GetDataRow(int rowHandle)
        {
            return (GetRow(rowHandle) as DataRowView)?.Row;
        }

        public void BeginInit() => m_loading = true;

        public void EndInit()
        {
            m_loading = false;
            RefreshData();
        }

        // Reads the bound list again, sorts it by the sorted column and shows it.
        public override void RefreshData()
        {
            if (m_loading || m_grid == null) return;
            var list = ListBindingHelper.GetList(m_grid.DataSource) as IList;
            if (list != m_list)
            {
                if (m_list is IBindingList oldList) oldList.ListChanged -= OnListChanged;
                m_list = list;
                if (m_list is IBindingList newList) newList.ListChanged += OnListChanged;
            }
            m_properties = ListBindingHelper.GetListItemProperties(m_list);
            // Once shown, the focus stays on the same list row where it can (else on the same position); before, it starts on the top row.
            var focused = FocusedRowHandle;
            var focusedIndex = m_grid.IsHandleCreated && focused >= 0 && focused < m_order.Count ? m_order[focused] : -1;
            m_order = Enumerable.Range(0, m_list?.Count ?? 0).ToList();
            var sortColumn = Columns.FirstOrDefault(c => c.SortOrder != ColumnSortOrder.None);
            if (sortColumn != null) m_order.Sort((a, b) => Compare(sortColumn, a, b));
            var handle = m_order.IndexOf(focusedIndex);
            Fill(handle >= 0 ? handle : Math.Max(focused, 0));
        }

        internal void SortBy(GridColumn column)
        {
            if (column.SortOrder != ColumnSortOrder.None)
            {
                foreach (var other in Columns.Where(c => c != column)) other.ClearSortOrder();
            }
            RefreshData();
        }

        private int Compare(GridColumn column, int a, int b)
        {
            var e = new CustomColumnSortEventArgs(column, a, b);
            if (column.SortMode == ColumnSortMode.Custom) CustomColumnSort?.Invoke(this, e);
            var result = e.Handled ? e.Result : CompareValues(GetValue(a, column), GetValue(b, column));
            if (column.SortOrder == ColumnSortOrder.Descending) result = -result;
            return result != 0 ? result : a.CompareTo(b);
        }

        // Empty values first; values that cannot be compared (images) keep their order.
        private static int CompareValues(object x, object y)
        {
            if (x == null || y == null) return (x == null ? 0 : 1) - (y == null ? 0 : 1);
            return x is IComparable comparable && x.GetType() == y.GetType() ? comparable.CompareTo(y) : 0;
        }

        private PropertyDescriptor Property(GridColumn column)
        {
            return string.IsNullOrEmpty(column.FieldName) ? null : m_properties?.Find(column.FieldName, false);
        }

        private object GetValue(int index, GridColumn column)
        {
            var value = Property(column)?.GetValue(m_list[index]);
            return value == DBNull.Value ? null : value;
        }

        private void Fill(int focused)
        {
            m_grid.EndEdit();
            m_filling = true;
            m_grid.Rows.Clear();
            m_grid.Columns.Clear();
            m_grid.MultiSelect = OptionsSelection.MultiSelect;
            m_grid.RowHeadersVisible = OptionsView.ShowIndicator;
            m_grid.AllowUserToOrderColumns = OptionsCustomization.AllowColumnMoving;
            if (Appearance.Row.Options.UseFont) m_grid.RowsDefaultCellStyle.Font = Appearance.Row.Font;
            var columns = Columns.Where(c => c.Visible).OrderBy(c => c.VisibleIndex).ToList();
            foreach (var column in columns) m_grid.Columns.Add(CreateColumn(column));
            if (columns.Count > 0)
            {
                foreach (var index in m_order) m_grid.Rows.Add(columns.Select(c => GetValue(index, c)).ToArray());
                if (m_order.Count > 0) FocusRow(Math.Min(focused, m_order.Count - 1), 0);
            }
            m_filling = false;
        }

        private void FocusRow(int rowHandle, int columnIndex)
        {
            m_grid.CurrentCell = m_grid.Rows[rowHandle].Cells[columnIndex];
            m_grid.ClearSelection();
            m_grid.Rows[rowHandle].Selected = true;
        }

        private DataGridViewColumn CreateColumn(GridColumn column)
        {
            var property = Property(column);
            var type = property == null ? typeof(object) : Nullable.GetUnderlyingType(property.PropertyType) ?? property.PropertyType;
            DataGridViewColumn result;
            if (column.ColumnEdit is RepositoryItemPictureEdit || column.ColumnEdit is RepositoryItemImageEdit || typeof(Image).IsAssignableFrom(type))
            {
                result = new DataGridViewImageColumn { ImageLayout = DataGridViewImageCellLayout.Zoom, DefaultCellStyle = { NullValue = null } };
            }
            else if (column.ColumnEdit is RepositoryItemDateEdit || type == typeof(DateTime))
            {
                result = new DataGridViewColumn(new GridDateCell()) { DefaultCellStyle = { Format = "d" } };
            }
            else
            {
                // The memo editor edits and shows several lines.
                var wrap = column.ColumnEdit is RepositoryItemMemoExEdit ? DataGridViewTriState.True : DataGridViewTriState.NotSet;
                result = new DataGridViewTextBoxColumn { ValueType = type, DefaultCellStyle = { WrapMode = wrap } };
            }
            result.Tag = column;
            result.Name = column.Name;
            result.HeaderText = string.IsNullOrEmpty(column.Caption) ? column.FieldName : column.Caption;
            result.ReadOnly = !column.OptionsColumn.AllowEdit || property == null || property.IsReadOnly;
            result.SortMode = DataGridViewColumnSortMode.Programmatic;
            result.HeaderCell.SortGlyphDirection = column.SortOrder == ColumnSortOrder.Ascending ? SortOrder.Ascending
                : column.SortOrder == ColumnSortOrder.Descending ? SortOrder.Descending : SortOrder.None;
            result.MinimumWidth = Math.Max(2, column.MinWidth);
            result.FillWeight = Math.Max(1, column.Width);
            if (column.OptionsColumn.FixedWidth || !column.OptionsColumn.AllowSize)
            {
                result.AutoSizeMode = DataGridViewAutoSizeColumnMode.None;
                result.Width = column.Width;
                result.Resizable = DataGridViewTriState.False;
            }
            return result;
        }

        // A header click sorts by that column, ascending first, then toggling.
        private void OnColumnHeaderMouseClick(object sender, DataGridViewCellMouseEventArgs e)
        {
            var column = m_grid.Columns[e.ColumnIndex].Tag as GridColumn;
            if (e.Button == MouseButtons.Left && column != null && column.OptionsColumn.AllowSort != DefaultBoolean.False)
            {
                column.SortOrder = column.SortOrder == ColumnSortOrder.Ascending ? ColumnSortOrder.Descending : ColumnSortOrder.Ascending;
            }
        }

        private void OnCellDoubleClick(object sender, DataGridViewCellEventArgs e)
        {
            if (e.RowIndex < 0) return;
            FocusRow(e.RowIndex, Math.Max(e.ColumnIndex, 0));
            DoubleClick?.Invoke(this, EventArgs.Empty);
        }

        // An edited cell is written back to the bound row or object.
        private void OnCellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            var column = m_filling || e.RowIndex < 0 ? null : m_grid.Columns[e.ColumnIndex].Tag as GridColumn;
            var property = column == null ? null : Property(column);
            if (property == null) return;
            var item = m_list[m_order[e.RowIndex]];
            var value = m_grid.Rows[e.RowIndex].Cells[e.ColumnIndex].Value;
            m_filling = true;
            property.SetValue(item, value ?? (item is DataRowView ? DBNull.Value : null));
            m_filling = false;
        }

        // The memo editor edits several lines.
        private void OnEditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            if (e.Control is TextBox box) box.Multiline = (m_grid.CurrentCell?.OwningColumn.Tag as GridColumn)?.ColumnEdit is RepositoryItemMemoExEdit;
        }

        private void OnListChanged(object sender, ListChangedEventArgs e)
        {
            if (!m_filling) RefreshData();
        }
    }

    public class GridViewAppearances
    {
        public AppearanceObject Row { get; } = new AppearanceObject();
    }

    public class GridOptionsCustomization
    {
        public bool AllowColumnMoving { get; set; } = true;
        public bool AllowFilter { get; set; } = true;
        public bool AllowGroup { get; set; } = true;
        public bool AllowQuickHideColumns { get; set; } = true;
    }

    public class GridOptionsDetail
    {
        public bool AllowZoomDetail { get; set; } = true;
        public bool EnableMasterViewMode { get; set; } = true;
        public bool ShowDetailTabs { get; set; } = true;
        public bool SmartDetailExpand { get; set; } = true;
    }

    public class GridOptionsFilter
    {
        public bool AllowColumnMRUFilterList { get; set; } = true;
        public bool AllowFilterEditor { get; set; } = true;
        public bool AllowFilterIncrementalSearch { get; set; } = true;
        public bool AllowMRUFilterList { get; set; } = true;
    }

    public class GridOptionsFind
    {
        public bool AllowFindPanel { get; set; } = true;
    }

    public class GridOptionsLayout
    {
        public bool StoreDataSettings { get; set; } = true;
    }

    public class GridOptionsMenu
    {
        public bool EnableColumnMenu { get; set; } = true;
        public bool EnableFooterMenu { get; set; } = true;
        public bool EnableGroupPanelMenu { get; set; } = true;
    }

    public class GridOptionsSelection
    {
        public bool MultiSelect { get; set; }
    }

    public class GridOptionsView
    {
        public bool ShowDetailButtons { get; set; } = true;
        public bool ShowGroupExpandCollapseButtons { get; set; } = true;
        public bool ShowGroupPanel { get; set; } = true;
        public bool ShowIndicator { get; set; } = true;
    }
}
