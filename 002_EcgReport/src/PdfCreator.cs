/*
 * Helpers that write text into iText PDFs. One places a paragraph at a fixed rectangle through the
 * writer's direct content, outside the document flow. The other adds a centered blank line to the
 * flowing document.
 */
using iTextSharp.text;
using iTextSharp.text.pdf;

namespace Ecg.Report
{
    public class PdfCreator
    {
        public static void CreateText(PdfWriter writer, string text, Rectangle rect, Font font)
        {
            //要把文本挂到col上去
            ColumnText col = new ColumnText(writer.DirectContent);
            // Text outside the rectangle is not drawn by this call.
            col.SetSimpleColumn(rect.Left, rect.Bottom, rect.Right, rect.Top);

            //写入文本
            col.AddElement(new Paragraph(text, font));

            //设置行间
            col.SetLeading(0, 1.2f);

            //显示
            col.Go();
        }

        public static void AddNewLine(Document document, Font lineFont)
        {
            // A fixed leading of 18, plus 10 points of spacing before it, sets the height of the
            // gap.
            Paragraph p = new Paragraph(18, "".ToString(), lineFont);
            p.Add(Chunk.Newline);

            p.Alignment = Element.ALIGN_CENTER;
            p.SpacingBefore = 10;

            //一定要把文本挂到文档上
            document.Add(p);
        }
    }
}
