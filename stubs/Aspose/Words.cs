// Stand-in for Aspose.Words (commercial) with only the members that DOCXMigrator calls: a Word document's
// paragraphs, read with DocumentFormat.OpenXml and written as text, RTF, MHTML (MimeKit) or XPS.
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text;
using DocumentFormat.OpenXml.Packaging;
using MimeKit;
using static Aspose.Pdf.Markup;

namespace Aspose.Words
{
    public enum SaveFormat { Text, Rtf, Mhtml, OpenXps }

    public class Document
    {
        private const int PARAGRAPHS_PER_PAGE = 40;
        private readonly List<string> m_lstParagraphs;

        public Document(Stream objStream)
        {
            objStream.Position = 0;
            // Only opens DOCX and keeps each paragraph's text alone, while Aspose.Words also loads
            // other formats and keeps formatting, tables and images.
            using (WordprocessingDocument objWord = WordprocessingDocument.Open(objStream, false))
                m_lstParagraphs = objWord.MainDocumentPart.Document.Body.Descendants<DocumentFormat.OpenXml.Wordprocessing.Paragraph>().Select(objParagraph => objParagraph.InnerText).ToList();
        }

        public void Save(string strPath, SaveFormat eFormat)
        {
            if (eFormat == SaveFormat.Text)
            {
                File.WriteAllLines(strPath, m_lstParagraphs);
            }
            else if (eFormat == SaveFormat.Rtf) // \, { and } escaped, non-ASCII as \uN?
            {
                File.WriteAllText(strPath, "{\\rtf1\\ansi{\\fonttbl{\\f0 Arial;}}\n" + string.Concat(m_lstParagraphs.Select(strParagraph => string.Concat(strParagraph.Select(chValue =>
                    chValue > 127 ? "\\u" + (short)chValue + "?" : ("\\{}".IndexOf(chValue) < 0 ? "" : "\\") + chValue)) + "\\par\n")) + "}", Encoding.ASCII);
            }
            else if (eFormat == SaveFormat.Mhtml)
            {
                new MimeMessage { Body = new TextPart("html") { Text = Xhtml("Document", Paragraphs(m_lstParagraphs)) } }.WriteTo(strPath);
            }
            else if (eFormat == SaveFormat.OpenXps)
            {
                using (FileStream objStream = new FileStream(strPath, FileMode.Create))
                    WriteXps(objStream, Enumerable.Range(0, (m_lstParagraphs.Count + PARAGRAPHS_PER_PAGE - 1) / PARAGRAPHS_PER_PAGE).Select(DrawPage), 96);
            }
        } // Save()

        // A Letter page at 96 dpi showing the page's paragraphs
        private Bitmap DrawPage(int iPage)
        {
            Bitmap objBitmap = new Bitmap(816, 1056);
            using (Graphics objGraphics = Graphics.FromImage(objBitmap))
            using (Font objFont = new Font(FontFamily.GenericSansSerif, 10))
            {
                objGraphics.Clear(Color.White);
                objGraphics.DrawString(string.Join("\n", m_lstParagraphs.Skip(iPage * PARAGRAPHS_PER_PAGE).Take(PARAGRAPHS_PER_PAGE)), objFont, Brushes.Black, new RectangleF(72, 72, 672, 912));
            }
            return objBitmap;
        } // DrawPage()
    } // class Document
} // namespace Aspose.Words
