/*
 * Manages connections for both ends on background worker threads. SrvMgr listens on an endpoint
 * and wraps each accepted socket in a server-side CommClient carrying the shared certificate,
 * version and connect callback; it drops clients once they report disposed. CliMgr keeps at most
 * one client-side CommClient to Host:Port, creating a new one when none exists or the current one
 * is disposed, no more often than its retry timer allows. Each manager starts its worker in Start
 * and tears it down in Stop, while each client runs its own thread.
 */
using System;
using System.Net;
using System.Net.Sockets;
using System.Collections.Generic;
using System.Threading;
using System.Security.Cryptography.X509Certificates;
using FentaTo.Log;
using FentaTo.Threads;
using FentaTo.Encryption;

namespace FentaTo.Communication
{
    #region SrvMgr
    public class SrvMgr
    {
        /// <summary>
        /// Cast to int when handed to each accepted CommClient.
        /// </summary>
        public uint ServerVersion { get { return ServerVersion_; } set { ServerVersion_ = value; } }
        public int LowPrioritySendingDelayMS { get; set; }

        private TcpListener TCPListener;
        private ThreadBase WorkerThread;
        private List<CommClient> ClientList = new List<CommClient>();
        private CommClient.DNewClientConnected NewClientConnectedFN = null;
        /// <summary>
        /// When non-empty, Start looks up a certificate with this thumbprint and accepted clients
        /// use TLS; when empty, Cert stays null and they do not.
        /// </summary>
        public string CertThumbprint = "";
        private X509Certificate2 Cert = null;
        private uint ServerVersion_ = 0x01010101;

        public SrvMgr(string objName, int listeningTcpPort)
            : this(objName, listeningTcpPort.ToString())
        {
        }

        /// <summary>
        /// Accepts either a bare port, listening on all interfaces, or address:port. int.Parse and
        /// IPAddress.Parse throw on malformed parts; "1715", for example, listens on port 1715 of
        /// every interface.
        /// </summary>
        public SrvMgr(string objName, string listeningTcpPortWithIP)
        {
            string[] spl = listeningTcpPortWithIP.Split(':');
            IPEndPoint ep;
            if (spl.Length == 1)
                ep = new IPEndPoint(IPAddress.Any, int.Parse(spl[0]));
            else
                ep = new IPEndPoint(IPAddress.Parse(spl[0]), int.Parse(spl[1]));
            TCPListener = new TcpListener(ep);
            LowPrioritySendingDelayMS = 50;
            WorkerThread = new ThreadBase();
            WorkerThread.AddLoopFunction(Loop);
            WorkerThread.Name = objName;
        }

        /// <summary>
        /// The certificate lookup happens before the listener starts, so a missing certificate
        /// throws without opening the port.
        /// </summary>
        public void Start()
        {
            if (CertThumbprint != "")
            {
                X509Store store = new X509Store(StoreName.My, StoreLocation.LocalMachine);
                store.Open(OpenFlags.OpenExistingOnly);
                string stores = "";
                var en = store.Certificates.GetEnumerator();
                while (en.MoveNext())
                {
                    X509Certificate2 c = en.Current;
                    stores += c.Thumbprint + ", ";
                    // Matches when CertThumbprint contains the store thumbprint, ignoring case,
                    // and the last match enumerated wins. All thumbprints are collected for the
                    // error message.
                    if (CertThumbprint.ToUpper().IndexOf(c.Thumbprint.ToUpper()) >= 0)
                        Cert = c;
                }
                store.Close();
                if (Cert == null)
                    throw new Exception(string.Format("Certificate for SSL not found in store. SearchingCertThumbprint={0} ThumbprintsInStore={1}", CertThumbprint, stores));
            }
            TCPListener.Start();
            WorkerThread.Init();
        }

        /// <summary>
        /// Stops the worker first so no more clients are accepted, then closes the listener. Each
        /// client, taken from a snapshot of the list, is only marked Disposed and closes on its own
        /// thread.
        /// </summary>
        public void Stop()
        {
            WorkerThread.Dispose();
            TCPListener.Stop();
            foreach (CommClient client in ClientList.ToArray())
                client.Stop();
        }

        public void SetNewClientConnectedFN(CommClient.DNewClientConnected newClientConnectedFN)
        {
            NewClientConnectedFN = newClientConnectedFN;
        }

        /// <summary>
        /// One worker pass: accept, prune, call EncoderDecoder.MakeRSAKeys, then pause for 5 ms.
        /// </summary>
        private void Loop()
        {
            CheckPending();
            RemoveGhoustClients();
            EncoderDecoder.MakeRSAKeys();
            Thread.Sleep(5);
        }

        /// <summary>
        /// Accepts every pending connection in this pass, each with a 31 s ghoust time. Only the
        /// connect callback is set here; that callback runs before the client's
        /// extended-authorization step, so it can install the remaining callbacks.
        /// </summary>
        private void CheckPending()
        {
            while (TCPListener.Pending())
            {
                TcpClient tcpClient = TCPListener.AcceptTcpClient();
                if (tcpClient == null)
                    continue;
                CommClient cClient = new CommClient(tcpClient, true, 31, LowPrioritySendingDelayMS);
                cClient.Cert = Cert;
                cClient.ServerVersion = (int)ServerVersion;
                if (NewClientConnectedFN != null)
                    cClient.SetNewClientConnectedFN(NewClientConnectedFN);
                Logs.Log(Logs.LogLevel.Warning, "SrvMgr.CheckPending; New TCP accepted. OBJ_ID={0}; FROM={1}", cClient.ID, cClient.GetRemoteEndPoint().ToString());
                cClient.Start();
                ClientList.Add(cClient);
            }
        }

        /// <summary>
        /// Removes clients whose State is Disposed; i steps back so the element shifted into slot i
        /// is checked too.
        /// </summary>
        private void RemoveGhoustClients()
        {
            for (int i = 0; i < ClientList.Count; i++)
            {
                CommClient client = ClientList[i];
                if (client.IsDisposed)
                {
                    ClientList.RemoveAt(i);
                    i--;
                }
            }
        }
    }
    #endregion

    #region CliMgr
    public class CliMgr
    {
        public int Port = 1715;
        public string Host = "127.0.0.1";
        public bool UsingSSL = false;

        private ThreadBase WorkerThread;
        /// <summary>
        /// Limits reconnect attempts: CheckConnection tries a new connection only when this reports
        /// a timeout.
        /// </summary>
        private Timeout ConnectTryTimeout = new Timeout(60.4, Timeout.ETimeUnit.SEC, true);
        private CommClient CClient = null;
        private CommClient.DExtendedAuthorization ExtendedAuthorizationFN = null;
        private CommClient.DNewClientConnected NewClientConnectedFN = null;
        private CommClient.DProcessMsg ProcessMsgFN = null;

        public CliMgr(string objName)
        {
            WorkerThread = new ThreadBase();
            WorkerThread.AddLoopFunction(Loop);
            WorkerThread.Name = objName;
        }

        public virtual void Start()
        {
            WorkerThread.Init();
        }

        /// <summary>
        /// Stops the worker before the client so CheckConnection cannot create a replacement, then
        /// marks the client Disposed and forgets it.
        /// </summary>
        public virtual void Stop()
        {
            WorkerThread.Dispose();
            if (CClient != null)
                CClient.Stop();
            CClient = null;
        }

        /// <summary>
        /// Stored for future connections and also applied to the current client, if there is one.
        /// </summary>
        public void SetExtendedAuthorizationFN(CommClient.DExtendedAuthorization extendedAuthorizationFN)
        {
            ExtendedAuthorizationFN = extendedAuthorizationFN;
            CommClient commClient = CClient;
            if (commClient != null)
                commClient.SetExtendedAuthorizationFN(ExtendedAuthorizationFN);
        }

        public void SetNewClientConnectedFN(CommClient.DNewClientConnected newClientConnectedFN)
        {
            NewClientConnectedFN = newClientConnectedFN;
            CommClient commClient = CClient;
            if (commClient != null)
                commClient.SetNewClientConnectedFN(NewClientConnectedFN);
        }

        /// <summary>
        /// Only stored; it reaches a CommClient when CheckConnection creates the next one.
        /// </summary>
        public void SetProcessMsgFN(CommClient.DProcessMsg processMsgFN)
        {
            ProcessMsgFN = processMsgFN;
        }

        /// <summary>
        /// Returns false unless connected. True only means the message was offered to the sending
        /// queue, where MsgFilter may still drop it.
        /// </summary>
        public bool SendMsg(MsgBase msg)
        {
            // CClient is read once into a local, so a concurrent Stop that sets it to null cannot
            // cause a null dereference between the check and the call.
            CommClient commClient = CClient;
            if (commClient == null || commClient.IsConnected == false)
                return false;
            commClient.AddToSendingQueue(msg);
            return true;
        }

        public int ServerVerssion
        {
            get
            {
                CommClient commClient = CClient;
                return commClient != null ? commClient.ServerVersion : 0;
            }
        }

        public DateTime ServerTimeUtc
        {
            get
            {
                CommClient commClient = CClient;
                return commClient != null ? commClient.EndpointTimeUtc : DateTime.MinValue;
            }
        }

        public bool IsConnected
        {
            get
            {
                CommClient commClient = CClient;
                return commClient != null ? commClient.IsConnected : false;
            }
        }

        #region Internal
        private void Loop()
        {
            CheckConnection();
            Thread.Sleep(5);
        }

        /// <summary>
        /// Returns while a live client exists. Otherwise, when the retry timer allows, it connects
        /// synchronously, configures a client-side CommClient with a 30 s ghoust time, and
        /// publishes it before starting it. Connection errors are logged and retried on a later
        /// pass.
        /// </summary>
        private void CheckConnection()
        {
            CommClient commClient = CClient;
            if (commClient != null && commClient.IsDisposed == false)
                return;
            if (ConnectTryTimeout.IsTimeout() == false)
                return;
            try
            {
                TcpClient tcpClient = new TcpClient();
                tcpClient.Connect(Host, Port);
                if (tcpClient.Connected)
                {
                    commClient = new CommClient(tcpClient, false, 30);
                    // Setting CertServerName to Host also switches the client to TLS and makes
                    // Host the name checked against the server certificate.
                    if (UsingSSL)
                        commClient.CertServerName = Host;
                    commClient.SetNewClientConnectedFN(NewClientConnectedFN);
                    commClient.SetExtendedAuthorizationFN(ExtendedAuthorizationFN);
                    commClient.SetProcessMsgFN(ProcessMsgFN);
                    CClient = commClient;
                    CClient.Start();
                }
                Logs.Log(Logs.LogLevel.FatalError, "Connected to server [before authorization]: {0}:{1}", Host, Port);
            }
            catch (Exception e)
            {
                Logs.Log(Logs.LogLevel.FatalError, e, string.Format("Connection to server problem: {0}:{1}", Host, Port));
            }
        }
        #endregion
    }
    #endregion
}
