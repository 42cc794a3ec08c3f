// Stand-in for Aspose.Email (commercial) with only the members that DOCXMigrator calls: MSG read with MsgReader and written with
// MsgKit, EML written with MimeKit, its HTML made from the RTF by RtfPipe. No served package writes PST: PersonalStorage writes an mbox.
using System;
using System.Globalization;
using System.IO;
using System.Text;
using MimeKit;
using MimeKit.IO;
using MimeKit.IO.Filters;

namespace Aspose.Email
{
    public enum SaveOptions { DefaultEml, DefaultMsgUnicode }

    public sealed class MailAddress : MailboxAddress
    {
        private MailAddress(MailboxAddress objAddress) : base(objAddress.Name, objAddress.Address) { }

        // MimeKit's parser refuses a string that is no address, such as an empty one
        public static implicit operator MailAddress(string strAddress)
        {
            return new MailAddress(Parse(strAddress));
        }
    }

    public class MailMessage
    {
        public string Subject { get; set; }
        public string BodyRtf { get; set; }
        public DateTime Date { get; set; }
        public MailAddress From { get; set; }

        public static MailMessage Load(string strPath)
        {
            // Reads only MSG files and leaves From unset, unlike Aspose.Email, whose Load also
            // takes EML and other formats and reads the sender.
            using (MsgReader.Outlook.Storage.Message objMessage = new MsgReader.Outlook.Storage.Message(strPath))
                return new MailMessage { Subject = objMessage.Subject, BodyRtf = objMessage.BodyRtf, Date = objMessage.SentOn?.LocalDateTime ?? DateTime.Now };
        }

        public void Save(string strPath, SaveOptions eOptions)
        {
            if (eOptions == SaveOptions.DefaultEml)
            {
                ToMime().WriteTo(strPath);
                return;
            }
            MailboxAddress objSender = From ?? new MailboxAddress(string.Empty, string.Empty); // the template has no sender
            using (MsgKit.Email objEmail = new MsgKit.Email(new MsgKit.Sender(objSender.Address, objSender.Name), Subject) { BodyRtf = BodyRtf, SentOn = Date })
                objEmail.Save(strPath);
        } // Save()

        internal MimeMessage ToMime()
        {
            MimeMessage objMessage = new MimeMessage { Subject = Subject, Date = Date, Body = new TextPart("html") { Text = RtfPipe.Rtf.ToHtml(BodyRtf) } };
            objMessage.From.Add(From);
            return objMessage;
        } // ToMime()
    }
} // namespace Aspose.Email

namespace Aspose.Email.Mapi
{
    public enum MapiMessageFlags { MSGFLAG_SUBMIT = 4 }

    public sealed class MapiMessage : MailMessage
    {
        public static MapiMessage FromMailMessage(MailMessage objMessage)
        {
            return new MapiMessage { Subject = objMessage.Subject, BodyRtf = objMessage.BodyRtf, Date = objMessage.Date, From = objMessage.From };
        }

        // MsgKit sets the MSG's message flags itself
        public void SetMessageFlags(MapiMessageFlags eFlags)
        {
        }

        public void Save(string strPath)
        {
            Save(strPath, SaveOptions.DefaultMsgUnicode);
        }
    }
} // namespace Aspose.Email.Mapi

namespace Aspose.Email.Storage.Pst
{
    public enum FileFormatVersion { Unicode }

    public sealed class PersonalStorage : IDisposable
    {
        public FolderInfo RootFolder { get; private set; }

        /// <summary>
        /// eVersion is ignored here, while Aspose.Email uses it to pick the PST format version.
        /// </summary>
        public static PersonalStorage Create(string strPath, FileFormatVersion eVersion)
        {
            return new PersonalStorage { RootFolder = new FolderInfo { m_objStream = new FileStream(strPath, FileMode.Create) } };
        }

        public void Dispose()
        {
            RootFolder.m_objStream.Dispose();
        }
    }

    public sealed class FolderInfo
    {
        internal Stream m_objStream;

        public string AddMessage(Mapi.MapiMessage objMessage)
        {
            MimeMessage objMime = objMessage.ToMime();
            byte[] abFrom = Encoding.ASCII.GetBytes("From " + objMessage.From.Address + " " + objMessage.Date.ToString("ddd MMM d HH:mm:ss yyyy", CultureInfo.InvariantCulture) + "\n");
            m_objStream.Write(abFrom, 0, abFrom.Length);
            using (FilteredStream objFiltered = new FilteredStream(m_objStream))
            {
                objFiltered.Add(new MboxFromFilter());
                objMime.WriteTo(new FormatOptions { NewLineFormat = NewLineFormat.Unix }, objFiltered);
                objFiltered.WriteByte((byte)'\n');
                objFiltered.Flush();
            }
            // Gives the MIME Message-Id, while Aspose.Email returns the entry ID of the message
            // stored in the PST.
            return objMime.MessageId;
        } // AddMessage()
    }
} // namespace Aspose.Email.Storage.Pst
