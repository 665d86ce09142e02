/*
 * Implements a WinForms paging bar that keeps page size, current page, page count and record count
 * in private fields and shows them in child labels and a page box. The host sets RecordCount,
 * which recomputes the page count and pulls the current page back into range, and attaches a
 * handler to PageIndexChanged. The buttons, the page box and the page-size combo change the fields
 * directly and then call onPagesizeChanged. That method raises PageIndexChanged so the host can
 * load the page, then rewrites the page texts. Setting Langs relabels child controls by their
 * Name.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms;

namespace Fennemex.Component
{
    [ToolboxBitmap(typeof(FennemexPage), "Resources.Bitmap.pager"),//控件在工具栏的图标
    Description("C# WinForm下的分页用户控件"), DefaultProperty("RecordCount"),
    DefaultEvent("PageIndexChanged")]//默认事件为"PageIndexChanged"
    public partial class FennemexPage : UserControl
    {
        #region 属性
        /// <summary>
        /// _PageCount is written only by the RecordCount setter and the page-size handler, so it
        /// can lag behind _PageSize until one of them runs.
        /// </summary>
        int _PageSize, _PageIndex, _PageCount, _RecordCount;
        [Description("每页显示的记录条数"),
        Category("自定义属性"),
        DefaultValue(20)]
        public int PageSize
        {
            get
            {
                return this._PageSize;
            }
            set
            {
                // Any value of 1 or less becomes 20, so 0 and 1 both give 20; the page count is
                // not recomputed here, only on the next RecordCount set.
                if (value <= 1)
                {
                    value = 20;
                }

                _PageSize = value;
            }
        }
        [Description("当前显示的页码"),
        Category("自定义属性"),
        DefaultValue(1),
        Browsable(false)]
        public int PageIndex
        {
            get
            {
                return this._PageIndex;
            }
            set
            {
                // Stored without clamping or redrawing the box; setBtnEnabled gets this control,
                // which matches neither button, so focus is left alone.
                _PageIndex = value;
                setBtnEnabled(this);
            }
        }
        [Description("总记录条数"),
       Category("自定义属性"),
       Browsable(false)]
        public int RecordCount
        {
            get
            {
                return this._RecordCount;
            }
            set
            {
                // _PageSize must be set first, since the page count uses it: 45 records at 20 per
                // page give 3 pages, and a current page of 5 is cut back to 3.
                _RecordCount = value;
                lblTotalRecords.Text = _RecordCount.ToString();
                _PageCount = getPageCount(_RecordCount, _PageSize);
                if (_PageIndex > _PageCount)
                {
                    _PageIndex = _PageCount;
                }
                setPageInfoText();
            }
        }
        [Description("总页数"),
        Category("自定义属性"),
        Browsable(false)]
        public int PageCount
        {
            get
            {
                return this._PageCount;
            }

        }
        [Description("与分页控件关联的数据集"), Browsable(false)]
        public object OriginalData
        {
            get
            {
                // Kept as given in bn; nothing in this control reads its contents.
                return this.bn;
            }
            set
            {
                this.bn = value;
            }
        }
        Dictionary<string, string> _Langs;
        [Description("语言包相关数据"), Browsable(false)]
        public Dictionary<string, string> Langs
        {
            // The new texts are applied at once, so the child controls must already exist, which
            // the constructor ensures.
            set { _Langs = value; LoadControlText(); } get { return _Langs; }
        }
        #endregion
        #region 构造函数
        public FennemexPage()
        {
            //初始化相关属性
            this._PageSize = 20;
            this._PageIndex = 1;
            this._PageCount = 1;
            // The fields start at 20 per page, page 1 of 1, before the designer code builds the
            // child controls.
            InitializeComponent();
        }
        #endregion
        /// <summary>
        /// 根据每页显示的条数和总记录条数,获取总页数.
        /// </summary>
        /// <param name="RecordCounts">记录的总条数</param>
        /// <param name="PageSizes">每页显示的记录条数</param>
        protected int getPageCount(int RecordCounts, int PageSizes)
        {
            // Zero or negative counts still report one page.
            if (RecordCounts <= PageSizes)
            {
                return 1;
            }
            else
            {
                // Rounds up: 45 records at 20 per page give (45 + 19) / 20 = 3.
                int pagecount = (RecordCounts + (PageSizes - 1)) / PageSizes;
                return pagecount;
            }
        }
        /// <summary>
        /// 由下页或末页触发时,把焦点移到上页按钮.
        /// </summary>
        protected void setBtnEnabled(object sender)
        {
            // Only the next and last buttons move focus; any other sender, such as the control or
            // the page box, changes nothing.
            if (Equals(sender, btnNext))
            {
                btnPrevious.Focus();
            }
            else if (Equals(sender, btnLast))
            {
                btnPrevious.Focus();
            }
        }

        private void setPageInfoText()
        {
            tbxPageIndex.Text = _PageIndex.ToString();
            lblTotalPages.Text = _PageCount.ToString();
        }

        /// <summary>
        /// 起始页
        /// </summary>
        private void FennemexPage_Load(object sender, EventArgs e)
        {
            // Setting the combo text here can raise SelectedIndexChanged, which the handler
            // ignores while no PageIndexChanged handler is attached.
            cbxPageSize.Text = _PageSize.ToString();
            lblTotalRecords.Text = _RecordCount.ToString();//总记录条数
            setPageInfoText();
            setBtnEnabled(sender);
            cbxPageSize.Dock = DockStyle.Fill;
            cbxPageSize.Dock = DockStyle.None;
            cbxPageSize.Anchor = AnchorStyles.None;
        }

        #region 按钮事件:btnFirst,btnLast,btnPrevious,btnNext,btnSkipTo
        private void btnFirst_Click(object sender, EventArgs e)
        {
            // First and last set the field directly rather than through PageIndex, then rely on
            // onPagesizeChanged to raise the event and redraw.
            _PageIndex = 1;
            onPagesizeChanged(sender, e);
        }

        private void btnLast_Click(object sender, EventArgs e)
        {
            _PageIndex = _PageCount;
            onPagesizeChanged(sender, e);
        }

        private void btnPrevious_Click(object sender, EventArgs e)
        {
            try
            {
                // Works from the box text, not _PageIndex, so a typed page counts: "3" gives 2,
                // and "1" gives 0, which is raised back to 1. Text that is not a number throws,
                // and the empty catch drops the click.
                int index = Convert.ToInt32(tbxPageIndex.Text.Trim()) - 1;
                if (index <= 0)
                {
                    index = 1;
                }
                _PageIndex = index;
                onPagesizeChanged(sender, e);
            }
            catch (Exception)
            {

            }
        }

        private void btnNext_Click(object sender, EventArgs e)
        {
            try
            {
                // Clamped to the last page: with 3 pages, "3" stays 3 and the event is still
                // raised.
                int index = int.Parse(tbxPageIndex.Text.Trim()) + 1;
                if (index > PageCount)
                {
                    index = PageCount;
                }
                _PageIndex = index;
                onPagesizeChanged(sender, e);
            }
            catch (Exception)
            {

            } 
        }
        /// <summary>
        /// 跳转按钮事件
        /// </summary>
        private void btnSkipTo_Click(object sender, EventArgs e)
        {
            int skip;
            string skipPageIndex = tbxPageIndex.Text;
            // An empty box gets its prompt text back and text that is not a number the current
            // page; the event below is still raised with the unchanged index.
            if (string.IsNullOrEmpty(skipPageIndex))
            {
                tbxPageIndex.Text = "IDs_InputIndex";
            }
            else if (!int.TryParse(skipPageIndex, out skip))
            {
                tbxPageIndex.Text = _PageIndex.ToString();
            }
            else
            {
                // A number past the end goes to the last page with the caret at the end of the
                // box; 0, the only value below 1 that KeyPress lets through, goes to page 1.
                if (skip > _PageCount)
                {
                    skip = _PageCount;
                    tbxPageIndex.Text = _PageCount.ToString();
                    tbxPageIndex.SelectionStart = tbxPageIndex.Text.Length;
                }
                else if (skip < 1)
                {
                    skip = 1;
                    tbxPageIndex.Text = "IDs_InputIndex";
                    tbxPageIndex.SelectionStart = tbxPageIndex.Text.Length;
                }
                _PageIndex = skip;
            }
            // After the handler returns, setPageInfoText rewrites the box with _PageIndex,
            // replacing any text set above.
            onPagesizeChanged(sender, e);
        }

        #endregion
        private void tbxPageIndex_KeyPress(object sender, KeyPressEventArgs e)
        {
            //只能输入数字和退格.
            if ((e.KeyChar < '0' || e.KeyChar > '9') && e.KeyChar != 8)
            {
                // Only the digits and backspace (char 8) get through, so a minus sign cannot be
                // typed.
                e.Handled = true;
            }
        }
        /// <summary>
        /// 在TextBox中按下Enter直接跳转.
        /// </summary>
        private void tbxPageIndex_KeyDown(object sender, KeyEventArgs e)
        {
            if (e.KeyCode == Keys.Enter)
            {
                // The text box is passed as sender, so no focus change follows.
                btnSkipTo_Click(sender, e);
            }
        }
        private void cbxPageSize_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Changes before a handler is attached, including any during loading, are ignored and
            // keep the old page size.
            if (PageIndexChanged == null)
            {
                return;
            }
            // The combo offers 10, 20, 50 and 100; 45 records at 10 per page give 5 pages, and the
            // view returns to page 1.
            _PageSize = Convert.ToInt32(cbxPageSize.Text);
            _PageCount = getPageCount(_RecordCount, _PageSize);
            _PageIndex = 1;
            onPagesizeChanged(sender, e);
        }

        /// <summary>
        /// 更改页码时,触发该事件
        /// </summary>
        private void onPagesizeChanged(object sender, EventArgs e)
        {
            try
            {
                // The event runs first so the host loads the page before the texts are redrawn.
                // With no handler attached, this call throws and only the message below is shown,
                // so the labels are not refreshed.
                PageIndexChanged(sender, e);
                setPageInfoText();
                setBtnEnabled(sender);
            }
            catch (Exception)
            {
                MessageBox.Show("IDs_EventError");
            }
        }
        private void LoadControlText()
        {
            // Without a language map nothing is changed.
            if (_Langs == null)
                return;
            IEnumerator<Control> enu = RetriveSubControls<Control>(this).GetEnumerator();
            while (enu.MoveNext())
            {
                Control itemCtl = enu.Current;
                // Only these control kinds are relabelled, each by its Name as the key; the combo
                // and the page box keep their text.
                if (itemCtl is Label ||
                    itemCtl is CheckBox ||
                    itemCtl is RadioButton ||
                    itemCtl is Button)
                {
                    if (_Langs.ContainsKey(itemCtl.Name))
                    {
                        itemCtl.Text = _Langs[itemCtl.Name];
                        //这里是有特殊处理
                        if (itemCtl.Equals(lblRecord) && lblRecord.Text != "条")
                        {
                            lblRecord.Visible = false;
                        }
                    }
                }
            }
        }
        /// <summary>
        ///获取parent下的全部指定类型的子对象
        /// </summary>
        private List<T> RetriveSubControls<T>(Control parent, bool reverted = false, bool includeSelf = false) where T : Control
        {
            // Walks the tree depth first with an explicit stack instead of recursion. By default
            // each match is inserted at the front, so the list comes back in reverse visit order.
            List<T> collect = new List<T>();
            if (includeSelf)
                collect.Add(parent as T);
            Stack<Control> stack_control = new Stack<Control>();
            stack_control.Push(parent);
            while (stack_control.Count > 0)
            {
                Control objectCheck = (stack_control.Pop()
                    );
                foreach (Control item in objectCheck.Controls)
                {
                    stack_control.Push(item);
                }

                // The parent itself is popped first and tested like any child.
                if (objectCheck is T)
                {
                    if (!reverted)
                        collect.Insert(0, (objectCheck as T));
                    else
                        collect.Add(objectCheck as T);
                }
            }
            return collect;
        }
    }
}
