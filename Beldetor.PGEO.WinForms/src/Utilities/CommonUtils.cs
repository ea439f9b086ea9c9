using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using IT.JALNORIA.Libretto.DAT;

namespace Beldetor.PGEO.WinForms.Utilities
{
    public static class CommonUtils
    {
        /// <summary>Position after the current row, the end when no row is current.</summary>
        public static int GetCurrentSelectedRowIndex(DataGridView grid)
        {
            return GetCurrentSelectedRowIndex(grid, true, true);
        }

        public static int GetCurrentSelectedRowIndex(DataGridView grid, bool lastRowWhenNone)
        {
            return GetCurrentSelectedRowIndex(grid, lastRowWhenNone, true);
        }

        /// <summary>
        /// Index of the current row; with no current row the last row (lastRowWhenNone) or -1.
        /// nextPosition adds one: the position where a row goes in after it.
        /// </summary>
        public static int GetCurrentSelectedRowIndex(DataGridView grid, bool lastRowWhenNone, bool nextPosition)
        {
            int index = grid.CurrentRow != null ? grid.CurrentRow.Index : lastRowWhenNone ? grid.Rows.Count - 1 : -1;
            return nextPosition ? index + 1 : index;
        }

        /// <summary>Makes the row with this index (kept within the grid) current, selected and visible.</summary>
        public static void SelectRowWithIndex(DataGridView grid, int index)
        {
            // The row for new entries is no data row: selecting it would add one (Mono refuses it).
            int count = grid.Rows.Count - (grid.NewRowIndex >= 0 ? 1 : 0);
            if (count == 0)
                return;
            DataGridViewRow row = grid.Rows[Math.Max(0, Math.Min(index, count - 1))];
            DataGridViewCell cell = row.Cells.Cast<DataGridViewCell>().FirstOrDefault(c => c.Visible);
            if (cell != null)
                grid.CurrentCell = cell;
            grid.ClearSelection();
            row.Selected = true;
        }

        public static List<RigaLibretto> CloneRigas(List<RigaLibretto> rigas)
        {
            return rigas.Select(r => r.Clone()).ToList();
        }
    }
}
