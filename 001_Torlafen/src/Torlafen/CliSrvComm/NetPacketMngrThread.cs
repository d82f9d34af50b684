/*
 * Queues outgoing packets from any thread and sends them from a dedicated worker thread, which
 * must be started with Start. Each WorkLoop pass drains the queue through SendPacket, then hands
 * the rest of the per-connection work to the subclass's ProcessFromThread, then sleeps 5 ms. A
 * failed send, or a worker found stuck by CheckThreadStacking, sets the status to Discard. After
 * that, new packets are dropped and the loop only sleeps.
 */
using System;
using System.Collections.Generic;
using System.Collections;

using Torlafen.Log;
using Torlafen.Threads;

namespace Torlafen.CliSrvComm
{
    public abstract class NetPacketMngrThread : NetPacketMngrBase
    {
        private readonly Queue<NetPacket>   SendPacketQueue;        //kolejka pakietów oczekujących na wysłanie   
        private readonly ThreadBase         WorkThread;             //wątek klienta        
        /// <summary>
        /// A worker whose last check time is at least this old while still in the running state
        /// counts as stuck.
        /// </summary>
        private readonly TimeSpan           ThreadStackTimeout = TimeSpan.FromMinutes(5);
        /// <summary>
        /// Guards the queue, because AddToSendingQueue runs on caller threads while the dequeue
        /// runs on the worker thread.
        /// </summary>
        private object                      QueueLocker;

        /// <summary>
        /// Peak queue length seen while statistics are active; it is reset only on a pass that sets
        /// no new peak after mNextClearTime has passed.
        /// </summary>
        private int mQueueMaxSize   = 0;
        private DateTime mNextClearTime = DateTime.Now.AddHours(60);

        private bool mQueueStatsActive  = false;

        public NetPacketMngrThread()
        {
            SendPacketQueue = new Queue<NetPacket>();
            WorkThread      = new ThreadBase();

            WorkThread.AddLoopFunction(new DelegateLoopFunction(WorkLoop));
            WorkThread.Name = "ClientThread ...";
            QueueLocker = new object();
        }


        public override void Dispose()
        {
            Stop();
            base.Dispose();
        }
        #region Thread interface

        public void Start()
        {
            WorkThread.Init();
        }

        public void Stop()
        {
            WorkThread.Break();
        }
        #endregion
        #region Queue Interface

        public void AddToSendingQueue(NetPacket packet)
        {
            // Once the connection is discarded, packets are dropped instead of queued.
            if (mStatus == Status.Discard) return;

            lock (QueueLocker)
            {
                SendPacketQueue.Enqueue(packet);
            }
        }
        #endregion

        //Wysyła pakiety z kolejki (każdy pakiet jest zdejmowany z kolejki przed wysłaniem), jeżeli wystąpił podczas wysyłania
        //błąd oznacza połączenie do rozłączenia.
        private void SendPacket()
        {
            // Start of this drain pass; a pass ends after any send that pushes it past one second,
            // so a single large packet cannot hold up ProcessFromThread for long.
            DateTime procTime = DateTime.Now;
            while (SendPacketQueue.Count > 0)
            {
                #region Check queue statistics...
                // With statistics on, a queue of 12 against a peak of 8 logs a new peak of 12. A
                // queue not above the peak resets the peak to 0 only once mNextClearTime has
                // passed, and the next reset comes an hour later.
                if (mQueueStatsActive)
                {
                    if (mQueueMaxSize < SendPacketQueue.Count)
                    {
                        mQueueMaxSize = SendPacketQueue.Count;
                        if (Log != null)
                            Log.Log(LogLevel.Information, "DiagClient {0} - Queue max size reached: {1}", RemoteAddr, mQueueMaxSize);
                    }
                    else if (mNextClearTime < DateTime.Now)
                    {
                        mQueueMaxSize = 0;
                        mNextClearTime = DateTime.Now.AddHours(1);
                    }
                }
                #endregion
                
                NetPacket packet;
                lock (QueueLocker)
                {
                    packet = SendPacketQueue.Dequeue();
                }

                // On failure the connection is marked Discard and the packets still queued are
                // left unsent.
                if (!SendPacket(packet))
                {	// błąd podczas wysyłania
                    mStatus = Status.Discard;
                    return;
                }
                //Zapobiega zapychaniu wysyłania pakietów przez jeden bardzo duży pakiet.
                if ((DateTime.Now - procTime).TotalSeconds > 1)
                    return;               
            }
        }

        private void WorkLoop()
        {
            // A discarded connection skips sending and processing, but the worker keeps looping
            // with the 5 ms sleep.
            if (mStatus != Status.Discard)
            {
                SendPacket();
                ProcessFromThread();
            }
            System.Threading.Thread.Sleep(5);
        }


        protected abstract void ProcessFromThread();
        #region Override
        protected override void SetLog(ILogBase log)
        {
            WorkThread.SetLogingObject(log);
        }
        //Sprawdza czy wątek nie jest zablokowany, jeżeli tak oznacza komunikację do rozłączenia
        protected override void CheckThreadStacking()
        {
            // Both checks must pass before discarding: a check time 6 minutes old with the state
            // still Runing marks the connection Discard, while a 6-minute-old time in any other
            // state does not.
            if ((DateTime.Now - WorkThread.ThreadCheckTime) < ThreadStackTimeout)
                return;

            if (WorkThread.ThreadState != ThreadBase.LoopState.Runing)
                return;

            mStatus = Status.Discard;

            if (mLogs != null)
                mLogs.Log(LogLevel.Information, "NetPacketMngr: Thread stack from client: {0}", RemoteAddr);            
        }
        #endregion

        public bool QueueStatsActive
        {
            get { return mQueueStatsActive; }
            set { mQueueStatsActive = value; }
        }
    }
}
