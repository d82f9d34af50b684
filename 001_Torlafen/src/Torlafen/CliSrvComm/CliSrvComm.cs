/*
 * Defines a binary wire format for client–server packets and one packet class per kind of request,
 * reply or message. Every packet starts with an 8-byte header written by NetPacket.Serialize: a
 * magic byte, a 16-bit packet type, a data-type byte and a 32-bit payload length. Zero padding
 * follows so that the header plus payload fills whole 16-byte blocks. A subclass's Serialize sets
 * mDataLength to its payload size, calls the base, writes its fields and then calls SerializeEnd,
 * which appends a 16-byte zero block when encryption is on. On reading, NetPacket.DeSerialize
 * consumes the header and padding, and each subclass's DeSerialize then reads only its own payload
 * fields, in the order they were written.
 */
using System;
using System.IO;
using System.Text;
using Torlafen.DataTypes;

namespace Torlafen.CliSrvComm
{
	/// <summary>
	/// Base of every packet; holds the header fields and the encryption flag that decides whether
	/// the extra 16-byte blocks are written and skipped.
	/// </summary>
	[Serializable]
	public class NetPacket
	{
		/// <summary>
		/// Alignment unit for header plus payload, and the size of each extra block used when
		/// encryption is on.
		/// </summary>
		protected const int CryptBlock = 16;
		/// <summary>
		/// First byte of every header; DeSerialize marks the packet Corrupted when the byte read
		/// differs.
		/// </summary>
		private const byte MagicByte = 0x5A;
		/// <summary>
		/// Changed only through SetEncryption. When true, DeSerialize skips 16 leading bytes and
		/// SerializeEnd appends 16 zero bytes.
		/// </summary>
		private bool IsCrypted;

		protected PacketType mType;
		protected PacketDataType mDataType;
		/// <summary>
		/// Payload size in bytes, excluding the 8-byte header and the padding. Subclasses must set
		/// it before calling base.Serialize, because the padding is computed from it.
		/// </summary>
		protected int mDataLength;
        		
		/// <summary>
		/// mDataType is not set here and keeps the enum's zero value until a subclass constructor
		/// assigns it.
		/// </summary>
		public NetPacket()
		{
			IsCrypted = false;
			mType = PacketType.Unknown;
			mDataLength = 0;
		}

        /// <summary>
        /// The base reports false. Reply classes override this and compare their status field with
        /// its success value.
        /// </summary>
        public virtual bool RequestAccepted()
		{
			return false;
		}

        public virtual void Serialize(BinaryWriter wr)
		{
			wr.Write(MagicByte);
			wr.Write((UInt16)mType);
			wr.Write((byte)mDataType);
			wr.Write(mDataLength);

			// The 8 is the header size. The zero padding is written right after the header, before
			// the payload the subclass writes next. For mDataLength 4, (4 + 8) % 16 is 12, so 4
			// padding bytes are written and header, padding and payload take 16 bytes in all. A
			// length such as 8 already fits and gets no padding.
			if ((mDataLength + 8) % CryptBlock != 0)
			{
				byte [] RndPad = new byte[CryptBlock - (mDataLength + 8) % CryptBlock];
				wr.Write(RndPad);
			}
		}
		
		public virtual void DeSerialize(BinaryReader rd)
		{
			// When encryption is on, a 16-byte block before the header is skipped unread.
			if (IsCrypted)
				rd.ReadBytes(16);

			byte MagicValue = rd.ReadByte();

			// On a wrong magic byte, only mType changes, to Corrupted. The data type, the length
			// and the padding stay unread, so the reader is left just after that single byte.
			if (MagicValue != MagicByte)
			{
				mType = PacketType.Corrupted;
				return;
			}

			mType = (PacketType) rd.ReadUInt16();
			mDataType = (PacketDataType) rd.ReadByte();
			mDataLength = rd.ReadInt32();
			
			// Skips the padding Serialize wrote, computed from the length just read, and discards
			// it. A subclass DeSerialize then starts at the first payload byte.
			if ((mDataLength + 8) % CryptBlock != 0)
			{
				byte [] RndPad = rd.ReadBytes(CryptBlock - (mDataLength + 8) % CryptBlock);
			}
		}

		/// <summary>
		/// Both Serialize and DeSerialize read this flag, so it must be set before either is
		/// called. The packet classes here never change it themselves.
		/// </summary>
		public void SetEncryption(bool isCrypted)
		{
			IsCrypted = isCrypted;
		}

		/// <summary>
		/// Writes a 32-bit count of the ASCII bytes, followed by the bytes. The ASCII encoding
		/// replaces characters outside ASCII with '?', and a null string throws from GetBytes.
		/// </summary>
		public static void SerializeString(BinaryWriter wr, String stringToSerialize)
		{
			byte [] str = System.Text.Encoding.ASCII.GetBytes(stringToSerialize);
			wr.Write(str.Length);
			wr.Write(str);
		}

		/// <summary>
		/// Reads the layout SerializeString writes: a 32-bit length, then that many bytes. It
		/// decodes them with the given encoding, or with ASCII when none is passed. If the stream
		/// ends early, the string is built from the bytes that were read.
		/// </summary>
		public static String DeserializeString(BinaryReader rd, Encoding encoding = null)
		{
			int strLength = rd.ReadInt32();
			byte [] str = ReadBlock(rd, strLength);
			return (encoding ?? System.Text.Encoding.ASCII).GetString(str);
		}

		/// <summary>
		/// Returns up to count bytes. It reads in pieces of at most 64 KiB, so the buffer grows
		/// only with the bytes actually received. For a count of 150000 the reads are 65536, 65536
		/// and 18928 bytes.
		/// </summary>
		private static byte[] ReadBlock(BinaryReader rd, int count)
		{
			const int chunk = 65536;
			// Counts up to 64 KiB, zero included, take a single read. A negative count goes
			// straight to ReadBytes, which throws ArgumentOutOfRangeException.
			if (count <= chunk)
				return rd.ReadBytes(count);
			MemoryStream buffer = new MemoryStream();
			byte[] part;
			do
			{
				// Min limits each request to 65536 or to the bytes still missing, whichever is
				// smaller, so the result fits in an int.
				part = rd.ReadBytes((int)Math.Min(count - buffer.Length, chunk));
				buffer.Write(part, 0, part.Length);
			}
			while (part.Length > 0 && buffer.Length < count);
			return buffer.ToArray();
		}
		
		/// <summary>
		/// Every subclass Serialize calls this last. When encryption is on, it writes 16 zero bytes
		/// after the payload, and those bytes are not counted in mDataLength.
		/// </summary>
		protected void SerializeEnd(BinaryWriter wr)
		{
			if (IsCrypted)
			{
				byte [] RndPad = new byte[CryptBlock];
				wr.Write(RndPad);
			}
		}

		public PacketType Type
		{
			get { return mType; }
		}
		public PacketDataType DataType
		{
			get { return mDataType; }
		}
		/// <summary>
		/// Holds the value the constructor or the last Serialize or DeSerialize left behind.
		/// </summary>
		public int DataLength
		{
			get { return mDataLength; }
		}

	}

	/// <summary>
	/// Holds a payload this code does not interpret. DeSerialize reads exactly the length given to
	/// the constructor, as raw bytes.
	/// </summary>
	[Serializable]
	public class UnknownPacket : NetPacket
	{
		public byte[] Data;

		public UnknownPacket(int dataLength)
		{
			mType = PacketType.Unknown;
			mDataType = PacketDataType.Message;
			mDataLength = dataLength;
		}

		/// <summary>
		/// Writes no header and no payload, only the trailing 16-byte block when encryption is on.
		/// </summary>
		public override void Serialize(BinaryWriter wr)
		{
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			// Reads mDataLength raw bytes, a length set only by the constructor.
			Data = ReadBlock(rd, mDataLength);
		}

		/// <summary>
		/// Same chunked read as NetPacket.ReadBlock, which is private to the base class and can't
		/// be called from here.
		/// </summary>
		private static byte[] ReadBlock(BinaryReader rd, int count)
		{
			const int chunk = 65536;
			if (count <= chunk)
				return rd.ReadBytes(count);
			MemoryStream buffer = new MemoryStream();
			byte[] part;
			do
			{
				part = rd.ReadBytes((int)Math.Min(count - buffer.Length, chunk));
				buffer.Write(part, 0, part.Length);
			}
			while (part.Length > 0 && buffer.Length < count);
			return buffer.ToArray();
		}
	}

	/// <summary>
	/// Key-negotiation request that carries a public key as a length-prefixed ASCII string.
	/// </summary>
	[Serializable]
	public class RSAPublicKeyPacket : NetPacket
	{
		public string RSAPublicKey;

		public RSAPublicKeyPacket() 
		{
			mType = PacketType.KeyNegotiation;
			mDataType = PacketDataType.Request;
			RSAPublicKey = "";
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte[] RSAPublicKeyData = System.Text.Encoding.ASCII.GetBytes(RSAPublicKey);
			// The 4 covers the length prefix written before the key bytes. A 10-byte key gives 14,
			// so (14 + 8) % 16 is 6 and 10 padding bytes follow the header.
			mDataLength = RSAPublicKeyData.Length + 4;

			base.Serialize(wr);
			wr.Write(RSAPublicKeyData.Length);
			wr.Write(RSAPublicKeyData);
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			// Reads the length-prefixed key Serialize wrote.
			RSAPublicKey = NetPacket.DeserializeString(rd);
		}
	}

	/// <summary>
	/// Key-negotiation reply that carries a key and an IV as raw byte arrays, each with its own
	/// 32-bit length prefix.
	/// </summary>
	[Serializable]
	public class SymmetricKeyPacket : NetPacket
	{
		public byte[] Key;
		public byte[] IV;		
		
		public SymmetricKeyPacket() 
		{
			mType = PacketType.KeyNegotiation;
			mDataType = PacketDataType.Reply;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// The 8 is the two 4-byte length prefixes. Key and IV must both be assigned, because a
			// null array throws on .Length.
			mDataLength = Key.Length + IV.Length + 8;

			base.Serialize(wr);
			wr.Write(Key.Length);
			wr.Write(Key);
			wr.Write(IV.Length);
			wr.Write(IV);
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			// Reads each length prefix and then its block, Key first and IV second, the order
			// Serialize uses.
			int dataLength = rd.ReadInt32();
			Key = ReadBlock(rd, dataLength);
			dataLength = rd.ReadInt32();
			IV = ReadBlock(rd, dataLength);
		}

		private static byte[] ReadBlock(BinaryReader rd, int count)
		{
			const int chunk = 65536;
			if (count <= chunk)
				return rd.ReadBytes(count);
			MemoryStream buffer = new MemoryStream();
			byte[] part;
			do
			{
				part = rd.ReadBytes((int)Math.Min(count - buffer.Length, chunk));
				buffer.Write(part, 0, part.Length);
			}
			while (part.Length > 0 && buffer.Length < count);
			return buffer.ToArray();
		}
	}

	[Serializable]
    [Obsolete]
	public class HelloPacket : NetPacket
	{
		public String LicenceKey;
		public String Login;

		public HelloPacket()
		{
			mType = PacketType.Hello;
			mDataType = PacketDataType.Request;
			LicenceKey = "";
			Login = "";
		}

		public override void Serialize(BinaryWriter wr)
		{
			// A 16-byte zero block is written ahead of the header whatever the encryption flag is,
			// and it is not counted in mDataLength.
			byte [] forSerialize = new byte[CryptBlock];
			wr.Write(forSerialize);

			byte[] loginArray = System.Text.Encoding.ASCII.GetBytes(Login);
			byte[] keyArray = System.Text.Encoding.ASCII.GetBytes(LicenceKey);
			// The 8 is the two length prefixes, for Login and LicenceKey.
			mDataLength = loginArray.Length + keyArray.Length + 8;

			base.Serialize(wr);

			wr.Write(loginArray.Length);
			wr.Write(loginArray);
			wr.Write(keyArray.Length);
			wr.Write(keyArray);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			// Reads Login before LicenceKey, the order Serialize writes them. The leading 16-byte
			// block and the header are not read here.
			Login = NetPacket.DeserializeString(rd);
			LicenceKey = NetPacket.DeserializeString(rd);
		}
	}

	[Serializable]
	public class HelloReply : NetPacket
	{
		public AuthorizationStatus Status;
		public UInt32 Version;

		public HelloReply() 
		{
			mType = PacketType.Hello;
			mDataType = PacketDataType.Reply;
			// Accepted is the default, so a reply sent without setting Status reports success.
			Status = AuthorizationStatus.Accepted;
			Version = 0;
		}

		public override bool RequestAccepted()
		{
			return Status == AuthorizationStatus.Accepted;
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte [] forSerialize = new byte[CryptBlock];
			wr.Write(forSerialize);
			// Status and Version take 4 bytes each. With the header that makes exactly 16, so no
			// padding is written.
			mDataLength = 8;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			wr.Write(Version);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			// The raw Int32 is cast to the enum without checking that it names a defined value.
			Status = ((AuthorizationStatus) rd.ReadInt32());
			Version = rd.ReadUInt32();
		}
	}

	/// <summary>
	/// Same layout as HelloPacket, with DBName added as a third string after Login and LicenceKey.
	/// </summary>
	[Serializable]
    [Obsolete]
	public class HelloPacketDiag : NetPacket
	{
		public String LicenceKey;
		public String Login;
		public String DBName;

		public HelloPacketDiag()
		{
			mType = PacketType.HelloDiag;
			mDataType = PacketDataType.Request;
			LicenceKey = "";
			Login = "";
			DBName = "";
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte [] forSerialize = new byte[CryptBlock];
			wr.Write(forSerialize);

			byte[] loginArray = System.Text.Encoding.ASCII.GetBytes(Login);
			byte[] keyArray = System.Text.Encoding.ASCII.GetBytes(LicenceKey);
			byte[] dbArray = System.Text.Encoding.ASCII.GetBytes(DBName);
			// The 12 is three length prefixes, one for each of Login, LicenceKey and DBName.
			mDataLength = loginArray.Length + keyArray.Length + dbArray.Length + 12;

			base.Serialize(wr);

			wr.Write(loginArray.Length);
			wr.Write(loginArray);
			wr.Write(keyArray.Length);
			wr.Write(keyArray);
			wr.Write(dbArray.Length);
			wr.Write(dbArray);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Login = NetPacket.DeserializeString(rd);
			LicenceKey = NetPacket.DeserializeString(rd);
			DBName = NetPacket.DeserializeString(rd);
		}
	}

	[Serializable]
	public class HelloReplyDiag : NetPacket
	{
		public AuthorizationStatus Status;
		public UInt32 Version;

		public HelloReplyDiag() 
		{
			mType = PacketType.HelloDiag;
			mDataType = PacketDataType.Reply;
			Status = AuthorizationStatus.Accepted;
			Version = 0;
		}

		public override bool RequestAccepted()
		{
			return Status == AuthorizationStatus.Accepted;
		}

		/// <summary>
		/// Same layout as HelloReply under header type HelloDiag: 16 leading zero bytes, the
		/// header, Status, Version, then the trailing block.
		/// </summary>
		public override void Serialize(BinaryWriter wr)
		{
			byte [] forSerialize = new byte[CryptBlock];
			wr.Write(forSerialize);

			mDataLength = 8;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			wr.Write(Version);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((AuthorizationStatus) rd.ReadInt32());
			Version = rd.ReadUInt32();
		}
	}

	[Serializable]
	public class HelloPacketNew : NetPacket
	{
		public String LicenceKey;
		public String Login;
		public String DBName;
		public String AppVersion;

		public HelloPacketNew()
		{
			mType = PacketType.HelloNew;
			mDataType = PacketDataType.Request;
			LicenceKey = "";
			Login = "";
			DBName = "";
			AppVersion = "";
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte [] forSerialize = new byte[CryptBlock];
			wr.Write(forSerialize);

			byte[] loginArray = System.Text.Encoding.ASCII.GetBytes(Login);
			byte[] keyArray = System.Text.Encoding.ASCII.GetBytes(LicenceKey);
			byte[] dbArray = System.Text.Encoding.ASCII.GetBytes(DBName);
			byte[] appVerArray = System.Text.Encoding.ASCII.GetBytes(AppVersion);
			// The 16 is four length prefixes, one per string. The order Login, LicenceKey, DBName,
			// AppVersion must match DeSerialize.
			mDataLength = loginArray.Length + keyArray.Length + dbArray.Length + appVerArray.Length + 16;

			base.Serialize(wr);

			wr.Write(loginArray.Length);
			wr.Write(loginArray);
			wr.Write(keyArray.Length);
			wr.Write(keyArray);
			wr.Write(dbArray.Length);
			wr.Write(dbArray);
			wr.Write(appVerArray.Length);
			wr.Write(appVerArray);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Login = NetPacket.DeserializeString(rd);
			LicenceKey = NetPacket.DeserializeString(rd);
			DBName = NetPacket.DeserializeString(rd);
			AppVersion = NetPacket.DeserializeString(rd);
		}
	}

	[Serializable]
	public class HelloReplyNew : NetPacket
	{
		public AuthorizationStatus Status;
		public UInt32 Version;

		public HelloReplyNew() 
		{
			mType = PacketType.HelloNew;
			mDataType = PacketDataType.Reply;
			Status = AuthorizationStatus.Accepted;
			Version = 0;
		}

		public override bool RequestAccepted()
		{
			return Status == AuthorizationStatus.Accepted;
		}

		/// <summary>
		/// Same 8-byte payload as HelloReply, which needs no padding, under header type HelloNew.
		/// </summary>
		public override void Serialize(BinaryWriter wr)
		{
			byte [] forSerialize = new byte[CryptBlock];
			wr.Write(forSerialize);

			mDataLength = 8;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			wr.Write(Version);

			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((AuthorizationStatus) rd.ReadInt32());
			Version = rd.ReadUInt32();
		}
	}

	/// <summary>
	/// Request that carries a file name, a 64-bit FileSize and a length-prefixed byte block named
	/// Header.
	/// </summary>
	[Serializable]
	public class InitMMCPacket : NetPacket
	{
		public string FileName;
		public long FileSize;
		/// <summary>
		/// The constructor leaves this null. It must be assigned before Serialize, which reads
		/// Header.Length to size the payload.
		/// </summary>
		public byte[] Header;

		public InitMMCPacket()
		{
			mType = PacketType.MMCInit;
			mDataType = PacketDataType.Request;
			Header = null;
			FileSize = 0;
			FileName = "";
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte[] fileNameArray = System.Text.Encoding.ASCII.GetBytes(FileName);

			// The 16 is the file-name length prefix (4), FileSize (8) and the Header length prefix
			// (4).
			mDataLength = fileNameArray.Length + Header.Length + 16;

			base.Serialize(wr);
			wr.Write(fileNameArray.Length);
			wr.Write(fileNameArray);
			wr.Write(FileSize);
			wr.Write(Header.Length);
			wr.Write(Header);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			FileName = NetPacket.DeserializeString(rd);

			FileSize = rd.ReadInt64();
			int hdrLength = rd.ReadInt32();
			// Read through ReadBlock, so a stream that ends early gives a shorter Header rather
			// than an exception.
			Header = ReadBlock(rd, hdrLength);
		}

		private static byte[] ReadBlock(BinaryReader rd, int count)
		{
			const int chunk = 65536;
			if (count <= chunk)
				return rd.ReadBytes(count);
			MemoryStream buffer = new MemoryStream();
			byte[] part;
			do
			{
				part = rd.ReadBytes((int)Math.Min(count - buffer.Length, chunk));
				buffer.Write(part, 0, part.Length);
			}
			while (part.Length > 0 && buffer.Length < count);
			return buffer.ToArray();
		}
	}

	[Serializable]
	public class InitMMCReply : NetPacket
	{
		public InitMMCStatus Status;

		public InitMMCReply() 
		{
			mType = PacketType.MMCInit;
			mDataType = PacketDataType.Reply;
			Status = InitMMCStatus.Accepted;
		}

		public override bool RequestAccepted()
		{
			return Status == InitMMCStatus.Accepted;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// A 4-byte status plus the header makes 12, so 4 padding bytes follow the header. The
			// other 4-byte replies below get the same padding.
			mDataLength = 4;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((InitMMCStatus) rd.ReadInt32());
		}
	}

	/// <summary>
	/// Request that carries two 64-bit values, a compression flag and a length-prefixed byte block.
	/// </summary>
	[Serializable]
	public class DataMMCPacket : NetPacket
	{
		public long DataLen;
		public long DataPos;
		public byte[] Data;
		public bool Compressed;

		public DataMMCPacket()
		{
			mType = PacketType.MMCData;
			mDataType = PacketDataType.Request;
			Data = null;
			DataLen = 0;
			DataPos = 0;
			Compressed = false;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// Adds the flag (1), DataLen and DataPos (8 each) and the block's length prefix (4) to
			// the block size. A 100-byte block gives 121, so (121 + 8) % 16 is 1 and 15 padding
			// bytes are written.
			mDataLength = Data.Length + 1 + 8 + 8 + 4;

			base.Serialize(wr);
			wr.Write(DataLen);
			wr.Write(DataPos);
			// BinaryWriter writes the bool as one byte, which is the 1 counted above and what
			// ReadBoolean reads back.
			wr.Write(Compressed);
			wr.Write(Data.Length);
			wr.Write(Data);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			DataLen = rd.ReadInt64();
			DataPos = rd.ReadInt64();
			Compressed = rd.ReadBoolean();
			int dataLength = rd.ReadInt32();
			Data = ReadBlock(rd, dataLength);
		}

		private static byte[] ReadBlock(BinaryReader rd, int count)
		{
			const int chunk = 65536;
			if (count <= chunk)
				return rd.ReadBytes(count);
			MemoryStream buffer = new MemoryStream();
			byte[] part;
			do
			{
				part = rd.ReadBytes((int)Math.Min(count - buffer.Length, chunk));
				buffer.Write(part, 0, part.Length);
			}
			while (part.Length > 0 && buffer.Length < count);
			return buffer.ToArray();
		}
	}

	[Serializable]
	public class DataMMCReply : NetPacket
	{
		public DataMMCStatus Status;

		public DataMMCReply() 
		{
			mType = PacketType.MMCData;
			mDataType = PacketDataType.Reply;
			Status = DataMMCStatus.Accepted;
		}

		public override bool RequestAccepted()
		{
			return Status == DataMMCStatus.Accepted;
		}

		public override void Serialize(BinaryWriter wr)
		{
			mDataLength = 4;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((DataMMCStatus) rd.ReadInt32());
		}
	}

	[Serializable]
	public class EndMMCPacket : NetPacket
	{
		public long FileSize;

		public EndMMCPacket()
		{
			mType = PacketType.MMCEnd;
			mDataType = PacketDataType.Request;
			FileSize = 0;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// FileSize alone is 8 bytes, so the header plus payload is 16 and no padding is
			// written.
			mDataLength = 8;

			base.Serialize(wr);
			wr.Write(FileSize);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			FileSize = rd.ReadInt64();
		}
	}

	[Serializable]
	public class EndMMCReply : NetPacket
	{
		public EndMMCStatus Status;

		public EndMMCReply() 
		{
			mType = PacketType.MMCEnd;
			mDataType = PacketDataType.Reply;
			Status = EndMMCStatus.Accepted;
		}

		public override bool RequestAccepted()
		{
			return Status == EndMMCStatus.Accepted;
		}

		public override void Serialize(BinaryWriter wr)
		{
			mDataLength = 4;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((EndMMCStatus) rd.ReadInt32());
		}
	}

	[Serializable]
	public class CardFileMsgPacket : NetPacket
	{
		public CardFiles CardFileID;
		public ModTypes ModyfiType;
		public int RecordID;
		public long Token;
		public long Free1;
		public long Free2;

		public CardFileMsgPacket()
		{
			mType = PacketType.CardFileMsg;
			mDataType = PacketDataType.Message;
			CardFileID = CardFiles.Unknown;
			ModyfiType = ModTypes.Unknown;
			RecordID = 0;
			Token = 0;
			Free1 = 0;
			Free2 = 0;
		}

		/// <summary>
		/// Free1 and Free2 are not assigned here and keep their default of 0.
		/// </summary>
		public CardFileMsgPacket(CardFiles cardFileID, ModTypes modyfiType, int recID, long token)
		{
			mType = PacketType.CardFileMsg;
			mDataType = PacketDataType.Message;
			CardFileID = cardFileID;
			ModyfiType = modyfiType;
			RecordID = recID;
			Token = token;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// The 36 is CardFileID, ModyfiType and RecordID at 4 bytes each, plus Token, Free1 and
			// Free2 at 8 each. (36 + 8) % 16 is 12, so 4 padding bytes follow the header.
			mDataLength = 36;

			base.Serialize(wr);
			wr.Write((Int32) CardFileID);
			wr.Write((Int32) ModyfiType);
			wr.Write(RecordID);
			wr.Write(Token);
			wr.Write(Free1);
			wr.Write(Free2);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			// Fields are read in the exact order and widths Serialize writes: three Int32 values,
			// then three Int64 values.
			CardFileID = ((CardFiles) rd.ReadInt32());
			ModyfiType = ((ModTypes) rd.ReadInt32());
			RecordID = rd.ReadInt32();
			Token = rd.ReadInt64();
			Free1 = rd.ReadInt64();
			Free2 = rd.ReadInt64();
		}
	}

	[Serializable]
	public class CardFileMsgReply : NetPacket
	{
		public CardFileMsgStatus Status;

		public CardFileMsgReply() 
		{
			mType = PacketType.CardFileMsg;
			mDataType = PacketDataType.Reply;
			Status = CardFileMsgStatus.Accepted;
		}

		public override bool RequestAccepted()
		{
			return Status == CardFileMsgStatus.Accepted;
		}

		public override void Serialize(BinaryWriter wr)
		{
			mDataLength = 4;

			base.Serialize(wr);
			wr.Write((Int32) Status);
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((CardFileMsgStatus) rd.ReadInt32());
		}
	}


	/// <summary>
	/// Message that carries only a file name, as a length-prefixed ASCII string.
	/// </summary>
	[Serializable]
	public class MMCMsgPacket : NetPacket
	{
		public string FileName;
		
		public MMCMsgPacket()
		{
			mType = PacketType.MMCSrvMessage;
			mDataType = PacketDataType.Message;
			FileName = "";
		}
		
		public override void Serialize(BinaryWriter wr)
		{
			byte[] fileNameArray = System.Text.Encoding.ASCII.GetBytes(FileName);


			// The 4 is the name's length prefix.
			mDataLength = fileNameArray.Length + 4;

			base.Serialize(wr);
			wr.Write(fileNameArray.Length);
			wr.Write(fileNameArray);
			
			SerializeEnd(wr);
		}
		
		public override void DeSerialize(BinaryReader rd)
		{
			FileName = NetPacket.DeserializeString(rd);
		}
	}

	[Serializable]
	public class AddUserPacket : NetPacket
	{
		public String Login;
		public String UserName;
		public String Password;
        public EUserRightLevel UserRights;
        /// <summary>
        /// Null is sent as -1, and -1 on the wire leaves the field untouched when read.
        /// </summary>
        public int? IdUser;
        public int? Grants;		

		public AddUserPacket()
		{
			mType = PacketType.AddUser;
			mDataType = PacketDataType.Request;
			Login = "";
			Password = "";
            UserName = "";
            IdUser = null;
            Grants = null;
            UserRights = EUserRightLevel.NotDefined;
        }

        public AddUserPacket(String login, String userName, String psswd, EUserRightLevel usrRights, int? idUser, int? grants)
		{
			mType = PacketType.AddUser;
			mDataType = PacketDataType.Request;
			Login = login;
			Password = psswd;
            UserName = userName;
            UserRights = usrRights;
            IdUser = idUser;
            Grants = grants;
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte[] loginArray = System.Text.Encoding.ASCII.GetBytes(Login);
			byte[] nameArray = System.Text.Encoding.ASCII.GetBytes(UserName);
			byte[] pswdArray = System.Text.Encoding.ASCII.GetBytes(Password);

            // The 24 is three string length prefixes plus UserRights, IdUser and Grants at 4 bytes
            // each.
            mDataLength = loginArray.Length + nameArray.Length + pswdArray.Length + 24;

            base.Serialize(wr);

			wr.Write(loginArray.Length);
			wr.Write(loginArray);
			wr.Write(nameArray.Length);
			wr.Write(nameArray);
			wr.Write(pswdArray.Length);
			wr.Write(pswdArray);
            // The cast to ushort keeps only the low 16 bits of UserRights, which are then sent in
            // a 32-bit field.
            wr.Write((Int32)(ushort)UserRights);
            // A null IdUser or Grants is sent as -1, so a stored value of -1 also reads back as
            // null.
            int idUser = (IdUser != null) ? (int)IdUser : -1;
            wr.Write(idUser);
            int grants = (Grants != null) ? (int)Grants : -1;
            wr.Write(grants);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Login = NetPacket.DeserializeString(rd);
            UserName = NetPacket.DeserializeString(rd);
			Password = NetPacket.DeserializeString(rd);
            // Cuts the 32-bit value to 16 bits before the enum cast, mirroring Serialize.
            UserRights = ((EUserRightLevel)(ushort)rd.ReadInt32());
            int idUser = rd.ReadInt32();
            // On -1 the field is left as it was. On a newly constructed packet, that means null.
            if (idUser != -1) 
                IdUser = idUser;
            int grants = rd.ReadInt32();
            if (grants != -1)
                Grants = grants;
		}
	}

	[Serializable]
	public class AddUserReply : NetPacket
	{
		public AddUserStatus Status;
        public int IdDbUser;
        public AddUserDBErrorCodes DBErrorCode;         
		public string ErrorString = "";

        public AddUserReply() 
		{
			mType = PacketType.AddUser;
			mDataType = PacketDataType.Reply;
            Status = AddUserStatus.UserAdded;
            IdDbUser = 0;
            DBErrorCode = AddUserDBErrorCodes.Successfull;
		}

		public override bool RequestAccepted()
		{
            return Status == AddUserStatus.UserAdded;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// StrLen counts characters. The ASCII encoding gives one byte per character, so it
			// equals the number of bytes written below.
			int StrLen = ErrorString.Length;
			// The 16 is Status, IdDbUser, DBErrorCode and the string's length prefix, at 4 bytes
			// each.
			mDataLength = StrLen + 16;

			base.Serialize(wr);
			wr.Write((Int32) Status);
            wr.Write(IdDbUser);
            wr.Write((Int32) DBErrorCode);
            
            wr.Write(StrLen);
			wr.Write(System.Text.Encoding.ASCII.GetBytes(ErrorString));
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Status = ((AddUserStatus) rd.ReadInt32());
            IdDbUser = rd.ReadInt32();
            DBErrorCode = ((AddUserDBErrorCodes) rd.ReadInt32());
            // DeserializeString reads the length prefix and bytes that Serialize writes inline.
            ErrorString = NetPacket.DeserializeString(rd);
        }
	}

	[Serializable]
	public class ModUserPacket : NetPacket
	{
		public String Login;
		public String UserName;
		public String Password;
        public EUserRightLevel UserRights;
        public int IdDbUser;
        public int? Grants;		

		public ModUserPacket()
		{
			mType = PacketType.ModUser;
			mDataType = PacketDataType.Request;
			Login = "";
			Password = "";
            UserName = "";
            IdDbUser = 0;
            UserRights = EUserRightLevel.NotDefined;
            Grants = null;
        }

        public ModUserPacket(String login, String userName, String psswd, EUserRightLevel usrRights, int idDbUser, int? grants)
		{
			mType = PacketType.ModUser;
			mDataType = PacketDataType.Request;
			Login = login;
			Password = psswd;
            UserName = userName;
            UserRights = usrRights;
            IdDbUser = idDbUser;
            Grants = grants;
		}

		public override void Serialize(BinaryWriter wr)
		{
			byte[] loginArray = System.Text.Encoding.ASCII.GetBytes(Login);
			byte[] nameArray = System.Text.Encoding.ASCII.GetBytes(UserName);
			byte[] pswdArray = System.Text.Encoding.ASCII.GetBytes(Password);

            // The 24 is three string length prefixes plus UserRights, IdDbUser and Grants.
            // IdDbUser is not nullable here, so it is always written as is.
            mDataLength = loginArray.Length + nameArray.Length + pswdArray.Length + 24;

            base.Serialize(wr);

			wr.Write(loginArray.Length);
			wr.Write(loginArray);
			wr.Write(nameArray.Length);
			wr.Write(nameArray);
			wr.Write(pswdArray.Length);
			wr.Write(pswdArray);
            wr.Write((Int32)(ushort)UserRights);
            wr.Write(IdDbUser);
            // A null Grants is sent as -1, and DeSerialize leaves Grants unchanged when it reads
            // -1.
            int grants = (Grants != null) ? (int)Grants : -1;
            wr.Write(grants);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
			Login = NetPacket.DeserializeString(rd);
			UserName = NetPacket.DeserializeString(rd);
			Password = NetPacket.DeserializeString(rd);
            UserRights = ((EUserRightLevel)(ushort)rd.ReadInt32());
            IdDbUser = rd.ReadInt32();
            int grants = rd.ReadInt32();
            if (grants != -1)
                Grants = grants;
		}
	}

	[Serializable]
	public class ModUserReply : NetPacket
	{
		public ModUserStatus Status;
        public ModUserDBErrorCodes DBErrorCode;
        public string ErrorString = "";

        public ModUserReply() 
		{
			mType = PacketType.ModUser;
			mDataType = PacketDataType.Reply;
            Status = ModUserStatus.UserModyfied;
            DBErrorCode = ModUserDBErrorCodes.Successfull;
		}

		public override bool RequestAccepted()
		{
            return Status == ModUserStatus.UserModyfied;
		}

		public override void Serialize(BinaryWriter wr)
		{
            int StrLen = ErrorString.Length;
            // The 12 is Status, DBErrorCode and the string's length prefix. The string bytes
            // follow without padding of their own.
            mDataLength = StrLen + 12;

			base.Serialize(wr);
			wr.Write((Int32) Status);
            wr.Write((Int32)DBErrorCode);
            wr.Write(StrLen);
            wr.Write(System.Text.Encoding.ASCII.GetBytes(ErrorString));
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
            Status = ((ModUserStatus)rd.ReadInt32());
            DBErrorCode = ((ModUserDBErrorCodes)rd.ReadInt32());
            ErrorString = NetPacket.DeserializeString(rd);
        }
	}

	[Serializable]
	public class DelUserPacket : NetPacket
	{
		public int IdDbUser;
		
        public DelUserPacket()
		{
			mType = PacketType.DelUser;
			mDataType = PacketDataType.Request;
            IdDbUser = 0;
		}

        public DelUserPacket(int idDbUser)
		{
			mType = PacketType.DelUser;
			mDataType = PacketDataType.Request;
            IdDbUser = idDbUser;
		}

		public override void Serialize(BinaryWriter wr)
		{
			// A 4-byte user id gets 4 padding bytes, so with the header it fills one 16-byte
			// block.
			mDataLength = 4;

            base.Serialize(wr);

			wr.Write(IdDbUser);
			
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
            IdDbUser = rd.ReadInt32();
		}
	}

	[Serializable]
	public class DelUserReply : NetPacket
	{
        public DelUserStatus Status;
        public DelUserDBErrorCodes DBErrorCode;
        public string ErrorString = "";

        public DelUserReply()
		{
			mType = PacketType.DelUser;
			mDataType = PacketDataType.Reply;
            Status = DelUserStatus.UserDeleted;
            DBErrorCode = DelUserDBErrorCodes.Successfull;
		}

		public override bool RequestAccepted()
		{
            return Status == DelUserStatus.UserDeleted;
		}

		public override void Serialize(BinaryWriter wr)
		{
            int StrLen = ErrorString.Length;
            // Same layout as ModUserReply: Status, DBErrorCode, then the length-prefixed ASCII
            // ErrorString.
            mDataLength = StrLen + 12;

			base.Serialize(wr);
			wr.Write((Int32)Status);
            wr.Write((Int32)DBErrorCode);
            wr.Write(StrLen);
            wr.Write(System.Text.Encoding.ASCII.GetBytes(ErrorString));
			SerializeEnd(wr);
		}

		public override void DeSerialize(BinaryReader rd)
		{
            Status = ((DelUserStatus)rd.ReadInt32());
            DBErrorCode = ((DelUserDBErrorCodes)rd.ReadInt32());
            ErrorString = NetPacket.DeserializeString(rd);
        }
	}

    [Serializable]
    public class DeviceChangePacket : NetPacket
    {
        public int IdDevice;
        public DeviceType DevType;

        public DeviceChangePacket()
        {
            mType = PacketType.DeviceChange;
            mDataType = PacketDataType.Request;
            IdDevice = 0;
            DevType = DeviceType.Unknown;
        }

        public DeviceChangePacket(int idDevice, DeviceType devType)
        {
            mType = PacketType.DeviceChange;
            mDataType = PacketDataType.Request;
            IdDevice = idDevice;
            DevType = devType;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // IdDevice and DevType take 4 bytes each, 16 with the header, so no padding is
            // written.
            mDataLength = 8;

            base.Serialize(wr);
            wr.Write(IdDevice);
            wr.Write((Int32)DevType);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            IdDevice = rd.ReadInt32();
            DevType = ((DeviceType)rd.ReadInt32());
        }
    }

    [Serializable]
    public class DeviceChangeReply : NetPacket
    {
        /// <summary>
        /// Returned directly as the answer of RequestAccepted.
        /// </summary>
        public bool Status;

        public DeviceChangeReply()
        {
            mType = PacketType.DeviceChange;
            mDataType = PacketDataType.Reply;
            Status = true;
        }

        public override bool RequestAccepted()
        {
            return Status;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // One status byte. (1 + 8) % 16 is 9, so 7 padding bytes are written after the header.
            mDataLength = 1;

            base.Serialize(wr);
            wr.Write(Status);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            Status = rd.ReadBoolean();
        }
    }

    [Serializable]
    public class GetServerTimePacket : NetPacket
    {
        public GetServerTimePacket()
        {
            mType = PacketType.ServerTime;
            mDataType = PacketDataType.Request;
        }

        /// <summary>
        /// No payload: mDataLength stays 0, so base.Serialize writes the 8-byte header and 8 bytes
        /// of padding.
        /// </summary>
        public override void Serialize(BinaryWriter wr)
        {
            base.Serialize(wr);
            SerializeEnd(wr);
        }

        /// <summary>
        /// Nothing to read, because the packet has no payload.
        /// </summary>
        public override void DeSerialize(BinaryReader rd)
        {            
        }
    }

    [Serializable]
    public class GetServerTimeReply : NetPacket
    {
        public DateTime ServerTime;

        public GetServerTimeReply()
        {
            mType = PacketType.ServerTime;
            mDataType = PacketDataType.Reply;
            // Defaults to the local clock of the process that builds the reply.
            ServerTime = DateTime.Now;
        }

        /// <summary>
        /// Always reports success, because the reply has no status field.
        /// </summary>
        public override bool RequestAccepted()
        {
            return true;
        }

        public override void Serialize(BinaryWriter wr)
        {
            mDataLength = 8;
            base.Serialize(wr);
            // Only Ticks are sent, so DateTime.Kind is lost. The value read back has Kind
            // Unspecified, and no time-zone conversion takes place.
            wr.Write(ServerTime.Ticks);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            long ticks = rd.ReadInt64();
            // Ticks outside DateTime's range make this constructor throw
            // ArgumentOutOfRangeException.
            ServerTime = new DateTime(ticks);
        }
    }

    [Serializable]
    public class ServerTimeMsgPacket : NetPacket
    {
        public DateTime ServerTime;

        public ServerTimeMsgPacket()
        {
            mType = PacketType.ServerTimeMsg;
            mDataType = PacketDataType.Message;
            ServerTime = DateTime.Now;
        }

        public override void Serialize(BinaryWriter wr)
        {
            mDataLength = 8;
            base.Serialize(wr);
            // Same 8-byte tick encoding as GetServerTimeReply, sent as a message rather than a
            // reply.
            wr.Write(ServerTime.Ticks);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            long ticks = rd.ReadInt64();
            ServerTime = new DateTime(ticks);
        }
    }

    [Serializable]
    public class EnableParamsViewPacket : NetPacket
    {
        /// <summary>
        /// Defaults to true, and it is sent as a single byte.
        /// </summary>
        public bool Enable = true;

        public EnableParamsViewPacket()
        {
            mType = PacketType.EnableParamsView;
            mDataType = PacketDataType.Request;
        }

        public override void Serialize(BinaryWriter wr)
        {
            // A one-byte payload gets 7 padding bytes after the header.
            mDataLength = 1;

            base.Serialize(wr);
            wr.Write(Enable);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
            Enable = rd.ReadBoolean();
        }
    }

    [Serializable]
    public class EnableParamsViewReply : NetPacket
    {
        public EnableParamsViewReply()
        {
            mType = PacketType.EnableParamsView;
            mDataType = PacketDataType.Reply;
        }

        public override bool RequestAccepted()
        {
            return true;
        }

        /// <summary>
        /// Empty payload: the header, 8 padding bytes, then the trailing block when encryption is
        /// on.
        /// </summary>
        public override void Serialize(BinaryWriter wr)
        {
            base.Serialize(wr);
            SerializeEnd(wr);
        }

        public override void DeSerialize(BinaryReader rd)
        {
        }
    }
}
