/*
 * Client-side connection manager that adds a login handshake to the base CliMgr by registering
 * callbacks for new connections, authorisation and incoming messages. A private stage field drives
 * the handshake: a new connection resets it, the first authorisation call queues a hello packet
 * built from the public login fields, and the matching reply either accepts the connection or
 * disposes it. On acceptance a separate thread waits for the base manager to report the connection
 * and then calls the overridable NewConnectionAccepted hook. ProcessMessage is the other hook for
 * subclasses.
 */
using System.Threading;
using FentaTo;
using FentaTo.Communication;
using FentaTo.Threads;

namespace Shared.Communication3
{
    /// <summary>
    /// Manager klienta. Ma w sobie kontekst uwierzytelnienia, uzyskwywany w wyniku procesu uwierzytelnienia sesji.
    /// </summary>
    public class GaltavanCliMgr : CliMgr
    {
        enum EAuthorizationProgess
        {
            None,
            WaitForHellowNewReply,
            Connected,
        };
        EAuthorizationProgess AuthProgress;
        /// <summary>
        /// These login fields are copied into the hello packet on the first authorisation call, so
        /// they must be set before connecting.
        /// </summary>
        public string LicenceKey = "";
        public string Login = "";
        public string DBName = "";
        public string AppVersion = "";
        /// <summary>
        /// Holds the status from the last hello reply and stays Unknown until a reply arrives.
        /// </summary>
        public AuthorizationStatus AuthorizationState = AuthorizationStatus.Unknown;
        public GaltavanCliMgr(string objName)
            : base(objName)
        {
            // The base manager calls these three callbacks, which wires in the handshake and the
            // message handling.
            SetNewClientConnectedFN(NewConnection);
            SetExtendedAuthorizationFN(ExtendedAuthorization);
            SetProcessMsgFN(ProcessMessage);
        }
        
        void NewConnection(CommClient cc)
        {
            // Each new connection starts the handshake again, so the next authorisation call sends
            // a fresh hello.
            AuthProgress = EAuthorizationProgess.None;
        }

        /// <summary>
        /// Called by the base manager during authorisation. The first call after connecting sends
        /// the hello packet and later calls wait for MSG_HelloReplyNew. A null message while
        /// waiting keeps the state Initialization, and any other message is treated as bad authorisation.
        /// </summary>
        CommClient.EState ExtendedAuthorization(MsgBase msg, CommClient commClient)
        {
            if (AuthProgress == EAuthorizationProgess.None)
            {
                MSG_HelloPacketNew helloPacket = new MSG_HelloPacketNew();
                helloPacket.S_AppVersion = AppVersion;
                helloPacket.S_DBName = DBName;
                helloPacket.S_LicenceKey = LicenceKey;
                helloPacket.S_Login = Login;
                commClient.AddToSendingQueue(helloPacket);
                AuthProgress = EAuthorizationProgess.WaitForHellowNewReply;
                return CommClient.EState.Initialization;
            }
            else if (msg == null)
                return CommClient.EState.Initialization;
            else if (AuthProgress == EAuthorizationProgess.WaitForHellowNewReply && msg is MSG_HelloReplyNew)
            {
                AuthorizationState = (msg as MSG_HelloReplyNew).Status;
                // Stores the server version reported in the reply on the connection.
                commClient.ServerVersion = (int)(msg as MSG_HelloReplyNew).S_Version;
                if (AuthorizationState == AuthorizationStatus.Accepted)
                {
                    // NewConnectionAccepted runs on this thread rather than inline, so it follows
                    // the return of Connected once the base manager reports IsConnected.
                    ThreadBase OnConnectionAcceptedTh = new ThreadBase();
                    OnConnectionAcceptedTh.AddLoopFunction(OnConnectionAcceptedTF);
                    OnConnectionAcceptedTh.Init(true);
                    AuthProgress = EAuthorizationProgess.Connected;
                    return CommClient.EState.Connected;
                }
                else
                {
                    // On rejection the stage goes back to None, so a later attempt sends hello
                    // again.
                    AuthProgress = EAuthorizationProgess.None;
                    return CommClient.EState.Disposed;
                }
            }

            return CommClient.EState.Disposed;
        }

        void OnConnectionAcceptedTF()
        {
            FentaTo.Timeout OnAcceptTout = new FentaTo.Timeout(0.5, FentaTo.Timeout.ETimeUnit.SEC, false);
            // Polls every 10 ms for up to 0.5 s, and if IsConnected never turns true the hook is
            // skipped.
            while (!IsConnected && !OnAcceptTout.IsTimeout())
                Thread.Sleep(10);
            if (IsConnected)
                NewConnectionAccepted();
        }

        protected virtual void ProcessMessage(MsgBase msg, CommClient commClient)
        {
        }

        protected virtual void NewConnectionAccepted()
        {
        }
    }
}
