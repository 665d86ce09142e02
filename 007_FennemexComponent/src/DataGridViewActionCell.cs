/*
 * Draws a row's actions (text buttons, image buttons and radio buttons) centred across a grid
 * cell, records where each one landed, and turns hover and clicks on them into visual feedback and
 * grid events. Paint finds the row's RowActionModel in the owning DataGridViewEx, rebuilds one
 * RectangleData slot per action, measures the combined width with getActionTotalWidth, then draws
 * each action and stores its rectangle in grid client coordinates. The mouse handlers hit-test
 * against those stored rectangles by adding cellPosition, which Paint saves, to the cell-relative
 * mouse point, so nothing responds until the cell has painted once. Hover state (font style,
 * tooltip flag) lives in the slots and survives repaints while a slot keeps the same action.
 * OnMouseUp raises the grid's private event fields through reflection.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using Fennemex.Component.Controls;
using static Fennemex.Component.Controls.DataGridViewEx;
using System.Reflection;
using System.Drawing.Drawing2D;
using Fennemex.Utilities;

namespace Fennemex.Component
{
    /// <summary>
    /// Text-box cell whose painted text is covered by the actions of the matching RowActionModel;
    /// actions are drawn only inside a DataGridViewEx, and the owning column must be a
    /// DataGridViewActionColumn because its ActionGap is read through an `as` cast that throws on
    /// any other column type.
    /// </summary>
    public class DataGridViewActionCell : DataGridViewTextBoxCell
    {
        #region 成员变量
        /// <summary>
        /// One slot per entry of actionModel.Actions, in the same order; getActionTotalWidth, Paint
        /// and the mouse handlers all pair slot i with action i.
        /// </summary>
        private RectangleData[] actionRectangle;
        /// <summary>
        /// Top-left corner of cellBounds from the last Paint; the mouse handlers add it to the
        /// cell-relative e.X/e.Y so the point can be compared with the stored action rectangles.
        /// </summary>
        private PointF cellPosition;

        /// <summary>
        /// Set by every Paint from the grid's models by row index; getActionTotalWidth reads it, so
        /// it must be assigned before that call.
        /// </summary>
        private RowActionModel actionModel;
        /// <summary>
        /// Created only when the cell joins a DataGridViewEx; OnMouseMove and OnMouseLeave use it
        /// without a null check.
        /// </summary>
        private ToolTip actionToolTip;
        /// <summary>
        /// The grid's ShowCellToolTips value captured when the cell joined the grid; OnMouseEnter
        /// switches grid tooltips off and OnMouseLeave puts this value back.
        /// </summary>
        private bool showCellToolTips;
        /// <summary>
        /// RectangleF.Empty means no action is hovered; OnMouseMove compares by value to skip
        /// repeated work while the pointer stays on one action.
        /// </summary>
        private RectangleF previousActionRect;  //将上一个鼠标所在的Action区域存储在这个属性中
        #endregion

        #region 公共属性

        public List<GridDataAction> ActionMode { get; set; }
        #endregion

        #region 构造函数
        public DataGridViewActionCell()
            : base()
        {
            // Both stay empty until the first Paint; before that actionRectangle is null, so the
            // mouse handlers return early.
            this.cellPosition = PointF.Empty;
            this.previousActionRect = RectangleF.Empty;
        }
        #endregion

        #region Private Method

        /// <summary>
        /// Returns the requested style unchanged for radio and image buttons; a text button whose
        /// ContentStyle has a Font keeps that font's style instead. Example: a TextButton with a
        /// Bold ContentStyle font asked for Underline returns Bold, so it gets no hover underline.
        /// </summary>
        private System.Drawing.FontStyle getActionFontStyle(GridDataAction action, System.Drawing.FontStyle desiredFontStyle)
        {
            if (action.ActionType != RowActionType.TextButton)
                return desiredFontStyle;

            bool isTrueCellValue = action.ContentStyle != null && action.ContentStyle.Font != null;
            return isTrueCellValue ? action.ContentStyle.Font.Style : desiredFontStyle;
        }

        /// <summary>
        /// Lays the actions out the same way Paint does and returns the sum of their widths only;
        /// the gap is added to the running X position but not to the total. Example: text widths 40
        /// and 30 with gap 5 return 70. As a side effect it fills any empty RegionFontStyle with
        /// the cell font's style.
        /// </summary>
        private int getActionTotalWidth(Graphics g, DataGridView gv, Rectangle cellBounds, DataGridViewCellStyle cellStyle)
        {
            int width = 0;
            RectangleF actionRect;
            Font actionFont = null;

            // Throws NullReferenceException when the column is not a DataGridViewActionColumn,
            // because `as` yields null.
            int gap = (gv.Columns[this.ColumnIndex] as DataGridViewActionColumn).ActionGap;
            Point startPoint = new Point(cellBounds.X, cellBounds.Y);
            int tempWidth = 0;
            int index = 0;

            foreach (GridDataAction action in actionModel.Actions)
            {
                actionRect = RectangleF.Empty;
                RectangleData rowActionData = this.actionRectangle[index];

                // A slot that is new or was not carried over has no style yet, so it starts with
                // the cell font's style.
                if (!rowActionData.RegionFontStyle.HasValue)
                    rowActionData.RegionFontStyle = cellStyle.Font.Style;

                actionFont = new Font(cellStyle.Font, rowActionData.RegionFontStyle.Value);
                if (action.ContentStyle != null && action.ContentStyle.Font != null)
                    actionFont = action.ContentStyle.Font;

                // The measured text size gives a text button its rectangle and sets a radio
                // button's circle size.
                SizeF textSize = g.MeasureString(action.DisplayText, actionFont);

                switch (action.ActionType)
                {
                    case RowActionType.TextButton:
                        // Centres vertically with integer division. Example: cell Y 100, height 30
                        // and text height 18 give Y 106.
                        startPoint.Y = cellBounds.Y + (cellBounds.Height - (int)textSize.Height) / 2;
                        actionRect = new RectangleF(startPoint, textSize);
                        break;
                    case RowActionType.ImageButton:
                        {
                            Image actionImage = null;
                            bool imageFromFile = false;
                            if (action.Value is string)
                            {
                                // A string value is treated as a path relative to the application
                                // base directory; if no file is there, the 16x16 placeholder size
                                // is used.
                                string actionImageFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, action.Value.ToString());
                                if (File.Exists(actionImageFile))
                                {
                                    actionImage = Image.FromFile(actionImageFile);
                                    imageFromFile = true;
                                }
                            }
                            else if (action.Value is Image)
                            {
                                actionImage = action.Value as Image;
                            }

                            if (actionImage != null)
                            {
                                startPoint.Y = cellBounds.Y + (cellBounds.Height - actionImage.Height) / 2;
                                actionRect = new RectangleF(startPoint, new SizeF(actionImage.Width, actionImage.Height));
                                // Only images loaded here from a file are disposed after their
                                // size is read; an Image passed in through Value is left alone.
                                if (imageFromFile)
                                    actionImage.Dispose();
                            }
                            else
                            {
                                startPoint.Y = cellBounds.Y + (cellBounds.Height - 16) / 2;
                                actionRect = new RectangleF(startPoint, new SizeF(16, 16));
                            }
                        }
                        break;
                    case RowActionType.RadioButton:
                        {
                            // The circle's side is the text height minus 8. Example: text height
                            // 20 gives a 12-pixel circle.
                            int boxSize = (int)textSize.Height - 8;
                            startPoint.Y = cellBounds.Y + (cellBounds.Height - boxSize) / 2;
                            Rectangle imageBounds = new Rectangle(startPoint, new Size(boxSize, boxSize));
                            int textTop = cellBounds.Y + (cellBounds.Height - (int)textSize.Height) / 2;
                            Rectangle textBounds = new Rectangle(startPoint.X + imageBounds.Width + 1, textTop, (int)textSize.Width + 1, (int)textSize.Height);
                            // Circle, a 1-pixel spacer and text width plus 1; this must match the
                            // rectangle Paint stores so that centring and hit-testing agree.
                            actionRect = new RectangleF(startPoint, new SizeF(imageBounds.Width + 1 + textBounds.Width, textSize.Height));
                        }
                        break;
                }

                // Width is truncated to int in the same way Paint truncates it, so measured and
                // drawn positions line up.
                tempWidth = (int)actionRect.Width;
                width += tempWidth;
                startPoint.X += tempWidth + gap;
                index++;
            }

            return width;
        }

        #endregion

        #region DataGridViewCell 的函数
        /// <summary>
        /// Runs when the cell is attached to or removed from a grid; with a grid that is not a
        /// DataGridViewEx, no ToolTip is created.
        /// </summary>
        protected override void OnDataGridViewChanged()
        {
            base.OnDataGridViewChanged();

            DataGridViewEx dataGridViewEx = DataGridView as DataGridViewEx;

            if (dataGridViewEx != null)
            {
                this.showCellToolTips = dataGridViewEx.ShowCellToolTips;
                this.actionToolTip = new ToolTip();
            }
        }

        /// <summary>
        /// The base class paints background, border and formatted text first; the action area is
        /// then filled over the text and the actions are drawn on top, clipped to the cell.
        /// </summary>
        protected override void Paint(Graphics graphics, Rectangle clipBounds, Rectangle cellBounds, int rowIndex, DataGridViewElementStates cellState, object value, object formattedValue, string errorText, DataGridViewCellStyle cellStyle, DataGridViewAdvancedBorderStyle advancedBorderStyle, DataGridViewPaintParts paintParts)
        {
            base.Paint(graphics, clipBounds, cellBounds, rowIndex, cellState, value, formattedValue, errorText, cellStyle, advancedBorderStyle, paintParts);

            DataGridViewEx dataGridView = this.DataGridView as DataGridViewEx;
            if (dataGridView == null)
                return;

            // With no models, or no model for this row, the cell shows only what the base class
            // painted.
            if (dataGridView.RowActionModels == null || dataGridView.RowActionModels.Count <= 0)
                return;

            // Find returns the first model whose RowIndex matches, so a duplicate index for a row
            // is ignored.
            this.actionModel = dataGridView.RowActionModels.Find(d => d.RowIndex == rowIndex);
            if (this.actionModel == null)
                return;

            // 客户区域
            graphics.SetClip(cellBounds);

            using (SolidBrush cellBackBrush = new SolidBrush(cellStyle.BackColor))
            {
                // 填充相应大小的矩形区域绘制单元格的背景
                Rectangle contentBounds = this.GetContentBounds(graphics, cellStyle, rowIndex);

                // Fills from the cell origin with the content size to cover the base-painted text
                // before the actions are drawn.
                graphics.FillRectangle(cellBackBrush,
                    cellBounds.X,
                    cellBounds.Y,
                    contentBounds.Width,
                    contentBounds.Height);
            }

            // Action的个数
            if (this.actionRectangle == null || this.actionRectangle.Length != actionModel.Actions.Count)
                this.actionRectangle = new RectangleData[actionModel.Actions.Count];

            int index = 0;
            foreach (GridDataAction action in actionModel.Actions)
            {
                // The array slots are rebuilt on every paint; hover font styles set by mouse
                // handlers are carried over while the slot still holds the same action.
                RectangleData previousData = this.actionRectangle[index];
                this.actionRectangle[index] = new RectangleData();
                if (previousData != null && previousData.CellAction == action)
                    this.actionRectangle[index].RegionFontStyle = previousData.RegionFontStyle;
                this.actionRectangle[index].CellAction = action;
                // The display text doubles as the tooltip that OnMouseMove shows for image
                // buttons.
                this.actionRectangle[index].ToolTipText = action.DisplayText;
                index++;
            }

            // Saved for the mouse handlers, which receive coordinates relative to the cell.
            cellPosition = new PointF(cellBounds.X, cellBounds.Y);

            // Has to come after the slots are rebuilt and actionModel is set, because it indexes
            // both.
            int actionTotalWidth = this.getActionTotalWidth(graphics, dataGridView, cellBounds, cellStyle);
            int gap = (dataGridView.Columns[this.ColumnIndex] as DataGridViewActionColumn).ActionGap;

            // Left offset that centres the actions. Example: cell width 200 and total width 70
            // give 65; when the actions are wider than the cell the offset goes negative and the
            // clip trims both edges.
            int xLocation = (cellBounds.Width - actionTotalWidth) / 2;
            int actionWidth = 0;
            index = 0;
            Point startPoint = new Point(cellBounds.X, cellBounds.Y);

            // 对Action的循环
            foreach (GridDataAction action in actionModel.Actions)
            {
                // X comes from the cell's left edge plus the running offset; Y is set separately
                // by each action type.
                startPoint.X = cellBounds.X + xLocation;

                RectangleData rowActionData = this.actionRectangle[index];
                if (!rowActionData.RegionFontStyle.HasValue)
                    rowActionData.RegionFontStyle = cellStyle.Font.Style;

                // Action的字体
                Font actionFont = new Font(cellStyle.Font, rowActionData.RegionFontStyle.Value);

                // Action的文字颜色
                Color textColor = cellStyle.ForeColor;
                // Precedence for colour: disabled grey beats ContentStyle.ForeColor, which beats
                // link blue, which beats the cell colour. Precedence for font: ContentStyle.Font
                // beats the link underline, which beats the hover style, so a link action shows no
                // hover change.
                if (action.UseLinkStyle)
                {
                    textColor = Color.FromArgb(0, 100, 255);
                    actionFont = new Font(cellStyle.Font, System.Drawing.FontStyle.Underline);
                }

                if (action.ContentStyle != null)
                {
                    if (action.ContentStyle.Font != null)
                        actionFont = action.ContentStyle.Font;

                    if (action.ContentStyle.ForeColor != Color.Empty)
                        textColor = action.ContentStyle.ForeColor;
                }

                // 如果Action是无效的，则其颜色是无效颜色
                if (!action.Enabled)
                    textColor = SystemColors.GrayText;

                // 文字大小
                SizeF textSize = graphics.MeasureString(action.DisplayText, actionFont);

                switch (action.ActionType)
                {
                    // 如果Action的类型是文字按钮
                    case RowActionType.TextButton:
                        // 垂直方向居中
                        startPoint.Y = cellBounds.Y + (cellBounds.Height - (int)textSize.Height) / 2;
                        // The rectangle stored in the slot is the one hover and click detection
                        // test against.
                        rowActionData.ActionRectangle = new RectangleF(startPoint, textSize);
                        using (Brush textBrush = new SolidBrush(textColor))
                        {
                            graphics.DrawString(action.DisplayText, actionFont, textBrush, startPoint.X, startPoint.Y);
                        }
                        break;

                    // 如果Action的类型是图片按钮
                    case RowActionType.ImageButton:
                        {
                            Image actionImage = null;
                            bool imageFromFile = false;
                            // Same image resolution as getActionTotalWidth, so the drawn image and
                            // the measured width match.
                            if (action.Value is string)
                            {
                                string actionImageFile = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, action.Value.ToString());
                                if (File.Exists(actionImageFile))
                                {
                                    actionImage = Image.FromFile(actionImageFile);
                                    imageFromFile = true;
                                }
                            }
                            else if (action.Value is Image)
                            {
                                actionImage = action.Value as Image;
                            }

                            if (actionImage != null)
                            {
                                startPoint.Y = cellBounds.Y + (cellBounds.Height - actionImage.Height) / 2;
                                rowActionData.ActionRectangle = new RectangleF(startPoint, new SizeF(actionImage.Width, actionImage.Height));
                                // Drawn at its own pixel size; no scaling to the cell height.
                                graphics.DrawImage(actionImage, startPoint);
                                if (imageFromFile)
                                    actionImage.Dispose();
                            }
                            else
                            {
                                startPoint.Y = cellBounds.Y + (cellBounds.Height - 16) / 2;
                                rowActionData.ActionRectangle = new RectangleF(startPoint, new SizeF(16, 16));
                                // An outlined 16x16 box marks an image that could not be resolved;
                                // it can still be hovered and clicked.
                                graphics.DrawRectangle(Pens.SlateGray, startPoint.X, startPoint.Y, 16, 16);
                            }
                        }
                        break;

                    // 如果Action的类型是单选钮
                    case RowActionType.RadioButton:
                        {
                            // Uses the same circle size formula as getActionTotalWidth.
                            int boxSize = (int)textSize.Height - 8;
                            startPoint.Y = cellBounds.Y + (cellBounds.Height - boxSize) / 2;
                            Rectangle imageBounds = new Rectangle(startPoint, new Size(boxSize, boxSize));

                            // 启用消除锯齿
                            graphics.SmoothingMode = SmoothingMode.AntiAlias;

                            using (Brush brush = new SolidBrush(Color.FromArgb(0, 100, 255)))
                            {
                                using (Pen pen = new Pen(brush))
                                {
                                    object radioValue = action.Value;
                                    // Only a Value whose string form is "1" counts as selected;
                                    // null or anything else draws an empty circle.
                                    if ((radioValue == null ? null : radioValue.ToString()) == "1")
                                    {
                                        RectangleF rect = new RectangleF(startPoint, imageBounds.Size);
                                        graphics.DrawEllipse(pen, rect);
                                        // The inner dot is inset 3 pixels on each side; when that
                                        // leaves less than 3 pixels, a 3x3 dot is centred instead.
                                        // Example: a 12-pixel circle gets a 6x6 dot, while an
                                        // 8-pixel circle (2 left) gets the 3x3 dot at offset 2.5.
                                        rect.Inflate(-3, -3);
                                        if (rect.Width < 3)
                                        {
                                            rect = new RectangleF(startPoint.X + (boxSize - 3) / 2f,
                                                startPoint.Y + (boxSize - 3) / 2f,
                                                3, 3);
                                        }
                                        graphics.FillEllipse(brush, rect);
                                    }
                                    else
                                    {
                                        graphics.DrawEllipse(pen, imageBounds);
                                    }
                                }
                            }

                            int textTop = cellBounds.Y + (cellBounds.Height - (int)textSize.Height) / 2;
                            Rectangle textBounds = new Rectangle(startPoint.X + imageBounds.Width + 1,
                                textTop,
                                (int)textSize.Width + 1,
                                (int)textSize.Height);
                            // Hit rectangle covering the circle and its text, with the same width
                            // as measured in getActionTotalWidth.
                            rowActionData.ActionRectangle = new RectangleF(startPoint, new SizeF(imageBounds.Width + 1 + textBounds.Width, textSize.Height));

                            using (Brush textBrush = new SolidBrush(textColor))
                            {
                                graphics.DrawString(action.DisplayText, actionFont, textBrush, textBounds);
                            }

                            // restore the smooth mode
                            graphics.SmoothingMode = SmoothingMode.None;
                        }
                        break;
                }

                // 在下一个位置绘制当前的Action
                actionWidth = (int)rowActionData.ActionRectangle.Width;
                // The next action starts after this one's truncated width plus the column gap.
                xLocation += actionWidth + gap;
                ++index;
            }

            // Removes the clip set for the cell so later painting on the same Graphics is not
            // limited to this cell.
            graphics.ResetClip();
        }

        #endregion

        #region 鼠标事件
        /// <summary>
        /// Turns the grid's own cell tooltips off while the pointer is over this cell so only the
        /// action tooltip appears.
        /// </summary>
        protected override void OnMouseEnter(int rowIndex)
        {
            DataGridView gv = this.DataGridView;

            gv.ShowCellToolTips = false;

            base.OnMouseEnter(rowIndex);
        }

        /// <summary>
        /// Hit-tests the mouse point against each slot in order; the first rectangle that contains
        /// it wins. Slots before the hit get their hover style cleared, while slots after it are
        /// not visited in this pass. Staying on the same action returns early without a repaint;
        /// otherwise the cell is invalidated so Paint redraws with the new font styles.
        /// </summary>
        protected override void OnMouseMove(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseMove(e);

            if (actionRectangle == null)
                return;

            DataGridViewEx gv = this.DataGridView as DataGridViewEx;
            RectangleF actionRect;
            bool hover = false;
            // Example: a cell painted at (300, 40) with e at (12, 8) gives (312, 48) in the grid
            // coordinates of the stored rectangles.
            PointF mousePosition = new PointF(cellPosition.X + e.X, cellPosition.Y + e.Y);

            for (int i = 0; i < actionRectangle.Length; i++)
            {
                RectangleData rowActionData = this.actionRectangle[i];
                RowActionType actionType = rowActionData.CellAction.ActionType;

                actionRect = rowActionData.ActionRectangle;
                if (!actionRect.Contains(mousePosition))
                {
                    rowActionData.ShowToolTipText = false;
                    rowActionData.RegionFontStyle = this.getActionFontStyle(rowActionData.CellAction, System.Drawing.FontStyle.Regular);
                    continue;
                }

                // Returning here also skips the InvalidateCell at the end, so moving within one
                // action causes no repaint.
                if (rowActionData.ActionRectangle == this.previousActionRect)
                    return;

                this.previousActionRect = rowActionData.ActionRectangle;

                switch (actionType)
                {
                    case RowActionType.TextButton:
                        // Text buttons underline on hover unless their ContentStyle font fixes the
                        // style.
                        rowActionData.RegionFontStyle = this.getActionFontStyle(rowActionData.CellAction, System.Drawing.FontStyle.Underline);
                        break;
                    case RowActionType.ImageButton:
                        rowActionData.ShowToolTipText = true; //将鼠标移动到图片按钮上显示文本。
                        this.ToolTipText = rowActionData.ToolTipText;
                        // The tooltip shows for 1500 ms, centred under the image, in coordinates
                        // relative to the grid.
                        if (string.IsNullOrEmpty(this.actionToolTip.GetToolTip(gv)))
                        {
                            actionToolTip.Show(rowActionData.ToolTipText,
                                gv,
                                (int)(rowActionData.ActionRectangle.Left + rowActionData.ActionRectangle.Width / 2),
                                (int)(rowActionData.ActionRectangle.Top + rowActionData.ActionRectangle.Height),
                                1500);
                        }
                        rowActionData.RegionFontStyle = System.Drawing.FontStyle.Regular;
                        break;
                    default:
                        rowActionData.RegionFontStyle = this.getActionFontStyle(rowActionData.CellAction, System.Drawing.FontStyle.Regular);
                        break;
                }

                // Disabled actions still react to hover but show the No cursor, and OnMouseUp
                // ignores them.
                if (rowActionData.CellAction.Enabled)
                    gv.Cursor = Cursors.Hand;
                else
                    gv.Cursor = Cursors.No;

                hover = true;
                break;
            }

            // The pointer is over no action: the tooltip is hidden, hover tracking is cleared and
            // the cursor is reset.
            if (!hover)
            {
                this.actionToolTip.Hide(this.DataGridView);
                previousActionRect = RectangleF.Empty;
                this.DataGridView.Cursor = Cursors.Default;
            }

            this.DataGridView.InvalidateCell(this);
        }

        /// <summary>
        /// Restores the grid's tooltip setting, then clears all hover state unless the focused grid
        /// reports the pointer still inside this cell's last painted bounds.
        /// </summary>
        protected override void OnMouseLeave(int rowIndex)
        {
            base.OnMouseLeave(rowIndex);

            this.DataGridView.ShowCellToolTips = this.showCellToolTips;

            if (this.actionRectangle == null)
                return;

            RectangleF cellBoundsRectangle = new RectangleF(cellPosition, this.Size);
            if (this.DataGridView.ContainsFocus)
            {
                // 坐标变换
                Point p = this.DataGridView.PointToClient(Cursor.Position);
                // Pointer still inside the cell, so the hover styles are kept.
                if (cellBoundsRectangle.Contains(p))
                    return;
            }

            this.previousActionRect = RectangleF.Empty;
            this.DataGridView.Cursor = Cursors.Default;
            this.actionToolTip.Hide(this.DataGridView);

            //针对每个action,将字体样式变更为一般，并隐藏提示文字。
            for (int i = 0; i < actionRectangle.Length; i++)
            {
                // Each action returns to its normal style and hides its tooltip flag before the
                // repaint below.
                this.actionRectangle[i].RegionFontStyle = this.getActionFontStyle(this.actionRectangle[i].CellAction, System.Drawing.FontStyle.Regular);
                this.actionRectangle[i].ShowToolTipText = false;
            }

            this.DataGridView.InvalidateCell(this);
        }

        /// <summary>
        /// Finds the first enabled action whose rectangle contains the release point, maps its type
        /// to one of the grid's event field names and invokes every subscriber with the grid as
        /// sender. At most one event is raised per release; clicking a radio button that is already
        /// selected raises none.
        /// </summary>
        protected override void OnMouseUp(DataGridViewCellMouseEventArgs e)
        {
            base.OnMouseUp(e);

            if (this.actionRectangle == null)
                return;

            PointF actionPosition = new PointF(cellPosition.X + e.X, cellPosition.Y + e.Y);
            for (int i = 0; i < actionRectangle.Length; i++)
            {
                RectangleData rowActionData = actionRectangle[i];
                GridDataAction cellAction = rowActionData.CellAction;
                string value = string.Empty;
                RectangleF actionRect;

                switch (cellAction.ActionType)
                {
                    case RowActionType.TextButton:
                        if (!cellAction.Enabled)
                            break;

                        actionRect = rowActionData.ActionRectangle;
                        if (actionRect.Contains(actionPosition))
                            value = nameof(DataGridViewEx.RowAction_TextButtonClick);
                        break;
                    case RowActionType.RadioButton:
                        if (!cellAction.Enabled)
                            break;

                        actionRect = rowActionData.ActionRectangle;
                        if (!actionRect.Contains(actionPosition))
                            break;

                        object radioValue = cellAction.Value;
                        if ((radioValue == null ? null : radioValue.ToString()) == "1")
                            return;

                        // Radio groups span rows: in every model, the first RadioButton with the
                        // same Key is set to "0", except in the clicked row, where it becomes "1".
                        // Only the first radio button of each row takes part.
                        foreach (RowActionModel row in (DataGridView as DataGridViewEx).RowActionModels)
                        {
                            GridDataAction cell = row.Actions.Find(d => d.ActionType == RowActionType.RadioButton);
                            if (cell == null || cell.Key != cellAction.Key)
                                continue;

                            if (row.RowIndex == e.RowIndex)
                                cell.Value = "1";
                            else
                                cell.Value = "0";
                        }

                        // The whole column is repainted because other rows' radio buttons may have
                        // changed.
                        this.DataGridView.InvalidateColumn(e.ColumnIndex);
                        value = nameof(DataGridViewEx.RowAction_RadioButtonClick);
                        break;
                    case RowActionType.ImageButton:
                        if (!cellAction.Enabled)
                            break;

                        actionRect = rowActionData.ActionRectangle;
                        if (actionRect.Contains(actionPosition))
                            value = nameof(DataGridViewEx.RowAction_ImageButtonClick);
                        break;
                }

                if (string.IsNullOrEmpty(value))
                    continue;

                DataGridViewEx dataGridView = this.DataGridView as DataGridViewEx;
                // Reads the event's private backing field by name; the field must be declared on
                // the grid's own runtime type, since reflection with NonPublic does not return
                // private fields of base classes.
                FieldInfo eventField = dataGridView.GetType().GetField(
                    value,
                    System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);

                MulticastDelegate eventDelegate = (MulticastDelegate)eventField.GetValue(dataGridView);
                // A null delegate means nothing is subscribed, so the click ends here without
                // raising anything.
                if (eventDelegate == null)
                    return;

                // 触发指定来源（Sender）的事件
                Delegate[] invocationDelegates = eventDelegate.GetInvocationList();
                for (int j = 0; j < invocationDelegates.Length; j++)
                {
                    Delegate invocationDelegate = invocationDelegates[j];
                    // Each handler is invoked through reflection, so an exception it throws
                    // arrives wrapped in TargetInvocationException, and later handlers in the list
                    // are not called.
                    invocationDelegate.Method.Invoke(invocationDelegate.Target, new object[] {
                                dataGridView,
                                new DataGridViewActionCellMouseEventArgs(cellAction, e) });
                }
                return;
            }
        }
        #endregion

        /// <summary>
        /// Layout and hover state for one action; a null RegionFontStyle means no style has been
        /// chosen yet, and Paint then fills in the cell font's style.
        /// </summary>
        private class RectangleData
        {
            internal GridDataAction CellAction { get; set; }

            internal RectangleF ActionRectangle { get; set; }

            internal bool ShowToolTipText { get; set; }

            internal string ToolTipText { get; set; }

            internal System.Drawing.FontStyle? RegionFontStyle { get; set; }
        }
    }
}
