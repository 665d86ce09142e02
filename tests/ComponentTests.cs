/*
 * Each test builds one Fennemex UI component in code, shows it when it must paint in a form at the
 * top left of the screen, and drives it through protected or private members reached by
 * reflection. The asserts cover the grid's action column, the pager, the three-part parameter
 * editor, property cloning and drawing of an ECG trace.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Drawing;
using System.Reflection;
using System.Windows.Forms;
using Fennemex.Common;
using Fennemex.Component;
using Fennemex.Component.Controls;
using Xunit;
using static Fennemex.Component.Controls.DataGridViewEx;

namespace Workstation.Tests
{
    public class ComponentTests
    {
        private static Form Show(Control control)
        {
            // The form is placed at the screen origin with a fixed size so that what it shows can
            // be read back from the screen.
            var form = new Form { StartPosition = FormStartPosition.Manual, Location = new Point(0, 0), Size = new Size(800, 400) };
            form.Controls.Add(control);
            form.Show();
            // Refresh and DoEvents let the control paint and lay out before the caller uses it;
            // the caller disposes the form.
            form.Refresh();
            Application.DoEvents();
            return form;
        }

        [Fact]
        public void ActionCellClickRaisesItsRowAction()
        {
            var grid = new DataGridViewEx { Dock = DockStyle.Fill };
            // One text-button action keyed "edit" is shown in the grid's action column.
            grid.DataActionMode = new List<GridDataAction> { new GridDataAction { Key = "edit", ActionType = RowActionType.TextButton, DisplayText = "编辑" } };
            var table = new DataTable();
            table.Columns.Add("id");
            table.Rows.Add("P001");
            grid.DataSource = table;
            string clicked = null;
            grid.RowAction_TextButtonClick += (s, e) => clicked = e.CellAction.Key + "@" + e.CellMouseEventArgs.RowIndex;
            using (Show(grid))
            {
                Rectangle cell = grid.GetCellDisplayRectangle(grid.ActionColumn.Index, 0, false);
                // The point is the centre of the action cell, relative to that cell, with the left
                // button up.
                var up = new DataGridViewCellMouseEventArgs(grid.ActionColumn.Index, 0, cell.Width / 2, cell.Height / 2, new MouseEventArgs(MouseButtons.Left, 1, 0, 0, 0));
                // OnCellMouseUp is protected, so it is invoked by reflection to stand for a left
                // click on row 0.
                typeof(DataGridView).GetMethod("OnCellMouseUp", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(grid, new object[] { up });
            }
            Assert.Equal("edit@0", clicked);
        }

        [Fact]
        public void PagerMovesBetweenPages()
        {
            var pager = new FennemexPage();
            var pages = new List<int>();
            using (Show(pager))
            {
                // 45 records span three pages here, as the expected indices show.
                pager.RecordCount = 45;
                // Subscribed after RecordCount is set, so only the button clicks and the Enter are
                // recorded.
                pager.PageIndexChanged += (s, e) => pages.Add(pager.PageIndex);
                foreach (string button in new[] { "btnNext", "btnLast", "btnPrevious", "btnFirst" })
                    ((Button)typeof(FennemexPage).GetField(button, BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pager)).PerformClick();
                // Enter on a page number too long for an int stays on the page.
                var box = (TextBox)typeof(FennemexPage).GetField("tbxPageIndex", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(pager);
                box.Text = "99999999999";
                // The Enter raises one more change to page 1 and writes "1" back into the box.
                typeof(FennemexPage).GetMethod("tbxPageIndex_KeyDown", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(pager, new object[] { box, new KeyEventArgs(Keys.Enter) });
                Assert.Equal("1", box.Text);
            }
            Assert.Equal(new[] { 2, 3, 2, 1, 1 }, pages);
        }

        [Fact]
        public void ThreePartEditorGivesAnEmptyPartZero()
        {
            var editor = new ParameterEditor3("ms");
            // An empty first part is read as 0 and the unit is appended after a space.
            editor.Value = "/3/45";
            Assert.Equal("0/3/45 ms", editor.Value);
            editor.Value = "12//45";
            Assert.Equal("12/0/45 ms", editor.Value);
        }

        [Fact]
        public void ClonedPropertiesAreThoseOfTheSharedType()
        {
            var target = new PropertyReportInfo { FilePath = "kept.xml" };
            // Only the properties of BasicReportInfo are copied, so FilePath, which the source
            // does not set, keeps the target's value.
            UIFuns.ClonePropertyValues<BasicReportInfo>(new BasicReportInfo { Name = "Li", PId = "7" }, target);
            Assert.Equal(new[] { "Li", "7", "kept.xml" }, new[] { target.Name, target.PId, target.FilePath });
        }

        [Fact]
        public void PictureboxDrawsATrace()
        {
            var box = new FennemexPicturebox { Size = new Size(400, 200), BackColor = Color.Black };
            // A 400 by 200 canvas for lead II, placed at the box's origin.
            var canvas = new EcgCanvas(new Lead(1, "II"), 400, 200, 200, Point.Empty);
            box.ResetCanvases(new List<EcgCanvas> { canvas });
            short[] wave = new short[2000];
            for (int i = 0; i < wave.Length; i++)
                wave[i] = (short)(Math.Sin(i / 50.0) * 1000);
            int green = 0;
            using (Show(box))
            {
                box.RenderInfo.Add(canvas.Render(wave, 10f, 25f, out bool full, 500));
                // Invalidate and Update paint synchronously, so the trace is on screen before the
                // capture.
                box.Invalidate(new Rectangle(0, 0, 399, 200));
                box.Update();
                using (var shot = new Bitmap(400, 200))
                {
                    using (var g = Graphics.FromImage(shot))
                        g.CopyFromScreen(box.PointToScreen(Point.Empty), Point.Empty, shot.Size);
                    for (int x = 0; x < 400; x++)
                        for (int y = 0; y < 200; y++)
                            if (shot.GetPixel(x, y).G > 150 && shot.GetPixel(x, y).R < 100)
                                green++;
                }
            }
            // Painting consumes the queued render, leaving RenderInfo empty.
            Assert.Empty(box.RenderInfo);
            Assert.True(green > 200, green + " trace pixels");
        }
    }
}
