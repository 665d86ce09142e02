/*
 * Hooks the property grid's in-place text editor so that typing into certain report properties is
 * filtered or acted on, and handles the toolbar's quick actions. Selecting a grid row finds the
 * editor box by reflection and stores it in _PropertyGridTextBox with its Name set to the property
 * name. The key and text handlers then branch on that name: age entry is limited to digits and
 * clamped, and the ratio row recomputes a related value. The toolbar handler toggles layout
 * panels, redraws the waveform and exports a PDF, and reports any exception as a warning.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using Newtonsoft.Json.Linq;
using Fennemex.Common;
using Fennemex.Component.Controls;
using Fennemex.Utilities;

namespace Workstation.Base {
    public partial class BaseReportBrowse : BaseDialogForm
    {
        void propertyGrid_SelectedGridItemChanged(object sender, SelectedGridItemChangedEventArgs e)
        {
            // Cleared first so that a row without an editable box leaves both handlers with
            // nothing to act on, because they return on null.
            _PropertyGridTextBox = null;
            var item = propertyGrid.SelectedGridItem;
            // A category row has no property descriptor, so there is nothing to edit.
            if (item == null || item.PropertyDescriptor == null) return;
            // The grid's inner view is a non-public field, read by reflection, because the
            // in-place edit box is only reachable among that view's child controls. Mono names
            // the field property_grid_view.
            var propGridView = (Control)(propertyGrid.GetType().GetField("gridView", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance)
                ?? typeof(PropertyGrid).GetField("property_grid_view", BindingFlags.Instance | BindingFlags.NonPublic)).GetValue(propertyGrid);

            // Refreshes each UserControl child of the view before the search for the editor box.
            foreach (Control control in propGridView.Controls)
            {
                if (control is UserControl)
                {
                    control.Refresh();
                }
            }

            // The editor box is matched by its type name because that type is internal to Windows
            // Forms and cannot be named in a cast: the view's GridViewEdit in .NET Framework, the
            // PGTextBox inside the view's PropertyGridTextBox in Mono.
            foreach (Control control in propGridView.Controls.Cast<Control>().SelectMany(c => c.Controls.Cast<Control>().Prepend(c)))
            {
                if (control.GetType().Name != "GridViewEdit" && control.GetType().Name != "PGTextBox")
                {
                    continue;
                }
                var textBox = control as TextBox;
                // A read-only match does not end the search. The loop moves on to the next
                // candidate.
                if (textBox == null || textBox.ReadOnly)
                {
                    continue;
                }
                _PropertyGridTextBox = textBox;
                // The handlers recognise the property only through this Name, so it must be set
                // before they run.
                _PropertyGridTextBox.Name = item.PropertyDescriptor.Name;
                // The length limit depends only on the language setting: 32 characters when it is
                // 2052, and 64 otherwise.
                _PropertyGridTextBox.MaxLength = CommonValues.LanguageID == 2052 ? 32 : 64;
                break;
            }

            var isTextEditable = true;
            foreach (Attribute attr in item.PropertyDescriptor.Attributes)
            {
                var type = attr.GetType();
                if (type == Type.GetType("System.ComponentModel.FlagsAttribute"))
                {
                    var propertyInfo = Type.GetType("System.ComponentModel.FlagsAttribute").GetProperty("IsFlags");
                    if (propertyInfo != null && !Convert.ToBoolean(propertyInfo.GetValue(attr, null)))
                    {
                        isTextEditable = false;
                    }
                }
                else if (type == typeof(ReadOnlyAttribute))
                {
                    var fieldInfo = typeof(ReadOnlyAttribute).GetField("NumberEditable", BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.CreateInstance);
                    // When this attribute's non-public NumberEditable field is true, focus moves
                    // to txtResult and no handlers are attached for this row.
                    if (fieldInfo != null && Convert.ToBoolean(fieldInfo.GetValue(attr)))
                    {
                        txtResult.Focus();
                        return;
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

            // Removing the handlers before adding them keeps one subscription each when the grid
            // hands back the same box for another row.
            _PropertyGridTextBox.TextChanged -= propertyGridEditTextBox_TextChanged;
            _PropertyGridTextBox.KeyPress -= propertyGridEditTextBox_KeyPress;
            _PropertyGridTextBox.TextChanged += propertyGridEditTextBox_TextChanged;
            _PropertyGridTextBox.KeyPress += propertyGridEditTextBox_KeyPress;
        }

        void propertyGridEditTextBox_KeyPress(object sender, KeyPressEventArgs e)
        {
            if (_PropertyGridTextBox == null || !_PropertyGridTextBox.Focused)
            {
                return;
            }

            // For the age row, only digits and backspace (char 8) pass. Any other key is
            // swallowed.
            if ("H_TpPeMilliMin".Equals(_PropertyGridTextBox.Name) && e.KeyChar != 8 && !char.IsDigit(e.KeyChar))
            {
                e.Handled = true;
                return;
            }

            // Keys are also swallowed for any property whose _editableParas entry has
            // isTextEditable set to true.
            if (_editableParas.Where(x => x.Value.isTextEditable).ToDictionary(x=>x.Key,x=>x.Value).ContainsKey(_PropertyGridTextBox.Name))
            {
                e.Handled = true;
            }
        }

        void propertyGridEditTextBox_TextChanged(object sender, EventArgs e)
        {

            if (_PropertyGridTextBox == null)
            {
                return;
            }

            if ("H_TpPeMilliMin".Equals(_PropertyGridTextBox.Name))
            {
                // Text changes made while the box lacks focus, such as the grid filling in a
                // value, are ignored.
                if (!_PropertyGridTextBox.ContainsFocus)
                {
                    return;
                }
                // The caret and selection are saved here so they can be put back after
                // refreshPropertyGrid below.
                var selectionStart = _PropertyGridTextBox.SelectionStart;
                var selectionLength = _PropertyGridTextBox.SelectionLength;

                if (_PropertyGridTextBox.Text.Length <= 0)
                {
                    return;
                }

                var age = _PropertyGridTextBox.Text.ValParseToInt();
                // The text is clamped to 0–150. For example, typing "200" replaces the text with
                // "150", and a negative number empties the box.
                if (age < 0)
                {
                    _PropertyGridTextBox.Text = string.Empty;
                }
                else if (age > 150)
                {
                    _PropertyGridTextBox.Text = "150";
                }

                // No work is done when the text already equals the stored age.
                if (curReportInfo.Age.ToString() == _PropertyGridTextBox.Text)
                {
                    return;
                }

                // An empty unit defaults to "Y", so an entry of 30 gives AgeStr "Y30". With a unit
                // already set, AgeStr is rebuilt only when the language ID is 1049. In every other
                // case the method returns without refreshing.
                if (curReportInfo.AgeUnit == "")
                {
                    curReportInfo.AgeUnit = "Y";
                    curReportInfo.AgeStr = "Y" + age.ToString();
                }
                else if (CommonValues.LanguageID == 1049)
                {
                    curReportInfo.AgeStr = CommonFuns.GetAgeUnits(getAgeUnit(curReportInfo.AgeUnit), age.ToString());
                }
                else
                {
                    return;
                }

                refreshPropertyGrid();
                _PropertyGridTextBox.Focus();
                _PropertyGridTextBox.SelectionStart = selectionStart;
                _PropertyGridTextBox.SelectionLength = selectionLength;
            }
            else if ("H_Rv5sv1Ratio".Equals(_PropertyGridTextBox.Name))
            {
                // Both parts are read from the stored Rv5sv1Ratio text at indexes 0 and 1, not
                // from the box text. The derived Rv5sv1Plus text is then written back and the grid
                // is redrawn.
                var rv5val = CommonFuns.GetDoubleValueFromPropertyText(curReportInfo.Rv5sv1Ratio, 0);
                var sv1val = CommonFuns.GetDoubleValueFromPropertyText(curReportInfo.Rv5sv1Ratio, 1);
                string rv5Sv1NorVal;
                string rv5Sv1AppVal;
                CommonFuns.GetTextForRv5Sv1(rv5val, sv1val, out rv5Sv1NorVal, out rv5Sv1AppVal, false);
                curReportInfo.Rv5sv1Plus = rv5Sv1AppVal;
                propertyGrid.Refresh();
            }
        }

        void toolStrip1_ItemClicked(object sender, ToolStripItemClickedEventArgs e)
        {
            try
            {
                var quickActionName = e.ClickedItem.Name;
                if (quickActionName == "tsmiPropartyGrid")
                {
                    // Flips the hide flag and then applies it. The waveform is redrawn because the
                    // drawing area changes size.
                    _hideGrid = !_hideGrid;
                    this.TogglePropertyGridView();
                    drawWaveData(_ecgData);
                }
                else if (quickActionName == "tsmiAddSv1Height")
                {
                    // Showing or hiding tableLayoutPanel2 also passes 1 or 2 to
                    // DisplayChildControl for both picBoard and tlpScroller, keeping them in step
                    // with that panel.
                    if (tableLayoutPanel2.Visible)
                    {
                        tableLayoutPanel2.Visible = false;
                        tableLayoutPanel1.DisplayChildControl(picBoard, 2);
                        tableLayoutPanel1.DisplayChildControl(tlpScroller, 2);
                    }
                    else
                    {
                        tableLayoutPanel2.Visible = true;
                        tableLayoutPanel1.DisplayChildControl(picBoard, 1);
                        tableLayoutPanel1.DisplayChildControl(tlpScroller, 1);
                    }
                    if (tlpScroller.Visible)
                    {
                        labBegin.Text = string.Empty;
                    }
                    // Lead info is rebuilt before the redraw so the new layout is drawn with
                    // current data.
                    setLeadDataInfo();
                    drawWaveData(_ecgData);
                }
                else if (quickActionName == "tsmiExportPdf")
                {
                    ExportPdf();
                }
            }
            catch (Exception ex)
            {
                // A failing action is logged and shown as a warning instead of being thrown out of
                // the event handler.
                Logger.CreateLog(ex, "toolStrip1_ItemClicked", false);
                this.ShowWarningMessage(ex.Message, "", false);
            }
        }
    }
}
