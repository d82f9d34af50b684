/*
 * Asks for a chart image and its legend to be mailed with the given address, subject and body.
 * Serialize writes the base fields, the three strings, then each byte array as an Int32 length
 * followed by its bytes, and Deserialize reads them in the same order, using ReadBlock for the
 * arrays.
 */
using System;
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Posle grafikon planetive
    /// </summary>
    public class SendChartParamsMailRequest : GaltavanRequest
    {
        #region VARIABLES
        public byte[] Chart;
        public byte[] Legend;

        /// <summary>
        /// These strings are kept non-null since BinaryWriter.Write(string) throws on null.
        /// </summary>
        public string Email = "";
        public string Subject = "";
        public string MailBody = "";

        #endregion

        #region LIFECIKLUS

        public SendChartParamsMailRequest() : base(RequestType.SendChartParamsMail)
        {
        }

        public SendChartParamsMailRequest Clone()
        {
            var req = new SendChartParamsMailRequest();
            req.SessionID = SessionID;
            req.Email = Email;
            req.Subject = Subject;
            req.MailBody = MailBody;
            // The arrays are copied into new arrays, so the copy shares no byte buffers with the
            // original; a null array stays null.
            if (Chart != null)
            {
                req.Chart = new byte[Chart.Length];
                Array.Copy(Chart,req.Chart,Chart.Length);
            }
            if (Legend != null)
            {
                req.Legend = new byte[Legend.Length];
                Array.Copy(Legend,req.Legend,Legend.Length);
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
            // A null array is written as length 0 with no bytes, the same as an empty one.
            if (Chart != null)
            {
                bw.Write(Chart.Length);
                bw.Write(Chart);
            }
            else
            {
                bw.Write(0);
            }
            if (Legend != null)
            {
                bw.Write(Legend.Length);
                bw.Write(Legend);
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
            int arrlength = br.ReadInt32();
            // A length of 0 leaves the field null, so an empty array comes back as null after a
            // round trip.
            if (arrlength > 0)
            {
                Chart = ReadBlock(br, arrlength);
            }
            arrlength = br.ReadInt32();
            if (arrlength > 0)
            {
                Legend = ReadBlock(br, arrlength);
            }
        }

        /// <summary>
        /// Reads up to length bytes in chunks of at most 81920 and stops early if the stream ends,
        /// so the result can be shorter than length. Example: a length of 200000 takes reads of
        /// 81920, 81920 and 36160.
        /// </summary>
        private static byte[] ReadBlock(BinaryReader br, int length)
        {
            using (var ms = new MemoryStream())
            {
                // Sizing the buffer to the smaller of length and 81920 avoids allocating a full
                // chunk for small blocks.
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
