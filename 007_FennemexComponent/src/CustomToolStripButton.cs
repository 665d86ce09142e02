/*
 * Repaints an image-and-text toolbar button so that the image is centered in the upper part and
 * the caption runs along the bottom edge. The base paint runs first, and then its content area is
 * overwritten with this layout. Other display styles keep the base painting unchanged. A button
 * with one particular name also gets a small badge in its top-right corner.
 */
namespace Fennemex.Component
{
    using System.Windows.Forms;
    using System.Drawing;

    public class CustomToolStripButton : ToolStripButton
    {
        public CustomToolStripButton() : base() { }

        public CustomToolStripButton(string text) : base(text) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            // Every ampersand is removed rather than shown, so mnemonic markers never appear in
            // the drawn caption.
            string displayText = Text.Replace("&", "");

            Rectangle contentRectangle = base.ContentRectangle;

            if (DisplayStyle == ToolStripItemDisplayStyle.ImageAndText)
            {
                //用FillRectangle方法先清除原控件绘制的文本
                e.Graphics.FillRectangle(new SolidBrush(this.BackColor), contentRectangle);

                SizeF textSizeF = e.Graphics.MeasureString(displayText, Font);

                // This is the height left above the caption band. For example, Height 60 and text
                // height 15 leave 45, so a 48x48 image shrinks to 45x45 while a 32-pixel-high
                // image keeps its size.
                float leftWidth = Height - textSizeF.Height;
                RectangleF textArea = new RectangleF(0, Height - textSizeF.Height, Width, textSizeF.Height);

                if (this.Image != null)
                {
                    float imgHeight = (Image).Height;

                    if (imgHeight > leftWidth)
                    {
                        imgHeight = leftWidth;
                    }

                    float imgWidth = imgHeight * Image.Width / (Image).Height;
                    // Centers the image in that upper space; Width / 2 is integer division.
                    e.Graphics.DrawImage(Image, Width / 2 - imgWidth / 2f, leftWidth / 2f - imgHeight / 2f, imgWidth, imgHeight);
                }

                StringFormat f = new StringFormat();

                try
                {
                    f.Alignment = StringAlignment.Center;
                    // Far puts the caption at the bottom of its band, and overlong text ends in an
                    // ellipsis.
                    f.LineAlignment = StringAlignment.Far;
                    f.Trimming = StringTrimming.EllipsisCharacter;
                    e.Graphics.DrawString(displayText, this.Font, new SolidBrush(ForeColor), textArea, f);
                }
                finally
                {
                    if (f != null)
                    {
                        f.Dispose();
                    }
                }

                #region 绘制上传下载图标
                if (this.Name == "tsbUpDown" && Visible)
                {
                    Rectangle bounds = this.Bounds;
                    Bitmap t = Fennemex.Component.Properties.Resources.uploadSettings;
                    // The 16x16 bitmap is pinned to the top-right corner and drawn over the image
                    // and caption.
                    e.Graphics.DrawImage(t, bounds.Width - 16, 0, 16, 16);
                }
                #endregion
            }
        }
    }
}
