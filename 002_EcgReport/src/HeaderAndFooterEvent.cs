/*
 * Draws a running header, a footer block and "current / total" page numbers on each page of an
 * iText PDF as the writer ends it. A PdfTemplate is created when the document opens and placed
 * beside every page number. The total is written into that template only when the document closes,
 * so every page shows the final count. The caller sets ParaRect, HeaderText, BottomText,
 * ShowFooter and PageCount before pages are produced. The writer then calls the page-event
 * overrides in document order.
 */
using System;

using iTextSharp.text;
using iTextSharp.text.pdf;
using Fennemex.Component;
using Fennemex.Common;
using Fennemex.Utilities;


namespace Ecg.Report
{
    public class HeaderAndFooterEvent : PdfPageEventHelper
    {
        /// <summary>
        /// Written before the total inside the template, so the page number and the template
        /// together read like "3 / 12".
        /// </summary>
        private const string TotalPagePrefix = " / ";

        /// <summary>
        /// Used only to measure the template width. Totals of up to four digits fit the reserved
        /// space.
        /// </summary>
        private const string TemplateWidthSample = " / 9999";

        private Rectangle paraRect;
        public Rectangle ParaRect
        {
            get => paraRect;
            set => paraRect = value;
        }

        private string headerText;
        public string HeaderText
        {
            set => headerText = value;
            get => headerText;
        }

        private string bottomText;
        public string BottomText
        {
            set => bottomText = value;
            get => bottomText;
        }

        private bool showFooter;
        public bool ShowFooter
        {
            get => showFooter;
            set => showFooter = value;
        }

        private int pageCount;
        public int PageCount
        {
            get => pageCount;
            set => pageCount = value;
        }

        //PdfTemplate对象
        private PdfTemplate tpl;

        //基础字体字体对象
        private BaseFont _baseFont;

        //创建字体的数据
        private Font _pagerFont;

        //页眉、页脚字体的倍数，1表示是与正文字体等大
        private float _fontScale = 1f;

        #region override 的  方法

        public HeaderAndFooterEvent(PersistDictionary<string> langs)
        {
            _langs = langs;
            // Loads the font file from the application base directory. IDENTITY_H lets any Unicode
            // glyph in the font be used. The false argument leaves the font unembedded.
            string str = PubFuns.GetBaseDirectory() + Resource.fzskjt_gb;
            _baseFont = BaseFont.CreateFont(str, BaseFont.IDENTITY_H, false);
            _pagerFont = new Font(_baseFont, SysConstants.ParaFontSize * _fontScale);
        }

        private readonly PersistDictionary<string> _langs;

        /// <summary>
        /// 在这里给  tpl  对象初始化 值
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnOpenDocument(PdfWriter writer, Document document)
        {
            base.OnOpenDocument(writer, document);
            // The template must exist before the first OnEndPage places it. Its width is fixed
            // here because the total is not known yet.
            float width = _baseFont.GetWidthPoint(TemplateWidthSample, _pagerFont.Size);
            tpl = writer.DirectContent.CreateTemplate(width, _pagerFont.Size);
        }

        /// <summary>
        /// 在这里把总页数写到 tpl 上
        /// </summary>
        /// <param name="writer"></param>
        /// <param name="document"></param>
        public override void OnCloseDocument(PdfWriter writer, Document document)
        {
            base.OnCloseDocument(writer, document);

            // Drawing into the template changes every page where it was already placed, because
            // the PDF refers to one shared object.
            tpl.BeginText();
            tpl.SetColorFill(BaseColor.Gray);

            tpl.SetFontAndSize(_pagerFont.BaseFont, _pagerFont.Size);
            tpl.SetTextMatrix(0, 1);
            // This runs after the last page has ended, when the page number has already moved on to
            // the next (empty) page, so the total is one less.
            string text = TotalPagePrefix + (writer.PageNumber - 1).ToString();
            tpl.ShowTextAligned(PdfContentByte.ALIGN_LEFT, text, 0, 0, 0);
            tpl.EndText();
        }

        public override void OnStartPage(PdfWriter writer, Document document)
        {
            //在输出时，先计算出页数！
            writer.PageCount = writer.PageNumber - 1;
        }

        public override void OnEndPage(PdfWriter writer, Document document)
        {
            PdfContentByte cb = writer.DirectContent;

            // Puts the page-number baseline one font size above the bottom of ParaRect.
            float textBase = ParaRect.Bottom + _pagerFont.Size;

            // With ShowFooter off, the header, footer and page number are all skipped, not just
            // the footer.
            if (ShowFooter == false)
            {
                return;
            }

            //页眉
            Font _PageHeaderFont = new Font(_baseFont, SysConstants.ParaFontSize * _fontScale);
            Phrase ph = new Phrase(new Chunk(HeaderText, _PageHeaderFont));

            ColumnText.ShowTextAligned(cb, PdfContentByte.ALIGN_RIGHT, ph,
                                    (document.Right - document.LeftMargin),
                                     document.Top - document.TopMargin, 0);

            //页脚
            if (!string.IsNullOrEmpty(BottomText))
            {
                writeBottomInfo(cb);
            }

            //页码
            if (PageCount <= 1)
            {
                return;
            }

            int currentPage = writer.PageNumber;
            Phrase pageNumberPh = new Phrase(currentPage.ToString(), _pagerFont);

            // The number is right-aligned to end where the template begins. For example, Right
            // 559, LeftMargin 36 and template width 30 give x = 493. The number ends at 493 and "
            // / total" starts there.
            float textSize = document.Right - document.LeftMargin - tpl.Width;

            ColumnText.ShowTextAligned(cb, PdfContentByte.ALIGN_RIGHT, pageNumberPh,
                                    textSize, textBase, 0);

            cb.AddTemplate(tpl, textSize, textBase);
        }

        #endregion
        //页眉
        [Obsolete]
        private void writeTopInfo(PdfContentByte cb)
        {
            cb.BeginText();

            cb.SetFontAndSize(_baseFont, SysConstants.ParaFontSize * _fontScale);
            cb.ShowTextAligned(PdfContentByte.ALIGN_RIGHT, HeaderText, 0, 0, 0);

            cb.EndText();
        }

        //页脚
        private void writeBottomInfo(PdfContentByte cb)
        {
            cb.BeginText();
            // One scaled font size serves as both the text size and the line offset.
            float left = SysConstants.ParaFontSize * _fontScale;

            // Puts the first footer baseline one font size below the top of ParaRect. For example,
            // size 10 and Top 100 give a baseline at 90.
            float top = ParaRect.Top - left;

            cb.SetFontAndSize(_baseFont, left);
            cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, BottomText, ParaRect.Left, top, 0);

            if (cb.PdfWriter.PageNumber == 1)
            {
                // Only page 1 gets the localized "Confidential" line, 1.2 font sizes lower. In the
                // example, that is 78.
                cb.ShowTextAligned(PdfContentByte.ALIGN_LEFT, _langs["Confidential"], ParaRect.Left, top - left * 1.2f, 0);
            }

            cb.EndText();
        }
    }
}
