/*
 * Wraps one raw Teltonika frame, which can be an IMEI header, an AVL data packet of codec 08, 8E
 * or 16, or a codec 12, 13 or 14 command. A frame is either built from received bytes and decoded
 * by Parse into Records or Commands, with the outcome reported in Status, or built as an outgoing
 * codec 12 command. Outside the decoding path, the raw Buffer can be saved in two formats:
 * ToStream/FromStream use a 25-byte header that starts with a magic marker so a reader can
 * resynchronise, and Serialize/DeSerialize use a compact layout for BinaryWriter/BinaryReader.
 * GetConfirmationFrame builds the reply bytes that acknowledge a header or data frame.
 */
using Torlafen.SharedObj;
using DataTypes = Torlafen.DataTypes;
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public class TeltonikaFrame : IFrame
    {
        /// <summary>
        /// Marker written at the start of each ToStream header; FromStream scans for it to find
        /// where the next record begins.
        /// </summary>
        const uint DataMagic = 0x54454C54;

        #region Enumerators
        /// <summary>
        /// For received data and command frames, the value is read from byte 8 of the buffer.
        /// Header, HeaderConfirm and DataConfirm are assigned by code rather than taken from a
        /// codec byte.
        /// </summary>
        public enum EFrameType : byte
        {
            Unknown = 0,
            Header = 0x01,
            HeaderConfirm = 0x02,
            Data08 = 0x08,
            Data8E = 0x8E,
            Data16 = 0x10,
            DataConfirm = 0x03,
            Command12 = 0x0C,
            Command13 = 0x0D,
            Command14 = 0x0E
        }
        /// <summary>
        /// Taken from byte 10 of the buffer. This only means something for command frames, because
        /// in AVL frames that byte is where the first record starts.
        /// </summary>
        public enum EMessageType : byte
        {
            Unknown = 0x00,
            Request = 0x05,
            ResponseOk = 0x06,
            ResponseFail = 0x11
        }
        #endregion

        #region Properties
        public DateTime CreationTime { get; private set; }
        /// <summary>
        /// Uses the device clock of the first parsed record when that date is later than
        /// 2000-01-01; otherwise, and when no record exists, it falls back to the UTC time at which
        /// the object was created or deserialized.
        /// </summary>
        public DateTime RecordTime
        {
            get
            {
                if (Records != null && Records.Count > 0 && Records[0].RTCDate > new DateTime(2000, 1, 1))
                    return Records[0].RTCDate;
                else
                    return CreationTime;
            }
        }
        public FrameStatus Status { get; private set; }

        public DataTypes.DeviceType DevType => DataTypes.DeviceType.Teltonika2021;
        public string DevName => SerialNr.ToString();

        public byte[] Buffer { get; private set; }
        public EFrameType FrameType { get; private set; }
        public EMessageType MessageType { get; private set; }
        public ulong SerialNr { get; private set; }

        public TeltonikaCommands Commands { get; private set; }
        public List<TeltonikaRecord> Records { get; private set; }

        /// <summary>
        /// Passed down to the record parsers and copied into confirmation frames.
        /// </summary>
        internal ETeltonikaSubtype DeviceSubtype;
        #endregion

        #region Constructors
        public TeltonikaFrame(ulong serialNr, byte[] data, ETeltonikaSubtype deviceSubtype)
            : this(serialNr, data, EFrameType.Unknown, deviceSubtype) { }

        public TeltonikaDiagnostic DiagnosticInfo { get; } = new TeltonikaDiagnostic();
        /// <summary>
        /// Stores the bytes without checking or parsing them; call CheckFrame and Parse afterwards.
        /// </summary>
        public TeltonikaFrame(ulong serialNr, byte[] data, EFrameType frameType, ETeltonikaSubtype deviceSubtype)
        {
            SerialNr = serialNr;
            Buffer = data;
            CreationTime = DateTime.UtcNow;
            FrameType = frameType;
            DeviceSubtype = deviceSubtype;
        }

        /// <summary>
        /// Layout: 4 zero bytes, a 4-byte data length, codec byte, quantity, message type, a 4-byte
        /// text length, the ASCII text, the quantity again, then a 4-byte CRC. For the 7-character
        /// command "getinfo" this gives a 27-byte buffer with data length 15, text at offsets
        /// 15..21, the quantity at 22 and the CRC at 23..26.
        /// </summary>
        public TeltonikaFrame(ulong serialNr, string command, int subCommandsCount)
        {
            SerialNr = serialNr;
            CreationTime = DateTime.UtcNow;
            FrameType = EFrameType.Command12;
            MessageType = EMessageType.Request;

            Buffer = new byte[command.Length + 20];
            Buffer[0] = 0x00;
            Buffer[1] = 0x00;
            Buffer[2] = 0x00;
            Buffer[3] = 0x00;
            // The data length counts everything from the codec byte through the second quantity
            // byte, which is the text plus 8.
            Array.Copy(BitConverterEx.GetBytes((uint)(command.Length + 8)), 0, Buffer, 4, 4);
            Buffer[8] = (byte)FrameType;
            Buffer[9] = (byte)subCommandsCount;
            Buffer[10] = (byte)MessageType;

            var commandBytes = Encoding.ASCII.GetBytes(command);
            Array.Copy(BitConverterEx.GetBytes((uint)commandBytes.Length), 0, Buffer, 11, 4);
            Array.Copy(commandBytes, 0, Buffer, 15, commandBytes.Length);
            Buffer[15 + commandBytes.Length] = (byte)subCommandsCount;

            // The CRC covers offset 8 up to the CRC field, that is Buffer.Length - 12 bytes, and
            // is written to the last 4 bytes.
            Array.Copy(BitConverterEx.GetBytes((uint)CrcCalc.CalcCRC16(Buffer, 8, Buffer.Length - 12)), 0, Buffer, Buffer.Length - 4, 4);
        }
        #endregion

        #region Public methods
        public void SetData(byte[] data)
        {
            Buffer = data;
        }

        /// <summary>
        /// Buffers under 2 bytes, and any buffer whose second byte is non-zero (such as an IMEI
        /// header, which has 0x0F there), pass without a CRC check. Otherwise the CRC-16 over
        /// offset 8 up to the 4-byte CRC field must equal the value read from the last two bytes.
        /// </summary>
        public bool CheckFrame()
        {
            if (Buffer.Length < 2 || Buffer[1] > 0)
                return true;

            ushort calculatedCrc = CrcCalc.CalcCRC16(Buffer, 8, Buffer.Length - 12);
            ushort receivedCrc = BitConverterEx.ToUInt16(Buffer, Buffer.Length - 2);

            return calculatedCrc == receivedCrc;
        }

        /// <summary>
        /// Always returns true; the result is carried in Status. Confirmation frames are left
        /// untouched. Any exception, such as an index past the end of a truncated buffer or a
        /// non-numeric IMEI, becomes ParseError.
        /// </summary>
        public bool Parse()
        {
            try
            {
                if (FrameType == EFrameType.HeaderConfirm || FrameType == EFrameType.DataConfirm)
                    return true;

                // Set before dispatch so that a sub-parser can replace it with UknownType when the
                // codec byte is not recognised.
                Status = FrameStatus.OK;

                if (Buffer[1] == 0x0F)
                    ParseHeader();
                else if (Buffer[1] == 0x00)
                    ParseData();
                else
                    Status = FrameStatus.UknownType;
            }
            catch (Exception)
            {
                Status = FrameStatus.ParseError;
            }
            return true;
        }

        /// <summary>
        /// A header is acknowledged with the single byte 0x01. A data frame is acknowledged with
        /// the count of successfully parsed records encoded as an int, so a frame whose records
        /// were all dropped, or which was never parsed, confirms 0. Every other type returns null.
        /// </summary>
        public TeltonikaFrame GetConfirmationFrame()
        {
            switch (FrameType)
            {
                case EFrameType.Header:
                    return new TeltonikaFrame(SerialNr, new byte[1] { 0x01 }, EFrameType.HeaderConfirm, DeviceSubtype);
                case EFrameType.Data08:
                case EFrameType.Data16:
                case EFrameType.Data8E:
                    return new TeltonikaFrame(SerialNr, BitConverterEx.GetBytes(Records == null ? 0 : Records.Count), EFrameType.DataConfirm, DeviceSubtype);
                default:
                    return null;
            }
        }

        public bool GetConfirmationFrame(out byte[] frame)
        {
            var confirmation = GetConfirmationFrame();
            frame = confirmation == null ? null : confirmation.Buffer;
            return frame != null;
        }

        /// <summary>
        /// Writes a 25-byte header (magic, buffer length, creation ticks, serial number, frame
        /// type) followed by the raw buffer. It returns the stream position from before the write,
        /// so the caller can record where this frame starts.
        /// </summary>
        public long ToStream(Stream stream)
        {
            #region Prerequsities
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (Buffer == null)
                throw new Exception("Object not initialized.");
            #endregion

            var header = new byte[25];
            DataIntepreter.ToBuff(header, 0, DataMagic);// size = 4 bytes
            DataIntepreter.ToBuff(header, 4, (uint)Buffer.Length);// size = 4 bytes
            DataIntepreter.ToBuff(header, 8, CreationTime.Ticks);// size = 8 bytes
            DataIntepreter.ToBuff(header, 16, SerialNr);// size = 8 bytes
            header[24] = (byte)FrameType;// size = 1 bytes

            long pos = stream.Position;

            stream.Write(header, 0, header.Length);
            stream.Write(Buffer, 0, Buffer.Length);

            return pos;
        }

        /// <summary>
        /// Reads 25 bytes at a time and looks for the magic at every shift from 0 to 21, the last
        /// position at which 4 bytes still fit. When the magic sits at a shift greater than 0, that
        /// many extra bytes are read into the spare tail of the 46-byte buffer so the header is
        /// complete; with magic at shift 3, for example, the fields come from offsets 3..27.
        /// Returns false at end of stream or on a short read of the body.
        /// </summary>
        public bool FromStream(Stream stream)
        {
            #region Prerequsities
            if (stream == null)
                throw new ArgumentNullException(nameof(stream));
            if (!(stream.CanRead && stream.CanSeek))
                return false;
            #endregion

            var buffer = new byte[16 + 30];

            int length = 0;
            while (true)
            {
                if (stream.Read(buffer, 0, 25) < 25)
                    return false;

                for (int shift = 0; shift <= 21; shift++)
                {
                    if (DataIntepreter.AsUInt32(buffer, (uint)shift) == DataMagic)
                    {
                        if (shift > 0 && stream.Read(buffer, 25, shift) < shift)
                            return false;

                        length = (int)DataIntepreter.AsUInt32(buffer, (uint)(shift + 4));
                        var ticks = DataIntepreter.AsLong(buffer, (uint)(shift + 8));
                        CreationTime = new DateTime(ticks);
                        SerialNr = DataIntepreter.AsUInt64(buffer, (uint)(shift + 16));
                        FrameType = (EFrameType)buffer[shift + 24];
                        break;
                    }
                }

                // A header that declares length 0 is treated like a miss, and scanning continues.
                if (length > 0)
                    break;

                // Steps back 4 bytes so that a marker straddling the end of this 25-byte window is
                // found at a small shift on the next pass.
                stream.Seek(-4, SeekOrigin.Current);
            }

            Buffer = new byte[length];
            if (stream.Read(Buffer, 0, length) != length)
                return false;

            return true;
        }

        /// <summary>
        /// Uses a different field order from ToStream and has no magic. DeSerialize must read the
        /// fields in exactly this order, and GetSerializeDataLength must add up these same sizes.
        /// </summary>
        public void Serialize(BinaryWriter wr)
        {
            wr.Write((byte)FrameType);      // size = 1 byte
            wr.Write(SerialNr);             // size = 8 bytes
            wr.Write(CreationTime.Ticks);   // size = 8 bytes
            wr.Write(Buffer.Length);        // size = 4 bytes
            wr.Write(Buffer);               // size = Buffer.Length bytes
        }

        public int GetSerializeDataLength()
        {
            return 1 + 8 + 8 + 4 + Buffer.Length;
        }

        public void DeSerialize(BinaryReader rd)
        {
            FrameType = (EFrameType)rd.ReadByte();
            SerialNr = rd.ReadUInt64();
            long ticks = rd.ReadInt64();
            CreationTime = new DateTime(ticks);

            int buffLen = rd.ReadInt32();
            Buffer = rd.ReadBytes(buffLen);
        }
        #endregion

        #region Private methods
        /// <summary>
        /// A header carries the IMEI as 15 ASCII digits starting at offset 2; TeltonikaFrameParser
        /// copies the resulting SerialNr into the frames that follow.
        /// </summary>
        private void ParseHeader()
        {
            FrameType = EFrameType.Header;
            var imei = ulong.Parse(Encoding.ASCII.GetString(Buffer, 2, 15));
            SerialNr = imei;
        }
		
        private void ParseData()
        {
            FrameType = (EFrameType)Buffer[8];
            MessageType = (EMessageType)Buffer[10];

            if (FrameType == EFrameType.Data08)
                ParseData08();
            else if (FrameType == EFrameType.Data8E)
                ParseData8E();
            else if (FrameType == EFrameType.Data16)
                ParseData16();
            else if (FrameType == EFrameType.Command12)
                ParseCommand12();
            else if (FrameType == EFrameType.Command13)
                ParseCommand13();
            else if (FrameType == EFrameType.Command14)
                ParseCommand14();
            else
                Status = FrameStatus.UknownType;
        }
		
        /// <summary>
        /// Byte 9 gives the record count and records start at offset 10. TeltonikaRecord.Parse08
        /// advances pos past each record it reads. A start offset is logged even for a record that
        /// comes back null and is dropped, so RecordsStartIndexes can hold more entries than
        /// Records.
        /// </summary>
        private void ParseData08()
        {
	        DiagnosticInfo.IDsize = 1;
            Records = new List<TeltonikaRecord>();
            int count = Buffer[9];
            int pos = 10;
            for (int i = 0; i < count; i++)
            {
                DiagnosticInfo.RecordsStartIndexes.Add(pos);
                var record = TeltonikaRecord.Parse08(Buffer, ref pos, this.CreationTime, DiagnosticInfo, DeviceSubtype);
                if (record != null)
                    Records.Add(record);
            }
        }

        /// <summary>
        /// Same loop as ParseData08 but with 2-byte parameter IDs, parsed by Parse8E.
        /// </summary>
        private void ParseData8E()
        {
	        DiagnosticInfo.IDsize = 2;
            Records = new List<TeltonikaRecord>();
            int count = Buffer[9];
            int pos = 10;
            for (int i = 0; i < count; i++)
            {
                DiagnosticInfo.RecordsStartIndexes.Add(pos);
                var record = TeltonikaRecord.Parse8E(Buffer, ref pos, this.CreationTime, DiagnosticInfo, DeviceSubtype);
                if (record != null)
                    Records.Add(record);
            }
        }

        /// <summary>
        /// Same loop as ParseData8E, parsed by Parse16.
        /// </summary>
        private void ParseData16()
        {
	        DiagnosticInfo.IDsize = 2;
            Records = new List<TeltonikaRecord>();
            int count = Buffer[9];
            int pos = 10;
            for (int i = 0; i < count; i++)
            {
                DiagnosticInfo.RecordsStartIndexes.Add(pos);
                var record = TeltonikaRecord.Parse16(Buffer, ref pos, this.CreationTime, DiagnosticInfo, DeviceSubtype);
                if (record != null)
                    Records.Add(record);
            }
        }

        /// <summary>
        /// The 4-byte length at offset 11 is the length of the text alone; the text starts at 15
        /// and the quantity byte follows it at 15 + length.
        /// </summary>
        private void ParseCommand12()
        {
            FrameType = EFrameType.Command12;
            int lenght = BitConverterEx.ToInt32(Buffer, 11);
            var msg = Encoding.ASCII.GetString(Buffer, 15, lenght);
            byte commands = Buffer[15 + lenght];
            Commands = new TeltonikaCommands(msg, commands);
        }

        /// <summary>
        /// Here the length at offset 11 includes a 4-byte Unix timestamp in seconds at offset 15,
        /// so the text starts at 19 and is 4 bytes shorter than the length.
        /// </summary>
        private void ParseCommand13()
        {
            FrameType = EFrameType.Command13;
            int lenght = BitConverterEx.ToInt32(Buffer, 11);
            int timestamp = BitConverterEx.ToInt32(Buffer, 15);
            DateTime dt = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc) + TimeSpan.FromSeconds(timestamp);
            var msg = Encoding.ASCII.GetString(Buffer, 19, lenght - 4);
            byte commands = Buffer[15 + lenght];
            Commands = new TeltonikaCommands(msg, commands, dt);
        }

        /// <summary>
        /// The length includes an 8-byte IMEI at offset 15 stored with one decimal digit per
        /// nibble, so the text starts at 23 and is 8 bytes shorter. TeltonikaCommands converts the
        /// IMEI to decimal form.
        /// </summary>
        private void ParseCommand14()
        {
            FrameType = EFrameType.Command14;
            int lenght = BitConverterEx.ToInt32(Buffer, 11);
            ulong imei = BitConverterEx.ToUInt64(Buffer, 15);
            var msg = Encoding.ASCII.GetString(Buffer, 23, lenght - 8);
            byte commands = Buffer[15 + lenght];
            Commands = new TeltonikaCommands(msg, commands, imei);
        }
        #endregion
    }
}
