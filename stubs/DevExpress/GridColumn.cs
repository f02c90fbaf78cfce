// Stand-in for the DevExpress grid: the columns of a grid view, by field name.
using System.Collections.ObjectModel;
using DevExpress.Data;
using DevExpress.Utils;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid.Columns
{
    public class GridColumn
    {
        private string m_caption;
        private string m_fieldName;
        private bool m_visible;
        private int m_visibleIndex = -1;
        private int m_width = 75;
        private int m_minWidth;
        private RepositoryItem m_columnEdit;
        private ColumnSortOrder m_sortOrder;

        internal GridView View { get; set; }

        public string Name { get; set; }
        public string Caption { get => m_caption; set => Set(ref m_caption, value); }
        public string FieldName { get => m_fieldName; set => Set(ref m_fieldName, value); }
        public bool Visible { get => m_visible; set => Set(ref m_visible, value); }
        public int VisibleIndex { get => m_visibleIndex; set => Set(ref m_visibleIndex, value); }
        public int Width { get => m_width; set => Set(ref m_width, value); }
        public int MinWidth { get => m_minWidth; set => Set(ref m_minWidth, value); }
        public int MaxWidth { get; set; }
        public RepositoryItem ColumnEdit { get => m_columnEdit; set => Set(ref m_columnEdit, value); }
        public OptionsColumn OptionsColumn { get; } = new OptionsColumn();
        public ColumnSortMode SortMode { get; set; }

        // The view sorts by one column at a time: giving this column an order clears the others'.
        public ColumnSortOrder SortOrder
        {
            get => m_sortOrder;
            set
            {
                m_sortOrder = value;
                View?.SortBy(this);
            }
        }

        internal void ClearSortOrder() => m_sortOrder = ColumnSortOrder.None;

        private void Set<T>(ref T field, T value)
        {
            field = value;
            View?.RefreshData();
        }
    }

    public class GridColumnCollection : Collection<GridColumn>
    {
        private readonly GridView m_view;

        internal GridColumnCollection(GridView view)
        {
            m_view = view;
        }

        public void AddRange(GridColumn[] columns)
        {
            foreach (var column in columns) Add(column);
        }

        protected override void InsertItem(int index, GridColumn item)
        {
            item.View = m_view;
            base.InsertItem(index, item);
            m_view.RefreshData();
        }
    }

    public class OptionsColumn
    {
        public bool AllowEdit { get; set; } = true;
        public bool AllowFocus { get; set; } = true;
        public DefaultBoolean AllowGroup { get; set; }
        public bool AllowIncrementalSearch { get; set; } = true;
        public bool AllowMove { get; set; } = true;
        public bool AllowShowHide { get; set; } = true;
        public bool AllowSize { get; set; } = true;
        public DefaultBoolean AllowSort { get; set; }
        public bool FixedWidth { get; set; }
        public bool TabStop { get; set; } = true;
    }
}
