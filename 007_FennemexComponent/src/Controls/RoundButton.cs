/*
 * Draws a Windows Forms button by hand as a rounded shape whose look depends on an interaction
 * state, a base color and a highlight flag. Mouse and focus overrides move the state between
 * Normal, Hover and Pressed, and the ControlState setter repaints whenever the state actually
 * changes. OnPaint picks a stroke color and a secondary color from that state and has
 * renderInnerBackground outline or fill the rounded path. It then places the image through
 * CalculateRect and draws the text with flags from GetTextFormatFlags. The button must be built
 * with a container, which then holds it for disposal.
 */
using System;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Security.Permissions;
using System.Windows.Forms;

namespace Fennemex.Component.Controls
{
    using System.ComponentModel;

    /// <summary>
    /// Inherits Button for its click and focus behaviour, but OnPaint paints over the base
    /// rendering so only the custom drawing is visible.
    /// </summary>
    public class RoundButton : Button
    {
        private Color _baseColor;
        /// <summary>
        /// Current interaction state, read by OnPaint and renderInnerBackground; it is written
        /// through the ControlState property so that each change triggers a repaint.
        /// </summary>
        private ControlState _controlState;
        /// <summary>
        /// Side length of the square image slot used by CalculateRect; the setter keeps it at 12 or
        /// more.
        /// </summary>
        private int _imageWidth;
        private RoundStyle _roundStyle;
        /// <summary>
        /// Corner radius handed to GraphicsPathHelper.CreatePath; the setter keeps it at 4 or more.
        /// </summary>
        private int _radius;

        /// <summary>
        /// Masks holding the three right-hand and the three left-hand alignments; CalculateRect
        /// ANDs an alignment against them to learn which column it falls in.
        /// </summary>
        private static readonly ContentAlignment _rightAlignment =
                       ContentAlignment.TopRight |
                       ContentAlignment.MiddleRight |
                       ContentAlignment.BottomRight;

        private static readonly ContentAlignment _leftAlignment =
                       ContentAlignment.TopLeft |
                       ContentAlignment.MiddleLeft |
                       ContentAlignment.BottomLeft;

        /// <summary>
        /// Arbitrary caller payload carried with the button, hidden from the designer's property
        /// grid and set together with the text by SetText.
        /// </summary>
        private object _dataFlag;
        /// <summary>
        /// Switches painting from an outline to a filled shape with light text; its setter does not
        /// call Invalidate, so a change shows on the next repaint.
        /// </summary>
        private bool _isHighlight;
        private IContainer components;

        /// <summary>
        /// Sets the defaults before the instance joins the container, then shows a hand cursor over
        /// the button.
        /// </summary>
        public RoundButton(IContainer container)
        {
            this._baseColor = Color.FromArgb(0, 100, 255);
            this._imageWidth = 18;
            this._roundStyle = RoundStyle.All;
            this._radius = 4;

            // Adding the button to the container makes the container dispose it later; a null
            // container throws a NullReferenceException here.
            container.Add(this);
            this.InitializeComponent();

            this.Cursor = Cursors.Hand;
        }

        [DefaultValue(typeof(Color), "0, 100, 255")]
        [Description("主基调颜色")]
        public Color BaseColor
        {
            get
            {
                return this._baseColor;
            }

            set
            {
                // Unlike the other appearance setters, this one repaints even when the new color
                // equals the old one.
                this._baseColor = value;
                this.Invalidate();
            }
        }

        [DefaultValue(18)]
        [Description("图像区域的宽度")]
        public int ImageWidth
        {
            get
            {
                return this._imageWidth;
            }

            set
            {
                if (value == this._imageWidth)
                {
                    return;
                }

                // Values under 12 are raised to 12, so setting 8 stores 12; the early return
                // compares the raw value, so setting 8 again while 12 is stored still repaints.
                this._imageWidth = value < 12 ? 12 : value;
                this.Invalidate();
            }
        }

        [Description("指定按钮的圆角特性, 默认每个角均为圆角")]
        public RoundStyle RoundStyle
        {
            get
            {
                return this._roundStyle;
            }

            set
            {
                if (this._roundStyle == value)
                {
                    return;
                }

                this._roundStyle = value;
                this.Invalidate();
            }
        }

        [Description("指定按钮的圆角半径(最小值为4px)")]
        [DefaultValue(4)]
        public int Radius
        {
            get
            {
                return this._radius;
            }

            set
            {
                if (this._radius == value)
                {
                    return;
                }

                // Values under 4 are raised to 4, so setting 2 stores 4 and the rounded path is
                // built with radius 4.
                this._radius = value < 4 ? 4 : value;
                this.Invalidate();
            }
        }

        [Browsable(false)]
        public object DataFlag
        {
            get
            {
                return this._dataFlag;
            }

            set
            {
                this._dataFlag = value;
            }
        }

        protected ControlState ControlState
        {
            get
            {
                return this._controlState;
            }

            set
            {
                // Skipping equal values avoids a repaint on every repeated mouse or focus event
                // that reports the same state.
                if (this._controlState == value)
                {
                    return;
                }

                this._controlState = value;
                this.Invalidate();
            }
        }

        [Description("是否突出显示按钮")]
        [DefaultValue(false)]
        [Browsable(true)]
        public bool IsHighlight
        {
            get
            {
                return this._isHighlight;
            }

            set
            {
                this._isHighlight = value;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            base.OnMouseEnter(e);
            // Entering and leaving with the mouse toggles between Hover and Normal; Pressed is
            // left only through OnMouseUp or by leaving the button.
            this.ControlState = ControlState.Hover;
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            base.OnMouseLeave(e);
            this.ControlState = ControlState.Normal;
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            // Only a single left click enters Pressed; another mouse button, or a double click
            // where Clicks is 2, leaves the state unchanged.
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (e.Clicks != 1)
            {
                return;
            }

            this.ControlState = ControlState.Pressed;
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            if (e.Button != MouseButtons.Left)
            {
                return;
            }

            if (e.Clicks != 1)
            {
                return;
            }

            this.ControlState = ControlState.Normal;
            // A release inside the client area returns to Hover, while a release after dragging
            // off the button stays at Normal.
            if (this.ClientRectangle.Contains(e.Location))
            {
                this.ControlState = ControlState.Hover;
            }
        }

        /// <summary>
        /// Sets text, payload and highlight in one call; the flag and the highlight style fall back
        /// to null and false when omitted.
        /// </summary>
        public void SetText(string text, object flag = null, bool useHighlightStyle = false)
        {
            this.Text = text;
            this.DataFlag = flag;
            this.IsHighlight = useHighlightStyle;
        }

        protected override void OnGotFocus(EventArgs e)
        {
            base.OnGotFocus(e);
            // Keyboard focus reuses the Hover look, so a focused button paints the same as one
            // under the mouse.
            this.ControlState = ControlState.Hover;
        }

        protected override void OnLostFocus(EventArgs e)
        {
            base.OnLostFocus(e);
            this.ControlState = ControlState.Normal;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            // The base Button paints first, and OnPaintBackground then covers it, so only the
            // drawing below remains visible.
            base.OnPaint(e);
            this.OnPaintBackground(e);
            Graphics g = e.Graphics;
            Rectangle imageRect, bounds;
            // The image and text rectangles come from CalculateRect before anything is drawn; when
            // an image is present this call can also change TextAlign.
            this.CalculateRect(out imageRect, out bounds);
            g.SmoothingMode = SmoothingMode.AntiAlias;
            Color bgColor, drawColor;

            if (!this.Enabled)
            {
                // A disabled button uses one system color for both the stroke and the secondary
                // color, whatever its state.
                drawColor = SystemColors.ControlDark;
                bgColor = drawColor;
            }
            else
            {
                // 1. 绘制按钮的背景色
                Color baseColor = this._baseColor;
                switch (this.ControlState)
                {
                    case ControlState.Normal:
                        drawColor = baseColor;
                        bgColor = baseColor;
                        break;
                    case ControlState.Hover:
                        // GetColor shifts each channel of the base color; with the default (0,
                        // 100, 255) this gives A 255, R 0 (clamped from -35), G 76 and B 225.
                        drawColor = this.GetColor(baseColor, 0, -35, -24, -30);
                        bgColor = baseColor;
                        break;
                    case ControlState.Pressed:
                        // Same offsets as Hover except blue, so the default base color gives (0,
                        // 76, 246), which is slightly brighter in blue than Hover.
                        drawColor = this.GetColor(baseColor, 0, -35, -24, -9);
                        // The secondary color only shows as the 2px border that
                        // renderInnerBackground draws for a highlighted button in the Pressed
                        // state.
                        bgColor = Color.Lime;
                        break;
                    default:
                        drawColor = baseColor;
                        bgColor = baseColor;
                        break;
                }
            }

            // drawColor becomes the outline or fill and bgColor the pressed border; drawBorder is
            // false, so the client rectangle is not shrunk by one pixel.
            this.renderInnerBackground(g, this.ClientRectangle, drawColor, bgColor, this.RoundStyle, this._radius, 0F, false, true, LinearGradientMode.Vertical);

            // 2. 绘制按钮中的图像
            if (this.Image != null)
            {
                g.InterpolationMode = InterpolationMode.HighQualityBilinear;
                g.DrawImage(this.Image, imageRect);
            }
            else
            {
                // With no image, the text may use the whole client area instead of the slot
                // CalculateRect left beside the image.
                bounds = this.ClientRectangle;
            }

            // 绘制文本区域
            Color textColor = drawColor;
            if (this.IsHighlight)
            {
                // A highlighted button is filled with drawColor, so text in that same color would
                // not be visible; the system highlight color is used instead.
                textColor = SystemColors.ButtonHighlight;
            }

            // Text goes through TextRenderer into bounds, with alignment and right-to-left flags
            // derived from TextAlign and RightToLeft.
            TextRenderer.DrawText(g, this.Text, this.Font, bounds, textColor, GetTextFormatFlags(this.TextAlign, this.RightToLeft == RightToLeft.Yes));
        }

        /// <summary>
        /// Computes where the image goes and which rectangle is left for the text; OnPaint draws
        /// the image into imageRect and the text into textRect.
        /// </summary>
        private void CalculateRect(out Rectangle imageRect, out Rectangle textRect)
        {
            imageRect = new Rectangle(0, 0, _imageWidth, _imageWidth);
            textRect = Rectangle.Empty;

            // Layout always starts from MiddleLeft, so the first branch runs for left-to-right
            // text and the second for right-to-left text.
            ContentAlignment alignment = ContentAlignment.MiddleLeft;

            bool lef = (_leftAlignment & alignment) != 0;
            bool rit = (_rightAlignment & alignment) != 0;
            bool rtol = this.RightToLeft == RightToLeft.Yes;

            if ((lef && !rtol) || (rit && rtol))
            {
                // 图像在左侧
                if (alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopRight)
                {
                    imageRect.Y = 2;
                }
                else if (alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleRight)
                {
                    // Centres the default square slot vertically; for example, a height of 30 and
                    // width of 18 give Y = 6.
                    imageRect.Y = (this.Height - _imageWidth) / 2;
                }
                else if (alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomRight)
                {
                    imageRect.Y = this.Height - _imageWidth - 2;
                }

                imageRect.X = 1;

                if (this.Image != null)
                {
                    // The image is scaled by font size relative to 12 points and keeps its aspect
                    // ratio; for example, a 24x24 image at a 9pt font becomes 18x18.
                    int imageHeight = (int)(this.Image.Height * (this.Font.Size / 12.0F));
                    int imageWidth = (int)((float)imageHeight * (float)this.Image.Width / this.Image.Height);
                    int x;
                    using (Graphics disposableGraghics = this.CreateGraphics())
                    {
                        // Text is measured with wrapping limited to the width left after the
                        // image, so long text is measured at that width.
                        int textWidth = (int)disposableGraghics.MeasureString(this.Text, this.Font, this.Width - imageWidth - 1).Width;
                        if (textWidth != 0)
                        {
                            // Centres the image and the text as one group; for example, a width of
                            // 100, text 40 and image 18 give x = (100 - 40 - 18 - 1) / 2 = 20.
                            x = (int)((this.Width - textWidth - imageWidth - 1) / 2F);
                        }
                        else
                        {
                            x = (int)((this.Width - imageWidth) / 2F);
                        }
                    }

                    imageRect = new Rectangle(x, (this.Height - imageHeight) / 2, imageWidth, imageHeight);
                    // Forcing MiddleLeft makes GetTextFormatFlags draw the text immediately after
                    // the image instead of centring it inside the remaining space.
                    this.TextAlign = ContentAlignment.MiddleLeft;
                }

                // Text starts one pixel right of the image; with x = 20 and width 18, it starts at
                // 39 and spans the rest of the width.
                textRect = new Rectangle(imageRect.Right + 1, 0, this.Width - imageRect.Right - 1, this.Height);

                return;
            }

            if ((rit && !rtol) || (lef && rtol))
            {
                // 图像在右侧
                if (alignment == ContentAlignment.TopLeft || alignment == ContentAlignment.TopRight)
                {
                    imageRect.Y = 2;
                }
                else if (alignment == ContentAlignment.MiddleLeft || alignment == ContentAlignment.MiddleRight)
                {
                    imageRect.Y = (this.Height - _imageWidth) / 2;
                }
                else if (alignment == ContentAlignment.BottomLeft || alignment == ContentAlignment.BottomRight)
                {
                    imageRect.Y = this.Height - _imageWidth - 2;
                }

                // In right-to-left mode the square slot sits one pixel from the right edge at its
                // unscaled size, and the text keeps a margin from both ends.
                imageRect.X = this.Width - _imageWidth - 1;
                textRect = new Rectangle(2, 0, this.Width - _imageWidth - 6, this.Height);

                return;
            }

            if (alignment == ContentAlignment.TopCenter)
            {
                imageRect.Y = 2;
                textRect.Y = imageRect.Bottom + 2;
                textRect.Height = this.Height - _imageWidth - 6;
            }
            else if (alignment == ContentAlignment.MiddleCenter)
            {
                imageRect.Y = (this.Height - _imageWidth) / 2;
                textRect.Y = 0;
                textRect.Height = this.Height;
            }
            else if (alignment == ContentAlignment.BottomCenter)
            {
                imageRect.Y = this.Height - _imageWidth - 2;
                textRect.Y = 0;
                textRect.Height = this.Height - _imageWidth - 6;
            }

            // For the centre alignments the image is centred horizontally, and the text spans the
            // width minus 2px on each side.
            imageRect.X = (this.Width - _imageWidth) / 2;
            textRect.X = 2;
            textRect.Width = this.Width - 4;
        }

        /// <summary>
        /// Draws the button shape; only roundWidth, style, the two colors and drawBorder affect the
        /// output.
        /// </summary>
        private void renderInnerBackground(Graphics g, Rectangle rect, Color baseColor, Color borderColor, RoundStyle style, int roundWidth, float basePosition, bool drawBorder, bool drawGlass, LinearGradientMode mode)
        {
            if (drawBorder)
            {
                rect.Width--;
                rect.Height--;
            }

            using (SolidBrush brush = new SolidBrush(baseColor))
            {
                // Square style draws no outline at all; it only fills a lavender shape while the
                // button is in the Hover state.
                if (style == RoundStyle.None)
                {
                    if (this.ControlState == ControlState.Hover)
                    {
                        using (GraphicsPath path2 = GraphicsPathHelper.CreatePath(rect, roundWidth, style, 1))
                        {
                            g.FillPath(Brushes.Lavender, path2);
                        }
                    }

                    return;
                }

                using (GraphicsPath path = GraphicsPathHelper.CreatePath(rect, roundWidth, style, 1))
                {
                    // Without highlight, the button is a one-pixel outline in drawColor, and the
                    // text is drawn in that same color by OnPaint.
                    if (!this.IsHighlight)
                    {
                        using (Pen pen = new Pen(baseColor))
                        {
                            g.DrawPath(pen, path);
                        }

                        return;
                    }

                    if (this.ControlState != ControlState.Pressed)
                    {
                        // A highlighted button that is not pressed is filled solid with drawColor.
                        g.FillPath(brush, path);
                        return;
                    }

                    using (Pen pen2 = new Pen(borderColor, 2f))
                    {
                        // In the Pressed state a highlighted button gets a 2px border in the
                        // secondary color, and the fill is inset inside it.
                        g.DrawPath(pen2, path);
                    }

                    // Shrinking by 2 on every side keeps the inner fill inside the 2px border, so
                    // the border stays visible around it.
                    rect.Inflate(-2, -2);
                    using (GraphicsPath path3 = GraphicsPathHelper.CreatePath(rect, roundWidth, style, 1))
                    {
                        g.FillPath(brush, path3);
                    }
                }
            }
        }

        /// <summary>
        /// Maps a ContentAlignment to TextRenderer flags; the enum values rise as powers of two
        /// from TopLeft 1 through MiddleCenter 32 up to BottomRight 1024.
        /// </summary>
        private TextFormatFlags GetTextFormatFlags(ContentAlignment alignment, bool rightToleft)
        {
            // WordBreak has no effect alongside SingleLine, so text stays on one line.
            TextFormatFlags textFormatFlags = TextFormatFlags.SingleLine | TextFormatFlags.WordBreak;
            if (rightToleft)
            {
                // Right-to-left adds Right alignment on top of whatever horizontal flag the
                // alignment adds below.
                textFormatFlags |= TextFormatFlags.Right | TextFormatFlags.RightToLeft;
            }

            // Values above 32 are MiddleRight 64 and the bottom row; above 256 only BottomCenter
            // and BottomRight remain.
            if ((int)alignment > 32)
            {
                if ((int)alignment > 256)
                {
                    if (alignment == ContentAlignment.BottomCenter)
                    {
                        textFormatFlags |= TextFormatFlags.Bottom | TextFormatFlags.HorizontalCenter;
                    }
                    else if (alignment == ContentAlignment.BottomRight)
                    {
                        textFormatFlags |= TextFormatFlags.Bottom | TextFormatFlags.Right;
                    }
                }
                else if (alignment == ContentAlignment.MiddleRight)
                {
                    textFormatFlags |= TextFormatFlags.Right | TextFormatFlags.VerticalCenter;
                }
                else if (alignment == ContentAlignment.BottomLeft)
                {
                    textFormatFlags |= TextFormatFlags.Bottom;
                }
            }
            else if (alignment == ContentAlignment.TopLeft)
            {
                // Default is zero, so TopLeft adds nothing and relies on TextRenderer's top-left
                // default.
                textFormatFlags |= TextFormatFlags.Default;
            }
            else if (alignment == ContentAlignment.TopCenter)
            {
                textFormatFlags |= TextFormatFlags.HorizontalCenter;
            }
            else if (alignment == ContentAlignment.TopRight)
            {
                textFormatFlags |= TextFormatFlags.Right;
            }
            else if (alignment == ContentAlignment.MiddleLeft)
            {
                textFormatFlags |= TextFormatFlags.VerticalCenter;
            }
            else if (alignment == ContentAlignment.MiddleCenter)
            {
                textFormatFlags |= TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
            }

            return textFormatFlags;
        }

        /// <summary>
        /// 获取基准色进过偏差后的颜色值
        /// </summary>
        /// <param name="colorBase">基础颜色</param>
        private Color GetColor(Color colorBase, int a, int r, int g, int b)
        {
            // Adds each offset to the matching channel and clamps the result to 0..255; for
            // example, R 0 with offset -35 becomes 0, and B 250 with offset +10 becomes 255.
            int deltaR = colorBase.R;
            int deltaG = colorBase.G;
            int deltaB = colorBase.B;
            int deltaA = colorBase.A;

            // 计算透明度
            if (a + deltaA <= 255)
            {
                a = Math.Max(a + deltaA, 0);
            }
            else
            {
                a = 255;
            }

            // 计算红色偏色差
            if (r + deltaR <= 255)
            {
                r = Math.Max(r + deltaR, 0);
            }
            else
            {
                r = 255;
            }

            // 计算绿色色偏色差
            if (g + deltaG <= 255)
            {
                g = Math.Max(g + deltaG, 0);
            }
            else
            {
                g = 255;
            }

            // 计算蓝色偏色差
            if (b + deltaB <= 255)
            {
                b = Math.Max(b + deltaB, 0);
            }
            else
            {
                b = 255;
            }

            return Color.FromArgb(a, r, g, b);
        }

        protected override void Dispose(bool disposing)
        {
            // components holds the Container made in InitializeComponent, so it is disposed only
            // on an explicit Dispose and not during finalization.
            if (disposing && this.components != null)
            {
                this.components.Dispose();
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Creates the component container that Dispose later releases; the constructor calls it
        /// after joining the outer container.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
        }
    }
}
