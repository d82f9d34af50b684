/*
 * Carries NetPacket objects over one TcpClient and can switch that link to symmetric encryption
 * partway through a session. SetConnection must come first: it wraps the network stream in a plain
 * BinaryReader/BinaryWriter and resets the encryption flag. ReceivePacket polls without blocking,
 * while SendPacket serializes at once. The RSA helpers let one side send a Rijndael key and IV to
 * the other, and after that StartEncrypt swaps both wrappers for CryptoStreams. Compress and
 * Decompress give derived classes LZMA packing. They share one pair of MemoryStreams and one
 * encoder/decoder, so they must not run concurrently.
 */
using System;
using System.Net.Security;
using System.Security;
using System.Security.Cryptography;
using System.Net.Sockets;

using SevenZip;
using SevenZip.Compression;
using SevenZip.Compression.LZMA;
using Torlafen.Log;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using Torlafen.Threads;


namespace Torlafen.CliSrvComm
{
    public class NetPacketMngrBase
    {
        /// <summary>
        /// SetConnection applies these to the TcpClient's ReceiveTimeout and SendTimeout; a read
        /// stalled longer than 10 s throws inside ReceivePacket, which reports it as
        /// ConnCloseException.
        /// </summary>
        private const int ReadingTimeout = 10000;	// ms
        private const int SendingTimeout = 10000;	// ms

        #region Compression options

        /// <summary>
        /// Dictionary size of 8,388,608 bytes for the LZMA encoder.
        /// </summary>
        private const Int32 sDictionary = 1 << 23;
        private const Int32 sPosStateBits = 2;
        private const Int32 sLitContextBitsA = 3;
        private const Int32 sLitPosBitsA = 0;

        private const Int32 sLitContextBitsB = 0;

        private const Int32 sLitPosBitsB = 2;
        private const Int32 sAlgorithm = 2;
        private const Int32 sNumFastBytes = 128;

        private const string sMatchFinder = "bt4";
        private const bool sEos = false;

        /// <summary>
        /// Paired by index with sProperties: DictionarySize takes sDictionary, LitContextBits takes
        /// sLitContextBitsA, and so on, so both arrays must keep the same order and length.
        /// </summary>
        private static CoderPropID[] sPropIDs = 
        {
			CoderPropID.DictionarySize,
			CoderPropID.PosStateBits,
			CoderPropID.LitContextBits,
			CoderPropID.LitPosBits,
			CoderPropID.Algorithm,
			CoderPropID.NumFastBytes,
			CoderPropID.MatchFinder,
			CoderPropID.EndMarker
		};

        private static object[] sProperties = 
		{
            sDictionary,
            sPosStateBits,
            sLitContextBitsA,
            sLitPosBitsA,
            sAlgorithm,
            sNumFastBytes,
            sMatchFinder,
            sEos
		};
        #endregion


        /*******************************************************************/

        public Status           mStatus;
        protected TcpClient     mConnection;
        protected ILogBase      mLogs;


        private DateTime        mConnectionTime;
        private DateTime        mActiveTime;
        /// <summary>
        /// Null means no idle limit; ReceivePacket checks it only when it has a value.
        /// </summary>
        private TimeSpan?       mTransmitionTimeout;


        protected bool          UnknownDataReceived;

        #region Compression buffers

        /// <summary>
        /// Cleared at the start of each Compress/Decompress call and copied out with ToArray, so
        /// callers never hold these buffers.
        /// </summary>
        private MemoryStream        mCompressIn;
        private MemoryStream        mCompressOut;

        private Encoder mEncoder;
        private Decoder mDecoder;
       

        #endregion

        #region Crypto buffers

        private BinaryReader    mReader;
        private BinaryWriter    mWriter;

        /// <summary>
        /// Filled by CreateSimmetricKeys or DecryptKeys; must be set before EncryptKeys or
        /// StartEncrypt.
        /// </summary>
        protected byte[] Simetric_Key;
        protected byte[] Simetric_IV;

        /// <summary>
        /// Passed to every packet through SetEncryption before it is serialized or deserialized, so
        /// packets match the current stream format.
        /// </summary>
        protected bool IsDataEncrypted;
        #endregion

        /*******************************************************************/

        public enum Status
        {
            Unknown     = 0,
            Accepted    = 1,
            Authorized  = 2,
            /// <summary>
            /// Once a client is in this state, ClientStatus stops calling CheckThreadStacking.
            /// </summary>
            Discard     = 3, //Force to disconencted
        }

        /*******************************************************************/

        public NetPacketMngrBase()
        {
            mStatus         = Status.Unknown;
            mConnection     = null;
            mConnectionTime = DateTime.Now;
            mActiveTime     = DateTime.Now;

            mLogs               = null;
            mTransmitionTimeout = null;

            UnknownDataReceived = false;
            IsDataEncrypted     = false;

            #region Compression stuff...
            mCompressIn     = new MemoryStream();
            mCompressOut    = new MemoryStream();

            mEncoder = new Encoder();
            mDecoder = new Decoder();
            #endregion
        }

        /// <summary>
        /// Any exception while closing, including a null mConnection, is swallowed, and mConnection
        /// always ends null, so later Send/Receive calls report a failed connection.
        /// </summary>
        public virtual void Dispose()
        {
            try
            {
                mConnection.GetStream().Close();
                mConnection.Close();
            }
            catch {}
            mConnection = null;
        }

        /// <summary>
        /// Resets the encryption flag and rebuilds plain reader/writer, so a reused manager starts
        /// every connection unencrypted.
        /// </summary>
        public void SetConnection(TcpClient tcpClient)
        {
            if (tcpClient == null)
                throw new ArgumentNullException("TcpClient reference can't be null!");

            mConnection         = tcpClient;
            mConnectionTime     = DateTime.Now;
            mActiveTime         = DateTime.Now;
            
            IsDataEncrypted     = false;

            mConnection.ReceiveTimeout = ReadingTimeout;
            mConnection.SendTimeout    = SendingTimeout;

            mReader = new BinaryReader(mConnection.GetStream());
            mWriter = new BinaryWriter(mConnection.GetStream());
        }

        public NetPacket ReceivePacket()
        {
            if ((mConnection == null) || (!mConnection.Connected))
                throw new ConnFailException();

            #region Check if connection is broken...
            // Poll with SelectRead is true when data is waiting or the peer has closed; true with
            // zero bytes available therefore means the remote side shut down.
            if (mConnection.Client.Poll(10, System.Net.Sockets.SelectMode.SelectRead) &&
                (mConnection.Client.Available == 0))
            {
                throw new ConnCloseException(); //Remote host close connection
            }
            #endregion

            int dataLength = -1;
            PacketType packetType = PacketType.Unknown;
            PacketDataType packetDataType = PacketDataType.Request;

            try
            {
                #region Get packet
                // With nothing buffered the method skips reading and returns null (or times out
                // below), so callers are expected to poll it repeatedly.
                if (mConnection.Available > 0)
                {
                    mActiveTime = DateTime.Now;
                    // Two-stage read: a generic packet first deserializes the header to learn
                    // type, data type and length, then the factory builds the matching packet
                    // class, which reads on from the same reader.
                    NetPacket tmpPacket = new NetPacket();
                    tmpPacket.SetEncryption(IsDataEncrypted);
                    tmpPacket.DeSerialize(mReader);

                    dataLength = tmpPacket.DataLength;
                    packetType = tmpPacket.Type;
                    packetDataType = tmpPacket.DataType;

                    // A corrupted packet closes the link; the exception thrown here lands in the
                    // catch below, which logs and disposes again before rethrowing
                    // ConnCloseException.
                    if (tmpPacket.Type == PacketType.Corrupted)
                    {
                        if (mLogs != null)
                            mLogs.Log(LogLevel.Warning, "NetPacketMngr: Receive corrupted data!");

                        Dispose();
                        throw new ConnCloseException(); //Remote host close connection
                    }

                    tmpPacket = NetPacketFactory.CreatePacket(tmpPacket.Type, tmpPacket.DataType, tmpPacket.DataLength, IsDataEncrypted);
                    tmpPacket.SetEncryption(IsDataEncrypted);                    
                    tmpPacket.DeSerialize(mReader);
                    return tmpPacket;
                }
                #endregion
            }
            catch (Exception e)
            {
                // dataLength stays -1 and the types keep their defaults if the failure happened
                // before the header was read, which the log line makes visible.
                if (mLogs != null)
                    mLogs.Log(LogLevel.Information, e, string.Format("NetPacketMngr: Possible read timeout\r\nInfo: len={0}; type={1}; dtype={2};", dataLength, packetType, packetDataType));

                Dispose();
                throw new ConnCloseException(); //Remote host close connection
            }

            // Checked only on calls that received nothing: with a 30 s timeout and the last packet
            // at time t, a poll at t+31 s throws TimeoutException.
            if (mTransmitionTimeout.HasValue)
            {
                if (DateTime.Now > mActiveTime + mTransmitionTimeout.Value)
                    throw new TimeoutException("Client connection time is out.");
            }

            return null;
        }

        /// <summary>
        /// Reports failure by returning false and logging instead of throwing.
        /// </summary>
        public bool SendPacket(NetPacket packet)
        {
            if (packet == null)
            {
                if (mLogs != null)
                    mLogs.Log(LogLevel.Error, "NetPacketMngr: SendPacket - Reference to send packet can't be null.");

                return false;
            }

            if ((mConnection == null) || (!mConnection.Connected))
            {
                if (mLogs != null)
                    mLogs.Log(LogLevel.Error, "NetPacketMngr: SendPacket - Connection is fail.");

                return false;
            }

            try
            {
                packet.SetEncryption(IsDataEncrypted);
                packet.Serialize(mWriter);
            }
            catch (Exception e)
            {
                if (mLogs != null)
                    mLogs.Log(LogLevel.Error, e);

                return false;
            }
            return true;
        }

        /// <summary>
        /// The same peer-closed test as in ReceivePacket, as a non-throwing check.
        /// </summary>
        public bool TestConnection()
        {
            if ((mConnection == null) || (!mConnection.Connected)) 
                return false;

            try
            {
                if (mConnection.Client.Poll(10, System.Net.Sockets.SelectMode.SelectRead) &&
                    (mConnection.Client.Available == 0))
                {
                    return false;
                }
            }
            catch(Exception e)
            {
                if (mLogs != null)
                    mLogs.Log(LogLevel.Error, e);

                return false;
            }

            return true;
        }

        /// <summary>
        /// Both sides must call this at the same point in the protocol, because each packet after
        /// it is read and written through the cipher streams.
        /// </summary>
        public void StartEncrypt()
        {
            RijndaelManaged RMCrypto;
            // RijndaelManaged's constructor throws InvalidOperationException when the system
            // enforces FIPS-compliant algorithms; that becomes FIPSSecurityException.
            try
            {
                RMCrypto = new RijndaelManaged();
            }
            catch(System.InvalidOperationException e)
            {
                throw new FIPSSecurityException("Tryb zgodności algorytmów szyfrujących z FISP jest włączony.", e);
            }

            // Both directions use the same key and IV over the one network stream.
            CryptoStream encryptStream = new CryptoStream(mConnection.GetStream(), RMCrypto.CreateEncryptor(Simetric_Key, Simetric_IV), CryptoStreamMode.Write);
            mWriter = new BinaryWriter(encryptStream);

            CryptoStream decryptStream = new CryptoStream(mConnection.GetStream(), RMCrypto.CreateDecryptor(Simetric_Key, Simetric_IV), CryptoStreamMode.Read);
            mReader = new BinaryReader(decryptStream);

            IsDataEncrypted = true;
        }

        /// <summary>
        /// The private parameters stay with the caller for DecryptKeys; only the public-key XML is
        /// meant to go to the peer.
        /// </summary>
        public void CreateRSAKeys(out RSAParameters rsaParamsWithPriv, out string rsaParamsPublicOnly)
        {
            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
            rsaParamsWithPriv = RSA.ExportParameters(true);
            rsaParamsPublicOnly = RSA.ToXmlString(false);
        }

        public void CreateSimmetricKeys()
        {
            TripleDESCryptoServiceProvider TDES = new TripleDESCryptoServiceProvider();
            RijndaelManaged RMCrypto = new RijndaelManaged();

            // With RijndaelManaged defaults this yields a 256-bit key and a 128-bit IV.
            RMCrypto.GenerateKey();
            RMCrypto.GenerateIV();

            Simetric_Key = RMCrypto.Key;
            Simetric_IV = RMCrypto.IV;
        }

        /// <summary>
        /// Encrypts the current key and IV with the peer's public key; false selects PKCS#1 v1.5
        /// padding, which DecryptKeys must match.
        /// </summary>
        public void EncryptKeys(string rsaParamsPublicOnly, out byte[] cryptedKey, out byte[] cryptedIV)
        {
            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();

            RSA.FromXmlString(rsaParamsPublicOnly);
            cryptedKey  = RSA.Encrypt(Simetric_Key, false);
            cryptedIV   = RSA.Encrypt(Simetric_IV, false);
        }

        /// <summary>
        /// Reverses EncryptKeys; the parameters must come from the same CreateRSAKeys call that
        /// produced the public XML the peer used.
        /// </summary>
        public void DecryptKeys(RSAParameters rsaParamsWithPriv, byte[] cryptedKey, byte[] cryptedIV)
        {
            RSACryptoServiceProvider RSA = new RSACryptoServiceProvider();
            RSA.ImportParameters(rsaParamsWithPriv);
            Simetric_Key    = RSA.Decrypt(cryptedKey, false);
            Simetric_IV     = RSA.Decrypt(cryptedIV, false);
        }

        /***************************************************************************************/

        protected byte[] Compress(byte[] buff)
        {
            mCompressIn.SetLength(0);
            mCompressIn.Write(buff, 0, buff.Length);
            mCompressIn.Position = 0;

            mCompressOut.SetLength(0);

            // Properties are reapplied on every call because the encoder instance is reused.
            mEncoder.SetCoderProperties(sPropIDs, sProperties);
            mEncoder.WriteCoderProperties(mCompressOut);
            Int64 fileSize = mCompressIn.Length;
            for (int i = 0; i < 8; i++)
                mCompressOut.WriteByte((Byte)(fileSize >> (8 * i)));            
            // -1 sizes tell the encoder to read the input stream to its end.
            mEncoder.Code(mCompressIn, mCompressOut, -1, -1, null);
            byte[] resBuff = mCompressOut.ToArray();

            if (mLogs != null && mLogs.CurrentLogLevel == LogLevel.Trace)
                mLogs.Log(LogLevel.Trace, "Copression data from {0} to {1}", fileSize, resBuff.Length);

            return resBuff;
        }

        protected byte[] Decompress(byte[] buff)
        {

            mCompressIn.SetLength(0);
            mCompressIn.Position = 0;

            mCompressIn.Write(buff, 0, buff.Length);
            mCompressIn.Seek(0, SeekOrigin.Begin);            
            // The 5-byte LZMA properties header that WriteCoderProperties produced.
            byte[] properties = new byte[5];
            if (mCompressIn.Read(properties, 0, 5) != 5)
                throw (new Exception("input .lzma is too short"));
            long outSize = 0;
            for (int i = 0; i < 8; i++)
            {
                int v = mCompressIn.ReadByte();
                if (v < 0)
                    throw (new Exception("Can't Read 1"));
                // Rebuilds the little-endian length byte by byte; fewer than 8 bytes left throws.
                outSize |= ((long)(byte)v) << (8 * i);
            }
            mDecoder.SetDecoderProperties(properties);

            // Everything after the 13-byte header (5 properties plus 8 length bytes) is compressed
            // payload.
            long compressedSize = mCompressIn.Length - mCompressIn.Position;
            if (mLogs != null && mLogs.CurrentLogLevel == LogLevel.Trace)
                mLogs.Log(LogLevel.Trace, "Decopression data from {0} to {1}", compressedSize, outSize);

            mCompressOut.SetLength(0);
            // outSize tells the decoder where to stop, since the stream carries no end marker
            // (sEos is false).
            mDecoder.Code(mCompressIn, mCompressOut, compressedSize, outSize, null);


            return mCompressOut.ToArray();
        }

        /// <summary>
        /// Accepts a certificate only when SslPolicyErrors reports nothing; any error is logged and
        /// rejected.
        /// </summary>
        private bool ValidateCallback(object sender, X509Certificate certificate, X509Chain chain, SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true; // POPRAWNY certyfikat

            if (mLogs != null)
                mLogs.Log(LogLevel.Warning, "Can't authenticate client!");

            return false;
        }

        /***************************************************************************************/
        #region protected Interface

        //Abstract interface for setting log in derived classes
        protected virtual void SetLog(ILogBase log)
        {
        }

        //Abstract interface for thread stack detection in derived classes
        protected virtual void CheckThreadStacking()
        {
        }
        #endregion
        /***************************************************************************************/
        #region properties
        public Status ClientStatus
        {
            get 
            {
                // Lets derived classes check their worker threads on each status read until the
                // client is discarded.
                if(mStatus != Status.Discard)
                    CheckThreadStacking();                

                return mStatus;
            }
        }
        
        public ILogBase Log
        {
            get
            {
                return mLogs;
            }
            set
            {
                // SetLog lets derived classes hand the new logger on to their own parts.
                mLogs = value;
                SetLog(mLogs);
            }
        }
        
        public DateTime ConnectionTime
        {
            get
            {
                return mConnectionTime;
            }
        }
       
        public DateTime LastActiveTime
        {
            get
            {
                return mActiveTime;
            }
        }

        public TcpClient ClientConn
        {
            get
            {
                return mConnection;
            }
        }

        public string RemoteAddr
        {
            get
            {
                // Returns an empty string when there is no connection.
                if (mConnection != null)
                    return mConnection.Client.RemoteEndPoint.ToString();
                else
                    return "";
            }
        }

        public TimeSpan TransmitionTimeout
        {
            get
            {
                // Reading Value on a null Nullable throws InvalidOperationException, so this
                // getter fails until a timeout has been set.
                return mTransmitionTimeout.Value;
            }
            set
            {
                mTransmitionTimeout = value;
            }
        }

        public bool IsEncrypted
        {
            get 
            {
                return IsDataEncrypted;
            }
        }

        #endregion
    }
}
