/*
 * Asks for a file to be mailed as an attachment with an address, subject and body. Serialize
 * writes the base fields, four strings and then the attachment as an Int32 length followed by its
 * bytes; Deserialize reads them back in that order, using ReadBlock for the attachment.
 */
using System;
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Posle datoteko po elektronski pošti navedenim naslovom
    /// </summary>
    public class SendMailRequest : GaltavanRequest
    {
        #region VARIABLES
        /// <summary>
        /// These strings default to empty since BinaryWriter.Write(string) throws on null.
        /// </summary>
        public string Email = "";
        public string Subject = "";
        public string MailBody = "";
        public string AttachmentName = "";
        public byte[] Attachment;

        #endregion
        
        #region LIFECIKLUS

        public SendMailRequest() : base(RequestType.SendMail)
        {
        }

        public SendMailRequest Clone()
        {
            var req = new SendMailRequest();
            req.SessionID = SessionID;
            req.Email = Email;
            req.Subject = Subject;
            req.MailBody = MailBody;
            req.AttachmentName = AttachmentName;
            // The attachment is copied into a new array rather than shared; a null attachment
            // stays null.
            if (Attachment != null)
            {
                req.Attachment = new byte[Attachment.Length];
                Array.Copy(Attachment,req.Attachment,Attachment.Length);
            }
            return req;
     
        }

        #endregion

        #region Sistemas
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(Email);
            bw.Write(Subject);
            bw.Write(MailBody);
            bw.Write(AttachmentName);
            // A null attachment is written as length 0, and reading length 0 leaves Attachment
            // null.
            if (Attachment != null)
            {
                bw.Write(Attachment.Length);
                bw.Write(Attachment);
            }
            else
            {
                bw.Write(0);
            }
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            Email = br.ReadString();
            Subject = br.ReadString();
            MailBody = br.ReadString();
            AttachmentName = br.ReadString();
            int arrlength = br.ReadInt32();
            if (arrlength > 0)
            {
                Attachment = ReadBlock(br, arrlength);
            }
        }

        /// <summary>
        /// Uses the same chunked read as the chart mail request: at most 81920 bytes per Read,
        /// ending early when Read returns 0, so a truncated stream yields a shorter array instead
        /// of an exception.
        /// </summary>
        private static byte[] ReadBlock(BinaryReader br, int length)
        {
            using (var ms = new MemoryStream())
            {
                byte[] buffer = new byte[Math.Min(length, 81920)];
                int remaining = length;
                while (remaining > 0)
                {
                    int read = br.Read(buffer, 0, Math.Min(buffer.Length, remaining));
                    if (read == 0)
                    {
                        break;
                    }
                    ms.Write(buffer, 0, read);
                    remaining -= read;
                }
                return ms.ToArray();
            }
        }
        #endregion
    }
}
