/*
 * Runs one framed TCP connection, optionally over TLS, on its own worker thread that repeats
 * handshake, receive, send, liveness and dispatch steps. Any thread may queue outgoing messages;
 * the worker drains the high-priority queue before the low-priority one, packs the frames into one
 * buffer, encodes it and writes it. Received bytes are decoded, split into frames and deserialized
 * into ReceivingQueue. The handshake steps read from that queue during Initialization, and
 * ProcessReceivedMsg or GetMsg read from it once Connected. The server sends an RSA public key,
 * the client answers with an encrypted symmetric key, the server sends MSG_Hello, and an optional
 * callback then sets the final state.
 */
using System;
using System.Collections.Generic;
using System.Net;
using System.Net.Sockets;
using System.Net.Security;
using System.Threading;
using System.Security.Authentication;
using System.Security.Cryptography.X509Certificates;
using FentaTo.Log;
using FentaTo.Encryption;
using FentaTo.Threads;

namespace FentaTo.Communication
{
    public class CommClient
    {
        public delegate void DNewClientConnected(CommClient commClient);
        /// <summary>
        /// Returns the state the connection should take next. It is called once per loop pass
        /// during extended authorization, with the next received message, which may be null.
        /// </summary>
        public delegate EState DExtendedAuthorization(MsgBase msg, CommClient commClient);
        public delegate void DProcessMsg(MsgBase msg, CommClient commClient);

        private readonly TcpClient TCPClient;
        private readonly bool ServerSide;
        /// <summary>
        /// Set by the Cert and CertServerName setters; whichever was assigned last decides whether
        /// the Begin steps wrap the socket in an SslStream and whether reads and writes go through
        /// it.
        /// </summary>
        public bool UsingSSL;
        private ThreadBase WorkerThread;
        private SslStream SSLStream = null;
        private X509Certificate2 _Cert = null;
        public X509Certificate2 Cert
        {
            get { return _Cert; }
            set { _Cert = value; UsingSSL = (_Cert != null); }
        }

        private string _CertServerName = "";
        public string CertServerName
        {
            get { return _CertServerName; }
            set { _CertServerName = value; UsingSSL = (_CertServerName != ""); }
        }

        /// <summary>
        /// AddToSendingQueue signals this, so the worker's 50 ms wait at the end of Loop ends
        /// early; low-priority additions do not signal it.
        /// </summary>
        private AutoResetEvent AREvent = new AutoResetEvent(false);

        /// <summary>
        /// Written by the worker thread and by Stop, and read from any thread through IsConnected
        /// and IsDisposed; once it is Disposed, Loop only runs Dispose.
        /// </summary>
        private EState State = EState.Initialization;

        /// <summary>
        /// Client-side handshake steps, advanced one per pass by InitializeClientConnection; each
        /// Wait step stays put until a message is queued.
        /// </summary>
        private enum EConnectionProgressCS
        {
            Begin,
            WaitForRSAKey,
            SendSimetricKey,
            WaitForHello,
            ExtendedAuthorization
        }
        /// <summary>
        /// Server-side handshake steps driven by InitializeServerConnection, mirroring the client
        /// steps in the opposite direction.
        /// </summary>
        private enum EConnectionProgressSS
        {
            Begin,// = 0
            SendRSAKey,
            WaitForSimetricKey,
            SendHello,
            ExtendedAuthorization
        }

        private EConnectionProgressSS ConnProgressServer = EConnectionProgressSS.Begin;
        private EConnectionProgressCS ConnProgressClient = EConnectionProgressCS.Begin;

        private DExtendedAuthorization ExtendedAuthorizationFN = null;
        private DNewClientConnected NewClientConnectedFN = null;
        private DProcessMsg ProcessMsgFN = null;

        private EncoderDecoder Encryptor = new EncoderDecoder();
        private Queue<MsgBase> ReceivingQueue = new Queue<MsgBase>();
        private object ReceivingQueueLocker = new object();
        private Queue<MsgBase> SendingQueue = new Queue<MsgBase>();
        private object SendingQueueLocker = new object();
        private Queue<MsgBase> SendingLowPriorityQueue = new Queue<MsgBase>();
        private object SendingLowPriorityQueueLocker = new object();
        /// <summary>
        /// Holds received bytes that are not parsed yet; ReceivedCount marks its fill level, and
        /// MsgBase.CheckAndResize may replace the array before a read.
        /// </summary>
        private byte[] ReceivingBuff = new byte[128 * 1024];
        private int ReceivedCount = 0;
        /// <summary>
        /// One SendMesages pass packs every queued message into this buffer, each behind a 6-byte
        /// header, before a single write.
        /// </summary>
        private byte[] SendingBuff = new byte[256 * 1024];
        /// <summary>
        /// Time of the last successful read or write; CheckIfGhoust closes the connection once
        /// GhoustTime passes without one.
        /// </summary>
        private DateTime LastSndRecData;
        private TimeSpan GhoustTime;
        /// <summary>
        /// Paces the MSG_Time messages that SendTime queues once Connected;
        /// SendingServerTimeInterval changes its period.
        /// </summary>
        private Timeout TOSendingTime = new Timeout(8.4, Timeout.ETimeUnit.SEC, false);
        /// <summary>
        /// When empty, every message type may be queued; otherwise only the listed types are (see
        /// SetMsgFilter).
        /// </summary>
        private Dictionary<Type, bool> MsgFilter = new Dictionary<Type, bool>();

        private int ServerVersion_ = 0x01010101;
        public int ServerVersion { get { return ServerVersion_; } set { ServerVersion_ = value; } }
        /// <summary>
        /// Remote clock minus local clock, taken from MSG_Hello on the client and from every
        /// MSG_Time received. If the remote clock reads 5 s more than the local one on arrival, the
        /// offset is +5 s, and EndpointTimeUtc runs 5 s ahead of DateTime.UtcNow.
        /// </summary>
        private TimeSpan EndpointTimeOffset = TimeSpan.Zero;
        public DateTime EndpointTimeUtc { get { return (DateTime.UtcNow + EndpointTimeOffset); } }
        public TimeSpan SendingServerTimeInterval { set { TOSendingTime.ChangeTimeToOut(value); } }

        private int ID_;
        public int ID { get { return ID_; } }

        #region InternalChecks
        /// <summary>
        /// Replaced in the constructor with the lowPrioritySendingDelayMS value; SendMesages sends
        /// nothing on a pass where this has not timed out.
        /// </summary>
        private Timeout TOLowPrioritySending = new Timeout(8.4, Timeout.ETimeUnit.SEC, false);
        public bool IsDisposed { get { return (State == EState.Disposed); } }
        public bool IsConnected { get { return (State == EState.Connected); } }

        public enum EState { Initialization, Connected, Disposed, BeforeDispose }
        #endregion

        /// <summary>
        /// Uses a 50 ms low-priority sending delay.
        /// </summary>
        public CommClient(TcpClient tcpClient, bool serverSide, int ghoustTimeSeconds)
            : this(tcpClient, serverSide, ghoustTimeSeconds, 50)
        {
        }

        /// <summary>
        /// Only configures the socket and the worker; nothing runs until Start. The thread name
        /// comes from GetRemoteEndPoint, which yields an all-zero endpoint if the socket is not
        /// connected.
        /// </summary>
        public CommClient(TcpClient tcpClient, bool serverSide, int ghoustTimeSeconds, int lowPrioritySendingDelayMS)
        {
            TCPClient = tcpClient;
            TCPClient.SendTimeout = 60000;
            TCPClient.ReceiveTimeout = 60000;
            TCPClient.SendBufferSize = 32768;
            TCPClient.ReceiveBufferSize = 16384;
            ServerSide = serverSide;
            TOLowPrioritySending = new Timeout(lowPrioritySendingDelayMS, Timeout.ETimeUnit.MLSEC, false);
            WorkerThread = new ThreadBase();
            WorkerThread.AddLoopFunction(Loop);
            WorkerThread.Name = "CommClient: " + GetRemoteEndPoint().ToString();
            GhoustTime = TimeSpan.FromSeconds(ghoustTimeSeconds);
            LastSndRecData = DateTime.UtcNow;
            // IDs come from a static counter that starts at 1, so each instance created in the
            // process takes the next number.
            ID_ = NextID++;
        }

        #region Uninitialization
        /// <summary>
        /// Runs on the worker thread from Loop once State is Disposed. It closes the TLS stream
        /// before the TcpClient, then disposes the worker itself.
        /// </summary>
        private void Dispose()
        {
            if (SSLStream != null)
                SSLStream.Close();
            TCPClient.Close();
            WorkerThread.Dispose();
        }
        #endregion

        #region Set
        public void SetExtendedAuthorizationFN(DExtendedAuthorization extendedAuthorizationFN)
        {
            ExtendedAuthorizationFN = extendedAuthorizationFN;
        }

        public void SetNewClientConnectedFN(DNewClientConnected newClientConnectedFN)
        {
            NewClientConnectedFN = newClientConnectedFN;
        }

        public void SetProcessMsgFN(DProcessMsg processMsgFN)
        {
            ProcessMsgFN = processMsgFN;
        }
        #endregion

        #region Operation Fns
        /// <summary>
        /// Starts the worker thread that repeatedly runs Loop. The first passes read the callbacks
        /// and UsingSSL, so values set after Start may miss the handshake.
        /// </summary>
        public void Start()
        {
            WorkerThread.Init();
        }

        /// <summary>
        /// Only marks the connection Disposed; Dispose closes the socket and thread on the worker's
        /// next Loop pass.
        /// </summary>
        public void Stop()
        {
            State = EState.Disposed;
        }

        /// <summary>
        /// Returns null before the handshake completes, after disposal, or when nothing is queued.
        /// It shares ReceivingQueue with ProcessReceivedMsg, so a message taken here never reaches
        /// the process callback.
        /// </summary>
        public MsgBase GetMsg()
        {
            if (State != EState.Connected)
                return null;
            return GetNextMsg();
        }

        /// <summary>
        /// Drops the message silently after disposal, or when a non-empty MsgFilter lacks its exact
        /// runtime type; derived types must be listed themselves.
        /// </summary>
        public void AddToSendingQueue(MsgBase msg)
        {
            if (State == EState.Disposed)
                return;
            lock (SendingQueueLocker)
            {
                if (MsgFilter.Count > 0 && MsgFilter.ContainsKey(msg.GetType()) == false)
                    return;
                SendingQueue.Enqueue(msg);
            }
            AREvent.Set();
        }

        /// <summary>
        /// Filters like AddToSendingQueue but does not signal AREvent. Within a send pass these
        /// messages go out only while the high-priority queue is empty.
        /// </summary>
        public void AddToLowPrioritySendingQueue(MsgBase msg)
        {
            if (State == EState.Disposed)
                return;
            lock (SendingLowPriorityQueueLocker)
            {
                if (MsgFilter.Count > 0 && MsgFilter.ContainsKey(msg.GetType()) == false)
                    return;
                SendingLowPriorityQueue.Enqueue(msg);
            }
        }

        /// <summary>
        /// Returns an all-zero endpoint instead of throwing when the client, its socket or the
        /// remote endpoint is unavailable, so log lines can use it after a failure.
        /// </summary>
        public IPEndPoint GetRemoteEndPoint()
        {
            if (TCPClient == null || TCPClient.Connected == false || TCPClient.Client == null
                || TCPClient.Client.Connected == false || TCPClient.Client.RemoteEndPoint == null)
                return new IPEndPoint(0, 0);
            return (IPEndPoint)TCPClient.Client.RemoteEndPoint;
        }

        /// <summary>
        /// With no types, this clears the filter so every type passes again. Otherwise it always
        /// adds the four handshake and time message types so the connection keeps working. Passing
        /// one of those four, or the same type twice, makes Dictionary.Add throw.
        /// </summary>
        public void SetMsgFilter(params Type[] msgClassesType)
        {
            lock (SendingQueueLocker)
            {
                MsgFilter.Clear();
                if (msgClassesType.Length == 0)
                    return;
                MsgFilter.Add(typeof(MSG_RsaPublicKey), true);
                MsgFilter.Add(typeof(MSG_EncryptedSymetricKey), true);
                MsgFilter.Add(typeof(MSG_Hello), true);
                MsgFilter.Add(typeof(MSG_Time), true);
                foreach (Type t in msgClassesType)
                    MsgFilter.Add(t, true);
            }
        }
        #endregion

        #region Internal

        #region GenericFn
        /// <summary>
        /// The handshake steps use this to read messages straight from ReceivingQueue before the
        /// connection is Connected.
        /// </summary>
        private MsgBase GetNextMsg()
        {
            lock (ReceivingQueueLocker)
            {
                if (ReceivingQueue.Count > 0)
                    return ReceivingQueue.Dequeue();
            }
            return null;
        }

        /// <summary>
        /// Marks the connection Disposed when nothing was sent or received for GhoustTime, for
        /// example 31 s for clients accepted by SrvMgr. Connected peers each queue MSG_Time on
        /// their timer, which keeps LastSndRecData fresh on an otherwise idle link.
        /// </summary>
        private void CheckIfGhoust()
        {
            if (DateTime.UtcNow - LastSndRecData < GhoustTime)
                return;
            State = EState.Disposed;
            Logs.Log(Logs.LogLevel.FatalError, "Ghoust time exceeded. {0}", GetRemoteEndPoint());
        }

        /// <summary>
        /// Drains the queued messages into SendingBuff, trying the high-priority queue first on
        /// every iteration, and writes them with one encoded write.
        /// </summary>
        private void SendMesages()
        {
            lock (SendingQueueLocker)
            {
                // Calls SetNow on the low-priority timer whenever high-priority messages are
                // waiting; the pass continues only if IsTimeout then reports expiry.
                if (SendingQueue.Count > 0)
                    TOLowPrioritySending.SetNow();
            }
            if (TOLowPrioritySending.IsTimeout() == false)
                return;
            int pointer = 0;
            while (true)
            {
                MsgBase msg = null;
                lock (SendingQueueLocker)
                {
                    if (SendingQueue.Count > 0)
                        msg = SendingQueue.Dequeue();
                }
                if (msg == null)
                {
                    lock (SendingLowPriorityQueueLocker)
                    {
                        if (SendingLowPriorityQueue.Count > 0)
                            msg = SendingLowPriorityQueue.Dequeue();
                    }
                }
                if (msg == null)
                {
                    break;
                }
                // Frame layout: the sync bytes 0xA5 0x5A, a 4-byte payload length in
                // BitConverter's byte order, then the payload that Serialize writes at offset 6.
                // For payloads of 10 and 20 bytes, the frames start at 0 and 16 and pointer ends
                // at 46.
                SendingBuff[pointer] = 0xA5;
                SendingBuff[1 + pointer] = 0x5A;
                // Serialize gets the buffer by reference and returns the payload length; the
                // length slot in the header is filled afterwards because the length is only known
                // now.
                int msgLen = msg.Serialize(ref SendingBuff, 6 + pointer);
                byte[] tmpBuff = BitConverter.GetBytes(msgLen);
                Array.Copy(tmpBuff, 0, SendingBuff, 2 + pointer, 4);
                pointer += msgLen + 6;
            }
            if (pointer == 0)
                return;
            try
            {
                // The whole batch is encoded in place and written in one call. Any exception marks
                // the connection Disposed, and the messages already dequeued are not put back.
                Encryptor.Encode(SendingBuff, 0, pointer);
                if (UsingSSL)
                    SSLStream.Write(SendingBuff, 0, pointer);
                else
                    TCPClient.GetStream().Write(SendingBuff, 0, pointer);
                LastSndRecData = DateTime.UtcNow;
            }
            catch (Exception e)
            {
                State = EState.Disposed;
                Logs.Log(Logs.LogLevel.FatalError, e, string.Format("Sending data problem. {0}", GetRemoteEndPoint()));
            }
        }

        /// <summary>
        /// Reads whatever has arrived, decodes only the new bytes, then parses the complete frames.
        /// </summary>
        private void ReceiveData()
        {
            if (TCPClient.Connected == false)
                return;
            int availableCount = 0;
            if (UsingSSL)
            {
                // SsStreem dont have "available"
                if (TCPClient.Available <= 0)
                    return;
                // TCPClient.Available counts raw TLS bytes, not decrypted ones, so a fixed
                // 20000-byte read is requested and SslStream.Read returns up to that many
                // decrypted bytes.
                availableCount = 20000;
            }
            else
            {
                availableCount = TCPClient.Available;
                if (availableCount <= 0)
                    return;
            }
            try
            {
                // CheckAndResize gets the buffer by reference, with the fill level and the
                // requested count, so the array may be replaced before Read writes at
                // ReceivedCount. If it throws, the connection is closed.
                MsgBase.CheckAndResize(ref ReceivingBuff, ReceivedCount, availableCount);
            }
            catch (Exception e)
            {
                State = EState.Disposed;
                Logs.Log(Logs.LogLevel.Warning, e, string.Format("CheckAndResize problem. BuffLen={0}; RecCount={1}; Cnt={2}", ReceivingBuff.Length, ReceivedCount, availableCount));
                return;
            }
            try
            {
                int receivedCnt = 0;
                if (UsingSSL)
                    receivedCnt = SSLStream.Read(ReceivingBuff, ReceivedCount, availableCount); //Blocking metoda
                else
                    receivedCnt = TCPClient.GetStream().Read(ReceivingBuff, ReceivedCount, availableCount);
                LastSndRecData = DateTime.UtcNow;
                // Only the newly read range, starting at the old ReceivedCount, is decoded, so
                // bytes decoded on earlier passes are not decoded again.
                Encryptor.Decode(ReceivingBuff, ReceivedCount, receivedCnt);
                ReceivedCount += receivedCnt;
            }
            catch (Exception e)
            {
                State = EState.Disposed;
                Logs.Log(Logs.LogLevel.FatalError, e, string.Format("Receive data problem. {0}", GetRemoteEndPoint()));
                return;
            }
            // Called outside both try blocks, so an exception from deserialization other than
            // UnknownClassIDException propagates out of ReceiveData.
            ParseData();
        }

        /// <summary>
        /// Walks ReceivingBuff from the start, queues the message of each complete frame, and
        /// leaves the unconsumed tail for the next read.
        /// </summary>
        private void ParseData()
        {
            int pozRead = 0;
            while (true)
            {
                // Fewer than 6 remaining bytes cannot hold a header. The pozRead bytes already
                // consumed are passed to MsgBase.Remove, together with ReceivedCount by reference.
                if (pozRead + 6 > ReceivedCount)
                {
                    MsgBase.Remove(ReceivingBuff, ref ReceivedCount, pozRead);
                    return;
                }
                // After garbage, the scan resynchronises by sliding one byte at a time until the
                // 0xA5 0x5A pair appears.
                if (ReceivingBuff[pozRead] != 0xA5 || ReceivingBuff[pozRead + 1] != 0x5A)
                {
                    pozRead++;
                    continue;
                }
                int msgAllLen = BitConverter.ToInt32(ReceivingBuff, pozRead + 2);
                // A declared length below 4 is treated as a false sync match rather than a frame,
                // and scanning moves on by one byte.
                if (msgAllLen < 4)
                {
                    pozRead++;
                    continue;
                }
                // The payload has not fully arrived. With ReceivedCount 20 and a frame at 0
                // declaring 30 bytes, 30 > 14, so the frame stays in the buffer until more data
                // comes.
                if (msgAllLen > ReceivedCount - pozRead - 6)
                {
                    MsgBase.Remove(ReceivingBuff, ref ReceivedCount, pozRead);
                    return;
                }
                // Deserialize
                int decodedCnt;
                MsgBase msg = null;
                try
                {
                    // The next frame position comes from the header's length, not from decodedCnt,
                    // so frames stay aligned whatever the deserializer consumed.
                    msg = (MsgBase)MsgBase.Deserialize(ReceivingBuff, pozRead + 6, out decodedCnt);
                }
                catch (UnknownClassIDException e)
                {
                    // Each unknown class ID is logged once per clock hour. The static set is
                    // cleared when the UTC hour differs from the last reset, so a reset at 10:59
                    // followed by a message at 11:00 clears it; the frame is then skipped.
                    if (LastResetUnknownMsg.Hour != DateTime.UtcNow.Hour)
                    {
                        UnknownMessages.Clear();
                        LastResetUnknownMsg = DateTime.UtcNow;
                    }
                    if (UnknownMessages.ContainsKey(e.ClassID) == false)
                    {
                        UnknownMessages.Add(e.ClassID, 0);
                        Logs.Log(Logs.LogLevel.Warning, e.Message);
                    }
                    msg = null;
                }
                lock (ReceivingQueueLocker)
                {
                    if (msg != null)
                        ReceivingQueue.Enqueue(msg);
                }
                pozRead += 6 + msgAllLen;
            }
        }

        /// <summary>
        /// Dispatches every queued message: MSG_Time only updates EndpointTimeOffset, and the
        /// others go to ProcessMsgFN, or are dropped if no callback is set.
        /// </summary>
        private void ProcessReceivedMsg()
        {
            while (true)
            {
                MsgBase msg = null;
                lock (ReceivingQueueLocker)
                {
                    if (ReceivingQueue.Count > 0)
                        msg = ReceivingQueue.Dequeue();
                }
                if (msg == null)
                    return;
                if (msg is MSG_Time)
                {
                    ProcessTimeMsg((MSG_Time)msg);
                    continue;
                }
                if (ProcessMsgFN != null)
                    ProcessMsgFN(msg, this);
            }
        }
        #endregion

        /// <summary>
        /// One worker pass: a disposal check, one handshake step or time send, receive, send,
        /// liveness check and dispatch, then a wait of up to 50 ms. Each step rechecks State
        /// because any earlier step may have set it to Disposed.
        /// </summary>
        private void Loop()
        {
            // A callback may return BeforeDispose; it is turned into Disposed here and cleaned up
            // in this same pass.
            if (State == EState.BeforeDispose)
            {
                State = EState.Disposed;
            }
            if (State == EState.Disposed)
            {
                Dispose();
                return;
            }
            // During Initialization one handshake step runs per pass, and ReceiveData below still
            // fills ReceivingQueue, where the wait steps look for their messages.
            if (State == EState.Initialization && ServerSide)
                InitializeServerConnection();
            else if (State == EState.Initialization && !ServerSide)
                InitializeClientConnection();
            else if (State == EState.Connected)
                SendTime();
            if (State != EState.Disposed)
                ReceiveData();
            if (State != EState.Disposed)
                SendMesages();
            if (State != EState.Disposed)
                CheckIfGhoust();
            // Dispatch is skipped during the handshake so that handshake messages stay in
            // ReceivingQueue for the step functions.
            if (State == EState.Connected)
                ProcessReceivedMsg();
            // Wakes early when AddToSendingQueue signals AREvent.
            AREvent.WaitOne(50);
        }


        #region InitializeServerConnection
        private void InitializeServerConnection()
        {
            switch (ConnProgressServer)
            {
                case EConnectionProgressSS.Begin:
                    ISC_Begin();
                    break;
                case EConnectionProgressSS.SendRSAKey:
                    ISC_SendRSAKey();
                    break;
                case EConnectionProgressSS.WaitForSimetricKey:
                    ISC_WaitForSimetricKey();
                    break;
                case EConnectionProgressSS.SendHello:
                    ISC_SendHello();
                    break;
                case EConnectionProgressSS.ExtendedAuthorization:
                    ISC_ExtendedAuthorization();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Performs the server TLS handshake without requesting client certificates, allowing TLS
        /// 1.0 to 1.2 and checking revocation. On failure the connection is marked Disposed and the
        /// exception is rethrown out of Loop.
        /// </summary>
        private void ISC_Begin()
        {
            if (UsingSSL)
            {
                try
                {
                    SSLStream = new SslStream(TCPClient.GetStream(), false);
                    SSLStream.AuthenticateAsServer(_Cert, false, SslProtocols.Tls | SslProtocols.Tls11 | SslProtocols.Tls12, true);
                }
                catch
                {
                    State = EState.Disposed;
                    throw;
                }
            }
            ConnProgressServer = EConnectionProgressSS.SendRSAKey;
        }
        /// <summary>
        /// Creates fresh RSA keys and queues the public key; this runs once, and the server then
        /// waits for the client's reply.
        /// </summary>
        private void ISC_SendRSAKey()
        {
            MSG_RsaPublicKey data = new MSG_RsaPublicKey();
            Encryptor.CreateRSAKeys();
            data.S_RsaPublicKey = Encryptor.RsaPublicKey;
            AddToSendingQueue(data);
            ConnProgressServer = EConnectionProgressSS.WaitForSimetricKey;
        }
        /// <summary>
        /// Any message other than the encrypted symmetric key ends the connection. After the key is
        /// decrypted, Enable is called on the encryptor before MSG_Hello is queued on the next
        /// pass.
        /// </summary>
        private void ISC_WaitForSimetricKey()
        {
            MsgBase data = GetNextMsg();
            if (data == null)
                return;
            if (!(data is MSG_EncryptedSymetricKey))
            {
                State = EState.Disposed;
                return;
            }
            MSG_EncryptedSymetricKey msgSymKey = (MSG_EncryptedSymetricKey)data;
            Encryptor.DecryptKey(msgSymKey.S_EncryptedKey);
            Encryptor.Enable();
            ConnProgressServer = EConnectionProgressSS.SendHello;
        }
        /// <summary>
        /// Sends the server version and the current UTC time, from which the client sets
        /// ServerVersion and EndpointTimeOffset. NewClientConnectedFN runs before the
        /// ExtendedAuthorization step, so it can still install the authorization and message
        /// callbacks on this instance.
        /// </summary>
        private void ISC_SendHello()
        {
            MSG_Hello hello = new MSG_Hello();
            hello.S_SrvVerssion = ServerVersion_;
            hello.S_SrvTime = DateTime.UtcNow;
            AddToSendingQueue(hello);
            if (NewClientConnectedFN != null)
                NewClientConnectedFN(this);
            ConnProgressServer = EConnectionProgressSS.ExtendedAuthorization;
        }
        /// <summary>
        /// Without a callback, the connection becomes Connected at once. Otherwise the callback is
        /// called every pass with the next message, possibly null, until it returns a state other
        /// than Initialization; on Connected the time timer is reset.
        /// </summary>
        private void ISC_ExtendedAuthorization()
        {
            if (ExtendedAuthorizationFN == null)
            {
                State = EState.Connected;
            }
            else
            {
                MsgBase data = GetNextMsg();
                State = ExtendedAuthorizationFN(data, this);
                if (State == EState.Connected)
                    TOSendingTime.Reset();
            }
        }
        #endregion

        #region InitializeClientConnection

        private void InitializeClientConnection()
        {
            switch (ConnProgressClient)
            {
                case EConnectionProgressCS.Begin:
                    ICC_Begin();
                    break;
                case EConnectionProgressCS.WaitForRSAKey:
                    ICC_WaitForRSAKey();
                    break;
                case EConnectionProgressCS.SendSimetricKey:
                    ICC_SendSimetricKey();
                    break;
                case EConnectionProgressCS.WaitForHello:
                    ICC_WaitForHello();
                    break;
                case EConnectionProgressCS.ExtendedAuthorization:
                    ICC_ExtendedAuthorization();
                    break;
                default:
                    break;
            }
        }
        /// <summary>
        /// Performs the client TLS handshake against CertServerName, with ValidateServerCertificate
        /// deciding whether to accept the server certificate; failure marks the connection Disposed
        /// and rethrows.
        /// </summary>
        private void ICC_Begin()
        {
            if (UsingSSL)
            {
                try
                {
                    SSLStream = new SslStream(TCPClient.GetStream(), false, new RemoteCertificateValidationCallback(ValidateServerCertificate), null);
                    SSLStream.AuthenticateAsClient(_CertServerName);
                }
                catch
                {
                    State = EState.Disposed;
                    throw;
                }
            }
            ConnProgressClient = EConnectionProgressCS.WaitForRSAKey;
        }
        /// <summary>
        /// Stores the server's RSA public key; any other first message ends the connection.
        /// </summary>
        private void ICC_WaitForRSAKey()
        {
            MsgBase data = GetNextMsg();
            if (data == null)
                return;
            if (!(data is MSG_RsaPublicKey))
            {
                State = EState.Disposed;
                return;
            }
            MSG_RsaPublicKey msgRsa = (MSG_RsaPublicKey)data;
            Encryptor.RsaPublicKey = msgRsa.S_RsaPublicKey;
            ConnProgressClient = EConnectionProgressCS.SendSimetricKey;
        }
        /// <summary>
        /// Generates a symmetric key, queues the value of EncryptedKey, and then calls
        /// EnableOnDecode; the queued key message is written later in the same pass.
        /// </summary>
        private void ICC_SendSimetricKey()
        {
            Encryptor.CreateSimmetricKey();
            MSG_EncryptedSymetricKey msgSymKey = new MSG_EncryptedSymetricKey();
            msgSymKey.S_EncryptedKey = Encryptor.EncryptedKey();
            AddToSendingQueue(msgSymKey);
            Encryptor.EnableOnDecode();
            ConnProgressClient = EConnectionProgressCS.WaitForHello;
        }
        /// <summary>
        /// Takes the server version and the clock offset from MSG_Hello, then notifies
        /// NewClientConnectedFN.
        /// </summary>
        private void ICC_WaitForHello()
        {
            MsgBase data = GetNextMsg();
            if (data == null)
                return;
            if (!(data is MSG_Hello))
            {
                State = EState.Disposed;
                return;
            }
            MSG_Hello hello = (MSG_Hello)data;
            ServerVersion = hello.S_SrvVerssion;
            EndpointTimeOffset = hello.S_SrvTime - DateTime.UtcNow;
            if (NewClientConnectedFN != null)
                NewClientConnectedFN(this);
            ConnProgressClient = EConnectionProgressCS.ExtendedAuthorization;
        }
        /// <summary>
        /// Works like the server step, except that TOSendingTime is not reset on success.
        /// </summary>
        private void ICC_ExtendedAuthorization()
        {
            if (ExtendedAuthorizationFN == null)
            {
                State = EState.Connected;
            }
            else
            {
                MsgBase data = GetNextMsg();
                State = ExtendedAuthorizationFN(data, this);
            }
        }

        #endregion

        /// <summary>
        /// Accepts a server certificate only when the platform reports no policy errors; otherwise
        /// the errors are written to the console.
        /// </summary>
        public static bool ValidateServerCertificate(
              object sender,
              X509Certificate certificate,
              X509Chain chain,
              SslPolicyErrors sslPolicyErrors)
        {
            if (sslPolicyErrors == SslPolicyErrors.None)
                return true;
            Console.WriteLine("Server certificate error: {0}", sslPolicyErrors);
            // Do not allow this client to communicate with unauthenticated servers.
            return false;
        }

        /// <summary>
        /// Queues the local UTC time whenever TOSendingTime reports a timeout; the peer turns it
        /// into its EndpointTimeOffset.
        /// </summary>
        private void SendTime()
        {
            if (TOSendingTime.IsTimeout() == false)
                return;
            MSG_Time msg = new MSG_Time();
            msg.S_Time = DateTime.UtcNow;
            AddToSendingQueue(msg);
        }

        private void ProcessTimeMsg(MSG_Time tMsg)
        {
            EndpointTimeOffset = tMsg.S_Time - DateTime.UtcNow;
        }
        #endregion

        /// <summary>
        /// Shared by all instances: the class IDs already logged in the current hour, and when that
        /// set was last cleared.
        /// </summary>
        private static Dictionary<uint, byte> UnknownMessages = new Dictionary<uint, byte>();
        private static DateTime LastResetUnknownMsg = DateTime.UtcNow;

        private static int NextID = 1;
    }

}
