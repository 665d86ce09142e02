/*
 * Sets up the average-template dialog: init fills the table of editable template parameters and
 * then builds one drawing tab per lead. When a property-grid row is selected, the grid's inline
 * edit box is found, stored in _PropertyGridTextBox, given a length limit and hooked to the key
 * handler. That shared field is what the KeyPress and TextChanged handlers read, and they do
 * nothing unless it is set and has focus. Typing into an edit box that shows the Rv5sv1Ratio name
 * recomputes the interpretation text from the template values.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Workstation.Base;
using Fennemex.Common;
using Fennemex.Component.Controls;

namespace Ecg.Report
{
    public partial class AverageTemplate : BaseDialogForm
    {
        void propertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Cleared first so a stale edit box from the previous row is never used if no editable
            // box is found below.
            _PropertyGridTextBox = null;
            // The first child of the property grid is taken as the grid view that hosts the inline
            // editors.
            Control propGridView = propertyGrid.Controls[0];
            GridItem selectedItem = propertyGrid.SelectedGridItem;

            // Any UserControl children shown for an earlier row are hidden before the new row is
            // handled.
            foreach (Control ctrl in propGridView.Controls)
            {
                if (ctrl is UserControl)
                {
                    ctrl.Hide();
                }
            }

            // A category row (selected by btnSave_Click) has no property and no edit box.
            if (selectedItem.PropertyDescriptor == null)
                return;

            foreach (Control cd in propGridView.Controls)
            {
                // Only a TextBox whose type name contains "PropertyGridView" counts as the grid's
                // edit box; read-only ones are passed over.
                if (cd.GetType().ToString().Contains("PropertyGridView") && cd is TextBox)
                {
                    TextBox textbox = (TextBox)cd;
                    if (!textbox.ReadOnly)
                    {
                        string propertyName = selectedItem.PropertyDescriptor.Name;
                        _PropertyGridTextBox = textbox;

                        _PropertyGridTextBox.Text = propertyName;
                        // A LanguageID of 2052 limits input to 32 characters; any other value
                        // allows 64.
                        _PropertyGridTextBox.MaxLength = CommonValues.LanguageID == 2052 ? 32 : 64;
                        break;
                    }
                }
            }

            bool isTextEditable = true;

            // A non-public "flags" field of ReadOnlyAttribute is read by reflection; when it
            // converts to true, focus goes to txtResult and no handlers are attached.
            foreach (Attribute attr in selectedItem.PropertyDescriptor.Attributes)
            {
                if (attr.GetType() == typeof(MergablePropertyAttribute))
                {
                    PropertyInfo propertyInfo = typeof(MergablePropertyAttribute).GetProperty("SelectedGridItem");
                    if (propertyInfo != null)
                    {
                        if (!Convert.ToBoolean(propertyInfo.GetValue(attr, null)))
                        {
                            isTextEditable = false;
                        }
                    }
                }
                else if (attr.GetType() == typeof(ReadOnlyAttribute))
                {
                    FieldInfo fieldInfo = typeof(ReadOnlyAttribute).GetField("flags", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance);
                    if (fieldInfo != null)
                    {
                        if (Convert.ToBoolean(fieldInfo.GetValue(attr)))
                        {
                            txtResult.Focus();
                            return;
                        }
                    }
                }
            }

            if (!isTextEditable)
            {
                return;
            }

            if (_PropertyGridTextBox == null)
            {
                return;
            }

            // Removing before adding keeps one KeyPress subscription on the box even if the same
            // row is selected repeatedly.
            _PropertyGridTextBox.KeyPress -= new KeyPressEventHandler(propertyGridEditTextBox_KeyPress);
            _PropertyGridTextBox.KeyPress += new KeyPressEventHandler(propertyGridEditTextBox_KeyPress);

            //选中编辑属性时，属性对应的属性编辑框全选
            int focusTimes = 0;
            // The closure captures its own copy of the box and its own counter, so later changes
            // to _PropertyGridTextBox do not redirect it, and SelectAll runs only on the first
            // focus after this selection.
            TextBox focusTextBox = _PropertyGridTextBox;
            _PropertyGridTextBox.GotFocus += new EventHandler(delegate
                                                                    {
                                                                        if (focusTimes == 0)
                                                                        {
                                                                            focusTextBox.SelectAll();
                                                                            focusTimes += 1;
                                                                        }
                                                                    });
        }

        void propertyGridEditTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_PropertyGridTextBox ==null || !_PropertyGridTextBox.ContainsFocus)
            {
                return;
            }

            // A key is swallowed when the box text exactly matches a parameter name flagged
            // isTextEditable; e.g. text "SweepSpeed" makes every keystroke Handled.
            if (_editableParas.Where(o => o.Value.isTextEditable).ToDictionary(o => o.Key, o => o.Value).Keys.Contains(_PropertyGridTextBox.Text))
            {
                e.Handled = true;
            }
        }

        void propertyGridEditTextBox_TextChanged(object sender, EventArgs e)
        {
            if (_PropertyGridTextBox == null || !_PropertyGridTextBox.ContainsFocus)
            {
                return;
            }

            // Only the exact text "Rv5sv1Ratio" triggers the recalculation; any other text leaves
            // the template unchanged.
            if (!"Rv5sv1Ratio".Equals(_PropertyGridTextBox.Text))
            {
                return;
            }

            string resultText;
            string commentText;
            // Unparseable property text falls back to 0 for the ratio and 1 for the amplitude
            // scaler.
            double? rv5Asv1 = CommonFuns.GetDoubleValueFromPropertyText(_templateInfo.Rv5sv1Ratio, 0);
            double? amplitudeScaler = CommonFuns.GetDoubleValueFromPropertyText((string)_templateInfo.AmplitudeScaler, 1);
            CommonFuns.GetTextForRv5Sv1(rv5Asv1, amplitudeScaler, out resultText, out commentText, false);

            // Only the comment output is kept; resultText is discarded, and the grid refresh
            // displays the new interpretation text.
            _templateInfo.InterpretationText = commentText;
            this.propertyGrid.Refresh();
        }

        #region 初始化全局变量
        void init()
        {
            #region Dictionary
            // Keys match the property names shown in the grid, which is what the KeyPress lookup
            // compares against; each of the eight entries is created with the flag true.
            _editableParas = new Dictionary<string, PropertyEditorInfo>();
            _editableParas["Templates"] = new PropertyEditorInfo("Templates", new ParameterEditor1("Templates") { Name = "txtTemplates" }, true);
            _editableParas["TemplateUnit"] = new PropertyEditorInfo("TemplateUnit", new ParameterEditor1("TemplateUnit") { Name = "txtTemplateUnit" }, true);
            _editableParas["AmplitudeScaler"] = new PropertyEditorInfo("AmplitudeScaler", new ParameterEditor1("AmplitudeScaler") { Name = "txtAmplitudeScaler" }, true);
            _editableParas["SweepSpeed"] = new PropertyEditorInfo("SweepSpeed", new ParameterEditor1("SweepSpeed") { Name = "txtSweepSpeed" }, true);
            _editableParas["TemplateAmplitude"] = new PropertyEditorInfo("TemplateAmplitude", new ParameterEditor2("TemplateAmplitude"), true);
            _editableParas["TemplateDuration"] = new PropertyEditorInfo("TemplateDuration", new ParameterEditor3("TemplateDuration"), true);
            _editableParas["Rv5sv1Ratio"] = new PropertyEditorInfo("Rv5sv1Ratio", new ParameterEditor2("Rv5sv1Ratio"), true);
            _editableParas["InterpretationText"] = new PropertyEditorInfo("InterpretationText", new ParameterEditor1("InterpretationText") { Name = "txtInterpretationText" }, true);
            #endregion

            // The UI is built only after the parameter table exists.
            initUI();
        }
        #endregion

        private void initUI()
        {
            #region 加载lead对应的页面
            // One background bitmap is drawn once and shared by every lead's picture box and by
            // picboxAll.
            Bitmap gd = drawBackGrid();
            List<Lead>.Enumerator enumerator = SampleSettings.RelatedLeads.GetEnumerator();
            try
            {
                while (enumerator.MoveNext())
                {
                    Lead lead = enumerator.Current;
                    // Together these two checks leave only leads whose Index is 11 or lower.
                    if (lead.Index >= 100)
                    {
                        continue;
                    }

                    if (lead.Index > 11)
                    {
                        continue;
                    }

                    // Each tab is keyed by the lead's RealName and captioned with its Alias.
                    TabPage tp = new TabPage();
                    tp.Name = lead.RealName;
                    tp.BackColor = Color.White;
                    tp.UseVisualStyleBackColor = true;
                    tp.Text = lead.Alias;
                    PictureBox picbox = new PictureBox();
                    picbox.BackColor = Color.Transparent;
                    picbox.Dock = DockStyle.Fill;
                    picbox.BackgroundImage = gd;
                    // All lead picture boxes share the same mouse and paint handlers, so the
                    // handlers must tell the boxes apart through the sender.
                    picbox.MouseMove += new MouseEventHandler(picbox_MouseMove);
                    picbox.MouseDown += new MouseEventHandler(picbox_MouseDown);
                    picbox.MouseUp += new MouseEventHandler(picbox_MouseUp);
                    picbox.Paint += new PaintEventHandler(picbox_Paint);
                    tp.Controls.Add(picbox);

                    tabControl.TabPages.Add(tp);
                }
            }
            finally
            {
                // The enumerator is disposed even if building a tab throws.
                enumerator.Dispose();
            }

            this.picboxAll.BackgroundImage = gd;
            #endregion
        }
    }
}
