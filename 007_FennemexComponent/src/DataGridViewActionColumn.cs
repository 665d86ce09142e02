/*
 * A grid column for a list of grid data actions: the cell template and the column share the passed
 * list, and a changed gap makes an extended grid recompute column widths.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Fennemex.Component.Controls;

namespace Fennemex.Component
{
    public class DataGridViewActionColumn : DataGridViewColumn
    {
        private int actionGap;

        public DataGridViewActionColumn(List<DataGridViewEx.GridDataAction> actionMode)
        {
            this.actionGap = 6;
            this.CellTemplate = new DataGridViewActionCell {ActionMode = actionMode};
            this.ActionMode = actionMode;
            this.HeaderText = "";
        }

        private List<DataGridViewEx.GridDataAction> am;

        [Browsable(false)]
        public List<DataGridViewEx.GridDataAction> ActionMode { get => am; set => am = value; }


        /// <summary>
        /// 间隙
        /// </summary>
        [Browsable(false)]
        public int ActionGap
        {
            get => this.actionGap;
            set
            {
                // Only an extended grid is resized; in another grid, or before the column is
                // added, the gap is just stored.
                this.actionGap = value;
                (this.DataGridView as DataGridViewEx)?.ResizeColumnWidth(null);
            }
        }
    }
}
