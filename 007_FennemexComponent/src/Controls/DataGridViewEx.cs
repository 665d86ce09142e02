/*
 * Extends DataGridView with an optional per-row action column, vertical merging of equal values in
 * chosen columns, horizontally spanned cells and a two-level spanned column header, alternate row
 * tinting, hover highlighting, row numbers and proportional column widths. The m_RowActions
 * template is cloned into one RowActionModels entry per row by resetAllRowActions, and
 * setMinWidthOfActionCol measures those clones to size the action column. Span requests from
 * AddSpanHeader and AddSpanCol are stored in spanCols, keyed by row index with -1 for the header,
 * and are read back during OnCellPainting. OnDataBindingComplete rebuilds the row colour cache,
 * the date formats and the action models, so these features depend on binding having completed.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using System.Windows.Forms.VisualStyles;
using System.Text.RegularExpressions;
using Fennemex.Common;
using System.IO;
using System.Drawing.Drawing2D;

namespace Fennemex.Component.Controls
{
    /// <summary>
    /// 可扩展的DataGridView
    /// </summary>
    public partial class DataGridViewEx : DataGridView
    {
        #region 字段

        /// <summary>
        /// Template list of actions; resetSingleRowActions gives each row its own copy of these
        /// entries, so changing one row's actions does not touch the template or other rows.
        /// </summary>
        private List<GridDataAction> m_RowActions = new List<GridDataAction>();

        /// <summary>
        /// 存储每行原始背景颜色
        /// </summary>
        private Color[] m_OriginalRowBackColors;

        #endregion 字段

        /// <summary>
        /// Double buffering, with all painting done in WM_PAINT, keeps the heavy per-cell custom
        /// drawing in OnCellPainting and OnPaint from flickering.
        /// </summary>
        public DataGridViewEx()
        {
            SetStyle(ControlStyles.OptimizedDoubleBuffer 
                | ControlStyles.AllPaintingInWmPaint, true);
        }

        #region 事件

        /// <summary>
        /// 点击操作列中的文本按钮时发生
        /// </summary>
        [Description("点击操作列中的文本按钮时发生"), Category("自定义事件")]
        public event RowDataActionEventHandler RowAction_TextButtonClick;

        /// <summary>
        /// 点击操作列中的图片按钮时发生
        /// </summary>
        [Description("点击操作列中的图片按钮时发生"), Category("自定义事件")]
        public event RowDataActionEventHandler RowAction_ImageButtonClick;

        /// <summary>
        /// 点击操作列中的单选按钮时发生
        /// </summary>
        [Description("点击操作列中的单选按钮时发生"), Category("自定义事件")]
        public event RowDataActionEventHandler RowAction_RadioButtonClick;

        #endregion 事件

        #region 属性

        /// <summary>
        /// 是否显示自定义的奇偶行背景色
        /// </summary>
        [Browsable(true), Description("是否显示自定义的奇偶行背景色"),
         Category("自定义属性"), DefaultValue(false)]
        public bool AlternateRowColor { get; set; }

        /// <summary>
        /// 是否使鼠标当前悬停的行突出显示
        /// </summary>
        [Browsable(true), Description("是否使鼠标当前悬停的行突出显示"),
         Category("自定义属性"), DefaultValue(false)]
        public bool HighlightRowHover { get; set; }

        /// <summary>
        /// 设置是否显示行号
        /// </summary>
        [Browsable(true), Description("设置是否显示行号"),
         Category("自定义属性"), DefaultValue(false)]
        public bool ShowRowNumber { get; set; }

        /// <summary>
        /// 设置是否绘制自定义的行表头和列表头背景色(蓝色调)
        /// </summary>
        [Browsable(true), Description("设置是否绘制自定义的行表头和列表头背景色(蓝色调)"),
         Category("自定义属性"), DefaultValue(false)]
        public bool ShowCustomBackColorStyle { get; set; }

        /// <summary>
        /// 指定[操作]列的列表头文本
        /// </summary>
        [Browsable(true), Description("指定[操作]列的列表头文本"),
         Category("自定义属性"), DefaultValue("")]
        public string ActionColumnHeaderText { get; set; }

        /// <summary>
        /// 绑定到DateTime类型属性列的文本显示格式
        /// </summary>
        [Description("绑定到DateTime类型属性列的文本显示格式"), Category("自定义属性"), DefaultValue("")]
        public string CustomDateTimeFormat { get; set; }

        /// <summary>
        /// 定义[操作]列包含的各种操作的集合
        /// </summary>
        [Description("定义[操作]列包含的各种操作的集合"), Category("自定义属性"), DefaultValue(null),
         DesignerSerializationVisibility(DesignerSerializationVisibility.Content)]
        public List<GridDataAction> DataActionMode
        {
            // Returns the live template list; editing it in place does not rebuild RowActionModels
            // until the data source changes or a binding completes.
            get { return m_RowActions; }
            set
            {
                // Order matters: the template is stored first, then the column is ensured, then
                // the per-row copies are rebuilt from the new template.
                m_RowActions = value;
                // AddActionColumn only creates a column when the grid has none; an existing action
                // column is returned as it is.
                AddActionColumn(m_RowActions);
                // Rebuilds one model per current row, discarding any per-row overrides made
                // through SetRowActions.
                resetAllRowActions();
            }
        }

        /// <summary>
        /// 获取[操作]列中整个控件的每行具体操作数据内容的集合
        /// </summary>
        [Browsable(false), DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        public List<RowActionModel> RowActionModels { get; } = new List<RowActionModel>();

        /// <summary>
        /// 获取表格[操作]列实例对象
        /// </summary>
        [Browsable(false)]
        public DataGridViewActionColumn ActionColumn { get; private set; } = null;

        /// <summary>
        /// [操作]列的实际宽度, 当赋值为0时则按全部操作方式中的最大宽度进行控件初始化显示
        /// </summary>
        [Browsable(false)]
        public int ActionColumnWidth { get; set; } = 0;

        #endregion 属性

        #region 方法

        /// <summary>
        /// 设置指定行的操作方式集合
        /// </summary>
        /// <param name="rowIndex"></param>
        /// <param name="actions"></param>
        public void SetRowActions(int rowIndex, List<GridDataAction> actions)
        {
            // Finds the model by the RowIndex recorded at the last rebuild; if no model matches,
            // for example before binding or for an out-of-range index, the call does nothing.
            RowActionModel model = RowActionModels.Find(o => { return o.RowIndex == rowIndex; });
            if (model != null)
            {
                model.Actions = actions;
                // Marks the row as customised; the flag is cleared along with the models on the
                // next resetAllRowActions.
                model.UserDefined = true;
                // The new actions may be wider than before, so the column's minimum width is
                // measured again across all rows.
                setMinWidthOfActionCol();
            }
        }

        /// <summary>
        /// 添加特殊列CheckBox 作为数据表格的第一列控件
        /// </summary>
        public void AddCheckBoxHeaderColumn(DatagridViewCheckBoxHeaderCell.CheckBoxClickedHandler checkboxHeaderClicked)
        {
            // The click handler is attached to the header cell before the column exists, so header
            // clicks are handled as soon as the column is shown.
            DatagridViewCheckBoxHeaderCell cbCell = new DatagridViewCheckBoxHeaderCell();
            cbCell.OnCheckBoxClicked += checkboxHeaderClicked;
            DataGridViewCheckBoxColumn cbColumn = new DataGridViewCheckBoxColumn();
            cbColumn.Name = "checkbox";
            cbColumn.HeaderText = "";
            cbColumn.HeaderCell = cbCell;
            // Columns.Add appends, so this column is the first one only when this method is called
            // before any other column is added.
            this.Columns.Add(cbColumn);
            // NullValue false makes cells with no value render as unchecked boxes instead of
            // indeterminate ones.
            cbColumn.DefaultCellStyle.NullValue = false;
            cbCell.Value = false;
        }

        /// <summary>
        /// 新增一个表格操作列，并在数据表格控件中显示出来
        /// </summary>
        /// <param name="gridActions">表格操作列所包含的各种操作元素</param>
        /// <param name="columnHeaderText">表格操作列列表头文本</param>
        /// <returns>数据表格列实例对象</returns>
        public DataGridViewActionColumn AddActionColumn(List<GridDataAction> gridActions, string columnHeaderText = "")
        {
            // Header text precedence: the explicit argument first, then ActionColumnHeaderText,
            // otherwise an empty header.
            string text = "";
            if (!string.IsNullOrEmpty(columnHeaderText)) text = columnHeaderText;
            else text = string.IsNullOrEmpty(ActionColumnHeaderText) ? "" : ActionColumnHeaderText;
            // The grid holds at most one action column; when one is found, neither gridActions nor
            // the header text is applied.
            DataGridViewActionColumn actionCol = getActionColumn();
            if (actionCol == null)
            {
                actionCol = new DataGridViewActionColumn(gridActions)
                {
                    Name = "Zoc_DoActions",
                    HeaderText = text,
                };
                actionCol.HeaderCell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                actionCol.DefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
                this.Columns.Add(actionCol);
                // ActionColumn must be set before setMinWidthOfActionCol, which returns
                // immediately while it is null.
                this.ActionColumn = actionCol;
                setMinWidthOfActionCol();
            }
            return actionCol;
        }

        #region 单元格合并

        /// <summary>
        /// Holds column Name values, not header texts; drawMergeCellsOfColumn merges runs of equal
        /// adjacent values only in columns listed here.
        /// </summary>
        private List<string> _MergeColumnNames = new List<string>();
        /// <summary>
        /// 设置或获取需合并各行单元格的列的集合
        /// </summary>
        [Description("设置或获取需合并各行单元格的列的集合"), Category("单元格合并")]
        [Browsable(true), Localizable(true), MergableProperty(false)]
        [EditorAttribute("System.Windows.Forms.Design.ListControlStringCollectionEditor, System.Design, Version=2.0.0.0, Culture=neutral, PublicKeyToken=b03f5f7f11d50a3a", typeof(System.Drawing.Design.UITypeEditor))]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public List<string> MergeColumnNames
        {
            get { return _MergeColumnNames; }
            set { _MergeColumnNames = value; }
        }

        /// <summary>
        /// Color.Empty means no colour has been chosen; the first AddSpanHeader call replaces it
        /// with the column header background colour.
        /// </summary>
        private Color _SpanColumnHeaderBackColor = Color.Empty;
        /// <summary>
        /// 合并的列表头背景颜色
        /// </summary>
        [Description("合并的列表头背景颜色"), Category("单元格合并"), Browsable(true)]
        public Color SpanColumnHeaderBackColor
        {
            get { return _SpanColumnHeaderBackColor; }
            set { _SpanColumnHeaderBackColor = value; }
        }

        /// <summary>
        /// 将合并后的级联表头添加到数据表格中
        /// </summary>
        public void AddSpanHeader(int colIndex, int colCount, string text)
        {
            // Runs before the colCount check, so even a rejected call sets the default span header
            // colour.
            if (SpanColumnHeaderBackColor == Color.Empty) SpanColumnHeaderBackColor = ColumnHeadersDefaultCellStyle.BackColor;
            // A header span must cover at least two columns; AddSpanCol has no such lower limit.
            if (colCount < 2) return;
            // Example: colIndex 2 and colCount 3 give rightCol 4, so columns 2, 3 and 4 belong to
            // the span.
            int rightCol = colIndex + colCount - 1;
            // Key -1 is reserved for the header row, so only one header span is kept and a later
            // call replaces the earlier one.
            spanCols[-1] = new SpanColInfo(-1, text, colIndex, rightCol);
        }

        /// <summary>
        /// 将合并后的文字添加到需要级联表格中
        /// </summary>
        public void AddSpanCol(int rowIndex, int colIndex, int colCount, string text)
        {
            // One span per row: the row index is the key, so a second call for the same row
            // replaces the first; colCount 0 yields rightCol < colIndex and an empty span.
            int rightCol = colIndex + colCount - 1;
            spanCols[rowIndex] = new SpanColInfo(rowIndex, text, colIndex, rightCol);
        }

        /// <summary>记录需要级联的单元格的行号、内容，及应该单元格区域的左右边界</summary>
        private Dictionary<int, SpanColInfo> spanCols = new Dictionary<int, SpanColInfo>();

        /// <summary>
        /// 清除级联单元格的信息
        /// </summary>
        public void ClearSpanInfo()
        {
            // Removes the header span and all row spans together; cells are repainted normally on
            // their next paint.
            spanCols.Clear();
        }

        #endregion 单元格合并

        /// <summary>
        /// 列宽改变后重绘受影响的级联单元格
        /// </summary>
        protected override void OnColumnWidthChanged(DataGridViewColumnEventArgs e)
        {
            // The base call runs first so the new width is in effect before the span cells are
            // invalidated.
            base.OnColumnWidthChanged(e);
            foreach (int rowIndex in spanCols.Keys)
            {
                SpanColInfo info = spanCols[rowIndex];
                // The header entry has RowIndex -1 and passes this check, so header spans are
                // invalidated too; entries for rows that no longer exist are skipped.
                if (info.RowIndex >= this.Rows.Count) continue;
                if (!info.ColCellBoundFlags.ContainsKey(e.Column.DisplayIndex)) continue;
                // Span text is laid out across the whole span, so every covered cell is
                // invalidated, not only the resized one.
                foreach (int colIndex in info.ColCellBoundFlags.Keys) this.InvalidateCell(colIndex, info.RowIndex);
            }
        }

        /// <summary>
        /// 处理合并单元格滚动条计算问题
        /// </summary>
        protected override void OnScroll(ScrollEventArgs e)
        {
            base.OnScroll(e);
            // Only horizontal scrolling moves span edges relative to the cells; vertical scrolling
            // repaints rows normally.
            if (e.ScrollOrientation == ScrollOrientation.HorizontalScroll)
            {
                foreach (SpanColInfo info in spanCols.Values)
                {
                    if (info.RowIndex >= this.Rows.Count) continue;
                    if (info.ColCellBoundFlags.Count > 0)
                    {
                        // Invalidates each covered cell's on-screen rectangle so the span text is
                        // recomputed from the new column positions.
                        foreach (int colIndex in info.ColCellBoundFlags.Keys) this.Invalidate(GetCellDisplayRectangle(colIndex, info.RowIndex, true));
                    }
                }
            }
        }

        /// <summary>
        /// 处理控件所有列的[宽度]属性值, 使在控件显示范围内从左向右水平铺满
        /// </summary>
        /// <param name="lstWidth">按照相对宽度的比例值集合(列数与集合中的元素数量必须一致, 冻结的列宽也必含在内),
        /// 宽度比例值如: 1比3, 3比7等... 如传入为null则仅进行控件列自适应处理
        /// </param>
        public void ResizeColumnWidth(List<int> lstWidth = null)
        {
            // Sum of the ratio values; it stays 0 for a null list, which limits the method to
            // sizing the action column.
            int allwidthAudit = 0;          //比例值合计
            if (lstWidth != null)
            {
                allwidthAudit = lstWidth.Sum();
            }

            if (this.Columns.Count > 0)
            {
                if (ActionColumn != null)
                {
                    setMinWidthOfActionCol();
                    // ActionColumnWidth 0 means use the measured minimum width; any other value is
                    // applied directly.
                    if (ActionColumnWidth == 0) ActionColumn.Width = ActionColumn.MinimumWidth;
                    else ActionColumn.Width = ActionColumnWidth;
                }

                for (int i = 0; i < Columns.Count; ++i)
                {
                    //非[操作]列
                    if (Columns[i] is DataGridViewActionColumn) continue;
                    // With a null list, or ratios that sum to zero, no data column is resized;
                    // OnClientSizeChanged relies on this path.
                    if (allwidthAudit == 0) break;
                    // Example: control width 600 and action column 100 leave 500 pixels to share
                    // among the data columns.
                    int aliveWidth = this.Width - (ActionColumn?.Width ?? 0); //控件内除去可显示的[操作]列的剩余有效宽度
                    // Ratios are matched to columns by position; columns beyond the end of the
                    // list keep their width.
                    if (i < lstWidth.Count)
                    {
                        // A zero ratio hides the column. Otherwise, with 500 pixels and ratios
                        // {1,3} (sum 4), column 0 gets 500*1/4-1 = 124 and column 1 gets 500*3/4-1
                        // = 374.
                        if (lstWidth[i] == 0) Columns[i].Visible = false;
                        else Columns[i].Width = Convert.ToInt32((float)aliveWidth * lstWidth[i] / allwidthAudit - 1f);
                    }
                }
            }
        }

        /// <summary>
        /// 调整字体大小, 根据传入的比率改变字体大小
        /// </summary>
        /// <param name="newHeight"></param>
        public void ResizeFont(float newHeight)
        {
            // Ratios are floored at 0.8, so one call can shrink sizes to no less than 80 percent;
            // larger ratios enlarge them.
            if (newHeight <= 0.8f)
                newHeight = 0.8f;
            // Scales the current size, so repeated calls compound: calling twice with 1.2 turns a
            // 9pt font into about 12.96pt.
            float newFontSize = Convert.ToSingle(ColumnHeadersDefaultCellStyle.Font.Size) * newHeight;
            this.ColumnHeadersDefaultCellStyle.Font = new Font(this.ColumnHeadersDefaultCellStyle.Font.Name, newFontSize, this.ColumnHeadersDefaultCellStyle.Font.Unit);
            float cellFontsize = Convert.ToSingle(this.DefaultCellStyle.Font.Size) * newHeight;
            this.DefaultCellStyle.Font = new Font(this.DefaultCellStyle.Font.Name, cellFontsize, this.DefaultCellStyle.Font.Unit);
            // Example: a header height of 36 scaled by 1.2 becomes 43; Math.Max keeps it at least
            // 4 pixels.
            this.ColumnHeadersHeight = Math.Max(4, (int)(this.ColumnHeadersHeight * newHeight));
            // RowTemplate height applies to rows created afterwards; rows already in the grid keep
            // their height.
            this.RowTemplate.Height = (int)(this.RowTemplate.Height * newHeight);
        } 

        #endregion 方法

        #region 控件重写方法及实现

        /// <summary>
        /// 控件创建时设置默认外观
        /// </summary>
        protected override void OnCreateControl()
        {
            //禁止用户增删行及调整行高
            this.AllowUserToAddRows = false;
            // These assignments run when the control is created, so they override the same
            // properties set earlier, for example in the designer.
            this.AllowUserToDeleteRows = false;
            this.AllowUserToResizeRows = false;
            // Header BackColor and ForeColor only take effect when visual styles are disabled for
            // headers.
            this.EnableHeadersVisualStyles = false;
            //不显示数据表格默认行头所占的区域
            this.RowHeadersVisible = false;
            // Fixed initial heights; ResizeFont later scales them.
            this.ColumnHeadersHeight = 36;
            this.RowTemplate.Height = 30;
            this.ColumnHeadersDefaultCellStyle.ForeColor = Color.White;
            this.ColumnHeadersDefaultCellStyle.BackColor = Color.FromArgb(30, 60, 90);
            this.ColumnHeadersDefaultCellStyle.Alignment = DataGridViewContentAlignment.MiddleCenter;
            this.GridColor = SystemColors.GradientActiveCaption;
            this.BackgroundColor = Color.White;

            //设置默认单元格样式
            this.DefaultCellStyle.BackColor = Color.White;
            // Selected cells use a green background with normal text colour.
            this.DefaultCellStyle.SelectionBackColor = Color.FromArgb(0, 215, 0);
            this.DefaultCellStyle.SelectionForeColor = SystemColors.ControlText;

            // Columns must be defined explicitly; binding a data source will not add columns of
            // its own.
            this.AutoGenerateColumns = false;
            // The base call comes last, after the defaults are set.
            base.OnCreateControl();
        }

        /// <summary>
        /// 绘制鼠标指向的行
        /// </summary>
        protected override void OnCellMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnCellMouseMove(e);
            // Hovering has no effect unless HighlightRowHover is set.
            if (!HighlightRowHover) return;
            if (e.RowIndex < 0) return;
            // Changes the row's own style; OnCellMouseLeave puts the colour back from the cached
            // array.
            this.Rows[e.RowIndex].DefaultCellStyle.BackColor = Color.AliceBlue;
        }

        /// <summary>
        /// 恢复上次鼠标在指向行的背景色
        /// </summary>
        protected override void OnCellMouseLeave(DataGridViewCellEventArgs e)
        {
            base.OnCellMouseLeave(e);
            if (!HighlightRowHover) return;
            if (e.RowIndex < 0) return;
            // The cache exists only after a binding has completed; without it the hover colour
            // stays on the row.
            if (m_OriginalRowBackColors == null) return;
            // Restores by row index, so the cache must match the current row order; it is rebuilt
            // only in OnDataBindingComplete.
            this.Rows[e.RowIndex].DefaultCellStyle.BackColor = m_OriginalRowBackColors[e.RowIndex];
        }

        /// <summary>
        /// 单元格值改变时, 复原单元格的原始样式
        /// </summary>
        protected override void OnCellValueChanged(DataGridViewCellEventArgs e)
        {
            // When a cell carries a DataGridViewTextCellStyle, a new value drops its formatting so
            // segments prepared for the old text are not applied to the new one.
            base.OnCellValueChanged(e);
            if (e.RowIndex > -1)
            {
                if (e.ColumnIndex > -1)
                {
                    var style = this.Rows[e.RowIndex].Cells[e.ColumnIndex].Style;
                    // Only that style type keeps an OriginalStyle to return to; other styles are
                    // left unchanged.
                    if (style is DataGridViewTextCellStyle)
                        this.Rows[e.RowIndex].Cells[e.ColumnIndex].Style = ((DataGridViewTextCellStyle)style).OriginalStyle;
                }
            }
        }

        /// <summary>
        /// 数据源改变后重新生成各行的操作数据
        /// </summary>
        protected override void OnDataSourceChanged(EventArgs e)
        {
            base.OnDataSourceChanged(e);
            // Action models are rebuilt for the current rows before the repaint.
            this.resetAllRowActions();
            this.Invalidate();
        }

        /// <summary>
        /// 数据绑定完成后, 改变隔行的行背景颜色处理
        /// </summary>
        protected override void OnDataBindingComplete(DataGridViewBindingCompleteEventArgs e)
        {
            // A single edited item (ItemChanged) keeps the existing colours, cache and action
            // models; resets, additions and deletions rebuild them.
            if (e.ListChangedType != System.ComponentModel.ListChangedType.ItemChanged)
            {
                // One cached colour per row, filled in the loop below.
                m_OriginalRowBackColors = new Color[Rows.Count];

                for (int i = 0; i < Rows.Count; i++)
                {
                    DataGridViewRow row = Rows[i];

                    if (AlternateRowColor)
                    {
                        // Tinting is anchored on the last row, which is always tinted. With 5
                        // rows, rows 0, 2 and 4 are tinted; with 4 rows, rows 1 and 3 are tinted.
                        if (Rows.Count % 2 != 0)
                        {
                            if (i % 2 == 0)
                                row.DefaultCellStyle.BackColor = Color.AliceBlue;
                        }
                        else
                        {
                            if (i % 2 != 0)
                                row.DefaultCellStyle.BackColor = Color.AliceBlue;
                        }
                    }

                    // Records the colour after tinting; untinted rows keep whatever BackColor they
                    // already had, and hover restores exactly this value.
                    m_OriginalRowBackColors[i] = row.DefaultCellStyle.BackColor;
                }

                //只有能成功绑定的列其ValueType才会不为空,所以在绑定完成后一并处理
                if (!string.IsNullOrEmpty(CustomDateTimeFormat))
                {
                    foreach (DataGridViewColumn column in this.Columns)
                    {
                        // Unbound columns have no ValueType and cannot be checked.
                        if (column.ValueType == null) continue;
                        // Covers DateTime and any generic type whose first type argument is
                        // DateTime, such as Nullable<DateTime>.
                        if (column.ValueType.Equals(typeof(DateTime)))
                            column.DefaultCellStyle.Format = CustomDateTimeFormat;
                        else if (column.ValueType.GenericTypeArguments.Length != 0
                            && column.ValueType.GenericTypeArguments[0].Equals(typeof(DateTime)))
                            column.DefaultCellStyle.Format = CustomDateTimeFormat;
                    }
                }

                // The rows now exist, so one action model is created for each.
                resetAllRowActions();

                // Clearing CurrentCell stops the first cell from appearing selected in the green
                // selection colour after binding.
                this.CurrentCell = null;
            }

            // The base is called last, so DataBindingComplete subscribers see the adjusted
            // colours, formats and actions.
            base.OnDataBindingComplete(e);
        }

        /// <summary>
        /// 绑定数据调整时调用
        /// </summary>
        protected override void OnRowsAdded(DataGridViewRowsAddedEventArgs e)
        {
            // Only forwards to the base; the colour cache and action models are not updated here
            // but in OnDataBindingComplete.
            base.OnRowsAdded(e);
        }

        /// <summary>
        /// 绑定数据调整时调用
        /// </summary>
        protected override void OnRowsRemoved(DataGridViewRowsRemovedEventArgs e)
        {
            // Only forwards to the base; removed rows are handled through OnDataBindingComplete.
            base.OnRowsRemoved(e);
        }


        #region 自定义绘制列头部分及其内容

        /// <summary>
        /// 对数据表格的单元格进行自定义绘制
        /// </summary>
        protected override void OnCellPainting(DataGridViewCellPaintingEventArgs e)
        {
            // The base raises CellPainting to subscribers first; the custom drawing that follows
            // may still paint over the cell and set Handled.
            base.OnCellPainting(e);

            // Data cells take the span and merge paths; headers (row -1 or column -1) take the
            // header span path.
            if (e.RowIndex > -1 && e.ColumnIndex > -1)
            {
                //<表格的级联处理>
                drawMergeCellsOfColumn(e);
                //描绘表格横纵向跨行的单元格样式
                drawColSpanCells(e);
                drawCellDashLine(e, e.Value?.ToString());
            }
            else
            {
                // Returns unless the cell is in the column header row and a header span covers its
                // column.
                drawMergeColumnHeaders(e);
            }

            if (ShowCustomBackColorStyle)
            {
                // Covers the column header row, including the top-left corner, and the row header
                // cells; this drawing runs last, so it is painted over anything drawn earlier for
                // those cells.
                if (e.RowIndex == -1 || (e.ColumnIndex < 0 && e.RowIndex >= 0))
                {
                    drawColumnAndRowHeader(e);
                    // Handled stops the default header painting from covering the gradient.
                    e.Handled = true;
                }
            }
        }

        /// <summary>
        /// 对数据表格进行自定义绘制
        /// </summary>
        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            // Row numbers are drawn over the finished grid in one pass rather than per cell.
            drawRowNumber(this, e.Graphics);
        }

        /// <summary>
        /// 绘制列表头和行表头区域
        /// </summary>
        private void drawColumnAndRowHeader(DataGridViewCellPaintingEventArgs e)
        {
            LinearGradientBrush colrowBrush = null;
            try
            {
                // Vertical gradient from light blue at the top to a deeper blue at the bottom of
                // the cell.
                colrowBrush = new LinearGradientBrush(e.CellBounds, Color.FromArgb(191, 215, 249),
                    Color.FromArgb(159, 191, 249), LinearGradientMode.Vertical);

                System.Drawing.Rectangle rect = e.CellBounds;
                // One pixel narrower than the cell, which leaves the right edge unfilled as a
                // separator.
                rect.Width = rect.Width - 1;
                e.Graphics.FillRectangle(colrowBrush, rect);
                // Draws the header text or glyph on top of the gradient fill.
                e.PaintContent(e.CellBounds);
                ControlPaint.DrawBorder3D(e.Graphics, e.CellBounds, Border3DStyle.RaisedInner);
            }
            finally
            {
                // Disposes the brush even if painting throws.
                if (colrowBrush != null) colrowBrush.Dispose();
            }
        }

        /// <summary>
        /// 描绘横纵向跨行的单元格
        /// </summary>
        private void drawColSpanCells(DataGridViewCellPaintingEventArgs e)
        {
            // Only rows with a span entry, and only columns from LeftCol to RightCol, are drawn
            // here.
            if (!spanCols.ContainsKey(e.RowIndex)) return;
            if (!spanCols[e.RowIndex].ColCellBoundFlags.ContainsKey(e.ColumnIndex)) return;
            // SpanColInfo is a struct, so info is a copy; the text changes made below last only
            // for this paint and are not written back to spanCols.
            SpanColInfo info = spanCols[e.RowIndex];
            // Paints this cell's background and border; the span text is then drawn over the area
            // of the whole span.
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            Graphics g = e.Graphics;
            int startX = e.CellBounds.Left;
            // The text band is the cell's height minus its vertical padding, shifted down one
            // pixel.
            int rowTop = e.CellBounds.Top + e.CellStyle.Padding.Top + 1;
            int endX = e.CellBounds.Right - 1;
            int rowBottom = e.CellBounds.Bottom - e.CellStyle.Padding.Bottom;

            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Near;
            strFormat.LineAlignment = StringAlignment.Center;
            strFormat.FormatFlags = StringFormatFlags.MeasureTrailingSpaces |
                StringFormatFlags.NoWrap;
            strFormat.Trimming = StringTrimming.EllipsisCharacter;

            DataGridViewContentAlignment align = e.CellStyle.Alignment;
            DataGridViewContentAlignment centerAligns = DataGridViewContentAlignment.TopCenter
                | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.BottomCenter;
            DataGridViewContentAlignment middleAligns = DataGridViewContentAlignment.MiddleLeft
                | DataGridViewContentAlignment.MiddleCenter | DataGridViewContentAlignment.MiddleRight;
            // Tests membership in the set: MiddleCenter & centerAligns equals MiddleCenter, so
            // text is centred; MiddleLeft & centerAligns is 0, so it stays Near.
            if (align == (align & centerAligns)) strFormat.Alignment = StringAlignment.Center;
            // LineAlignment already starts as Center, so top and bottom alignments are also drawn
            // vertically centred.
            if (align == (align & middleAligns)) strFormat.LineAlignment = StringAlignment.Center;

            //合并区域的左右边界
            Rectangle rect = GetColumnDisplayRectangle(info.LeftCol, false);
            // The span's left edge comes from the LeftCol column; a negative value falls back to
            // the width of the top-left header cell.
            startX = rect.Left;
            if (startX < 0) startX = GetCellDisplayRectangle(-1, -1, false).Width;
            rect = GetColumnDisplayRectangle(info.RightCol, false);
            // The right edge comes from the RightCol column; a negative value falls back to the
            // control width.
            endX = rect.Right - 1;
            if (endX < 0) endX = this.Width;

            // The text rectangle covers the whole span, not just this cell.
            RectangleF rectText = new RectangleF(startX, rowTop, endX - startX, rowBottom - rowTop);

            // 显示合并区域
            using (Brush backBrush = new SolidBrush(e.CellStyle.BackColor))
            {
                // Fills the whole span so the inner cell borders inside it are covered.
                g.FillRectangle(backBrush, startX, rowTop, endX - startX, rowBottom - rowTop);
            }

            string toolTip = "";
            // Tracks where the next text piece starts; its final value decides whether an overflow
            // tooltip is set.
            float textX = startX + 1;
            RectangleF rectPart = RectangleF.Empty;

            DataGridViewTextCellStyle textStyle = e.CellStyle as DataGridViewTextCellStyle;
            // A DataGridViewTextCellStyle allows padded and segmented text; any other style draws
            // the plain span text.
            if (textStyle != null)
            {
                DataGridViewCellStyle originalStyle = textStyle.OriginalStyle;
                if (string.IsNullOrEmpty(textStyle.StyleFormatText))
                {
                    // Adds the style's padding in front of the text, only for this paint because
                    // info is a copy.
                    info.Text = textStyle.LeftPaddings + info.Text;
                    using (Brush foreBrush = new SolidBrush(originalStyle.ForeColor))
                    {
                        SizeF textSize = g.MeasureString(info.Text, originalStyle.Font, new SizeF(0, 0), strFormat);
                        g.DrawString(info.Text, originalStyle.Font, foreBrush, rectText, strFormat);
                        // Moves textX past the drawn text so the overflow check below can use it.
                        textX += textSize.Width;
                    }
                }
                else
                {
                    //按格式文本分段绘制
                    string showText = textStyle.LeftPaddings;
                    Regex regex = new Regex("");
                    // pos marks the end of the previous match, so the plain text between matches
                    // can be cut out.
                    int pos = 0;
                    using (Brush foreBrush = new SolidBrush(e.CellStyle.ForeColor))
                    {
                        foreach (Match match in regex.Matches(textStyle.StyleFormatText))
                        {
                            // Splits at the first colon only: the part before it names a style
                            // index and the rest is the styled text.
                            string[] parts = match.Value.Trim("".ToCharArray()).Split(new char[] { ':' }, 2);
                            int styleIndex = Convert.ToInt32(parts[0]);
                            DataGridViewTextCellStyle.TextStyle style = textStyle.TextStyles.Find(o => o.StyleIndex == styleIndex);
                            // An unknown style index falls back to a style built from the cell's
                            // own style, so the text is still drawn.
                            if (style == null) style = new DataGridViewTextCellStyle.TextStyle(e.CellStyle);

                            // Plain text before the match is drawn in the original font and the
                            // cell's fore colour.
                            string plainText = textStyle.StyleFormatText.Substring(pos, match.Index - pos);
                            pos = match.Index + match.Value.Length;
                            SizeF partSize = g.MeasureString(plainText, originalStyle.Font, new SizeF(0, 0), strFormat);
                            // Each piece gets a rectangle exactly as wide as its measured text, so
                            // the pieces sit end to end.
                            rectPart = new RectangleF(textX, rowTop, partSize.Width, rowBottom - rowTop);
                            g.DrawString(plainText, originalStyle.Font, foreBrush, rectPart, strFormat);
                            showText = showText + plainText;
                            textX += partSize.Width;

                            using (Brush styleBrush = new SolidBrush(style.ForeColor))
                            {
                                // The styled part uses the referenced style's font and colour and
                                // is measured the same way.
                                partSize = g.MeasureString(parts[1], style.TextFont, new SizeF(0, 0), strFormat);
                                rectPart = new RectangleF(textX, rowTop, partSize.Width, rowBottom - rowTop);
                                g.DrawString(parts[1], style.TextFont, styleBrush, rectPart, strFormat);
                                showText = showText + parts[1];
                                textX += partSize.Width;
                            }
                        }

                        // Text after the last match is drawn up to the span's right edge.
                        if (pos < textStyle.StyleFormatText.Length)
                        {
                            string restText = textStyle.StyleFormatText.Substring(pos);
                            SizeF restSize = g.MeasureString(restText, originalStyle.Font, new SizeF(0, 0), strFormat);
                            rectPart = new RectangleF(textX, rowTop, endX - textX, rowBottom - rowTop);
                            g.DrawString(restText, originalStyle.Font, foreBrush, rectPart, strFormat);
                            showText = showText + restText;
                            textX += restSize.Width;
                        }
                    }
                    // The plain text assembled from the pieces becomes the overflow tooltip text.
                    info.Text = showText;
                }

                // An explicit tooltip from the style takes precedence over the overflow tooltip.
                if (!string.IsNullOrEmpty(textStyle.ToopTipText))
                {
                    toolTip = textStyle.ToopTipText;
                    this.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = toolTip;
                }
            }
            else
            {
                // Without a rich style, the span text is drawn in the cell's own font and colour.
                using (Brush foreBrush = new SolidBrush(e.CellStyle.ForeColor))
                {
                    SizeF textSize = g.MeasureString(info.Text, e.CellStyle.Font, new SizeF(0, 0), strFormat);
                    g.DrawString(info.Text, e.CellStyle.Font, foreBrush, rectText, strFormat);
                    textX += textSize.Width;
                }
            }

            //文本超出显示区域时以提示显示全部内容
            if (string.IsNullOrEmpty(toolTip))
            {
                // When textX passes the text rectangle's width the full text is shown as a
                // tooltip; otherwise the tooltip is cleared so an old one does not linger.
                if (textX > rectText.Width)
                    this.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = info.Text;
                else
                    this.Rows[e.RowIndex].Cells[e.ColumnIndex].ToolTipText = "";
            }

            // Stops the default cell content from being painted over the span.
            e.Handled = true;
        }

        /// <summary>
        /// 合并对应列上下行单元格内的字符串
        /// </summary>
        private void drawMergeCellsOfColumn(DataGridViewCellPaintingEventArgs e)
        {
            if (MergeColumnNames == null) return;
            // Matches on column Name; columns not listed are painted normally.
            if (!MergeColumnNames.Contains(this.Columns[e.ColumnIndex].Name)) return;

            Brush gridBrush = null; // 网格线的画刷

            try
            {
                gridBrush = new SolidBrush(this.GridColor);

                // The current row is counted in both the upward and the downward search.
                int upRows = 0;    // 向上相同的行数
                int downRows = 0;  // 向下相同的行数
                int count = 0;     // 合并的总行数

                if (e.RowIndex <= -1) return;

                int cellwidth = e.CellBounds.Width;
                Pen gridPen = new Pen(gridBrush); // 网格线的笔
                string value = e.Value != null ? e.Value.ToString().Trim() : "";

                // An empty value skips the search: the counts stay 0, so the cell is filled blank
                // and gets only its right grid line, with no bottom line.
                if (!string.IsNullOrEmpty(value))
                {
                    // 向下查找相同内容的行
                    for (int x = e.RowIndex; x < Rows.Count; x++)
                    {
                        if (!Convert.ToString(Rows[x].Cells[e.ColumnIndex].Value).Equals(value)) break;
                        downRows++;
                        if (e.RowIndex != x) cellwidth = Math.Min(cellwidth, Rows[x].Cells[e.ColumnIndex].Size.Width);
                    }

                    // 向上查找相同内容的行
                    for (int y = e.RowIndex; y >= 0; y--)
                    {
                        if (!Convert.ToString(Rows[y].Cells[e.ColumnIndex].Value).Equals(value)) break;
                        upRows++;
                        if (e.RowIndex != y) cellwidth = Math.Min(cellwidth, Rows[y].Cells[e.ColumnIndex].Size.Width);
                    }

                    // Example: rows 3 to 6 hold equal values; painting row 4 gives downRows 3 and
                    // upRows 2, so count = 3+2-1 = 4.
                    count = downRows + upRows - 1;
                    // A value with no equal neighbour returns before Handled is set, so the
                    // default painting draws it.
                    if (count < 2) return;
                }

                using (SolidBrush backBrush = new SolidBrush(e.CellStyle.BackColor))
                {
                    using (SolidBrush fontBrush = new SolidBrush(e.CellStyle.ForeColor))
                    {
                        // A selected row inside a run uses the selection colours for its own cell.
                        if (Rows[e.RowIndex].Selected)
                        {
                            backBrush.Color = e.CellStyle.SelectionBackColor;
                            fontBrush.Color = e.CellStyle.SelectionForeColor;
                        }
                        // Fills only this cell; the text position is computed against the whole
                        // run so the pieces line up across rows.
                        e.Graphics.FillRectangle(backBrush, e.CellBounds);
                        paintingMergedText(e, fontBrush, cellwidth, upRows, downRows, count);
                    }
                }

                // 最后一行画底边线
                if (downRows == 1)
                {
                    // Only the last row of a run (downRows 1) draws a bottom line, so the inner
                    // horizontal grid lines disappear.
                    e.Graphics.DrawLine(gridPen, e.CellBounds.Left, e.CellBounds.Bottom - 1, e.CellBounds.Right - 1, e.CellBounds.Bottom - 1);
                }

                // 画右侧网格线
                e.Graphics.DrawLine(gridPen, e.CellBounds.Right - 1, e.CellBounds.Top, e.CellBounds.Right - 1, e.CellBounds.Bottom);
                // Handled stops the default painting from redrawing the value and the borders of
                // each row.
                e.Handled = true;
            }
            finally
            {
                // Only the brush is disposed here.
                if (gridBrush != null) gridBrush.Dispose();
            }
        }

        /// <summary>
        /// 对表格的列头进行合并处理
        /// </summary>
        /// <param name="e"></param>
        private void drawMergeColumnHeaders(DataGridViewCellPaintingEventArgs e)
        {
            // The header span exists only for the column header row, under key -1.
            if (e.RowIndex != -1) return;
            if (!spanCols.ContainsKey(-1)) return;
            if (!spanCols[-1].ColCellBoundFlags.ContainsKey(e.ColumnIndex)) return;
            SpanColInfo info = spanCols[-1];
            Graphics g = e.Graphics;
            //自定义标题栏样式
            e.Paint(e.CellBounds, DataGridViewPaintParts.Background | DataGridViewPaintParts.Border);
            Rectangle rect = e.CellBounds;
            // The edge flag insets the fill: 2 pixels from the left on the first column and 2 from
            // the right on the last; width holds a right x position, not a width.
            int startX = rect.Left;
            int startY = rect.Top + 2;
            int width = rect.Right;
            int height = rect.Bottom;
            switch (info.ColCellBoundFlags[e.ColumnIndex])
            {
                case 1:
                    startX += 2;
                    break;
                case 3:
                    width -= 2;
                    break;
            }

            StringFormat strFormat = new StringFormat();
            strFormat.Alignment = StringAlignment.Center;
            strFormat.LineAlignment = StringAlignment.Center;
            // Fills the upper half of the cell. Example: Top 0 and Bottom 36 give startY 2, a
            // divider at (2+36)/2 = 19 and an upper band 17 pixels high.
            g.FillRectangle(new SolidBrush(SpanColumnHeaderBackColor), startX, startY, width - startX, (height - startY) / 2);
            using (Pen forePen = new Pen(this.GridColor))
            {
                // The divider line separates the span title above from the column's own title
                // below.
                g.DrawLine(forePen, startX, (startY + height) / 2, width, (startY + height) / 2);
            }
            //下层: 单元格自身的标题
            g.DrawString(string.Concat(e.Value), e.CellStyle.Font, Brushes.Black, new Rectangle(startX, (startY + height) / 2, width - startX, (height - startY) / 2), strFormat);

            //上层: 合并后的标题
            rect = GetColumnDisplayRectangle(info.LeftCol, true);
            // The span title is centred across the span's full on-screen width; each covered
            // header cell draws it in its upper band.
            startX = rect.Left - 2;
            if (startX < 0)
                startX = GetCellDisplayRectangle(-1, -1, true).Width;
            rect = GetColumnDisplayRectangle(info.RightCol, true);
            width = rect.Right - 2;
            if (width < 0)
                width = this.Width;
            // The same span text is drawn by every covered header cell at the same coordinates.
            g.DrawString(info.Text, e.CellStyle.Font, Brushes.Black, new Rectangle(startX, startY, width - startX, (height - startY) / 2), strFormat);
            // Handled stops the default header painting from covering the two-band layout.
            e.Handled = true;
        }

        /// <summary>
        /// 根据传入的行数绘制行号
        /// </summary>
        private void drawRowNumber(DataGridView dgv, System.Drawing.Graphics g)
        {
            // Skipped in the designer, where the binding manager lookup is not done.
            if (DesignMode) return;
            // OnCreateControl hides the row headers, so numbers appear only if RowHeadersVisible
            // is switched back on afterwards.
            if (!RowHeadersVisible) return;
            if (!ShowRowNumber) return;
            int rowcount;
            // The row count comes from the binding manager of DataSource and DataMember; an
            // unbound grid gets no numbers.
            if (dgv.DataSource != null)
            {
                BindingManagerBase bindingmanagerbase = dgv.BindingContext[dgv.DataSource, dgv.DataMember];
                rowcount = bindingmanagerbase.Count;
            }
            else
            {
                rowcount = -1;
            }
            if (rowcount <= 0) return;
            SizeF size = g.MeasureString(rowcount.ToString(), dgv.Font);
            // The header width grows to fit the widest number plus 16 pixels and never shrinks
            // here.
            int newWidth = (int)Math.Ceiling(size.Width) + 16;
            if (newWidth > dgv.RowHeadersWidth) dgv.RowHeadersWidth = newWidth;
            int headerHeight = dgv.ColumnHeadersHeight;
            for (int i = 0; i <= rowcount - 1; i++)
            {
                Rectangle rect = dgv.GetRowDisplayRectangle(i, false);
                // Rows that are not displayed return an empty rectangle, whose top lies above the
                // header bottom, so they are skipped along with rows hidden under the header.
                if (rect.Top < headerHeight) continue;
                // Centres the text vertically using the height of the widest number, which suits
                // every row.
                float y = rect.Top + (rect.Height - size.Height) / 2f;
                SizeF numberSize = g.MeasureString((i + 1).ToString(), dgv.Font);
                float width = numberSize.Width;
                // Right-aligns each number 2 pixels inside the row header's right edge.
                g.DrawString((i + 1).ToString(), dgv.Font, new SolidBrush(dgv.ForeColor), this.RowHeadersWidth - width - 2F, y);
            }
        }

        #endregion 自定义绘制列头部分及其内容

        /// <summary>
        /// 控件大小改变后, 重新设定列宽度
        /// </summary>
        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
            // A null list resizes only the action column; proportional data column widths are not
            // reapplied on resize.
            ResizeColumnWidth(null);
        } 

        #endregion 控件重写方法及实现

        #region 内部类及逻辑方法

        /// <summary>
        /// 设置操作列的列宽
        /// </summary>
        private void setMinWidthOfActionCol()
        {
            // Until the action column exists there is nothing to size.
            if (ActionColumn == null) return;
            // The minimum is the largest of 2 pixels, the header's preferred width and the widest
            // row of actions.
            float width = 2;
            using (Graphics g = this.CreateGraphics())
            {
                Size sizeHeaderSpace = ActionColumn.HeaderCell.PreferredSize;  //表头所需宽度
                if (sizeHeaderSpace.Width > width) width = sizeHeaderSpace.Width;
                foreach (var actionRow in RowActionModels)
                {
                    float rowWidth = 0f;
                    // Each action adds its measured width plus ActionColumn.ActionGap. Example:
                    // text buttons of 25 and 35 pixels with a gap of 5 give 25+5+35+5 = 70.
                    foreach (var item in actionRow.Actions)
                    {
                        switch (item.ActionType)
                        {
                            case RowActionType.TextButton:
                                rowWidth += g.MeasureString(item.DisplayText, this.Font).Width;
                                break;
                            case RowActionType.ImageButton:
                                int imgWidth = 16;
                                System.Drawing.Image image = null;
                                if (item.Value is string)
                                {
                                    // A string value is a path relative to the application base
                                    // directory; the image is loaded only to read its width and is
                                    // disposed at once.
                                    string imgPath = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, item.Value.ToString());
                                    if (File.Exists(imgPath))
                                        using (System.Drawing.Image fileImage = System.Drawing.Image.FromFile(imgPath)) imgWidth = fileImage.Width;
                                }
                                else if (item.Value is System.Drawing.Image)
                                {
                                    image = item.Value as System.Drawing.Image;
                                }
                                // A missing file or an unsupported value keeps the default width
                                // of 16 pixels.
                                if (image != null) imgWidth = image.Width;
                                rowWidth += imgWidth;
                                break;
                            case RowActionType.RadioButton:
                                string strValue = item.Value?.ToString();
                                // The value only selects which glyph state is measured; a value of
                                // "0" measures the checked glyph.
                                RadioButtonState state = strValue == "0" ? RadioButtonState.CheckedNormal : RadioButtonState.UncheckedNormal;
                                Size glyphSize = RadioButtonRenderer.GetGlyphSize(g, state);
                                // Radio width = glyph + 1 + label text + 1 pixels.
                                rowWidth += glyphSize.Width + 1 + g.MeasureString(item.DisplayText, this.Font).Width + 1f;
                                break;
                            default:
                                break;
                        }
                        rowWidth += ActionColumn.ActionGap;
                    }
                    if (width < rowWidth) width = rowWidth;
                }
            }
            // Truncates the float total to whole pixels.
            ActionColumn.MinimumWidth = (int)width;
        }

        /// <summary>
        /// 获取表格的操作列
        /// </summary>
        /// <returns></returns>
        private DataGridViewActionColumn getActionColumn()
        {
            // Returns the first action column in column order, or null when none exists.
            foreach (DataGridViewColumn column in this.Columns)
            {
                DataGridViewActionColumn actionCol = column as DataGridViewActionColumn;
                if (actionCol != null) return actionCol;
            }
            return null;
        }

        /// <summary>
        /// 对所有行的action重新进行加工处理
        /// </summary>
        /// <returns></returns>
        private void resetAllRowActions()
        {
            // Clears every model, including those customised through SetRowActions.
            this.RowActionModels.Clear();
            List<GridDataAction> acts;
            for (int i = 0; i < Rows.Count; i++)
            {
                DataGridViewRow row = Rows[i];
                // Each row gets its own new copies, so a change to one row never affects another.
                acts = resetSingleRowActions();
                // RowIndex records the row's index at the time of the rebuild; SetRowActions looks
                // models up by this value.
                this.RowActionModels.Add(new RowActionModel() { RowIndex = row.Index, Actions = acts });
            }
        }

        /// <summary>
        /// 处理单行的Action的类型及关联关系(Linkbutton属性)
        /// </summary>
        /// <returns></returns>
        private List<GridDataAction> resetSingleRowActions()
        {
            List<GridDataAction> res = new List<GridDataAction>();
            // A null or empty template gives every row an empty action list.
            if (m_RowActions != null && m_RowActions.Count > 0)
            {
                foreach (var action in m_RowActions)
                {
                    GridDataAction actCloned;
                    // Value is copied by reference, so an Image value is shared by all rows;
                    // ContentStyle is copied through DataGridViewCellStyle's copy constructor so
                    // each row can restyle independently.
                    actCloned = new GridDataAction
                    {
                        ActionType = action.ActionType,
                        ContentStyle = action.ContentStyle == null ? null : new DataGridViewCellStyle(action.ContentStyle),
                        DisplayText = action.DisplayText,
                        Enabled = action.Enabled,
                        Key = action.Key,
                        UseLinkStyle = action.UseLinkStyle,
                        Value = action.Value
                    };
                    res.Add(actCloned);
                }
            }
            return res;
        }

        /// <summary>
        /// 设置或获取行操作方式的实际数据模型
        /// </summary>
        [Serializable]
        public class RowActionModel
        {
            /// <summary>
            /// Matches the row's Index at the last rebuild.
            /// </summary>
            public int RowIndex { get; set; }
            public List<GridDataAction> Actions { get; set; }
            /// <summary>
            /// Set by SetRowActions when a row's actions replace its template copy.
            /// </summary>
            [DefaultValue(false)]
            public bool UserDefined { get; set; }
        }

        /// <summary>
        /// 表示一个表格列中的一个操作功能的类对象
        /// </summary>
        [Serializable]
        public class GridDataAction
        {
            /// <summary>
            /// 获取或设置操作对象键标识
            /// </summary>
            public string Key { get; set; }

            /// <summary>
            /// 获取或设置扩展操作呈现形式
            /// </summary>
            public RowActionType ActionType { get; set; }

            /// <summary>
            /// 获取或设置文本显示样式
            /// </summary>
            public DataGridViewCellStyle ContentStyle { get; set; }

            /// <summary>
            /// 获取或设置值是否以链接样式显示
            /// </summary>
            public bool UseLinkStyle { get; set; }

            /// <summary>
            /// 获取或设置要在单元格中显示的文本内容
            /// </summary>
            public string DisplayText { get; set; }

            /// <summary>
            /// 获取或设置用于标识操作的数据对象
            /// </summary>
            public object Value { get; set; }

            /// <summary>
            /// 获取或设置单元格是否可用
            /// </summary>
            public bool Enabled { get; set; } = true;
        }

        /// <summary>
        /// 扩展操作中支持的各种数据类型
        /// </summary>
        public enum RowActionType
        {
            /// <summary>
            /// 按钮字符(默认)
            /// </summary>
            TextButton = 1,
            /// <summary>
            /// 按钮图片
            /// </summary>
            ImageButton,
            /// <summary>
            /// 表单单选按钮
            /// </summary>
            RadioButton,
        }

        /// <summary>
        /// 存储级联关系的结构体
        /// </summary>
        struct SpanColInfo
        {
            /// <summary>
            /// -1 for the header span, otherwise the data row index.
            /// </summary>
            public int RowIndex;
            public string Text;
            public int LeftCol;
            public int RightCol;
            /// <summary>
            /// Maps each covered column index to an edge flag: 1 for the left column, 3 for the
            /// right, 2 in between.
            /// </summary>
            public Dictionary<int, int> ColCellBoundFlags;

            public SpanColInfo(int rowIndex, string text, int leftCol, int rightCol)
            {
                RowIndex = rowIndex;
                Text = text;
                LeftCol = leftCol;
                RightCol = rightCol;
                ColCellBoundFlags = new Dictionary<int, int>();
                // Example: leftCol 2 and rightCol 4 give {2:1, 3:2, 4:3}; equal bounds give one
                // entry flagged 1; rightCol below leftCol gives an empty map, so nothing is drawn.
                for (int colIndex = leftCol; colIndex <= rightCol; colIndex++)
                {
                    int flag;
                    if (colIndex == leftCol)
                        flag = 1;
                    else if (colIndex == rightCol)
                        flag = 3;
                    else
                        flag = 2;
                    ColCellBoundFlags[colIndex] = flag;
                }
            }
        }

        private void paintingMergedText(DataGridViewCellPaintingEventArgs e, SolidBrush fontBrush, int cellwidth, int UpRows, int DownRows, int count)
        {
            string value = e.Value?.ToString() ?? "";
            SizeF size = e.Graphics.MeasureString(value, e.CellStyle.Font);
            int textHeight = (int)size.Height;
            int textWidth = (int)size.Width;
            // Every row in the run is assumed to have this cell's height.
            int m = e.CellBounds.Height;

            int leftX = e.CellBounds.X;
            // Uses the narrowest cell width found in the run, so centred and right-aligned text
            // fits every row.
            int centerX = e.CellBounds.X + (cellwidth - textWidth) / 2;
            int rightX = e.CellBounds.X + cellwidth - textWidth;
            // Example: cell Y 100, height 30, UpRows 2, DownRows 3, count 4 and text height 14
            // give topY 70, middleY 70 + (120-14)/2 = 123 and bottomY 100 + 90 - 14 = 176.
            int topY = e.CellBounds.Y - m * (UpRows - 1);
            int middleY = e.CellBounds.Y - m * (UpRows - 1) + (m * count - textHeight) / 2;
            int bottomY = e.CellBounds.Y + m * DownRows - textHeight;

            switch (e.CellStyle.Alignment)
            {
                case DataGridViewContentAlignment.BottomCenter:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, centerX, bottomY);
                    break;
                case DataGridViewContentAlignment.BottomLeft:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, leftX, bottomY);
                    break;
                case DataGridViewContentAlignment.BottomRight:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, rightX, bottomY);
                    break;
                case DataGridViewContentAlignment.MiddleLeft:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, leftX, middleY);
                    break;
                case DataGridViewContentAlignment.MiddleRight:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, rightX, middleY);
                    break;
                case DataGridViewContentAlignment.TopCenter:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, centerX, topY);
                    break;
                case DataGridViewContentAlignment.TopLeft:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, leftX, topY);
                    break;
                case DataGridViewContentAlignment.TopRight:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, rightX, topY);
                    break;
                // MiddleCenter and any other alignment fall through to centred text in the middle
                // of the run.
                default:
                    e.Graphics.DrawString(value, e.CellStyle.Font, fontBrush, centerX, middleY);
                    break;
            }
        }

        #endregion 内部类及逻辑方法
    }
}
