/*
 * Converts every PDF found under a source folder and its subfolders into one of nineteen output
 * kinds, chosen by index in a list control, and writes the results flat into a destination folder.
 * The convert click copies the watermark checkbox into a field, opens a PST mailbox when that
 * output is chosen, and calls ReadFolderStructure once per file with a 1-based counter that also
 * drives the progress bar. ReadFolderStructure loads the PDF and can stamp it through
 * WatermarkingPDF. It then saves the file directly, through a DOCX held in memory and passed to
 * Aspose.Words, through page image devices in ConvertPDFtoImage, or into a mail message built from
 * a template. A failure on one file shows a message box and the loop moves on to the next file.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Windows.Forms;
using System.Diagnostics;
using Aspose.Pdf.Text;
using System.Text;
using Microsoft.Win32;
using Aspose.Words;
using Aspose.Email.Storage.Pst;


namespace DOCXMigrator
{
    public partial class MainWindow : Form
    {
        /// <summary>
        /// Copy of the watermark checkbox, taken when Convert is clicked, so that every file in one
        /// run uses the same setting; every branch of ReadFolderStructure reads it before saving.
        /// </summary>
        private bool m_IsWatermarkEnabled;

        public MainWindow()
        {
            InitializeComponent();
        }

        /// <summary>
        /// One handler serves both browse buttons. The sender picks the target text box: the source
        /// button fills the source folder and any other sender fills the destination folder.
        /// Nothing changes if the dialog is cancelled.
        /// </summary>
        private void m_Browse_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog objDialog = new FolderBrowserDialog();
            if (objDialog.ShowDialog(this) == DialogResult.OK)
                (sender == m_SourceBrowse ? m_SourceFolder : m_DestinationFolder).Text = objDialog.SelectedPath;
        } // m_Browse_Click()

        /// <summary>
        /// Runs the whole batch on the UI thread, one file after another, so the window does not
        /// handle other input until every file is done.
        /// </summary>
        private void m_Convert_Click(object sender, EventArgs e)
        {
            m_IsWatermarkEnabled = m_Watermark.Checked;
            // The selected index is passed unchanged to ReadFolderStructure, where each value from
            // 0 to 18 picks one branch; any other value, including -1 for no selection, matches no
            // branch and nothing is written.
            int iSavingType = m_SavingType.SelectedIndex;
            // Returns full paths from every subfolder. All outputs go into the single destination
            // folder, named only after each source file's name.
            string[] strFiles = Directory.GetFiles(m_SourceFolder.Text, "*.pdf", SearchOption.AllDirectories);
            // Progress values run from 1 to the file count, so the final file fills the bar; with
            // no files the loop below does not run.
            m_Progress.Maximum = strFiles.Length;
            // The PST file is created only for index 6. In every other case the using statement
            // holds null, and C# skips Dispose for a null resource. Disposing the storage after
            // the loop closes the mailbox once all messages have been added.
            using (PersonalStorage objStorage = iSavingType == 6 ? PersonalStorage.Create(m_DestinationFolder.Text + Path.DirectorySeparatorChar + "MailBox.pst", FileFormatVersion.Unicode) : null)
            {
                // The counter i + 1 is used both as the progress value and as the name of each
                // file's temporary email file, so it has to be unique and 1-based.
                for (int i = 0; i < strFiles.Length; i++)
                    ReadFolderStructure(i + 1, iSavingType, objStorage == null ? null : objStorage.RootFolder, m_DestinationFolder.Text, strFiles[i], Path.GetDirectoryName(strFiles[i]));
            } // using (objStorage)
        } // m_Convert_Click()

        private void SetProgress(int num)
        {
            // Refresh repaints the bar at once, because the conversion loop keeps the message loop
            // from painting it between files.
            m_Progress.Value = num;
            m_Progress.Refresh();
        } // SetProgress()

        /// <summary>
        /// Renders each page with the given device into its own file. Aspose.Pdf pages are numbered
        /// from 1, so the loop runs from 1 to Count inclusive.
        /// </summary>
        private void ConvertPDFtoImage(Aspose.Pdf.Devices.ImageDevice device, string format, Aspose.Pdf.Document doc, string folderPath, string fileName)
        {
            for (int i = 1; i <= doc.Pages.Count; i++)
            {
                // The name is fileName_page.extension with the format in lower case; for example,
                // "report" with "Jpeg" on page 2 gives report_2.jpeg. FileMode.Create overwrites a
                // file from an earlier run.
                using (FileStream objStream = new FileStream(folderPath + Path.DirectorySeparatorChar + fileName + "_" + i + "." + format.ToLower(), FileMode.Create))
                    device.Process(doc.Pages[i], objStream);
            }
        } // ConvertPDFtoImage()

        /// <summary>
        /// Converts one source file. num is the 1-based position in the batch, folderPath is the
        /// destination folder and strTreePath is the full source path. folderInfo_Write is the PST
        /// root folder and is non-null only when iSavingType is 6, the only branch that uses it.
        /// </summary>
        public void ReadFolderStructure(int num, int iSavingType, Aspose.Email.Storage.Pst.FolderInfo folderInfo_Write, string folderPath, string strTreePath, string strCurrentFolder)
        {
            try
            {
                Aspose.Email.Mapi.MapiMessage objMapiMessage = null;
                StreamReader objStreamReader = null;
                string strFileName = string.Empty;
                // Takes the name without folder and extension. For example,
                // C:\in\sub\report.v2.pdf gives report.v2.pdf after the last separator, and the
                // last dot then cuts it to report.v2. A path with no separator leaves the name
                // empty.
                int iIndex = strTreePath.LastIndexOf(Path.DirectorySeparatorChar);
                if (iIndex != -1)
                {
                    strFileName = strTreePath.ToString().Substring(iIndex + 1);
                    iIndex = strFileName.ToString().LastIndexOf('.');
                    if (iIndex != -1)
                        strFileName = strFileName.ToString().Substring(0, iIndex);
                } // if (iIndex != -1)

                // The bar moves before the work starts, so it shows the file being processed.
                SetProgress(num);

                // Index 0 writes the PDF again under the destination name, so the only change is
                // the optional watermark.
                if (iSavingType == 0) //PDF File Type
                {
                    string strPDFSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".pdf";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    savePdfDocument.Save(strPDFSavingPath, Aspose.Pdf.SaveFormat.Pdf);
                }
                else if (iSavingType == 1) //RTF File Type
                {
                    // Outputs that Aspose.Pdf does not write directly are first saved as DOCX into
                    // a MemoryStream, then loaded into Aspose.Words and saved from there; indices
                    // 1, 3, 4, 5, 6, 8, 10 and 11 follow this route.
                    string strRTFSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".rtf";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    MemoryStream theStream = new MemoryStream();
                    savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                    Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                    savWordDocument.Save(strRTFSavingPath, Aspose.Words.SaveFormat.Rtf);
                }
                else if (iSavingType == 2) //Excel File Type
                {
                    string strExcelSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".xls";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    // Aspose.Pdf writes the spreadsheet directly, so the Words round trip is not
                    // needed here.
                    savePdfDocument.Save(strExcelSavingPath, Aspose.Pdf.SaveFormat.Excel);
                }
                else if (iSavingType == 3) //PPT File Type
                {
                    string strPPTSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".pptx";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    MemoryStream theStream = new MemoryStream();
                    savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                    Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                    savWordDocument.Save(strPPTSavingPath, Aspose.Words.SaveFormat.Rtf);
                }
                else if (iSavingType == 4) //EML File Type
                {
                    // Temporary conversion file for the email body. It lives in the destination
                    // folder and is deleted after the message is built.
                    string strTxtFile = folderPath + Path.DirectorySeparatorChar + strFileName + ".pptx";
                    // The inner catch reports a conversion failure here. The file existence check
                    // below then decides whether to build a message, so the outer catch does not
                    // see this failure.
                    try
                    {
                        Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                        if (m_IsWatermarkEnabled)
                            WatermarkingPDF(savePdfDocument, "Watermark Text");
                        MemoryStream theStream = new MemoryStream();
                        savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                        Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                        savWordDocument.Save(strTxtFile, Aspose.Words.SaveFormat.Rtf);
                    } // try {
                    catch (Exception ex) { MessageBox.Show(this, ex.Message, strTreePath); } // catch

                    // The message is built only when the conversion actually produced a file on
                    // disk.
                    if (System.IO.File.Exists(strTxtFile))
                    {
                        // The RTF output is read as UTF-8 text and used as the message's RTF body.
                        objStreamReader = new System.IO.StreamReader(strTxtFile, System.Text.Encoding.UTF8);

                        // Template.msg is a relative path, so it is resolved against the process's
                        // current working directory, not the destination folder.
                        Aspose.Email.MailMessage objMailMessage = Aspose.Email.MailMessage.Load("Template.msg");
                        objMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(objMailMessage);
                        objMapiMessage.BodyRtf = objStreamReader.ReadToEnd();
                        // The source file's base name becomes the subject, so each message can be
                        // traced to its PDF.
                        objMapiMessage.Subject = strFileName;
                        objMapiMessage.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_SUBMIT);
                        objStreamReader.Close();

                        // The temporary message file is named after the batch counter, for example
                        // 3.rtf for the third file. Two source files that share a name in
                        // different subfolders therefore do not share this file.
                        string strRndFilePath = folderPath + Path.DirectorySeparatorChar + num.ToString() + ".rtf";
                        objMapiMessage.Save(strRndFilePath);

                        // The saved message is loaded again as a MailMessage so that the send date
                        // and the sender typed in the form can be set before the final save.
                        if (System.IO.File.Exists(strRndFilePath))
                        {
                            Aspose.Email.MailMessage objMessage = Aspose.Email.MailMessage.Load(strRndFilePath);
                            objMessage.Date = System.DateTime.Now;
                            objMessage.From = m_Email.Text;

                            string strOutlookPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".eml";
                            // Writes the final message as an EML file named after the source file.
                            objMessage.Save(strOutlookPath, Aspose.Email.SaveOptions.DefaultEml);
                        }

                        // Both temporary files are removed, and any failure to delete is ignored,
                        // so cleanup never stops the batch or shows an error.
                        try
                        {
                            System.IO.File.Delete(strTxtFile);
                            System.IO.File.Delete(strRndFilePath);
                        }
                        catch (Exception ex) { }
                    } // if (System.IO.File.Exists(strTxtFile))
                } // if (iSavingType == 4) //EML File Type
                else if (iSavingType == 5) //MSG File Type
                {
                    // Same steps as the EML branch; only the last save differs, using Unicode MSG
                    // format with a .msg extension.
                    string strTxtFile = folderPath + Path.DirectorySeparatorChar + strFileName + ".pptx";
                    try
                    {
                        Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                        if (m_IsWatermarkEnabled)
                            WatermarkingPDF(savePdfDocument, "Watermark Text");
                        MemoryStream theStream = new MemoryStream();
                        savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                        Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                        savWordDocument.Save(strTxtFile, Aspose.Words.SaveFormat.Rtf);
                    } // try {
                    catch (Exception ex) { MessageBox.Show(this, ex.Message, strTreePath); } // catch

                    if (System.IO.File.Exists(strTxtFile))
                    {
                        objStreamReader = new System.IO.StreamReader(strTxtFile, System.Text.Encoding.UTF8);

                        Aspose.Email.MailMessage objMailMessage = Aspose.Email.MailMessage.Load("Template.msg");
                        objMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(objMailMessage);
                        objMapiMessage.BodyRtf = objStreamReader.ReadToEnd();
                        objMapiMessage.Subject = strFileName;
                        objMapiMessage.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_SUBMIT);
                        objStreamReader.Close();

                        string strRndFilePath = folderPath + Path.DirectorySeparatorChar + num.ToString() + ".rtf";
                        objMapiMessage.Save(strRndFilePath);

                        if (System.IO.File.Exists(strRndFilePath))
                        {
                            Aspose.Email.MailMessage objMessage = Aspose.Email.MailMessage.Load(strRndFilePath);
                            objMessage.Date = System.DateTime.Now;
                            objMessage.From = m_Email.Text;

                            string strOutlookPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".msg";
                            objMessage.Save(strOutlookPath, Aspose.Email.SaveOptions.DefaultMsgUnicode);
                        }

                        try
                        {
                            System.IO.File.Delete(strTxtFile);
                            System.IO.File.Delete(strRndFilePath);
                        }
                        catch (Exception ex) { }
                    } // if (System.IO.File.Exists(strTxtFile))
                } // if (iSavingType == 5) //MSG File Type
                else if (iSavingType == 6) //MailBox File Type
                {
                    // Mailbox branch: it builds the message the same way, but adds it to the PST
                    // created in the convert click instead of writing a separate file.
                    string strTxtFile = folderPath + Path.DirectorySeparatorChar + strFileName + ".pptx";
                    try
                    {
                        Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                        if (m_IsWatermarkEnabled)
                            WatermarkingPDF(savePdfDocument, "Watermark Text");
                        MemoryStream theStream = new MemoryStream();
                        savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                        Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                        savWordDocument.Save(strTxtFile, Aspose.Words.SaveFormat.Rtf);
                    } // try {
                    catch (Exception ex) { MessageBox.Show(this, ex.Message, strTreePath); } // catch

                    if (System.IO.File.Exists(strTxtFile))
                    {
                        objStreamReader = new System.IO.StreamReader(strTxtFile, System.Text.Encoding.UTF8);

                        Aspose.Email.MailMessage objMailMessage = Aspose.Email.MailMessage.Load("Template.msg");
                        objMapiMessage = Aspose.Email.Mapi.MapiMessage.FromMailMessage(objMailMessage);
                        objMapiMessage.BodyRtf = objStreamReader.ReadToEnd();
                        objMapiMessage.Subject = strFileName;
                        objMapiMessage.SetMessageFlags(Aspose.Email.Mapi.MapiMessageFlags.MSGFLAG_SUBMIT);
                        objStreamReader.Close();

                        string strRndFilePath = folderPath + Path.DirectorySeparatorChar + num.ToString() + ".rtf";
                        objMapiMessage.Save(strRndFilePath);

                        if (System.IO.File.Exists(strRndFilePath))
                        {
                            Aspose.Email.MailMessage objMessage = Aspose.Email.MailMessage.Load(strRndFilePath);
                            objMessage.Date = System.DateTime.Now;
                            objMessage.From = m_Email.Text;
                            // The dated message is converted back to a MapiMessage because the PST
                            // folder's AddMessage takes that type.
                            Aspose.Email.Mapi.MapiMessage objMapiMessageNew = Aspose.Email.Mapi.MapiMessage.FromMailMessage(objMessage);
                            // Messages go straight into the root folder of the mailbox, with no
                            // subfolders, whatever folder the source came from.
                            folderInfo_Write.AddMessage(objMapiMessageNew);
                        }

                        try
                        {
                            System.IO.File.Delete(strTxtFile);
                            System.IO.File.Delete(strRndFilePath);
                        }
                        catch (Exception ex) { }
                    } // if (System.IO.File.Exists(strTxtFile))
                } // if (iSavingType == 6) //MailBox File Type
                else if (iSavingType == 7) //HTML File Type
                {
                    // HTML is written directly by Aspose.Pdf.
                    string strHTMLSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".html";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    savePdfDocument.Save(strHTMLSavingPath, Aspose.Pdf.SaveFormat.Html);
                }
                else if (iSavingType == 8) //Text File Type
                {
                    string strTXTSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".txt";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    System.IO.MemoryStream theStream = new System.IO.MemoryStream();
                    savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                    Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                    // Plain text comes from the Words document, so only its text content reaches
                    // the .txt file.
                    savWordDocument.Save(strTXTSavingPath, Aspose.Words.SaveFormat.Text);
                }
                else if (iSavingType == 9) //Image-EMF File Type
                {
                    string strImageSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".emf";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    // Every image device in this method renders at 300 DPI.
                    Aspose.Pdf.Devices.Resolution resolution = new Aspose.Pdf.Devices.Resolution(300);
                    Aspose.Pdf.Devices.EmfDevice emfDevice = new Aspose.Pdf.Devices.EmfDevice(resolution);
                    // ConvertPDFtoImage writes one EMF per page, named with a page suffix.
                    ConvertPDFtoImage(emfDevice, "EMF", savePdfDocument, folderPath, strFileName);
                }
                else if (iSavingType == 10) //MHT File Type
                {
                    string strMHTSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".mht";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    System.IO.MemoryStream theStream = new System.IO.MemoryStream();
                    savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                    Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                    // The Words document is saved as MHTML, a single web archive file.
                    savWordDocument.Save(strMHTSavingPath, Aspose.Words.SaveFormat.Mhtml);
                }
                else if (iSavingType == 11) //HWP File Type
                {
                    string strHWPSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".hwp";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    System.IO.MemoryStream theStream = new System.IO.MemoryStream();
                    savePdfDocument.Save(theStream, Aspose.Pdf.SaveFormat.DocX);
                    Aspose.Words.Document savWordDocument = new Aspose.Words.Document(theStream);
                    savWordDocument.Save(strHWPSavingPath, Aspose.Words.SaveFormat.OpenXps);
                }

                else if (iSavingType == 12) //Image-JPEG File Type
                {
                    string strImageNewSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".jpeg";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    Aspose.Pdf.Devices.Resolution resolution = new Aspose.Pdf.Devices.Resolution(300);
                    Aspose.Pdf.Devices.JpegDevice Jpeg = new Aspose.Pdf.Devices.JpegDevice(resolution);
                    // ConvertPDFtoImage lowercases the format, so pages are written as
                    // name_1.jpeg, name_2.jpeg and so on.
                    ConvertPDFtoImage(Jpeg, "Jpeg", savePdfDocument, folderPath, strFileName);
                }
                else if (iSavingType == 13) //Image-GIF File Type
                {
                    string strGIFSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".gif";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    Aspose.Pdf.Devices.Resolution resolution = new Aspose.Pdf.Devices.Resolution(300);
                    Aspose.Pdf.Devices.GifDevice Gif = new Aspose.Pdf.Devices.GifDevice(resolution);
                    // One GIF per page, named the same way as the other image outputs.
                    ConvertPDFtoImage(Gif, "Gif", savePdfDocument, folderPath, strFileName);
                }
                else if (iSavingType == 14) //Image-Bmp File Type
                {
                    string strBmpSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".bmp";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    Aspose.Pdf.Devices.Resolution resolution = new Aspose.Pdf.Devices.Resolution(300);
                    Aspose.Pdf.Devices.BmpDevice Bmp = new Aspose.Pdf.Devices.BmpDevice(resolution);
                    // One BMP per page at 300 DPI.
                    ConvertPDFtoImage(Bmp, "Bmp", savePdfDocument, folderPath, strFileName);
                }
                else if (iSavingType == 15) //Image-Png File Type
                {
                    string strPngSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".png";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    Aspose.Pdf.Devices.Resolution resolution = new Aspose.Pdf.Devices.Resolution(300);
                    Aspose.Pdf.Devices.PngDevice Png = new Aspose.Pdf.Devices.PngDevice(resolution);
                    // One PNG per page at 300 DPI.
                    ConvertPDFtoImage(Png, "Png", savePdfDocument, folderPath, strFileName);
                }

                else if (iSavingType == 16) //Image-Tiff File Type
                {
                    string strTiffSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".tiff";
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    // Unlike the per-page devices, the TIFF device takes the whole document and
                    // writes it to one file in a single call.
                    Aspose.Pdf.Devices.TiffDevice Tiff = new Aspose.Pdf.Devices.TiffDevice();
                    Tiff.Process(savePdfDocument, strTiffSavingPath);
                }
                else if (iSavingType == 17) //OCR-Doc File Type
                {
                    string strDocSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".doc";
                    // The exact string comparison skips the file when the target path equals the
                    // source path, so a source is not overwritten by its own output.
                    if (strDocSavingPath == strTreePath)
                        return;
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    Aspose.Pdf.DocSaveOptions objWord = new Aspose.Pdf.DocSaveOptions();
                    objWord.Format = Aspose.Pdf.DocSaveOptions.DocFormat.Doc;
                    objWord.Mode = Aspose.Pdf.DocSaveOptions.RecognitionMode.EnhancedFlow;
                    // Saves with the DOC format value of Aspose.Pdf's SaveFormat.
                    savePdfDocument.Save(strDocSavingPath, Aspose.Pdf.SaveFormat.Doc);
                }
                else if (iSavingType == 18)//OCR-DOCX File Type
                {
                    string strDocxSavingPath = folderPath + Path.DirectorySeparatorChar + strFileName + ".docx";
                    // Same guard as the DOC branch, for a .docx target.
                    if (strDocxSavingPath == strTreePath)
                        return;
                    Aspose.Pdf.Document savePdfDocument = new Aspose.Pdf.Document(strTreePath);
                    if (m_IsWatermarkEnabled)
                        WatermarkingPDF(savePdfDocument, "Watermark Text");
                    Aspose.Pdf.DocSaveOptions objWord = new Aspose.Pdf.DocSaveOptions();
                    objWord.Format = Aspose.Pdf.DocSaveOptions.DocFormat.DocX;
                    objWord.Mode = Aspose.Pdf.DocSaveOptions.RecognitionMode.EnhancedFlow;
                    // Saves with the DocX format value of Aspose.Pdf's SaveFormat.
                    savePdfDocument.Save(strDocxSavingPath, Aspose.Pdf.SaveFormat.DocX);
                }
            } // try
            catch (System.Exception ex)
            {
                // Any other failure while loading or saving is shown with the source path as the
                // caption. The method then returns normally, so the caller's loop goes on with the
                // next file.
                MessageBox.Show(this, ex.Message, strTreePath);
            } // catch System.Exception
        } // ReadFolderStructure()

        /// <summary>
        /// Adds the same centered text artifact to every page of the document in memory; only the
        /// later save writes it to disk.
        /// </summary>
        private static void WatermarkingPDF(Aspose.Pdf.Document doc, string Watermark)
        {
            Aspose.Pdf.WatermarkArtifact objWatermark = new Aspose.Pdf.WatermarkArtifact();
            // 50-point blue Helvetica text; FindFont looks the font up by name through
            // Aspose.Pdf's font repository.
            objWatermark.SetTextAndState(Watermark, new Aspose.Pdf.Text.TextState { FontSize = 50, ForegroundColor = Aspose.Pdf.Color.Blue, Font = Aspose.Pdf.Text.FontRepository.FindFont("Helvetica") });
            objWatermark.ArtifactHorizontalAlignment = Aspose.Pdf.HorizontalAlignment.Center;
            objWatermark.ArtifactVerticalAlignment = Aspose.Pdf.VerticalAlignment.Center;
            // Rotated 40 degrees, at half opacity.
            objWatermark.Rotation = 40;
            objWatermark.Opacity = 0.5;
            // Marked as background, so the text is drawn behind the page content.
            objWatermark.IsBackground = true;
            // Pages are 1-based, as in ConvertPDFtoImage.
            for (int i = 1; i <= doc.Pages.Count; i++)
            {
                // A failure on one page is ignored, so the remaining pages still get the
                // watermark.
                try
                {
                    doc.Pages[i].Artifacts.Add(objWatermark);
                }
                catch (Exception ex) { }
            }
        } // WatermarkingPDF

    } // partial class MainWindow
}// namespace DOCXMigrator
