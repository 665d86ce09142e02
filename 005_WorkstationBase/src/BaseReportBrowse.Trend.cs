/*
 * Sets up the trend/interpretation part of the report browser: it lays out the interpretation tool
 * strip, attaches the form's property grid, and places a measure-parameter editor over the grid's
 * text box. ShowPropertyGrid_trend relies on shared state: the text box in _PropertyGridTextBox,
 * whose Tag is a key into _editableParas, which maps keys to editor info.
 * findMeasureParasToSpecifedHandle resolves a parameter name to its editor, either by control name
 * or by key substring. setFormEditor passes its flags straight to the base form.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using System.Resources;
using Dicom.IO.Buffer;
using Fennemex.Publish;
using Fennemex.Bll;
using Fennemex.Dal;
using Fennemex.UI.Flaswork;
using Fennemex.DefineInfo;
using Workstation.Common;
using System.Data.Common;
using Fennemex.DAL;
using Fennemex.Common;
using Fennemex.UI.Flaswork.XmlForUI;
using Newtonsoft.Json;
using Fennemex.Utilities.Common;
using Fennemex.BLL;
using Fennemex.Utilities;
using Fennemex.Utilities.Util;

using Fennemex.Component.Controls;

namespace Workstation.Base
{
    public partial class BaseReportBrowse : BaseDialogForm
    {
        private TableLayoutPanel ReportPanel;
        private PictureBox ReportBoard;
        private ScrollBar ReportScroll;
        private System.Windows.Forms.PropertyGrid PropertyTrendGrigView;
        private RoundButton AppleLastBtn;
        private RoundButton AppleFirstBtn;
        private RoundButton AppleNextBtn;
        private RoundButton AppleCloseBtn;
        private RoundButton AppleSetBtn;
        /// <summary>
        /// Paging counters start at zero.
        /// </summary>
        private int _ReportPageCount = 0;
        private int _ReportPageCurrent = 0;
        /// <summary>
        /// Points at the same grid as PropertyTrendGrigView once ShowPropertyGrid_trend has run.
        /// </summary>
        private PropertyGrid propGridView;
        /// <summary>
        /// Created once, lazily, and reused so the same delegate instance can be removed and
        /// re-added.
        /// </summary>
        private PropertyValueChangedEventHandler _gridValueChangedHandler;
        /// <summary>
        /// Styles the strip and its items, then adds them in display order. Layout is suspended
        /// throughout so the strip is laid out once, at the end, instead of after every property
        /// change.
        /// </summary>
        protected void InitializeStripItems_interpretation(ToolStrip _StatusStripIntepert)
        {
            _StatusStripIntepert.SuspendLayout();
            _StatusStripIntepert.AutoSize = false;
            _StatusStripIntepert.Dock = DockStyle.None;
            _StatusStripIntepert.Size = new Size(0, 44);
            _StatusStripIntepert.Padding = new Padding(0, 0, 3, 1);
            _StatusStripIntepert.BackColor = Color.White;
            Pagelabel.Margin = new Padding(140, 6, 2, 8);
            Pagelabel.TextAlign = ContentAlignment.MiddleLeft;
            countset_button.Margin = new Padding(15, 6, 2, 7);
            Analysepage.Margin = new Padding(15, 6, 2, 7);
            browser2Edit.GripStyle = ToolStripGripStyle.Visible;
            browser2Edit.Stretch = true;
            browser2Edit.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.Prepage.Margin = new Padding(15, 6, 2, 7);
            this.Prepage.Name = "Prepage";
            this.Nextpage.Margin = new Padding(15, 6, 2, 7);
            this.Nextpage.Name = "Nextpage";
            this.Unitbutton.Margin = new Padding(15, 6, 2, 7);
            this.Unitbutton.TextImageRelation = TextImageRelation.ImageBeforeText;
            this.Unitbutton.TextAlign = ContentAlignment.MiddleRight;
            this.Analysepage.DisplayStyle = ToolStripItemDisplayStyle.TextAndImage;
            this.Analysepage.Size = new Size(36, 31);
            this.Analysepage.Text = "本页解析";
            this.Analysepage.AutoSize = false;
            this.Analysepage.BackColor = Color.White;
            this.Analysepage.GripMargin = new Padding(0);
            this.countset_button.Size = new Size(36, 31);
            this.countset_button.AutoSize = false;
            this.countset_button.BackColor = Color.White;
            this.countset_button.Name = "countset_button";
            this.countset_button.DisplayStyle = ToolStripItemDisplayStyle.Image;
            this.countset_button.Text = "评估标准";
            this.countset_button.ToolTipText = "分析参数";

            // Items appear in this order: page label, previous and next page buttons, this-page
            // analysis button, then the parameter button, each group split by a separator.
            _StatusStripIntepert.Items.AddRange(new ToolStripItem[] {
                this.Pagelabel,
                new ToolStripSeparator(),
                this.Prepage,
                this.Nextpage,
                new ToolStripSeparator(),
                this.Analysepage,
                new ToolStripSeparator(),
                this.countset_button
            });
            // ResumeLayout(false) skips the pending layout, and PerformLayout then runs exactly
            // one pass with every item in place.
            _StatusStripIntepert.ResumeLayout(false);
            _StatusStripIntepert.PerformLayout();
        }
        /// <summary>
        /// Created disabled, so it does not tick every 100 ms until Enabled is set or Start is
        /// called.
        /// </summary>
        Timer timeDis = new Timer()
        {
            Enabled = false,
            Interval = 100,
        };

        #region 报告视图初始化和元素添加
        /// <summary>
        /// 提供报告节点ID（Rid属性）和实例之间的快速查询
        /// </summary>
        private Dictionary<long, ReportContent> _FastListIdTable = new Dictionary<long, ReportContent>();
        List<ReportContent> _listBrowse = new List<ReportContent>();

        

        /// <summary>
        /// grid must be a PropertyGrid. For any other control the cast yields null and the handler
        /// wiring below dereferences it.
        /// </summary>
        public void ShowPropertyGrid_trend(Control grid, bool isTextEditable)
        {
            #region 添加参数表格
            propGridView = grid as PropertyGrid;
            this.PropertyTrendGrigView = grid as PropertyGrid;
            // One handler instance is kept, so this -= removes the one added by an earlier call
            // and the grid holds a single handler.
            if (_gridValueChangedHandler == null)
            {
                // Forwards grid edits to handleGridChanged.
                _gridValueChangedHandler = delegate (object o, PropertyValueChangedEventArgs args)
                {
                    handleGridChanged(o, args);
                };
            }
            propGridView.PropertyValueChanged -= _gridValueChangedHandler;
            propGridView.PropertyValueChanged += _gridValueChangedHandler;

            // The overlay editor is shown only when a grid text box has been recorded and editing
            // is allowed. Otherwise only the handler is wired.
            if (_PropertyGridTextBox != null && isTextEditable)
            {
                // The text box Tag holds the _editableParas key. A null Tag skips the overlay.
                var focusControlKey = _PropertyGridTextBox.Tag?.ToString();

                // 检查focusControlKey是否存在于配置中，且标记为测量参数
                if (focusControlKey != null && _editableParas.Keys.Contains(focusControlKey))
                {
                    var propertyEditorInfo = _editableParas[focusControlKey];
                    if (propertyEditorInfo.IsMeasureParameter && propertyEditorInfo.Editor != null)
                    {
                        var editor = propertyEditorInfo.Editor;

                        // Searches only the grid's direct children for a control named by the key.
                        // The editor is added only when none is found, so repeated calls do not
                        // stack duplicates.
                        var findPanrl = grid.Controls.Find(propertyEditorInfo.Key, false);
                        if (findPanrl.Length == 0)
                            grid.Controls.Add(editor);

                        // 设置编辑器样式和位置
                        editor.Size = _PropertyGridTextBox.Size;
                        // Keeps the text box's font family and style but fixes the size at 10.5
                        // points.
                        editor.Font = new Font(_PropertyGridTextBox.Font.FontFamily, 10.5F, _PropertyGridTextBox.Font.Style);
                        editor.Location = _PropertyGridTextBox.Location;

                        // 初始化编辑器
                        setEditor(_PropertyGridTextBox, propertyEditorInfo, _PropertyGridTextBox.Text);

                        // The editor has the same size and location as the text box, so bringing
                        // it to the front covers the text box completely.
                        editor.BringToFront();
                        editor.Show();

                        // 编辑控件获取焦点
                        var events = propertyEditorInfo.EditingControl;
                        if (events != null)
                        {
                            events.Focus();
                        }
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// 获取表格输入框的方式
        /// </summary>
        /// <param name="propGridView"></param>
        /// <returns></returns>
        private Control GetPropertyGridTextBoxType(Control propGridView, bool isTextEditable)
        {
            // Marks the grid event status only when a text box exists and editing is allowed. The
            // text box is returned in every case, including null.
            if (_PropertyGridTextBox != null && isTextEditable)
            {
                _PropertyGridEventStatus = true;
            }
            return _PropertyGridTextBox;
        }
        #endregion

        #region private method


        /// <summary>
        /// Changes the panel it is given and returns that same instance, so the call can be
        /// chained.
        /// </summary>
        private static TableLayoutPanel setTableLayoutPanelHandler(TableLayoutPanel _targetHandler, int columnCount, int rowCount)
        {
            TableLayoutPanel tableLayoutPanel = _targetHandler;
            tableLayoutPanel.ColumnCount = columnCount;
            tableLayoutPanel.RowCount = rowCount;
            return tableLayoutPanel;
        }

        /// <summary>
        /// 查找测量参数到指定的测量手柄
        /// </summary>
        /// <param name="propName">属性控件类型</param>
        /// <param name="arrangerType">报告布局样式</param>
        /// <param name="isDecideScrollBar">是否返回测量参数类型</param>
        /// <returns></returns>
        private Control findMeasureParasToSpecifedHandle(string propName, ReportArrangerType arrangerType, bool isDecideScrollBar, bool isLookUpEditor)
        {
            Control result = null;
            // Two-wave layouts look up the form's direct controls by name, trying the
            // "amendparasset1_" prefix before "amendparasset2_". One of the two is expected to
            // exist, because the result array is indexed without a length check.
            if (arrangerType == ReportArrangerType.TwoEcgWaves)
            {
                Control[] findAmendControl = base.Controls.Find("amendparasset1_" + propName, false);
                if (findAmendControl.Length == 0)
                    findAmendControl = base.Controls.Find("amendparasset2_" + propName, false);
                result = findAmendControl[0]; ;
            }
            else
            {
                // Matching is by substring, so propName "QT" also matches a key like "QTc"; the
                // shortest matching key, the closest match, wins.
                var keyDatas = _editableParas.Keys.Where(d => d.IndexOf(propName) >= 0).OrderBy(d => d.Length).ToArray();
                // Returns null when no key contains propName.
                if (keyDatas.Length == 0) return null;
                var findControl = _editableParas[keyDatas[0]].Editor;
                return findControl;
            }
            return result;
        }
        #endregion

        #region public method

        /// <summary>
        /// 是否修改以及描记模式
        /// </summary>
        /// <param name="isEcgSimulate">是否修改，true为修改form</param>
        /// <param name="isSpecifiedEditor">是否修改标识，true为修改测量矫正</param>
        /// <param name="HaveSimulatorFlag">是否有标识</param>
        public virtual void setFormEditor(bool isEcgSimulate, bool isSpecifiedEditor, bool HaveSimulatorFlag)
        {
            // Passes all three flags to the base form unchanged. Overrides can add behaviour
            // before or after this call.
            base.setFormEditor(isEcgSimulate, isSpecifiedEditor, HaveSimulatorFlag);
        }

        #endregion
    }
}
