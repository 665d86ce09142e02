/*
 * Gives a drop-down toolbar button the same image-above-caption layout. After the base paint, and
 * only in ImageAndText style, its content area is filled with the back color. The image is then
 * scaled to fit above a bottom text band, and the caption is drawn centered in that band. Unlike
 * the plain button, it draws no badge.
 */
namespace Fennemex.Component
{
    using System.Windows.Forms;
    using System.Drawing;

    public class CustomToolStripDropdownButton : ToolStripDropDownButton
    {
        public CustomToolStripDropdownButton() : base() { }

        public CustomToolStripDropdownButton(string text) : base(text) { }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);

            string displayText = this.Text.Replace("&", "");

            Rectangle contentRectangle = base.ContentRectangle;

            if (DisplayStyle == ToolStripItemDisplayStyle.ImageAndText)
            {
                e.Graphics.FillRectangle(new SolidBrush(this.BackColor), contentRectangle);

                SizeF textSizeF = e.Graphics.MeasureString(displayText, Font);

                // This is the height left for the image. A taller image is scaled down with its
                // aspect ratio kept; for example, a 40x80 image fitted into 30 pixels becomes
                // 15x30.
                float leftWidth = this.Height - textSizeF.Height;
                RectangleF textArea = new RectangleF(0, this.Height - textSizeF.Height, this.Width, textSizeF.Height);

                if (this.Image != null)
                {
                    float imgHeight = this.Image.Height;

                    if (imgHeight > leftWidth)
                    {
                        imgHeight = leftWidth;
                    }

                    float imgWidth = imgHeight * this.Image.Width / this.Image.Height;
                    e.Graphics.DrawImage(this.Image, this.Width / 2 - imgWidth / 2f, leftWidth / 2f - imgHeight / 2f, imgWidth, imgHeight);
                }

                // The format is disposed in finally, so it is released even if drawing throws.
                StringFormat f = new StringFormat();

                try
                {
                    f.Alignment = StringAlignment.Center;
                    f.LineAlignment = StringAlignment.Far;
                    f.Trimming = StringTrimming.EllipsisCharacter;
                    e.Graphics.DrawString(displayText, this.Font, new SolidBrush(this.ForeColor), textArea, f);
                }
                finally
                {
                    if (f != null)
                    {
                        f.Dispose();
                    }
                }
            }
        }
    }
}
