/*
 * Draws a dashed underline under text in DataGridViewEx cells whose style is a
 * DataGridViewTextCellStyle with a nonzero DashLineStyle. It paints the whole cell first, overlays
 * the line in the cell's fore color, then sets Handled so the grid skips its own paint.
 */
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace Fennemex.Component.Controls
{
    public partial class DataGridViewEx
    {
        /// <summary>
        /// 单元格样式设置了虚线样式（DashLineStyle 取 DashStyle 的值，0 为不画）时，在文字下方画虚线
        /// </summary>
        private void drawCellDashLine(DataGridViewCellPaintingEventArgs e, string text)
        {
            DataGridViewTextCellStyle textStyle = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Style as DataGridViewTextCellStyle;
            if (e.Handled || textStyle == null || textStyle.DashLineStyle == 0 || string.IsNullOrEmpty(text))
                return;

            e.Paint(e.CellBounds, DataGridViewPaintParts.All);
            Size textSize = TextRenderer.MeasureText(text, e.CellStyle.Font);
            // The line is clipped to the cell width minus 2 px on each side: 80 px of text in a 60
            // px cell gives 56.
            int width = System.Math.Min(textSize.Width, e.CellBounds.Width - 4);
            int left = e.CellBounds.Left + 2;
            // Alignment is matched by its enum name suffix, so all three Center alignments, and
            // likewise all three Right alignments, qualify.
            if (e.CellStyle.Alignment.ToString().EndsWith("Center"))
                left = e.CellBounds.Left + (e.CellBounds.Width - width) / 2;
            else if (e.CellStyle.Alignment.ToString().EndsWith("Right"))
                left = e.CellBounds.Right - width - 2;
            int y = e.CellBounds.Top + (e.CellBounds.Height + textSize.Height) / 2;

            using (Pen pen = new Pen(e.CellStyle.ForeColor) { DashStyle = (DashStyle)textStyle.DashLineStyle })
            {
                e.Graphics.DrawLine(pen, left, y, left + width, y);
            }
            e.Handled = true;
        }
    }
}
