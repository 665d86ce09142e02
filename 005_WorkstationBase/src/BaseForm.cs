/*
 * Base window that other forms build on: Load takes the shared entities instance and language
 * table, localizes and rescales child controls, places the form and picks its icon, and sets up
 * the ECG_preprocess and ECG_diagnose routines for forms marked with AutoResizeAttribute. Shown
 * then translates grid headers, sizes combo box drop-downs, wires hover tooltips for combo boxes
 * whose text does not fit, and lays out tool strip items with images read from disk. The single
 * toolTip1 is shared by every combo box, and its Tag remembers the combo box whose tip was shown
 * by hand so that later mouse events can hide it. On closing, owned forms are closed first; on
 * closed, cached tool strip images are disposed, ECG teardown is scheduled for the same marked
 * forms, and Onclosed runs last.
 */
using System;
using System.Windows.Forms;
using Fennemex.Common;
using System.IO;
using Newtonsoft.Json.Linq;
using System.Drawing;
using System.ComponentModel;
using Fennemex.Component;
using Fennemex.Utilities;
using Fennemex.Component.Controls;
using Fennemex.DAL;
using System.Threading;
using Workstation.Base.ecg_algorithm;

namespace Workstation.Base
{
    public partial class BaseForm : Form
    {
        /// <summary>
        /// Assigned only in Load, so it is null in the constructor and in anything that runs before
        /// Load.
        /// </summary>
        protected FennemexEntities _MyEntities;

        /// <summary>
        /// Set from CommonValues.Langs during Load; the rest of this class reads CommonValues.Langs
        /// directly.
        /// </summary>
        protected PersistDictionary<string> _langs;

        /// <summary>
        /// Invoked as the final step of FormClosed, after image disposal and ECG teardown
        /// scheduling; left null, nothing is called.
        /// </summary>
        public Action Onclosed;

        /// <summary>
        /// Builds only the designer components; all runtime setup waits for Load, where Owner and
        /// Name are already known.
        /// </summary>
        public BaseForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Order matters: the language table must be in place before initControls localizes text,
        /// and initControls may hide the form, which the final step undoes.
        /// </summary>
        private void BaseForm_Load(object sender, EventArgs e)
        {
            _MyEntities = FennemexEntities.Instance;
            _langs = CommonValues.Langs;
            AutoScaleMode = AutoScaleMode.None;

            initControls();

            initWindowState();

            if (DesignMode == false)
            {
                // The same attribute test guards teardown in FormClosed, so ECG initialization and
                // Deinit stay paired per form.
                if (PubFuns.IsAttributeDefined(this, typeof(AutoResizeAttribute), true))
                {
                    // A failure is logged and not rethrown, so the form still finishes loading
                    // without the ECG routines.
                    try
                    {
                        ECG_preprocess.Init(CommonValues.EcgSettings);
                        ECG_diagnose.Init(CommonValues.EcgSettings, 0);
                        Thread.Sleep(50);
                    }
                    catch (Exception E)
                    {
                        Logger.CreateLog(E, "Ecg_Initialization", false);
                    }
                }
            }

            // initControls may hide the form for non-2052 languages; it is made visible again after
            // the Load handlers, since Mono raises Shown at once when Visible is set here.
            if (this.Visible == false)
            {
                this.BeginInvoke((MethodInvoker)(() => this.Visible = true));
            }
        }

        /// <summary>
        /// Walks the open forms from the end (Count 3 visits 2, 1, 0), so forms leaving the
        /// collection as they close do not shift indices that are still to be visited.
        /// </summary>
        private void BaseForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            var openForms = Application.OpenForms;
            int j = openForms.Count;
            while (j-- > 0)
            {
                if (openForms[j].Owner == this)
                {
                    openForms[j].Close();
                }
            }
        }

        /// <summary>
        /// Each ToolStripEx keeps original and disabled image dictionaries; their images are
        /// disposed here, with null entries skipped.
        /// </summary>
        private void BaseForm_FormClosed(object sender, FormClosedEventArgs e)
        {
            foreach (ToolStripEx toolStrip in CommonFuns.RetriveSubControls<ToolStripEx>(this))
            {
                if (toolStrip.OriginalImages != null)
                {
                    foreach (Image image in toolStrip.OriginalImages.Values)
                    {
                        if (image != null)
                            image.Dispose();
                    }
                }

                if (toolStrip.DisabledImages != null)
                {
                    foreach (Image image in toolStrip.DisabledImages.Values)
                    {
                        if (image != null)
                            image.Dispose();
                    }
                }
            }

            // Deinit goes through PubFuns.DelayDoWork instead of running inline; the delegate
            // reports success by returning true.
            if (PubFuns.IsAttributeDefined(this, typeof(AutoResizeAttribute), true))
            {
                PubFuns.DelayDoWork(() =>
                {
                    ECG_preprocess.Deinit();
                    ECG_diagnose.Deinit();
                    return true;
                }, 200, 1, null);
            }

            if (Onclosed != null)
                Onclosed();
        }

        private void BaseForm_Shown(object sender, EventArgs e)
        {
            if (DesignMode)
            {
                return;
            }

            // A column header is used as a key into the language table; headers without an entry
            // keep their text.
            foreach (DataGridView dgv in CommonFuns.RetriveSubControls<DataGridView>(this))
            {
                foreach (DataGridViewColumn dgvc in dgv.Columns)
                {
                    string key = dgvc.HeaderText;
                    if (CommonValues.Langs.ContainsKey(key))
                    {
                        dgvc.HeaderText = CommonValues.Langs[key];
                        dgvc.AutoSizeMode = dgvc.AutoSizeMode;
                    }
                    bool b = dgvc.Visible;
                }
            }

            // Each combo box gets a drop-down as wide as its widest item and a tooltip state that
            // follows the selected text.
            foreach (ComboBox cbx in CommonFuns.RetriveSubControls<ComboBox>(this))
            {
                // 设置下拉区域的宽度
                cbx.DropDownWidth = CommonFuns.GetMaxWidthOfComboxItems(cbx, 0);

                cbx.SelectedIndexChanged += cbx_SelectedIndexChanged;
                // Called once by hand so the tooltip matches the initial selection; the handler
                // does not read its event args, so null is accepted.
                cbx_SelectedIndexChanged(cbx, null);

                Control parentCtl = cbx.Parent;

                if (parentCtl != null)
                {
                    // Hover is tracked on the parent, which finds the combo box under the pointer
                    // in parentCtl_MouseMove.
                    parentCtl.MouseMove += parentCtl_MouseMove;
                    parentCtl.MouseLeave += parentCtl_MouseLeave;
                }
            }

            // Items get a fixed width that depends on the language ID, and an image loaded from
            // Config\MenuImage named after the item.
            foreach (ToolStripEx toolStripEx in CommonFuns.RetriveSubControls<ToolStripEx>(this))
            {
                toolStripEx.LayoutStyle = ToolStripLayoutStyle.Flow;

                Graphics g = toolStripEx.CreateGraphics();

                try
                {
                    foreach (ToolStripItem item in toolStripEx.Items)
                    {
                        //根据定义的像素值显示 
                        item.AutoSize = false;
                        if (CommonValues.LanguageID == 2052)
                        {
                            item.Width = 78;
                        }
                        else
                        {
                            item.Width = 100;
                        }

                        if (!string.IsNullOrEmpty(item.Name))
                        {
                            // The first three characters of the item name are dropped and the rest
                            // is lowercased, e.g. "tsbPrint" becomes "print.png"; names must have
                            // at least three characters for Substring(3).
                            string picname = PubFuns.GetBaseDirectory() + @"\Config\MenuImage\" + item.Name.Substring(3).ToLower() + ".png";
                            item.Image = CommonFuns.GetImageFromFile(picname, false, 32, 32);
                        }

                        int height = item.Height;
                        if (item.Width < 60)
                        {
                            item.Width = 60;
                            item.Height = height;
                        }
                    }
                }
                finally
                {
                    if (g != null)
                    {
                        g.Dispose();
                    }
                }

            }
        }

        /// <summary>
        /// Gives every page control the language table, then, for language IDs other than 2052,
        /// lets buttons grow with their translated text before loading control text and scaling.
        /// </summary>
        private void initControls()
        {
            foreach (FennemexPage lz in CommonFuns.RetriveSubControls<FennemexPage>(this))
            {
                lz.Langs = CommonValues.Langs;
            }

            if (CommonValues.LanguageID != 2052)
            {
                foreach (RoundButton rd in CommonFuns.RetriveSubControls<RoundButton>(this))
                {
                    if ((string)rd.Name == "button3" && (string)rd.Text == "ButtonText")
                    {
                        continue;
                    }

                    // This test does not depend on the button, so on a form with that name every
                    // button is skipped.
                    if ((string)this.Name == "FormWorkList1")
                    {
                        continue;
                    }

                    // Only buttons outside any TableLayoutPanel are changed, since a table cell
                    // fixes its own size.
                    if (CommonFuns.GetSpecifiedParent(rd, typeof(TableLayoutPanel)) == null)
                    {
                        rd.AutoSize = true;
                        rd.MinimumSize = new Size(84, 0);
                        // A zero width in MaximumSize leaves the width unbounded, so a button is
                        // at least 84 px wide, grows with its text, and is at most 28 px high.
                        rd.MaximumSize = new Size(0, 28);
                    }
                }

                this.Hide();
            }

            if (!DesignMode)
            {
                UIFuns.LoadControlText(this);
            }

            UIFuns.SetControls(this, 0.75f, true);
        }

        /// <summary>
        /// Centers the form on its owner using the owner's position and both client sizes; e.g.
        /// owner Left 100, owner client width 1184, own client width 600 gives Left = 100 + 584 / 2
        /// = 392.
        /// </summary>
        private void initWindowState()
        {
            if (Owner != null)
            {
                if (this.StartPosition == FormStartPosition.CenterScreen || this.StartPosition == FormStartPosition.CenterParent)
                {
                    this.Left = Owner.Left + ((Owner.ClientSize.Width - this.ClientSize.Width) / 2);
                    this.Top = (Owner.Top + ((Owner.ClientSize.Height - this.ClientSize.Height) / 2));
                }
            }

            string file1 = Application.StartupPath + "\\Resources\\Images\\FennemexNoProcessIcon.ico";
            string file = Application.StartupPath + "\\Resources\\Images\\Fennemex.ico";

            // Maximized forms and the three named forms take one icon, all others the alternative
            // one; if the chosen file is missing the current icon stays.
            if (this.Name == "ExercisePrintForm" || this.Name == "ecgPrint"
                || this.WindowState == FormWindowState.Maximized || this.Name == "FormWorkList1")
            {
                if (File.Exists(file))
                {
                    Icon = new Icon(file);
                }
                return;
            }

            if (File.Exists(file1))
            {
                Icon = new Icon(file1);
            }
        }

        /// <summary>
        /// The static tooltip carries the full text only when the combo box is enabled and its text
        /// overflows; otherwise it is cleared with an empty string.
        /// </summary>
        private void cbx_SelectedIndexChanged(object sender, EventArgs e)
        {
            if (sender == null)
                return;

            ComboBox cbx = sender as ComboBox;

            if (cbx.Enabled && this.shouldShowTip(cbx))
            {
                toolTip1.SetToolTip(cbx, cbx.Text);
            }
            else
            {
                toolTip1.SetToolTip(cbx, "");
            }
        }

        /// <summary>
        /// Shows a tip by hand, centered below the combo box, only when that combo box has no
        /// static tooltip, for example because it is disabled, and records it in Tag for later
        /// hiding.
        /// </summary>
        private void parentCtl_MouseMove(object sender, MouseEventArgs e)
        {
            Control actualCtl = null;
            ComboBox actualCbx = null;
            bool controlFound = false;

            actualCtl = sender as Control;
            if (actualCtl != null)
                actualCtl = actualCtl.GetChildAtPoint(e.Location);

            if (actualCtl != null && actualCtl.Visible && actualCtl is ComboBox)
            {
                actualCbx = actualCtl as ComboBox;

                if (this.shouldShowTip(actualCbx))
                {
                    if (string.IsNullOrEmpty(toolTip1.GetToolTip(actualCbx)))
                    {
                        toolTip1.Show(actualCbx.Text, actualCbx, actualCbx.Width / 2, actualCbx.Height + 1);
                        toolTip1.Tag = actualCbx;
                    }
                    controlFound = true;
                }
            }

            // The pointer is over no overflowing combo box, so the tip recorded in Tag is hidden;
            // Tag itself stays set.
            if (!controlFound)
            {
                if (toolTip1.Tag != null)
                {
                    Control ori = toolTip1.Tag as Control;
                    toolTip1.Hide(ori);
                }
            }
        }

        /// <summary>
        /// Leaving the parent hides the hand-shown tip the same way MouseMove does.
        /// </summary>
        private void parentCtl_MouseLeave(object sender, EventArgs e)
        {
            if (toolTip1.Tag != null)
            {
                ComboBox ori = toolTip1.Tag as ComboBox;
                toolTip1.Hide(ori);
            }
        }

        /// <summary>
        /// Compares the text width in pixels against the box width less 16 px for non-Simple styles
        /// or 2 px for Simple; e.g. a 120 px DropDown box with 110 px of text gives 110 &gt; 104,
        /// so the tip is needed.
        /// </summary>
        private bool shouldShowTip(ComboBox cbx)
        {
            bool ret = false;
            int ctlLength = 0;
            Graphics g = null;

            try
            {
                g = cbx.CreateGraphics();
                g.PageUnit = GraphicsUnit.Pixel;
                Size length = TextRenderer.MeasureText(g, cbx.Text, cbx.Font);

                if (cbx.DropDownStyle != ComboBoxStyle.Simple)
                {
                    ctlLength = cbx.Width - 16;
                }
                else
                {
                    ctlLength = cbx.Width - 2;
                }

                if (length.Width > ctlLength)
                {
                    ret = true;
                }
            }
            finally
            {
                if (g != null)
                {
                    g.Dispose();
                }
            }

            return ret;
        }

        /// <summary>
        /// For each of the three editor types the logic is the same: the value without its last
        /// space-separated part goes into the editor, and edits are copied back to originalTextBox;
        /// any other editor type is left untouched.
        /// </summary>
        protected void setEditor(TextBox originalTextBox, PropertyEditorInfo editorInfo, string propValue)
        {
            ParameterEditor1 editor1 = editorInfo.Editor as ParameterEditor1;
            if (editor1 != null)
            {
                string[] strValues = splitByLastSpace(propValue);

                editor1.Value = strValues[0];
                editorInfo.EditingControl = editor1.EditingTextBox;
                // The handler stored in editorInfo is removed before a new one is stored and
                // attached, so calling setEditor again on the same editor does not stack handlers.
                editor1.ValueChanged -= editorInfo.ValueChangeEventHandler;
                editorInfo.ValueChangeEventHandler = new EventHandler(editor1_ValueChanged);
                editor1.ValueChanged += editorInfo.ValueChangeEventHandler;
                return;
            }

            ParameterEditor2 editor2 = editorInfo.Editor as ParameterEditor2;
            if (editor2 != null)
            {
                string[] strValues = splitByLastSpace(propValue);

                editor2.Value = strValues[0];
                editorInfo.EditingControl = editor2.EditingTextBox;
                editor2.ValueChanged -= editorInfo.ValueChangeEventHandler;
                editorInfo.ValueChangeEventHandler = new EventHandler(editor2_ValueChanged);
                editor2.ValueChanged += editorInfo.ValueChangeEventHandler;

                return;
            }

            ParameterEditor3 editor3 = editorInfo.Editor as ParameterEditor3;
            if (editor3 != null)
            {
                string[] strValues = splitByLastSpace(propValue);

                editor3.Value = strValues[0];
                editorInfo.EditingControl = editor3.EditingTextBox;
                editor3.ValueChanged -= editorInfo.ValueChangeEventHandler;
                editorInfo.ValueChangeEventHandler = new EventHandler(editor3_ValueChanged);
                editor3.ValueChanged += editorInfo.ValueChangeEventHandler;

                return;
            }

            void editor1_ValueChanged(object o, EventArgs e1)
            {
                originalTextBox.Text = editor1.Value;
            }

            void editor2_ValueChanged(object o, EventArgs e1)
            {
                originalTextBox.Text = editor2.Value;
            }

            void editor3_ValueChanged(object o, EventArgs e1)
            {
                originalTextBox.Text = editor3.Value;
            }
        }

        /// <summary>
        /// Splits at the last space only: "12 5 mm" gives ["12 5", "mm"], "abc " gives ["abc", ""],
        /// and "abc" gives ["abc"]; input must not be null.
        /// </summary>
        private string[] splitByLastSpace(string input)
        {
            int index = input.LastIndexOf(' ');

            if (index != -1)
            {
                var part1 = input.Substring(0, index);
                var part2 = input.Substring(index + 1);
                return new string[] { part1, part2 };
            }
            else
            {
                return new string[] { input };
            }
        }
    }
}
