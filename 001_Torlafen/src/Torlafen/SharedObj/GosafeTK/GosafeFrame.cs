using System;
using System.IO;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj.GosafeTK
{
	public class GosafeTKFrameMgr
	{
		public GosafeTKFrameMgr()
		{
			BuffMgr = new BuffManager();
			SerialNr = 0x00;
		}

		public int ParseData(byte[] buff, int dataLen, out System.Collections.Generic.List<GosafeTKFrame> frameList)
		{
			BuffMgr.SetNewData(buff, dataLen);
			frameList = new System.Collections.Generic.List<GosafeTKFrame>();

			int buffLen = BuffMgr.GetLength();
			for (int i=0; i<buffLen; i++)
			{
				if (BuffMgr.GetByte(i) != 0x24) // 0x24 = frame start ($)
					continue;

				int pktLen = 0;
				// The length byte has not arrived yet; bytes before this '$' are dropped and the
				// rest is kept in the buffer.
				if ((i+2) >= buffLen)
				{
					BuffMgr.RemoveFirstBytes(i);
					return 0;
				}

				pktLen = BuffMgr.GetByte(i+2); // byte - overall frame length
				if (pktLen == 0)
					continue;

				// The frame is incomplete, so bytes before its '$' are dropped and the partial
				// frame stays buffered until more data arrives.
				if ((i + pktLen) > buffLen)
				{
					BuffMgr.RemoveFirstBytes(i);
					return 0;
				}

				byte[] pktBuff = BuffMgr.GetBuff(i, pktLen);
				if (pktBuff == null)
				{
					BuffMgr.RemoveFirstBytes(i);
					return 0;
				}

				GosafeTKFrame frame = GetFrame(pktBuff);
				frameList.Add(frame);
				// A frame that fails its checksum is still returned, but the scan resumes one byte
				// after its '$', so a false start byte inside other data does not swallow the real
				// frame that follows.
				if (frame.Status != FrameStatus.DataCRCFail) // if we have a proper frame, skip it
					i += pktLen -1; // -1 since i++ in for cause will do the last byte of frame in the overall frame, hence will search for new frame start from next byte received.
			}

			// Every byte has been consumed by this point; a trailing incomplete frame leaves the
			// loop through an early return instead.
			BuffMgr.RemoveFirstBytes(buffLen);
			return 0;
		}

		private GosafeTKFrame GetFrame(byte[] frameBuff)
		{
			GosafeTKFrame tmp = new GosafeTKFrame();
			tmp.SetData(frameBuff);

			if (!tmp.CheckFrame())
				return tmp;

			tmp.Parse();
			// Identify sequential serialNumbers from multiple readers.
			if (tmp.Status == FrameStatus.OK && tmp.FrType == GosafeTKFrame.FrameType.Header)
			{
				// Once a serial number is latched, a header with a different one is marked WrongSN
				// and given the latched number, so all frames from this manager report one unit.
				if (SerialNr > 0 && SerialNr != tmp.SerialNr)
				{
					tmp.Status = FrameStatus.WrongSN;
					tmp.SerialNr = SerialNr;
				}

				if (SerialNr == 0x00)
					SerialNr = tmp.SerialNr;

			}
			else
				tmp.SerialNr = SerialNr;

			return tmp;
		}

		public byte[] MFAcceptHeader()
		{
			byte[] buff = new byte[5];

			buff[0] = 0x24;
			buff[1] = 0x81; // accept header
			buff[2] = 0x05;
			buff[3] = 0x01;
			// The checksum covers bytes 0..3, so the complete reply XORs to zero, as CheckFrame
			// expects.
			buff[4] = GosafeTKFrame.CalcCRC(buff, 0, 4);

			return buff;
		}

		public byte[] MFAcceptData(uint frameNR)
		{
			byte[] buff = new byte[8];

			buff[0] = 0x24;
			buff[1] = 0x82; // accept data
			buff[2] = 0x08;
			// The four frame-number bytes go in bytes 3..6, where ParseFrameNr reads them on the
			// incoming side.
			Array.Copy(BitConverterEx.GetBytes(frameNR), 0, buff, 3, 4);
			buff[7] = GosafeTKFrame.CalcCRC(buff, 0, 7);

			return buff;
		}

		public ulong SerialNumber
		{
			get { return SerialNr; }
		}

		private BuffManager BuffMgr;
		private ulong SerialNr;
	}

	/// <summary>
	/// Contains one raw frame as received from the GoSafe device.
	/// </summary>
	public class GosafeTKFrame : IFrame
	{
		public enum FrameType
		{
			Unknown,
			Header,
			Data
		}

		public GosafeTKFrame()
		{
			mBuff = null;
			mCreateTime = DateTime.Now;
			mSerialNr = 0x00;
			mStatus = FrameStatus.Unknown;
			mFrameType = FrameType.Unknown;
		}

		public void SetData(byte[] buff)
		{
			mBuff = buff;
		}

		/// <summary>
		/// Plain XOR of length bytes starting at startIdx.
		/// </summary>
		public static byte CalcCRC(byte[] buff, int startIdx, int length)
		{
			byte crc = 0x00;
			for (int i=0; i<length; i++)
				crc = (byte)(crc ^ buff[i + startIdx]); // xored
			return crc;
		}

		public bool CheckFrame()
		{
			// The checksum byte is part of the frame, so XOR over the whole frame is zero only
			// when it matches. Example: bytes 24 81 05 01 need checksum A1, and XOR of all five is
			// 0.
			if (CalcCRC(mBuff, 0, mBuff.Length) == 0)
				return true;

			mStatus = FrameStatus.DataCRCFail;
			return false;
		}

		public bool Parse()
		{
			mStatus = FrameStatus.OK;

			switch (mBuff[1])
			{
				case 0x01: // header
					mFrameType = FrameType.Header;
					ParseSerial();
					break;
				case 0x02:
					mFrameType = FrameType.Data;
					if (!ParseFrameNr())
						return false;
					mRecord = GosafeTKRecord.Parse(mBuff);
					if (mRecord == null)
					{
						mStatus = FrameStatus.ParseError;
						return false;
					}

					// A record that parsed but carries no clock time is kept, with status
					// FrameRTCError in place of OK.
					if (mRecord != null && mRecord.RTCDate == DateTime.MinValue)
						mStatus = FrameStatus.FrameRTCError;
					break;
				// Unknown frame types are left with status OK and type Unknown.
				default:
					break;
			}

			return true;
		}

		// The accept frames read no manager state, so one manager builds them for every frame.
		private static readonly GosafeTKFrameMgr AcceptFrames = new GosafeTKFrameMgr();

		/// <summary>
		/// Header and data frames are answered with the manager's accept frames; other types get none.
		/// </summary>
		public bool GetConfirmationFrame(out byte[] frame)
		{
			frame = null;
			if (mFrameType == FrameType.Header)
				frame = AcceptFrames.MFAcceptHeader();
			else if (mFrameType == FrameType.Data)
				frame = AcceptFrames.MFAcceptData(mFrameNR);
			return frame != null;
		}

		#region IIFrame implementation

		/// <summary>
		/// Serialize the object to a given stream.
		/// </summary>
		/// <param name="stream">the steam to write serialized data to.</param>
		/// <returns>offset in the stream that the object has been serialized.</returns>
		public long ToStream(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");

			if (mBuff == null)
				throw new Exception("Object not initialized.");

			// Layout: magic at 0, data length at 4, creation ticks at 8, serial at 16; FromStream
			// reads the same offsets.
			byte[] buff = new byte[24];
			DataIntepreter.ToBuff(buff, 0, MAGIC);
			DataIntepreter.ToBuff(buff, 4, (uint)mBuff.Length);
			DataIntepreter.ToBuff(buff, 8, mCreateTime.Ticks);
			DataIntepreter.ToBuff(buff, 16, mSerialNr);

			long retVal = stream.Position;
			stream.Write(buff, 0, buff.Length);

			// write data
			stream.Write(mBuff, 0, mBuff.Length);

			return retVal;
		}

		/// <summary>
		/// Parse the objects data from a stream. The object should have been serialized in the stream
		/// earlier. The method will search for a "stream start indicator". This indicator will only
		/// be found if the stream has been serialized before.
		/// </summary>
		/// <param name="stream">the steam to read serialized data from.</param>
		/// <returns>true if deserializing succeeded false otherwise.</returns>
		public bool FromStream(Stream stream)
		{
			if (stream == null)
				throw new ArgumentNullException("stream");
			if (!stream.CanRead || !stream.CanSeek)
				return false;

			byte[] buff = new byte[44];
			int byteCnt = 0;

			while (true)
			{
				if (stream.Read(buff, 0, 24) < 24)
					return false;
				// The header is 24 bytes and MAGIC is 4 bytes, so scanning offsets 0..19 after a
				// 24-byte read can find a magic that starts partway in; the missing tail of the
				// header, i bytes, is then read into buff[24..], which is why buff holds 44 bytes.
				for (int i = 0; i <= 19; i++)
				{
					if (DataIntepreter.AsUInt32(buff, (uint)i) == MAGIC)
					{
						if (i > 0)
						{
							// read the remaining header bytes.
							if (stream.Read(buff, 24, i) < i)
								return false;
						}
						// Get data byteCnt.
						byteCnt = (int)DataIntepreter.AsUInt32(buff, (uint)(i + 4));
						long ticks = DataIntepreter.AsLong(buff, (uint)(i + 8));
						mCreateTime = new DateTime(ticks);
						mSerialNr = DataIntepreter.AsUInt64(buff, (uint)(i + 16));
						break;
					}
				}

				// A header whose byte count is zero is treated as not found and the scan goes on,
				// so an empty frame can never be loaded.
				if (byteCnt > 0)
					break;

				// Steps back 4 bytes so that a magic split across two 24-byte reads is still found
				// on the next pass.
				stream.Seek(-4, SeekOrigin.Current);
			}

			// Rejects a byte count larger than what is left in the stream before allocating, so a
			// corrupt count cannot force a huge array.
			if (byteCnt > stream.Length - stream.Position)
				return false;

			mBuff = new byte[byteCnt];
			if (stream.Read(mBuff, 0, byteCnt) != byteCnt)
				return false;

			return true;
		}

		#region IBinaryStreamSupport Members

		/// <summary>
		/// Serialize the object to a binary writer.
		/// </summary>
		/// <param name="wr">The stream to write serialized data to.</param>
		public void Serialize(BinaryWriter wr)
		{
			wr.Write(mSerialNr);
			wr.Write(mCreateTime.Ticks);
			wr.Write(mBuff.Length);
			wr.Write(mBuff);
		}

		/// <summary>
		/// Get the length of the expected serialized data.
		/// </summary>
		/// <returns>An int inficating the length of the serialized data.</returns>
		public int GetSerializeDataLength()
		{
			// 8 bytes serial, 8 bytes ticks and 4 bytes length, followed by the data; this must
			// match Serialize.
			return (20 + mBuff.Length);
		}

		/// <summary>
		/// Deserialize the object from a binary reader.
		/// </summary>
		/// <param name="rd">The steam to read serialized data from.</param>
		public void DeSerialize(BinaryReader rd)
		{
			mSerialNr = rd.ReadUInt64();
			long ticks = rd.ReadInt64();
			mCreateTime = new DateTime(ticks);
			int byteCnt = rd.ReadInt32();
			Stream baseStream = rd.BaseStream;
			if (baseStream != null && baseStream.CanSeek)
			{
				long remaining = baseStream.Length - baseStream.Position;
				// Clamps the count to what is left in a seekable stream, so a truncated or corrupt
				// record yields a shorter buffer instead of an oversized read.
				if (remaining >= 0 && byteCnt > remaining)
					byteCnt = (int)remaining;
			}
			mBuff = rd.ReadBytes(byteCnt);
		}

		#endregion

		#endregion

		#region Properties

		/// <summary>
		/// Get the time when the frame was created.
		/// </summary>
		public DateTime CreationTime
		{
			get { return mCreateTime; }
		}

		/// <summary>
		/// Get the time when the measurement record attached to this frame is recorded.
		/// </summary>
		public DateTime RecordTime
		{
			get { if (mRecord == null) return DateTime.MinValue; return mRecord.RTCDate; }
		}

		/// <summary>
		/// Get/set the parse status of the frame.
		/// </summary>
		public FrameStatus Status
		{
			get { return mStatus; }
			set { mStatus = value; }
		}

		/// <summary>
		/// Get the device type for a frame. Same as parent reader type.
		/// </summary>
		public DeviceType DevType
		{
			get { return DeviceType.GosafeTK; }
		}

		/// <summary>
		/// Get the string representation of the device serial number.
		/// </summary>
		public string DevName
		{
			get { return mSerialNr.ToString(); }
		}

		/// <summary>
		/// Get the raw frame data.
		/// </summary>
		public byte[] Buffer
		{
			get { return mBuff; }
		}

		private bool ParseSerial()
		{
			try
			{
				// Only four bytes are read, so a header serial never exceeds the uint range even
				// though it is stored as ulong.
				mSerialNr = BitConverterEx.ToUInt32(mBuff, 3);
				return true;
			}
			catch
			{
				mStatus = FrameStatus.ParseError;
				return false;
			}
		}

		private bool ParseFrameNr()
		{
			try
			{
				mFrameNR = BitConverterEx.ToUInt32(mBuff, 3);
				return true;
			}
			catch
			{
				mStatus = FrameStatus.ParseError;
				return false;
			}
		}

		public FrameType FrType
		{
			get { return mFrameType; }
		}

		public ulong SerialNr
		{
			get { return mSerialNr; }
			set { mSerialNr = value; }
		}

		public GosafeTKRecord Record
		{
			get { return mRecord; }
		}

		public uint FrameNr
		{
			get { return mFrameNR; }
		}

		#endregion

		#region Fields

		private byte[] mBuff;
		private DateTime mCreateTime;
		private ulong mSerialNr;
		private FrameStatus mStatus;
		private FrameType mFrameType;
		private GosafeTKRecord mRecord;
		private uint mFrameNR;
		private const uint MAGIC = 0x4559454F;

		#endregion
	}
}
