/*
 * Extends the standard text box with an owner-drawn background and placeholder, a back colour
 * computed from a translucent colour, a cancellable paste hook, and an optional drop-down
 * suggestion list that filters a ListBoxItem source as the user types. The list box and its
 * drop-down container are created once, when the control is created or first needed, and are
 * shared by all the autocomplete handlers. Typing refilters the list and shows or hides the
 * drop-down, arrow keys move through it, and choosing an entry writes its text back and may raise
 * OnItemSelected. While the box has focus, it acts as an application message filter so that a
 * mouse press on any other window closes the drop-down.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace Fennemex.Component.Controls
{
    /// <summary>
    /// Registered as a message filter in OnGotFocus only while custom autocomplete is enabled, and
    /// removed again in OnLostFocus.
    /// </summary>
    public class TextBoxEx : TextBox, IMessageFilter
    {
        // 自定义输入提示数据源
        private List<ListBoxItem> m_AutoCompleteSource = null;

        // 自定义输入提示面板容器
        private HsToolStripDropDown m_DropdownContainer = null;

        // 自定义的半透明色底色
        private Color m_AlphaBackColor = Color.Empty;

        /// <summary>
        /// Built lazily by initAutoCompleteListPanel together with m_DropdownContainer, so a
        /// non-null container implies this list exists too.
        /// </summary>
        private ListBox _ListBox;
        /// <summary>
        /// Last suggestion committed through the SelectedItem setter; the list box's own selection
        /// is cleared separately and can differ from it.
        /// </summary>
        private ListBoxItem _SelectedItem;

        /// <summary>
        /// Designer container; it is created in InitializeComponent and disposed in Dispose.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        #region 自定义控件属性

        /// <summary>
        /// 圆角
        /// </summary>
        private RoundStyle _roundStyle = RoundStyle.All;
        [Description("指定文本框的圆角特性, 默认每个角均为圆角")]
        public RoundStyle RoundStyle
        {
            get { return _roundStyle; }
            set
            {
                // Repaints only when the style actually changes, because renderInnerBackground
                // reads this value on every paint.
                if (_roundStyle != value)
                {
                    _roundStyle = value;
                    this.Invalidate();
                }
            }
        }

        /// <summary>
        /// 文本框半径
        /// </summary>
        private int _radius = 6;

        // 是否启用文本框内容输入提示
        private bool _enableCustomAutoComplete;
        /// <summary>
        /// 是否启用文本框内容输入提示
        /// </summary>
        [Category("自定义属性")]
        [Description("是否启用自定义输入提示")]
        [DefaultValue(false)]
        public bool EnableCustomAutoComplete
        {
            get { return _enableCustomAutoComplete; }
            // Read on focus, text change and key down, so a change made while focused takes effect
            // for the message filter only at the next focus.
            set { _enableCustomAutoComplete = value; }
        }

        // 是否在文本框获取焦点后就弹出下拉输入提示
        private bool _autoCompleteShowOnFocus;
        /// <summary>
        /// 当文本框获取焦点后, 若当前文本为空则显示输入提示
        /// </summary>
        [Category("自定义属性")]
        [Description("当文本框获取焦点后, 若当前文本为空是否显示输入提示")]
        [DefaultValue(false)]
        public bool AutoCompleteShowOnFocus
        {
            get { return _autoCompleteShowOnFocus; }
            set
            {
                // Consulted only in OnGotFocus, and only when the trimmed text is empty.
                if (_autoCompleteShowOnFocus != value)
                {
                    _autoCompleteShowOnFocus = value;
                }
            }
        }

        /// <summary>
        /// 自定义输入提示的数据源
        /// </summary>
        [Category("自定义属性")]
        [Description("自定义输入提示的数据源")]
        public List<ListBoxItem> AutoCompleteDataSource
        {
            get { return m_AutoCompleteSource; }
            // Stores the reference only; the visible list is rebuilt from it on the next filter
            // pass or ShowAllSourceItems call, or at first panel creation.
            set
            {
                m_AutoCompleteSource = value;
            }
        }

        // 文本框内容描述占位符
        private string _placeHolderStr = null;
        /// <summary>
        /// 文本框内容描述占位符
        /// </summary>
        [Category("自定义属性")]
        [Description("文本框内容描述占位符")]
        public string PlaceHolderStr
        {
            get { return _placeHolderStr; }
            set
            {
                // Invalidates because WmPaint draws the placeholder only while Text is empty.
                _placeHolderStr = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// 自定义的半透明效果的背景色(模拟)
        /// </summary>
        [Category("自定义属性")]
        [Description("自定义的半透明效果的背景色(模拟)")]
        public Color AlphaBackColor
        {
            get
            {
                return m_AlphaBackColor;
            }
            // Setting Color.Empty leaves BackColor as it was, because only a non-empty colour is
            // converted and applied.
            set
            {
                m_AlphaBackColor = value;
                if (m_AlphaBackColor != Color.Empty)
                {
                    Color pixelColor = Color.Empty;
                    using(Bitmap bmp = new Bitmap(1, 1))
                    {
                        using (Graphics g = Graphics.FromImage(bmp))
                        {
                            // The pixel is first cleared to the opaque form of the same RGB, and
                            // then the translucent colour is filled over it. For
                            // ARGB(128,200,100,50), 200*0.5+200*0.5 gives 200 again, so the
                            // read-back colour is an opaque (200,100,50) (up to rounding).
                            g.Clear(Color.FromArgb(m_AlphaBackColor.R, m_AlphaBackColor.G, m_AlphaBackColor.B));

                            using (SolidBrush brush = new SolidBrush(m_AlphaBackColor))
                            {
                                g.FillRectangle(brush, new Rectangle(0, 0, 1, 1));
                            }
                        }
                        // Read once the Graphics has been disposed, after the fill, and assigned
                        // as an ordinary opaque BackColor.
                        pixelColor = bmp.GetPixel(0, 0);
                    }
                    this.BackColor = pixelColor;
                }
            }
        }
        #endregion

        #region 公共属性
        /// <summary>
        /// Offset relative to this control that is passed to the drop-down's Show; the constructor
        /// sets it just below the box, using the height at that moment.
        /// </summary>
        [Browsable(false)]
        public Point DropdownPosition
        {
            get;
            set;
        }

        /// <summary>
        /// False until the container exists, so it is safe to query before the first focus or
        /// creation.
        /// </summary>
        [Browsable(false)]
        public bool DropdownIsShown
        {
            get
            {
                if (m_DropdownContainer != null)
                    return m_DropdownContainer.Visible;

                return false;
            }
        }

        /// <summary>
        /// Window handle whose mouse press closed the drop-down (from PreFilterMessage), or
        /// IntPtr.Zero when the code closed it; it is written only when hideDropdown really hides.
        /// </summary>
        [Browsable(false)]
        public IntPtr HiddenInvoker
        {
            get;
            private set;
        }

        [Browsable(false)]
        public ListBoxItem SelectedItem
        {
            get
            {
                return _SelectedItem;
            }
            private set
            {
                // Null is stored silently, with no event; resetListSource uses this to clear the
                // previous value before matching.
                ListBoxItem oldSelectedItem = _SelectedItem;
                _SelectedItem = value;
                if (_SelectedItem == null)
                    return;

                ItemSelectedEventArgs args = new ItemSelectedEventArgs(_SelectedItem, _ListBox.SelectedIndex);
                // The event fires only when ItemValue differs from the previous item's value.
                // Because resetListSource first sets null, retyping the exact text of item A after
                // it was already selected compares A against null and raises the event again.
                if (object.Equals(_SelectedItem.ItemValue, oldSelectedItem == null ? null : oldSelectedItem.ItemValue))
                    return;

                if (OnItemSelected != null)
                    OnItemSelected.Invoke(this, args);
            }
        }
        #endregion

        #region 公共事件
        /// <summary>
        /// 当更改列表选项后触发的选项更改事件
        /// </summary>
        public event ItemSelectedEventHandler OnItemSelected;

        /// <summary>
        /// 在显示输入提示列表时触发的事件
        /// </summary>
        public event EventHandler OnDropdownShown;

        /// <summary>
        /// 在文本框内粘贴操作发生时触发的事件
        /// </summary>
        public event OperationEventHandler OnPasteOccurred;
        #endregion

        #region 公共方法
        public TextBoxEx()
        {
            InitializeComponent();
            // Double buffering keeps the extra GDI+ drawing done after each native paint from
            // flickering.
            SetStyle(ControlStyles.AllPaintingInWmPaint | ControlStyles.OptimizedDoubleBuffer, true);
            DropdownPosition = new Point(0, this.Height);
        }

        /// <summary>
        /// 重置并显示筛选条件后的自定义输入提示列表
        /// </summary>
        /// <param name="doShow"></param>
        public void ShowAllSourceItems(bool doShow = true)
        {
            // Creates the list and container if needed, and copies the current font so that item
            // measuring uses it.
            initAutoCompleteListPanel();
            _ListBox.Font = this.Font;
            if (!doShow)
            {
                hideDropdown(IntPtr.Zero);
                return;
            }

            // Raised before the list is filled, so it fires even when the source turns out empty
            // and nothing is shown.
            if (OnDropdownShown != null)
                OnDropdownShown(this, new EventArgs());

            // Unfiltered fill: the whole source is listed. If the source is null, the list keeps
            // its previous items.
            resetListSource(false);
            if (_ListBox.Items.Count > 0)
            {
                showDropdown();
            }
        }
        #endregion

        protected override void OnClientSizeChanged(EventArgs e)
        {
            base.OnClientSizeChanged(e);
        }
        protected override void OnTextChanged(EventArgs e)
        {
            // Updates the scrollbars before anything else, whether or not autocomplete is enabled.
            this.checkForScrollbars();
            base.OnTextChanged(e);

            if (_ListBox != null)
            {
                if (this.EnableCustomAutoComplete)
                {
                    // A selected list entry means this text change came from
                    // ListBox_SelectedValueChanged writing Text; refiltering here would rebuild
                    // the list under the user's keyboard navigation.
                    if (this._ListBox.SelectedIndex >= 0)
                        return;

                    // Cleared here as well as in setListBoxItems, so a null source leaves an empty
                    // list and the branch below hides the drop-down.
                    this._ListBox.Items.Clear();
                    this.resetListSource();
                    if (this._ListBox.Items.Count > 0)
                    {
                        this.showDropdown();
                    }
                    else
                    {
                        this.hideDropdown(IntPtr.Zero);
                    }
                }
            }
        }
        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // ReadOnly boxes hide the caret through the user32 import at the end of the class.
            if (this.ReadOnly)
                HideCaret(this.Handle);

            if (!this.EnableCustomAutoComplete)
                return;

            // Without the filter, clicks elsewhere would not close the drop-down; it is added on
            // every focus and removed on lost focus.
            Application.AddMessageFilter(this);
            this.initAutoCompleteListPanel();

            // Opens the full list only for blank text (whitespace counts as blank) and only when
            // AutoCompleteShowOnFocus is set.
            if (string.IsNullOrEmpty(((string)this.Text).Trim()) && this.AutoCompleteShowOnFocus)
            {
                this.ShowAllSourceItems();
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            // Runs even when autocomplete is off, in which case no filter was added. The drop-down
            // itself is not hidden here.
            Application.RemoveMessageFilter(this);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // With autocomplete enabled, the base handler, and therefore KeyDown subscribers, is
            // skipped.
            if (!this.EnableCustomAutoComplete)
                base.OnKeyDown(e);

            if (this.m_DropdownContainer != null)
            {
                if(this.DropdownIsShown)
                {
                    if (e.KeyCode == Keys.Down)
                    {
                        // Down wraps: in a 3-item list, index 2 goes to 0, and the unselected
                        // index -1 moves to 0. Each change raises SelectedValueChanged, which
                        // copies the entry into Text.
                        if (this._ListBox.SelectedIndex < (this._ListBox.Items.Count) - 1)
                            this._ListBox.SelectedIndex++;
                        else
                            this._ListBox.SelectedIndex = 0;
                        e.Handled = true;
                        return;
                    }
                    else if (e.KeyCode == Keys.Up)
                    {
                        // Up wraps the other way: index 0, or the unselected -1, goes to the last
                        // item (Count-1).
                        if (this._ListBox.SelectedIndex > 0)
                            this._ListBox.SelectedIndex--;
                        else
                            this._ListBox.SelectedIndex = this._ListBox.Items.Count - 1;
                        e.Handled = true;
                        return;
                    }
                    else if (e.KeyCode == Keys.Return)
                    {
                        // Enter closes the list but keeps the current selection; the
                        // VisibleChanged handler then resets it to -1.
                        this.hideDropdown(IntPtr.Zero);
                        return;
                    }

                    // Any other key clears the list selection so that the text change it causes is
                    // refiltered instead of being skipped by OnTextChanged.
                    _ListBox.SelectedIndex = -1;
                }
            }
        }
        protected override void OnCreateControl()
        {
            base.OnCreateControl();
            // Building the panel here means the drop-down exists before any key or text event that
            // checks the container.
            initAutoCompleteListPanel();
        }

        protected override void WndProc(ref Message m)
        {
            int nMsg = m.Msg;
            switch (nMsg)
            {
                case 15: // WM_PAINT
                    base.WndProc(ref m);
                    WmPaint(ref m);
                    return;
                case 307: // WM_CTLCOLOREDIT
                    base.WndProc(ref m);
                    WmPaint(ref m);
                    return;
                case 256: // WM_KEYDOWN: under Mono, Ctrl+V pastes without a WM_PASTE
                    // ModifierKeys must be exactly Control, so Ctrl+Shift+V is not routed to the
                    // paste handler.
                    if ((Keys)m.WParam.ToInt32() == Keys.V && ModifierKeys == Keys.Control)
                        goto case 770;
                    break;
                case 770: // WM_PASTE
                    // Starts as not cancelled; a handler that sets Cancel makes the method return
                    // before base.WndProc, so the paste never reaches the native control.
                    CancelEventArgs e = new CancelEventArgs(false);
                    if (OnPasteOccurred != null)
                    {
                        OnPasteOccurred(this, e);
                    }
                    if (e.Cancel)
                        return;
                    break;
            }

            base.WndProc(ref m);
        }

        #region 私有方法
        /// <summary>
        /// 初始化自定义输入提示面板
        /// </summary>
        private void initAutoCompleteListPanel()
        {
            // Each half is created at most once, so the method can be called repeatedly from
            // focus, creation and ShowAllSourceItems.
            if (_ListBox == null)
            {
                // 初始化输入提示列表
                _ListBox = new ListBox()
                {
                    Font = this.Font,
                    Width = this.Width,
                    ValueMember = "ItemValue",
                    DisplayMember = "ItemText",
                    DrawMode = DrawMode.OwnerDrawVariable
                };

                Control ctlForm = this.getSpecifiedParent(this, typeof(Form));
                // The list takes the width of the nearest Form ancestor found at creation time,
                // replacing the text box width.
                if (ctlForm != null)
                    _ListBox.Width = ctlForm.Width;

                _ListBox.SelectedValueChanged += new EventHandler(this.ListBox_SelectedValueChanged);
                _ListBox.DrawItem += new DrawItemEventHandler(this.ListBox_DrawItem);
                _ListBox.MouseMove += new MouseEventHandler(this.ListBox_MouseMove);
                _ListBox.MeasureItem += new MeasureItemEventHandler(this.ListBox_MeasureItem);
                // Fills from whatever source is set at first creation; with a null source the list
                // stays empty.
                setListBoxItems(m_AutoCompleteSource);
            }

            if (m_DropdownContainer == null)
            {
                // 将输入提示列表加入到toolstripcontrol中
                ToolStripControlHost hParentCtlHost = new ToolStripControlHost(_ListBox);
                hParentCtlHost.Margin = Padding.Empty;
                hParentCtlHost.Padding = Padding.Empty;
                // Fixed size with no margin or padding, so the host keeps the list box's own
                // dimensions.
                hParentCtlHost.AutoSize = false;

                // 初始化文本框上拉容器
                m_DropdownContainer = new HsToolStripDropDown();

                // 将toolstripcontrol加入toolstrip中
                m_DropdownContainer.Padding = Padding.Empty;
                m_DropdownContainer.Items.Add(hParentCtlHost);

                // Hiding resets the selection, and losing or gaining activation closes the list.
                m_DropdownContainer.VisibleChanged += new EventHandler(this.DropdownContainer_VisibleChanged);
                m_DropdownContainer.ActiveChanged += new EventHandler(this.DropdownContainer_ActiveChanged);
            }
        }

        // 鼠标移动时设置高亮
        private void ListBox_MouseMove(object sender, MouseEventArgs e)
        {
            int hoverIdx = _ListBox.IndexFromPoint(e.Location);
            // 避免鼠标划过空白区域导致输入提示关闭后再次弹出
            if (hoverIdx >= 0)
            {
                // The Tag marker tells ListBox_SelectedValueChanged that this selection is only a
                // hover highlight, so Text is not overwritten; it is cleared right after.
                _ListBox.Tag = "OnMouseMove";
                _ListBox.SelectedIndex = hoverIdx;
                _ListBox.Tag = null;
            }
        }

        /// <summary>
        /// 调整输入提示条项高度
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_MeasureItem(object sender, MeasureItemEventArgs e)
        {
            // Uses a font one point smaller than the list font, the same one ListBox_DrawItem
            // uses, so the measured height fits the drawn text.
            Font f = new Font(_ListBox.Font.FontFamily, _ListBox.Font.Size - 1.0f);
            SizeF size = e.Graphics.MeasureString(_ListBox.Items[e.Index].ToString(), f, _ListBox.Width, StringFormat.GenericTypographic);
            e.ItemHeight = (int)size.Height + 3;
            int itemCount = _ListBox.Items.Count;
            // Shows 4 to 8 rows. With a 17-pixel item height: 2 items give 4*17=68, 5 items give
            // (5+1)*17=102, and 20 items give 8*17=136.
            _ListBox.Height = e.ItemHeight * (itemCount > 8 ? 8 : itemCount < 4 ? 4 : itemCount + 1);
        }

        /// <summary>
        /// 在高度自定义的情况下居中输入提示条项文字
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_DrawItem(object sender, DrawItemEventArgs e)
        {
            Color bcolor = e.BackColor;
            // The list can ask to draw with index -1 (for example when empty), and there is no
            // item to read then.
            if (e.Index < 0)
                return;

            // Exact comparisons: only a state that is exactly Selected or exactly HotLight changes
            // the fill; any other state keeps e.BackColor.
            if (e.State == DrawItemState.Selected)
                bcolor = SystemColors.Highlight;
            else if (e.State == DrawItemState.HotLight)
                bcolor = SystemColors.HotTrack;

            using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
            {
                sf.LineAlignment = StringAlignment.Center;
                using (Font f = new Font(e.Font.FontFamily, e.Font.Size - 1.0f))
                {
                    e.Graphics.FillRectangle(new SolidBrush(bcolor), e.Bounds);
                    e.Graphics.DrawString(_ListBox.Items[e.Index].ToString(), f, new SolidBrush(e.ForeColor), e.Bounds, sf);
                    e.DrawFocusRectangle();
                }
            }
        }

        /// <summary>
        /// 当从数据源中查询到并展示有对应的项的选项时设置自定义输入提示列表控件显示该选项的值
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ListBox_SelectedValueChanged(object sender, EventArgs e)
        {
            object tempObj = _ListBox.Tag;
            string strKey = tempObj == null ? null : tempObj.ToString();
            // Commits only real selections: hover selections carry the "OnMouseMove" tag, and
            // clearing to -1 leaves SelectedItems empty.
            if (_ListBox.SelectedItems.Count > 0 && strKey != "OnMouseMove")
            {
                // Setting Text re-enters OnTextChanged, which returns early because the list still
                // has a selection.
                this.Text = _ListBox.SelectedItem.ToString();
                this.SelectionStart = this.Text.Length;
                this.SelectedItem = _ListBox.SelectedItem as ListBoxItem;
                // A focused list means the entry was clicked, so the choice is final: the
                // selection is cleared and the drop-down closed. Keyboard navigation leaves focus
                // in the text box, so the list stays open.
                if (_ListBox.Focused)
                {
                    _ListBox.SelectedIndex = -1;
                    this.hideDropdown(IntPtr.Zero);
                }
            }
        }

        /// <summary>
        /// 根据筛选条件重设输入提示列表源
        /// </summary>
        /// <param name="filterItem">默认根据筛选条件</param>
        private void resetListSource(bool filterItem = true)
        {
            // With no source, the list is left untouched.
            if (this.m_AutoCompleteSource == null)
                return;

            List<ListBoxItem> filteredList = new List<ListBoxItem>();

            if (filterItem)
            {
                // Cleared first so that an exact re-match below counts as a new selection in the
                // setter.
                this.SelectedItem = null;
                if (((string)this.Text.Trim()).Length > 0)
                {
                    // The exact match is case-sensitive against the untrimmed Text; a hit selects
                    // the item and leaves filteredList empty, so OnTextChanged then hides the
                    // drop-down.
                    ListBoxItem itm = this.m_AutoCompleteSource.FirstOrDefault(o => o.ItemText == this.Text);
                    if (itm != null)
                    {
                        this.SelectedItem = itm;
                    }
                    else
                    {
                        // Otherwise a case-insensitive prefix match on the trimmed text: with
                        // "Apple", "Apricot" and "Banana", typing " ap" lists Apple and Apricot.
                        // Blank text leaves the list empty.
                        filteredList = this.m_AutoCompleteSource.Where(o => o.ItemText.StartsWith(((string)this.Text.Trim()), StringComparison.InvariantCultureIgnoreCase)).ToList();
                    }
                }
            }
            else
            {
                filteredList = this.m_AutoCompleteSource;
            }
            setListBoxItems(filteredList);
        }

        private void setListBoxItems(List<ListBoxItem> lstItems)
        {
            // Null keeps the current items instead of clearing them.
            if (lstItems == null)
                return;

            this._ListBox.Items.Clear();
            foreach (ListBoxItem itm in lstItems)
            {
                this._ListBox.Items.Add(itm);
                // An entry whose text equals the box text is preselected; this raises
                // SelectedValueChanged, which may commit it.
                if (itm.ItemText == this.Text)
                    this._ListBox.SelectedItem = itm;
            }
        }

        /// <summary>
        /// 显示自定义输入提示列表
        /// </summary>
        private void showDropdown()
        {
            // AutoClose off keeps the container open while focus stays in the text box; it also
            // marks the list as shown by this code for hideDropdown.
            this.m_DropdownContainer.AutoClose = false;
            this.m_DropdownContainer.Show(this, DropdownPosition.X, DropdownPosition.Y);
        }

        /// <summary>
        /// 隐藏自定义输入提示列表
        /// </summary>
        /// <param name="invokerHWnd">发起隐藏的句柄</param>
        private void hideDropdown(IntPtr invokerHWnd)
        {
            if (this.m_DropdownContainer == null)
                return;

            // Acts only on a drop-down opened by showDropdown, so repeated calls hide it once and
            // HiddenInvoker keeps the first caller's handle.
            if (!m_DropdownContainer.AutoClose)
            {
                m_DropdownContainer.AutoClose = true;
                m_DropdownContainer.Hide();
                HiddenInvoker = invokerHWnd;
            }
        }

        /// <summary>
        /// 判定指定控件所属父容器中是否包含指定类型的父容器
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="ctl"></param>
        /// <returns></returns>
        private bool containedInParent<T>(Control ctl)
        {
            // Checks ancestors only, not ctl itself, and returns false at the top of the parent
            // chain.
            if (ctl.Parent == null)
                return false;

            if (ctl.Parent is T)
                return true;

            return containedInParent<T>(ctl.Parent);
        }

        /// <summary>
        /// 获取指定类型的父容器
        /// </summary>
        /// <param name="ctl"></param>
        /// <param name="parentType"></param>
        /// <returns></returns>
        private Control getSpecifiedParent(Control ctl, Type parentType)
        {
            // Walks up the Parent chain and returns the first ancestor that is an instance of
            // parentType, or null when none is.
            if(ctl.Parent != null)
            {
                if(parentType.IsInstanceOfType(ctl.Parent))
                {
                    return ctl.Parent;
                }
                return getSpecifiedParent(ctl.Parent, parentType);
            }
            return null;
        }
        #endregion

        #region Hook鼠标消息
        public bool PreFilterMessage(ref Message m)
        {
            int msg = m.Msg;
            // These are the Win32 left, right and middle button-down messages for both the
            // non-client and client areas.
            if (msg == 161 || msg == 164 || msg == 167 || msg == 513 || msg == 516 || msg == 519)
            {
                if (_ListBox != null)
                {
                    // Any press outside the list box, including one in this text box, closes an
                    // open drop-down; typing afterwards can reopen it.
                    if (m.HWnd != _ListBox.Handle)
                    {
                        if (this.DropdownIsShown)
                        {
                            hideDropdown(m.HWnd);
                        }
                    }
                }
            }

            // Returning false lets every message continue to its window; the filter only observes.
            return false;
        }
        #endregion

        #region GDI+绘制
        /// <summary>
        /// 文本框重绘
        /// </summary>
        /// <param name="m"></param>
        private void WmPaint(ref Message m)
        {
            // Draws over the native paint on the control's own window after base.WndProc has run.
            using (Graphics g = Graphics.FromHwnd(this.Handle))
            {
                g.SmoothingMode = SmoothingMode.AntiAlias;

                this.renderInnerBackground(g, this.ClientRectangle);
                // 绘制输入提示占位符
                if (!string.IsNullOrEmpty(this._placeHolderStr) && string.IsNullOrEmpty(this.Text))
                {
                    // Inset text area: a 100x24 box gives (2, 2, 92, 18), centred vertically. It
                    // is drawn whenever Text is empty, even while focused.
                    Rectangle rect = new Rectangle(2, 2, this.Width - 8, this.Height - 6);
                    using (StringFormat sf = new StringFormat(StringFormatFlags.NoWrap))
                    {
                        sf.LineAlignment = StringAlignment.Center;
                        using (SolidBrush drawBrush = new SolidBrush(Color.Gray))
                        {
                            g.DrawString(this._placeHolderStr, this.Font, drawBrush, rect, sf);
                        }
                    }
                }
            }
        }

        private void renderInnerBackground(Graphics g, Rectangle rect)
        {
            Color borderColor = Color.White;
            Color backColor = this.BackColor;

            int innerBoderWidth = 2;
            // Rounded styles draw only while the box is enabled, empty and unfocused; otherwise
            // the native look is left, and they never reach the plain border below.
            if (this._roundStyle != RoundStyle.None)
            {
                if (!this.Enabled || !string.IsNullOrEmpty(this.Text) || this.Focused)
                    return;

                // Shape built from the radius, the style and a 2-pixel inner border width, then
                // filled with the current BackColor.
                using (GraphicsPath path = GraphicsPathHelper.CreatePath(rect, this._radius, _roundStyle, innerBoderWidth))
                {
                    using (SolidBrush br = new SolidBrush(backColor))
                    {
                        g.FillPath(br, path);
                    }

                    // Cursor over the control gives a 2-pixel SandyBrown outline; otherwise a
                    // 3-pixel white one.
                    if (this.RectangleToScreen(this.ClientRectangle).Contains(Cursor.Position))
                    {
                        using (Pen hoverPen = new Pen(Color.SandyBrown, innerBoderWidth))
                        {
                            g.DrawPath(hoverPen, path);
                        }
                        return;
                    }
                    else
                    {
                        using (Pen activePen = new Pen(Color.White, 3f))
                        {
                            g.DrawPath(activePen, path);
                        }
                        return;
                    }
                }
            }

            // For RoundStyle.None, the plain white border is skipped inside an ITextInputBox
            // ancestor or when BorderStyle is None.
            if (this.containedInParent<ITextInputBox>(this) || this.BorderStyle == BorderStyle.None)
                return;

            ControlPaint.DrawBorder(g, this.ClientRectangle, borderColor, ButtonBorderStyle.Solid);
        }
        #endregion

        #region 内容输入提示列表
        /// <summary>
        /// 当输入数据大于单行时显示滚动条
        /// </summary>
        private void checkForScrollbars()
        {
            // Empty text returns at once, so the current ScrollBars setting is left unchanged.
            if (string.IsNullOrEmpty(this.Text))
                return;

            bool b = false;
            int iContentLen = 0;
            for (int i = 0; i < this.Text.ToArray().Length; ++i)
            {
                if (this.GetFirstCharIndexFromLine(i) >= 0)
                    continue;
                iContentLen = i;
                break;
            }

            if (iContentLen > 1)
            {
                int iYLoc = this.GetPositionFromCharIndex(this.GetFirstCharIndexFromLine(0)).Y;
                // Maps a 16-bit coordinate to a signed value: 65530 becomes -6, while values below
                // 32768 are kept.
                if (iYLoc >= 32768)
                    iYLoc -= 65536;

                int iNextYLoc = this.GetPositionFromCharIndex(this.GetFirstCharIndexFromLine(1)).Y;
                if (iNextYLoc >= 32768)
                    iNextYLoc -= 65536;

                int iRowHeight = iNextYLoc - iYLoc;
                // Compares the estimated text height with the client height less 6: 3 lines of 15
                // pixels give 45, which exceeds 40-6=34, so a vertical scrollbar is set.
                int tL = iContentLen * iRowHeight;
                b = tL > this.ClientSize.Height - 6;
            }

            try
            {
                if (b)
                {
                    // Assigns only on a change; any Win32Exception raised by the assignment is
                    // swallowed.
                    if (this.ScrollBars != ScrollBars.Vertical)
                        this.ScrollBars = ScrollBars.Vertical;
                }
                else if (this.ScrollBars != ScrollBars.None)
                {
                    this.ScrollBars = ScrollBars.None;
                }
            }
            catch (Win32Exception)
            {
            }
        }
        #endregion

        #region 内部事件处理
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
        #endregion

        #region 组件设计器
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
        #endregion

        private void DropdownContainer_VisibleChanged(object o, EventArgs arg)
        {
            if (!m_DropdownContainer.Visible)
            {
                // Resets the selection after every hide, so the next text change passes the
                // SelectedIndex check in OnTextChanged and refilters.
                this._ListBox.SelectedIndex = -1;
            }
        }
        private void DropdownContainer_ActiveChanged(object o, EventArgs arg)
        {
            // Any activation change of the container closes the list through the usual
            // AutoClose-guarded path.
            this.hideDropdown(IntPtr.Zero);
        }
        [DllImport("user32", EntryPoint = "HideCaret")]
        private static extern bool HideCaret(IntPtr hWnd);
    }
}
