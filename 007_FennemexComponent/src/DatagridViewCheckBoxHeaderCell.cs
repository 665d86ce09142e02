/*
 * Draws a check box centered in a column header cell and toggles it when a click lands on the box.
 * Paint stores the cell's location and the box's position and size. OnMouseClick shifts the click
 * from cell-relative to grid coordinates and tests it against those stored bounds, so a hit can
 * only register after the cell has been painted once. Setting a bool value sets the state
 * directly. A click flips the state and reports the column index and new state to
 * OnCheckBoxClicked.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;

namespace Fennemex.Component
{
    public partial class DatagridViewCheckBoxHeaderCell : DataGridViewColumnHeaderCell
    {
        Point checkBoxLocation;
        Size checkBoxSize;
        bool _checked = false;
        Point _cellLocation = new Point();

        public event CheckBoxClickedHandler OnCheckBoxClicked;

        CheckBoxState _cbState = CheckBoxState.UncheckedNormal;

        public DatagridViewCheckBoxHeaderCell()
        {
        }

        protected override bool SetValue(int rowIndex, object value)
        {
            if (value is bool)
            {
                // Only bool values change the checked state. Any other value still goes to the
                // base cell.
                _checked = (bool)value;
                if (this.DataGridView != null)
                {
                    this.DataGridView.InvalidateCell(this);
                }
            }
            return base.SetValue(rowIndex, value);
        }

        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates dataGridViewElementState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, dataGridViewElementState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);
            Point point = new Point();
            Size size = CheckBoxRenderer.GetGlyphSize(graphics, CheckBoxState.UncheckedNormal);
            // This centers the box using integer division. For a 100 by 24 cell at (0,0) and a 13
            // by 13 glyph, X = 87/2 = 43 and Y = 11/2 = 5.
            point.X = cellBounds.Left + (cellBounds.Width - size.Width) / 2;
            point.Y = cellBounds.Top + (cellBounds.Height - size.Height) / 2;
            this._cellLocation = cellBounds.Location;
            this.checkBoxLocation = point;
            this.checkBoxSize = size;
            if (this._checked)
            {
                this._cbState = CheckBoxState.CheckedNormal;
            }
            else
            {
                this._cbState = CheckBoxState.UncheckedNormal;
            }
            CheckBoxRenderer.DrawCheckBox(graphics, this.checkBoxLocation, this._cbState);
        }

        protected override void OnMouseClick(DataGridViewCellMouseEventArgs e)
        {
            Point point = new Point(e.X + this._cellLocation.X, e.Y + this._cellLocation.Y);
            // Both edges are inclusive, so a click at exactly X plus the glyph width still counts
            // as a hit.
            if (point.X >= this.checkBoxLocation.X && point.X <= this.checkBoxLocation.X + this.checkBoxSize.Width
                && point.Y >= this.checkBoxLocation.Y && point.Y <= this.checkBoxLocation.Y + this.checkBoxSize.Height)
            {
                this._checked = !this._checked;
                // The state flips whether or not a handler is attached, but the repaint request is
                // made only when a handler is attached.
                if (this.OnCheckBoxClicked != null)
                {
                    this.OnCheckBoxClicked(e.ColumnIndex, this._checked);
                    this.DataGridView.InvalidateCell(this);
                }
            }
            base.OnMouseClick(e);
        }
    }
}
