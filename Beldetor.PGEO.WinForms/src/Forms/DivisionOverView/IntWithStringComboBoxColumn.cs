/*
 * Provides a DataGridView combo column whose cells store an IntWithString's Id in the bound data
 * but display its Value, by searching the cell's DataSource. Display maps Id to Value through
 * GetFormattedValue, and committing an edit maps Value back to Id through ParseFormattedValue.
 * When editing starts, the drop-down is preselected to the item whose Value matches the shown
 * text. When no item matches, or the DataSource is not enumerable, the base behaviour applies.
 */
using System;
using System.Collections;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;

namespace Beldetor.PGEO.WinForms.Forms.DivisionOverView
{
    /// <summary>A combo column of IntWithString items, whose cells show an item's Value and store its Id.</summary>
    public class IntWithStringComboBoxColumn : DataGridViewComboBoxColumn
    {
        public IntWithStringComboBoxColumn()
        {
            // Every cell the column creates is of this type.
            CellTemplate = new IntWithStringComboBoxCell();
        }
    }

    /// <summary>Maps Id and Value through the cell's items itself: Mono's combo cell ignores ValueMember and DisplayMember.</summary>
    public class IntWithStringComboBoxCell : DataGridViewComboBoxCell
    {
        protected override object GetFormattedValue(object value, int rowIndex, ref DataGridViewCellStyle cellStyle, TypeConverter valueTypeConverter, TypeConverter formattedValueTypeConverter, DataGridViewDataErrorContexts context)
        {
            // The static object Equals compares boxed values and does not throw when the cell
            // value is null.
            IntWithString item = Find(i => Equals(i.Id, value));
            return item != null ? item.Value : base.GetFormattedValue(value, rowIndex, ref cellStyle, valueTypeConverter, formattedValueTypeConverter, context);
        }

        public override object ParseFormattedValue(object formattedValue, DataGridViewCellStyle cellStyle, TypeConverter formattedValueTypeConverter, TypeConverter valueTypeConverter)
        {
            IntWithString item = Find(i => Equals(i.Value, formattedValue));
            return item != null ? item.Id : base.ParseFormattedValue(formattedValue, cellStyle, formattedValueTypeConverter, valueTypeConverter);
        }

        public override void InitializeEditingControl(int rowIndex, object initialFormattedValue, DataGridViewCellStyle dataGridViewCellStyle)
        {
            // The base sets up the editing combo first, and only then is its selection set. The
            // selection is null when no Value matches.
            base.InitializeEditingControl(rowIndex, initialFormattedValue, dataGridViewCellStyle);
            ((ComboBox)DataGridView.EditingControl).SelectedItem = Find(i => Equals(i.Value, initialFormattedValue));
        }

        private IntWithString Find(Func<IntWithString, bool> match)
        {
            // Returns the first match, or null when nothing matches or the DataSource is not
            // enumerable.
            return DataSource is IEnumerable ? ((IEnumerable)DataSource).OfType<IntWithString>().FirstOrDefault(match) : null;
        }
    }
}
