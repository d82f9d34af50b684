/*
 * Builds and checks ITekV2 frames held in one byte buffer. To send a frame, call CreateData to
 * size the buffer and write the markers, length and a new identifier, then write the data bytes
 * from offset HeaderLength, then call SetCRC. A received buffer goes to the constructor, and Parse
 * checks it and fills DataLength, FrameId and Status. SetCRC reads Buffer and DataLength, so it
 * gives a matching checksum only after CreateData and the data writes.
 */
using System;
using Torlafen.SharedObj;

namespace ElteRo.DeviceSharedObj.ITekV2
{
    /// <summary>
    /// Klasa bazowa ramek ITekV2. Układ ramki:
    ///   [0] znacznik początku 0x24 ('$'), [1] typ ramki (EITekV2FrameType),
    ///   [2..3] długość danych (LE), [4..7] identyfikator ramki (LE),
    ///   [8..8+DataLength-1] dane,
    ///   CRC16 (CrcCalc, LE) z bajtów od 0 do końca danych, znacznik końca 0x23 ('#').
    /// Numer seryjny urządzenia nie jest częścią ramki; ustala go połączenie.
    /// </summary>
    public abstract class ITekV2Frame
    {
        public const byte StartMarker = 0x24;
        public const byte EndMarker = 0x23;
        /// <summary>
        /// HeaderLength counts the marker, the type, two length bytes and four id bytes.
        /// TrailerLength counts two CRC bytes and the end marker, so a frame with no data is 11
        /// bytes.
        /// </summary>
        public const int HeaderLength = 8;
        public const int TrailerLength = 3;

        /// <summary>Początek skali znacznika czasu (milisekundy LE) w ramkach telemetrycznych</summary>
        public readonly DateTime TimestampStart = new DateTime(2000, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        public byte[] Buffer { get; private set; }
        public EITekV2FrameType FrameType { get; private set; }
        public int DataLength { get; private set; }
        public uint FrameId { get; set; }
        public FrameStatus Status { get; set; }
        public ulong DeviceSerialNr { get; set; }
        public DateTime CreationTime { get; private set; }
        public DateTime RecordTime { get { return GetRecordTime(); } }

        protected ITekV2Frame(byte[] data, EITekV2FrameType frameType)
        {
            Buffer = data;
            FrameType = frameType;
            CreationTime = DateTime.UtcNow;
            // Status stays Unknown until CreateData or Parse sets it.
            Status = FrameStatus.Unknown;
        }

        protected virtual DateTime GetRecordTime()
        {
            return CreationTime;
        }

        /// <summary>
        /// Tworzy bufor ramki dla danych o podanej długości, z nagłówkiem i nowym identyfikatorem.
        /// </summary>
        protected void CreateData(int dataLength)
        {
            DataLength = dataLength;
            FrameId = IDCreator.GetID();
            // For dataLength 5 the buffer is 8 + 5 + 3 = 16 bytes, with data at 8..12, the CRC at
            // 13..14 and the end marker at 15.
            Buffer = new byte[HeaderLength + dataLength + TrailerLength];
            Buffer[0] = StartMarker;
            Buffer[1] = (byte)FrameType;
            // The length field is two bytes, so dataLength must fit in 16 bits for Parse to accept
            // the frame later.
            Array.Copy(BitConverterEx.GetBytes((ushort)dataLength, BitConverterEx.EByteOrder.LittleEndian), 0, Buffer, 2, 2);
            Array.Copy(BitConverterEx.GetBytes(FrameId, BitConverterEx.EByteOrder.LittleEndian), 0, Buffer, 4, 4);
            Buffer[Buffer.Length - 1] = EndMarker;
            Status = FrameStatus.OK;
        }

        protected void SetCRC()
        {
            // The CRC covers byte 0 through the end of the data, so it must be written after the
            // data. In the 16-byte example it covers 13 bytes and is stored at 13..14.
            ushort crc = CrcCalc.CalcCRC16(Buffer, 0, HeaderLength + DataLength);
            Array.Copy(BitConverterEx.GetBytes(crc, BitConverterEx.EByteOrder.LittleEndian), 0, Buffer, HeaderLength + DataLength, 2);
        }

        protected void SetDeviceSerialNr(ulong devSerialNr)
        {
            DeviceSerialNr = devSerialNr;
        }

        public virtual bool Parse()
        {
            return Parse(0, Buffer == null ? 0 : Buffer.Length);
        }

        /// <summary>
        /// Sprawdza nagłówek, długość i CRC ramki zaczynającej się od frameStartIndex;
        /// frameBufferLength to indeks końca ramki w buforze. Wynik w Status.
        /// </summary>
        public virtual bool Parse(int frameStartIndex, int frameBufferLength)
        {
            // frameBufferLength is an exclusive end index, so the frame spans frameStartIndex to
            // frameBufferLength - 1 and needs at least 11 bytes.
            if (Buffer == null || frameBufferLength > Buffer.Length || frameBufferLength - frameStartIndex < HeaderLength + TrailerLength)
            {
                Status = FrameStatus.FrameLenFail;
                return false;
            }

            if (Buffer[frameStartIndex] != StartMarker || Buffer[frameBufferLength - 1] != EndMarker)
            {
                Status = FrameStatus.Corrupted;
                return false;
            }

            // DataLength keeps this value even if a later check fails.
            DataLength = BitConverterEx.ToUInt16(Buffer, frameStartIndex + 2, BitConverterEx.EByteOrder.LittleEndian);
            // The declared length must match the span exactly. Parse(0, 16) with length field 5
            // passes, and any extra or missing byte gives FrameLenFail.
            if (HeaderLength + DataLength + TrailerLength != frameBufferLength - frameStartIndex)
            {
                Status = FrameStatus.FrameLenFail;
                return false;
            }

            ushort crc = BitConverterEx.ToUInt16(Buffer, frameStartIndex + HeaderLength + DataLength, BitConverterEx.EByteOrder.LittleEndian);
            if (crc != CrcCalc.CalcCRC16(Buffer, frameStartIndex, HeaderLength + DataLength))
            {
                Status = FrameStatus.DataCRCFail;
                return false;
            }

            // The type is checked after the CRC, so a valid frame of another type reports
            // UknownType rather than a CRC error.
            if (Buffer[frameStartIndex + 1] != (byte)FrameType)
            {
                Status = FrameStatus.UknownType;
                return false;
            }

            // FrameId is read only when every earlier check has passed.
            FrameId = BitConverterEx.ToUInt32(Buffer, frameStartIndex + 4, BitConverterEx.EByteOrder.LittleEndian);
            Status = FrameStatus.OK;
            return true;
        }

        public virtual string GetInfo()
        {
            return string.Format("Typ ramki: {0}\r\nIdentyfikator ramki: {1}\r\nNumer seryjny: {2}\r\nDługość danych: {3}\r\nStatus: {4}\r\n",
                FrameType, FrameId, DeviceSerialNr, DataLength, Status);
        }
    }
}
