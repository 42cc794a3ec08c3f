/*
 * Drives the main window end to end: each test fills its boxes, presses Convert and checks the
 * files written to a fresh temporary destination. The Convert helper copies one sample PDF into a
 * source tree as first.pdf and sub/second.pdf, so the checks expect outputs named after first and
 * second. A 100 ms timer closes every other open form during the conversion and keeps its caption
 * in m_lstNotices, which the failure test reads. ReadText and ReadPdfText turn outputs back into
 * text for the content checks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using MimeKit;
using Xunit;

namespace DOCXMigrator.Tests
{
    public class MainWindowTests
    {
        private const string TEXT = "Second page of the sample";
        private static readonly string[] NAMES = { "first", "second" };
        private readonly List<string> m_lstNotices = new List<string>(); // the captions of the message boxes that Convert closed

        // Fills the window's boxes, the source folder holding strSample as first.pdf and sub/second.pdf, presses Convert and returns the destination
        private string Convert(int iSavingType, bool bWatermark = false, string strEmail = "sender@example.com", string strSample = "sample.pdf")
        {
            // A new GUID folder per call keeps the tests apart; the output folder sits beside it
            // with -out appended, and neither folder is deleted afterwards.
            string strSource = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString()), strDestination = strSource + "-out";
            Directory.CreateDirectory(Path.Combine(strSource, "sub"));
            Directory.CreateDirectory(strDestination);
            File.Copy(strSample, Path.Combine(strSource, "first.pdf"));
            File.Copy(strSample, Path.Combine(strSource, "sub", "second.pdf"));
            using (MainWindow objWindow = new MainWindow())
            using (Timer objTimer = new Timer { Interval = 100, Enabled = true })
            {
                // A message box runs its own modal loop, so this tick still fires while
                // PerformClick is blocked inside one; closing the box lets the conversion go on,
                // and its caption is kept for the failure test.
                objTimer.Tick += (objSender, objArgs) => Application.OpenForms.Cast<Form>().Where(objForm => objForm != objWindow).ToList().ForEach(objBox => { m_lstNotices.Add(objBox.Text); objBox.Close(); });
                objWindow.Show();
                objWindow.m_SourceFolder.Text = strSource;
                objWindow.m_DestinationFolder.Text = strDestination;
                objWindow.m_SavingType.SelectedIndex = iSavingType;
                objWindow.m_Watermark.Checked = bWatermark;
                objWindow.m_Email.Text = strEmail;
                objWindow.m_Convert.PerformClick();
            }
            return strDestination;
        } // Convert()

        // The text of a file, or of every entry of a zip package
        private static string ReadText(string strPath)
        {
            // Any file whose text starts with PK is opened as a zip, and the text of all its
            // entries is joined, so words inside a package's XML parts can be found too.
            if (!File.ReadAllText(strPath).StartsWith("PK"))
                return File.ReadAllText(strPath);
            using (ZipFile objZip = new ZipFile(strPath))
                return string.Concat(objZip.Cast<ZipEntry>().Select(objEntry => new StreamReader(objZip.GetInputStream(objEntry)).ReadToEnd()));
        }

        private static string ReadPdfText(string strPath)
        {
            using (UglyToad.PdfPig.PdfDocument objPdf = UglyToad.PdfPig.PdfDocument.Open(strPath))
                return string.Join("|", objPdf.GetPages().Select(objPage => objPage.Text));
        }

        [Fact]
        public void StartListsTheSavingTypesInIndexOrder()
        {
            using (MainWindow objWindow = new MainWindow())
            {
                objWindow.Show();
                Assert.Equal("PDF RTF Excel PPT EML MSG MailBox HTML Text Image-EMF MHT HWP Image-JPEG Image-GIF Image-Bmp Image-Png Image-Tiff OCR-Doc OCR-DOCX",
                    string.Join(" ", objWindow.m_SavingType.Items.Cast<string>()));
            }
        }

        [Fact]
        public void PdfConvertsEachPdfOfTheSourceTree()
        {
            string strDestination = Convert(0);
            foreach (string strName in NAMES)
                Assert.Equal("First page of the sample|" + TEXT, ReadPdfText(Path.Combine(strDestination, strName + ".pdf")));
        }

        [Fact]
        public void WatermarkIsWrittenWhenChecked()
        {
            Assert.Contains("Watermark Text", ReadPdfText(Path.Combine(Convert(0, true), "first.pdf")));
        }

        [Theory]
        [InlineData(1, "{0}.rtf", "{\\rtf1", true)]
        [InlineData(2, "{0}.xls", "\u00D0\u00CF\u0011\u00E0", true)]
        [InlineData(3, "{0}.pptx", "{\\rtf1", true)]
        [InlineData(7, "{0}.html", "<html", true)]
        [InlineData(8, "{0}.txt", "First page", true)]
        [InlineData(9, "{0}_2.emf", "\u0001\0\0\0X\0\0\0", false)]
        [InlineData(10, "{0}.mht", "From:", true)]
        [InlineData(11, "{0}.hwp", "PK", false)]
        [InlineData(12, "{0}_2.jpeg", "\u00FF\u00D8\u00FF", false)]
        [InlineData(13, "{0}_2.gif", "GIF8", false)]
        [InlineData(14, "{0}_2.bmp", "BM", false)]
        [InlineData(15, "{0}_2.png", "\u0089PNG", false)]
        [InlineData(16, "{0}.tiff", "II*\0", false)]
        [InlineData(17, "{0}.doc", "PK", true)]
        [InlineData(18, "{0}.docx", "PK", true)]
        public void OtherTypesWriteTheirFormat(int iSavingType, string strName, string strSignature, bool bHoldsText)
        {
            string strDestination = Convert(iSavingType);
            // The {0}_2 names expect the image types to write one file per page, and page 2 of
            // each PDF is checked here.
            foreach (string strPath in NAMES.Select(strFile => Path.Combine(strDestination, string.Format(strName, strFile))))
            {
                // Code page 28591 maps each byte to the character of the same value, so binary
                // signatures compare byte for byte.
                string strContent = File.ReadAllText(strPath, Encoding.GetEncoding(28591));
                Assert.StartsWith(strSignature, strContent, StringComparison.Ordinal);
                // bHoldsText says whether the second page's text must be found; for the picture
                // formats and HWP it must be absent.
                Assert.Equal(bHoldsText, ReadText(strPath).Contains(TEXT));
            }
            // The TIFF type puts both pages into one file, a directory each, so first.tiff must
            // hold 2.
            if (iSavingType == 16)
                Assert.Equal(2, BitMiracle.LibTiff.Classic.Tiff.Open(Path.Combine(strDestination, "first.tiff"), "r").NumberOfDirectories());
        } // OtherTypesWriteTheirFormat()

        [Theory]
        [InlineData(4)]
        [InlineData(5)]
        [InlineData(6)]
        public void MailTypesWriteSenderSubjectAndText(int iSavingType)
        {
            string[] strFiles = Directory.GetFiles(Convert(iSavingType)).OrderBy(strFile => strFile).ToArray();
            // MailBox (6) gathers every mail into one MailBox.pst, read below as an mbox stream;
            // EML (4) and MSG (5) write one file per PDF, sorted here by name.
            Assert.Equal(iSavingType == 6 ? new[] { "MailBox.pst" } : NAMES.Select(strName => strName + (iSavingType == 4 ? ".eml" : ".msg")), strFiles.Select(Path.GetFileName));
            string[] strMails; // each mail's sender, subject and body
            if (iSavingType == 5)
                strMails = strFiles.Select(strFile => new MsgReader.Outlook.Storage.Message(strFile)).Select(objMail => objMail.Sender.Email + "|" + objMail.Subject + "|" + objMail.BodyRtf).ToArray();
            else
                strMails = (iSavingType == 4 ? strFiles.Select(strFile => MimeMessage.Load(strFile)) : new MimeParser(File.OpenRead(strFiles[0]), MimeFormat.Mbox))
                    .Select(objMail => objMail.From.Mailboxes.Single().Address + "|" + objMail.Subject + "|" + objMail.HtmlBody).ToArray();
            Assert.Equal(NAMES.Select(strName => "sender@example.com|" + strName), strMails.Select(strMail => strMail.Substring(0, strMail.LastIndexOf('|'))));
            Assert.All(strMails, strMail => Assert.Contains(TEXT, strMail));
        }

        [Theory]
        [InlineData(4, "", "sample.pdf", "*.eml")] // no sender
        [InlineData(5, "sender@example.com", "damaged.pdf", "*.msg")]
        public void FailedMailIsNotWrittenAndEachPdfIsNamed(int iSavingType, string strEmail, string strSample, string strPattern)
        {
            // Neither an empty sender nor a damaged sample may leave a mail file, and each PDF
            // must be named in a message box caption whose file name part is first.pdf, then
            // second.pdf.
            Assert.Empty(Directory.GetFiles(Convert(iSavingType, false, strEmail, strSample), strPattern));
            Assert.Equal(NAMES.Select(strName => strName + ".pdf"), m_lstNotices.Select(Path.GetFileName));
        }
    } // class MainWindowTests
} // namespace DOCXMigrator.Tests
