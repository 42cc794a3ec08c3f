// Stand-in for Aspose.Pdf (commercial) with only the members that DOCXMigrator calls: PDFsharp opens, watermarks
// and saves the PDF, PdfPig reads its text, PDFium (PDFtoImage) draws its pages.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using BitMiracle.LibTiff.Classic;
using DocumentFormat.OpenXml.Packaging;
using ICSharpCode.SharpZipLib.Zip;
using NPOI.HSSF.UserModel;
using PdfSharp.Drawing;
using PdfSharp.Pdf.IO;
using SkiaSharp;
using UglyToad.PdfPig;
using UglyToad.PdfPig.DocumentLayoutAnalysis.TextExtractor;
using Word = DocumentFormat.OpenXml.Wordprocessing;
using static Aspose.Pdf.Markup;

namespace Aspose.Pdf
{
    /// <summary>
    /// Only Center exists in this stub, unlike Aspose, whose alignment enums also have members such
    /// as Left, Right, Top and Bottom; the stub draws every artifact at the page centre whatever
    /// these properties hold.
    /// </summary>
    public enum SaveFormat { Pdf, Html, DocX, Doc, Excel }

    public enum HorizontalAlignment { Center }

    public enum VerticalAlignment { Center }

    public static class Color
    {
        public static readonly XColor Blue = XColors.Blue;
    }

    public class Document
    {
        private readonly PdfSharp.Pdf.PdfDocument m_objDocument;
        /// <summary>
        /// Once filled, these bytes serve every later save, page render and image device, so
        /// artifacts added after the first of those are never drawn, whereas Aspose writes the
        /// document's current state at each save.
        /// </summary>
        private byte[] m_abPdf; // PDFsharp saves a document only once

        static Document()
        {
            PdfSharp.Fonts.GlobalFontSettings.FontResolver = new PdfSharp.Snippets.Font.FailsafeFontResolver();
        }

        public Document(string strPath)
        {
            m_objDocument = PdfReader.Open(strPath, PdfDocumentOpenMode.Modify);
            foreach (PdfSharp.Pdf.PdfPage objPage in m_objDocument.Pages)
                Pages.m_lstPages.Add(new Page(this, objPage));
        }

        public PageCollection Pages { get; } = new PageCollection();

        public void Save(string strPath, SaveFormat eFormat)
        {
            using (FileStream objStream = new FileStream(strPath, FileMode.Create))
                Save(objStream, eFormat);
        }

        public void Save(Stream objStream, SaveFormat eFormat)
        {
            if (eFormat == SaveFormat.Pdf)
            {
                objStream.Write(ToBytes(), 0, ToBytes().Length);
                return;
            }
            List<string[]> lstPages;
            using (PdfDocument objPdf = PdfDocument.Open(ToBytes()))
                lstPages = objPdf.GetPages().Select(objPage => ContentOrderTextExtractor.GetText(objPage).Split('\n')).ToList();
            if (eFormat == SaveFormat.Html)
            {
                byte[] abHtml = Encoding.UTF8.GetBytes(Xhtml("Document", string.Concat(lstPages.Select(Paragraphs))));
                objStream.Write(abHtml, 0, abHtml.Length);
            }
            else if (eFormat == SaveFormat.Excel) // an Excel 97 workbook (NPOI), a row for each line
            {
                HSSFWorkbook objBook = new HSSFWorkbook();
                NPOI.SS.UserModel.ISheet objSheet = objBook.CreateSheet();
                foreach (string strLine in lstPages.SelectMany(astrLines => astrLines))
                    objSheet.CreateRow(objSheet.PhysicalNumberOfRows).CreateCell(0).SetCellValue(strLine);
                objBook.Write(objStream, true);
            }
            else // DocX, and Doc: no served package writes Word 97's binary form
            {
                using (WordprocessingDocument objWord = WordprocessingDocument.Create(objStream, DocumentFormat.OpenXml.WordprocessingDocumentType.Document))
                    objWord.AddMainDocumentPart().Document = new Word.Document(new Word.Body(lstPages.SelectMany(astrLines => astrLines).Select(strLine =>
                        new Word.Paragraph(new Word.Run(new Word.Text(strLine))))));
            }
        } // Save()

        // The document with its pages' artifacts drawn
        internal byte[] ToBytes()
        {
            if (m_abPdf == null)
            {
                foreach (Page objPage in Pages.m_lstPages)
                    objPage.DrawArtifacts();
                MemoryStream objStream = new MemoryStream();
                m_objDocument.Save(objStream, false);
                m_abPdf = objStream.ToArray();
            }
            return m_abPdf;
        } // ToBytes()
    } // class Document

    public sealed class PageCollection
    {
        internal readonly List<Page> m_lstPages = new List<Page>();

        public int Count => m_lstPages.Count;

        public Page this[int iPage] => m_lstPages[iPage - 1];
    }

    public sealed class Page
    {
        private readonly Document m_objDocument;
        private readonly PdfSharp.Pdf.PdfPage m_objPage;

        internal Page(Document objDocument, PdfSharp.Pdf.PdfPage objPage)
        {
            m_objDocument = objDocument;
            m_objPage = objPage;
        }

        public List<WatermarkArtifact> Artifacts { get; } = new List<WatermarkArtifact>();

        internal SKBitmap Render(int iDpi)
        {
            return PDFtoImage.Conversion.ToImage(m_objDocument.ToBytes(), m_objDocument.Pages.m_lstPages.IndexOf(this), null, new PDFtoImage.RenderOptions(Dpi: iDpi));
        }

        internal Bitmap Draw(int iDpi)
        {
            using (SKBitmap objBitmap = Render(iDpi))
                return new Bitmap(objBitmap.Encode(SKEncodedImageFormat.Png, 100).AsStream());
        }

        // Each artifact's text turned at the middle of the page: both alignments can only be Center
        internal void DrawArtifacts()
        {
            foreach (WatermarkArtifact objArtifact in Artifacts)
            {
                using (XGraphics objGraphics = XGraphics.FromPdfPage(m_objPage, objArtifact.IsBackground ? XGraphicsPdfPageOptions.Prepend : XGraphicsPdfPageOptions.Append))
                {
                    objGraphics.TranslateTransform(m_objPage.Width.Point / 2, m_objPage.Height.Point / 2);
                    objGraphics.RotateTransform(-objArtifact.Rotation);
                    objGraphics.DrawString(objArtifact.m_strText, new XFont(objArtifact.m_objTextState.Font, objArtifact.m_objTextState.FontSize),
                        new XSolidBrush(XColor.FromArgb((int)(objArtifact.Opacity * 255), objArtifact.m_objTextState.ForegroundColor)), 0, 0, XStringFormats.Center);
                }
            }
        } // DrawArtifacts()
    }

    public sealed class WatermarkArtifact
    {
        internal string m_strText;
        internal Text.TextState m_objTextState;

        public HorizontalAlignment ArtifactHorizontalAlignment { get; set; }
        public VerticalAlignment ArtifactVerticalAlignment { get; set; }
        public double Rotation { get; set; }
        public double Opacity { get; set; }
        public bool IsBackground { get; set; }

        public void SetTextAndState(string strText, Text.TextState objTextState)
        {
            m_strText = strText;
            m_objTextState = objTextState;
        }
    }

    public sealed class DocSaveOptions
    {
        public enum DocFormat { Doc, DocX }

        public enum RecognitionMode { EnhancedFlow }

        public DocFormat Format { get; set; }
        /// <summary>
        /// Format and Mode are only held here: no Save of this stub takes these options, unlike
        /// Aspose, whose Document.Save accepts a SaveOptions object.
        /// </summary>
        public RecognitionMode Mode { get; set; }
    }

    internal static class Markup
    {
        internal const int DPI = 150;

        internal static string Xhtml(string strTitle, string strBody)
        {
            return "<html xmlns=\"http://www.w3.org/1999/xhtml\"><head><title>" + strTitle + "</title></head><body>" + strBody + "</body></html>";
        }

        internal static string Paragraphs(IEnumerable<string> lstLines)
        {
            return string.Concat(lstLines.Select(strLine => "<p>" + WebUtility.HtmlEncode(strLine) + "</p>"));
        }

        internal static void AddEntry(ZipOutputStream objZip, string strName, string strText)
        {
            objZip.PutNextEntry(new ZipEntry(strName));
            byte[] abText = Encoding.UTF8.GetBytes(strText);
            objZip.Write(abText, 0, abText.Length);
        }

        // An XPS package of one FixedPage for each picture, the picture filling the page
        internal static void WriteXps(Stream objStream, IEnumerable<Bitmap> lstPictures, int iDpi)
        {
            const string strXps = "http://schemas.microsoft.com/xps/2005/06";
            using (ZipOutputStream objZip = new ZipOutputStream(objStream) { IsStreamOwner = false, UseZip64 = UseZip64.Off })
            {
                string strPages = string.Empty;
                int iPage = 0;
                foreach (Bitmap objPicture in lstPictures)
                {
                    using (objPicture)
                    {
                        objZip.PutNextEntry(new ZipEntry(++iPage + ".png"));
                        objPicture.Save(objZip, ImageFormat.Png);
                        AddEntry(objZip, iPage + ".fpage", string.Format("<FixedPage xmlns=\"{0}\" xml:lang=\"und\" Width=\"{1}\" Height=\"{2}\"><Path Data=\"M 0,0 H {1} V {2} H 0 Z\"><Path.Fill>"
                            + "<ImageBrush ImageSource=\"/{3}.png\" Viewbox=\"0,0,{4},{5}\" ViewboxUnits=\"Absolute\" Viewport=\"0,0,{1},{2}\" ViewportUnits=\"Absolute\"/></Path.Fill></Path></FixedPage>",
                            strXps, objPicture.Width * 96 / iDpi, objPicture.Height * 96 / iDpi, iPage, objPicture.Width, objPicture.Height));
                    }
                    strPages += "<PageContent Source=\"/" + iPage + ".fpage\"/>";
                } // foreach (Bitmap objPicture in lstPictures)
                AddEntry(objZip, "[Content_Types].xml", "<Types xmlns=\"http://schemas.openxmlformats.org/package/2006/content-types\"><Default Extension=\"png\" ContentType=\"image/png\"/>"
                    + "<Default Extension=\"rels\" ContentType=\"application/vnd.openxmlformats-package.relationships+xml\"/>"
                    + "<Default Extension=\"fdseq\" ContentType=\"application/vnd.ms-package.xps-fixeddocumentsequence+xml\"/>"
                    + "<Default Extension=\"fdoc\" ContentType=\"application/vnd.ms-package.xps-fixeddocument+xml\"/>"
                    + "<Default Extension=\"fpage\" ContentType=\"application/vnd.ms-package.xps-fixedpage+xml\"/></Types>");
                AddEntry(objZip, "_rels/.rels", "<Relationships xmlns=\"http://schemas.openxmlformats.org/package/2006/relationships\"><Relationship Id=\"R1\" Type=\""
                    + strXps + "/fixedrepresentation\" Target=\"/document.fdseq\"/></Relationships>");
                AddEntry(objZip, "document.fdseq", "<FixedDocumentSequence xmlns=\"" + strXps + "\"><DocumentReference Source=\"/document.fdoc\"/></FixedDocumentSequence>");
                AddEntry(objZip, "document.fdoc", "<FixedDocument xmlns=\"" + strXps + "\">" + strPages + "</FixedDocument>");
            }
        } // WriteXps()
    }
} // namespace Aspose.Pdf

namespace Aspose.Pdf.Text
{
    public static class FontRepository
    {
        /// <summary>
        /// An unknown font name is passed through unchanged here, unlike Aspose, whose FindFont
        /// throws when the font cannot be found.
        /// </summary>
        public static string FindFont(string strFontName)
        {
            return strFontName; // the family that PDFsharp's font resolver is asked for
        }
    }

    public sealed class TextState
    {
        public double FontSize { get; set; }
        public XColor ForegroundColor { get; set; }
        public string Font { get; set; }
    }
} // namespace Aspose.Pdf.Text

namespace Aspose.Pdf.Devices
{
    public sealed class Resolution
    {
        internal readonly int m_iDpi;

        public Resolution(int iDpi)
        {
            m_iDpi = iDpi;
        }
    }

    // The page drawn by PDFium at the device's resolution, encoded by SkiaSharp (PNG, JPEG) or by System.Drawing (GIF, BMP)
    public abstract class ImageDevice
    {
        protected readonly int m_iDpi;
        private readonly object m_objFormat;

        protected ImageDevice(Resolution objResolution, object objFormat)
        {
            m_iDpi = objResolution.m_iDpi;
            m_objFormat = objFormat;
        }

        public virtual void Process(Page objPage, Stream objStream)
        {
            if (m_objFormat is ImageFormat objDrawingFormat)
            {
                using (Bitmap objBitmap = objPage.Draw(m_iDpi))
                    objBitmap.Save(objStream, objDrawingFormat);
            }
            else
            {
                using (SKBitmap objBitmap = objPage.Render(m_iDpi))
                    objBitmap.Encode(objStream, (SKEncodedImageFormat)m_objFormat, 90);
            }
        } // Process()
    }

    public sealed class PngDevice : ImageDevice
    {
        public PngDevice(Resolution objResolution) : base(objResolution, SKEncodedImageFormat.Png) { }
    }

    public sealed class JpegDevice : ImageDevice
    {
        public JpegDevice(Resolution objResolution) : base(objResolution, SKEncodedImageFormat.Jpeg) { }
    }

    public sealed class GifDevice : ImageDevice
    {
        public GifDevice(Resolution objResolution) : base(objResolution, ImageFormat.Gif) { }
    }

    public sealed class BmpDevice : ImageDevice
    {
        public BmpDevice(Resolution objResolution) : base(objResolution, ImageFormat.Bmp) { }
    }

    // An enhanced metafile: EMR_HEADER, one EMR_STRETCHDIBITS holding the drawing's BMP less its file header, EMR_EOF
    public sealed class EmfDevice : ImageDevice
    {
        public EmfDevice(Resolution objResolution) : base(objResolution, ImageFormat.Bmp) { }

        public override void Process(Page objPage, Stream objStream)
        {
            MemoryStream objBmp = new MemoryStream();
            base.Process(objPage, objBmp);
            byte[] abBmp = objBmp.ToArray();
            int iWidth = BitConverter.ToInt32(abBmp, 18), iHeight = Math.Abs(BitConverter.ToInt32(abBmp, 22));
            int iInfoSize = BitConverter.ToInt32(abBmp, 10) - 14, iBitsSize = abBmp.Length - 14 - iInfoSize;
            int iRecordSize = 80 + iInfoSize + iBitsSize, iFrameWidth = iWidth * 2540 / m_iDpi, iFrameHeight = iHeight * 2540 / m_iDpi;
            BinaryWriter objWriter = new BinaryWriter(objStream);
            foreach (int iValue in new[] { 1, 88, 0, 0, iWidth - 1, iHeight - 1, 0, 0, iFrameWidth - 1, iFrameHeight - 1, 0x464D4520, 0x10000, 88 + iRecordSize + 20, 3, 1, 0, 0, 0,
                iWidth, iHeight, iFrameWidth / 100, iFrameHeight / 100, 81, iRecordSize, 0, 0, iWidth - 1, iHeight - 1, 0, 0, 0, 0, iWidth, iHeight,
                80, iInfoSize, 80 + iInfoSize, iBitsSize, 0, 0x00CC0020, iWidth, iHeight })
                objWriter.Write(iValue);
            objWriter.Write(abBmp, 14, abBmp.Length - 14);
            foreach (int iValue in new[] { 14, 20, 0, 16, 20 })
                objWriter.Write(iValue);
        } // Process()
    }

    // One TIFF holding every page, a frame each, written with LibTiff.NET
    public sealed class TiffDevice
    {
        /// <summary>
        /// Pages are always rendered at the fixed Markup.DPI with Deflate compression: this stub
        /// takes no resolution or TIFF settings, which Aspose's TiffDevice accepts.
        /// </summary>
        public void Process(Document objDocument, string strPath)
        {
            using (Tiff objTiff = Tiff.Open(strPath, "w"))
            {
                for (int i = 1; i <= objDocument.Pages.Count; i++)
                {
                    using (SKBitmap objRendered = objDocument.Pages[i].Render(DPI))
                    using (SKBitmap objBitmap = objRendered.Copy(SKColorType.Rgba8888))
                    {
                        objTiff.SetField(TiffTag.IMAGEWIDTH, objBitmap.Width);
                        objTiff.SetField(TiffTag.IMAGELENGTH, objBitmap.Height);
                        objTiff.SetField(TiffTag.SAMPLESPERPIXEL, 4);
                        objTiff.SetField(TiffTag.EXTRASAMPLES, 1, new short[] { (short)ExtraSample.UNASSALPHA });
                        objTiff.SetField(TiffTag.BITSPERSAMPLE, 8);
                        objTiff.SetField(TiffTag.PHOTOMETRIC, Photometric.RGB);
                        objTiff.SetField(TiffTag.PLANARCONFIG, PlanarConfig.CONTIG);
                        objTiff.SetField(TiffTag.COMPRESSION, Compression.DEFLATE);
                        byte[] abPixels = objBitmap.Bytes;
                        for (int iRow = 0; iRow < objBitmap.Height; iRow++)
                            objTiff.WriteScanline(abPixels, iRow * objBitmap.RowBytes, iRow, 0);
                        objTiff.WriteDirectory();
                    }
                } // for (int i = 1; i <= objDocument.Pages.Count; i++)
            }
        } // Process()
    }
} // namespace Aspose.Pdf.Devices
