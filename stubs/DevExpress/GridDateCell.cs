// Stand-in for the DevExpress date editor in grid cells: a date cell edited with a DateTimePicker.
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace DevExpress.XtraGrid.Views.Grid
{
    internal class GridDateCell : DataGridViewTextBoxCell
    {
        public override Type EditType => typeof(GridDateEditingControl);
        public override Type ValueType => typeof(DateTime);

        // The smallest date stands for no date and shows empty, as in the DevExpress date editor.
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle,
            TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            return value is DateTime date && date == DateTime.MinValue ? ""
                : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        // The base text cell is not called: under Mono it swaps in its own text box.
        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            var picker = (GridDateEditingControl)DataGridView.EditingControl;
            picker.ApplyCellStyleToEditingControl(dataGridViewCellStyle);
            picker.EditingControlRowIndex = rowIndex;
            picker.Value = GetValue(rowIndex) is DateTime date && date >= DateTimePicker.MinimumDateTime ? date : DateTime.Today;
            picker.EditingControlValueChanged = false;
        }
    }

    internal class GridDateEditingControl : DateTimePicker, IDataGridViewEditingControl
    {
        public GridDateEditingControl()
        {
            Format = DateTimePickerFormat.Short;
        }

        public DataGridView EditingControlDataGridView { get; set; }
        public int EditingControlRowIndex { get; set; }
        public bool EditingControlValueChanged { get; set; }
        public Cursor EditingPanelCursor => Cursor;
        public bool RepositionEditingControlOnValueChange => false;

        public object EditingControlFormattedValue
        {
            get => Value.ToShortDateString();
            set { if (value is string text && DateTime.TryParse(text, out var date)) Value = date; }
        }

        public object GetEditingControlFormattedValue(DataGridViewDataErrorContexts context) => EditingControlFormattedValue;

        public void ApplyCellStyleToEditingControl(DataGridViewCellStyle dataGridViewCellStyle) => Font = dataGridViewCellStyle.Font;

        public bool EditingControlWantsInputKey(Keys keyData, bool dataGridViewWantsInputKey)
        {
            var key = keyData & Keys.KeyCode;
            return key == Keys.Left || key == Keys.Right || key == Keys.Up || key == Keys.Down || key == Keys.Home || key == Keys.End || !dataGridViewWantsInputKey;
        }

        public void PrepareEditingControlForEdit(bool selectAll) => Select();

        protected override void OnValueChanged(EventArgs eventargs)
        {
            base.OnValueChanged(eventargs);
            EditingControlValueChanged = true;
            EditingControlDataGridView?.NotifyCurrentCellDirty(true);
        }
    }
}
