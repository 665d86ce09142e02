/*
 * Carries a grid data action together with the mouse event raised on a cell, so that both can be
 * passed as one object. The constructor routes both values through the public setters, and both
 * properties stay writable afterward.
 */
namespace Fennemex.Component
{
    using System.Windows.Forms;

    public class DataGridViewActionCellMouseEventArgs
    {
        public Fennemex.Component.Controls.DataGridViewEx.GridDataAction CellAction
        {
            get
            {
                return this.cellAction;
            }
            set
            {
                this.cellAction = value;
            }
        }

        public System.Windows.Forms.DataGridViewCellMouseEventArgs CellMouseEventArgs
        { 
            get
            {
                return this.cellMouseEventArgs;
            }
            set
            {
                this.cellMouseEventArgs = value; 
            }
        }

        private Fennemex.Component.Controls.DataGridViewEx.GridDataAction cellAction;
        private DataGridViewCellMouseEventArgs cellMouseEventArgs;

        /// <summary>
        /// Neither argument is checked, so a null action or event is stored as given.
        /// </summary>
        public DataGridViewActionCellMouseEventArgs(Fennemex.Component.Controls.DataGridViewEx.GridDataAction action, DataGridViewCellMouseEventArgs mouseEventArgs)
        {
            this.CellAction = action;
            this.CellMouseEventArgs = mouseEventArgs;
        }
    }
}
