using System.Drawing;
using System.Windows.Forms;

namespace DOCXMigrator
{
    partial class MainWindow
    {
        internal TextBox m_SourceFolder;
        internal Button m_SourceBrowse;
        internal TextBox m_DestinationFolder;
        internal Button m_DestinationBrowse;
        internal ComboBox m_SavingType;
        internal CheckBox m_Watermark;
        internal TextBox m_Email;
        internal ProgressBar m_Progress;
        internal Button m_Convert;

        private void InitializeComponent()
        {
            string[] strLabels = { "Source folder:", "Destination folder:", "Saving type:", "Email:" };
            for (int i = 0; i < strLabels.Length; i++)
                Controls.Add(new Label { Text = strLabels[i], Location = new Point(12, 15 + i * 32), AutoSize = true });

            m_SourceFolder = new TextBox { Location = new Point(130, 12), Width = 300 };
            m_SourceBrowse = new Button { Location = new Point(440, 11), Text = "Browse..." };
            m_SourceBrowse.Click += m_Browse_Click;
            m_DestinationFolder = new TextBox { Location = new Point(130, 44), Width = 300 };
            m_DestinationBrowse = new Button { Location = new Point(440, 43), Text = "Browse..." };
            m_DestinationBrowse.Click += m_Browse_Click;
            m_SavingType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(130, 76), Width = 180 };
            m_SavingType.Items.AddRange(new object[] { "PDF", "RTF", "Excel", "PPT", "EML", "MSG", "MailBox", "HTML", "Text", "Image-EMF", "MHT", "HWP",
                "Image-JPEG", "Image-GIF", "Image-Bmp", "Image-Png", "Image-Tiff", "OCR-Doc", "OCR-DOCX" });
            m_SavingType.SelectedIndex = 0;
            m_Watermark = new CheckBox { Location = new Point(330, 76), Text = "Watermark" };
            m_Email = new TextBox { Location = new Point(130, 108), Width = 300 };
            m_Progress = new ProgressBar { Location = new Point(12, 144), Width = 418 };
            m_Convert = new Button { Location = new Point(440, 144), Text = "Convert" };
            m_Convert.Click += m_Convert_Click;

            Controls.AddRange(new Control[] { m_SourceFolder, m_SourceBrowse, m_DestinationFolder, m_DestinationBrowse, m_SavingType, m_Watermark, m_Email, m_Progress, m_Convert });
            ClientSize = new Size(530, 182);
            Text = "DOCXMigrator";
        } // InitializeComponent()
    } // partial class MainWindow
} // namespace DOCXMigrator
