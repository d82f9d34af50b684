/*
 * Runs a repeating work loop on a thread-pool thread. Each pass calls LoopOperations and then
 * every registered delegate, then sleeps SleepTime ms. The State field is shared between callers
 * and the worker: Init starts the loop, Pause/Continue hold and release it, and StartStoping and
 * Break end it. The worker checks State at the top of each pass and after each pass. CheckTime is
 * stamped at the start of every pass so outside code can see how long the current pass has run.
 */
using System;
using System.Collections.Generic;

using System.Threading;                 //używanie wątków
using Torlafen.Log;

namespace Torlafen.Threads
{
    public class ThreadBase
    {
        //SynhObjekte
        public object Locker;

        public string Name = "";

        protected ILogBase Log;
        protected List<DelegateLoopFunction> LoopFunctions;
        
        /// <summary>
        /// Milliseconds to sleep after each pass; 0 runs passes back to back.
        /// </summary>
        protected int SleepTime;


        /// <summary>
        /// Updated at the start of each pass and exposed through ThreadCheckTime.
        /// </summary>
        private DateTime CheckTime;               //Czas wykonania pełnej pętli

        private DateTime LastLogInfoTime = DateTime.MinValue;

        public enum LoopState
        {
            Runing = 0,     //Pętla jest uruchomiona
            Stoping = 1,    //Pętla przerwie pracę po wykonaniu bieżącej operacji
            Stoped = 2,    //Pętla zaprzestała pracy
            Pausing = 3,    //Pętla przerwie pracę po wykonaniu bieżącej operacji ale nie zamknie wątku
            Paused = 4     //Pętla zatrzymana znajduje się w pauzie
        }

        private static int cnt = 0;
        private LoopState State;
        private System.Threading.Thread WorkThread;


        /// <summary>
        /// The loop starts in the Stoped state and does not run until Init queues it.
        /// </summary>
        public ThreadBase()
        {
            SleepTime = 0;

            State = LoopState.Stoped;
            Locker = new object();

            LoopFunctions = new List<DelegateLoopFunction>();
        }

        public void SetLogingObject(ILogBase log)
        {
            Log = log;
        }

        public void AddLoopFunction(DelegateLoopFunction loopFunction)
        {
            LoopFunctions.Add(loopFunction);
        }
       
        public void SetSleepTimeMS(int sleepTime)
        {
            SleepTime = sleepTime;
        }

        #region Interface
        public virtual void Init()
        {
            Init(false);
        }

        /// <summary>
        /// oneLoopOnly sets Stoped before the thread starts; Loop is a do-while, so it still runs
        /// exactly one pass and then exits.
        /// </summary>
        public virtual void Init(bool oneLoopOnly)
        {            
            CheckTime = DateTime.Now;

            if(oneLoopOnly)
                State = LoopState.Stoped;
            else
                State = LoopState.Runing;

            // Passes this instance as the work-item state; ThreadCallback casts it back.
            ThreadPool.QueueUserWorkItem(new WaitCallback(ThreadCallback), this);
        }

        public virtual void Dispose()
        {
            Break();
        }
        #endregion

        
        private static void ThreadCallback(object stateInfo)
        {
            ThreadBase tmp = stateInfo as ThreadBase;
            try
            {
                System.Threading.Thread.CurrentThread.Name = stateInfo.ToString();
            }
            catch (InvalidOperationException)
            {
                // A pool thread that ran an earlier loop keeps its name; a name is set only once.
            }

            if (tmp == null)
                return;
            
            // Kept so Break can tell whether it is running on the worker and which thread to
            // abort.
            tmp.WorkThread = System.Threading.Thread.CurrentThread;
            tmp.Loop();
        }

        private void Loop()
        {
            do
            {
                // The worker turns Pausing into Paused here, which releases Pause(); it then idles
                // in 2 ms steps until Continue sets Runing.
                if ((State == LoopState.Pausing) || (State == LoopState.Paused))
                {
                    State = LoopState.Paused;
                    Thread.Sleep(2);

                    continue;
                }

                // An exception skips the remaining delegates and the sleep for this pass only; it
                // is logged and the loop goes on.
                try
                {
                    CheckTime = DateTime.Now;
                    LoopOperations();

                    foreach (DelegateLoopFunction mem in LoopFunctions)
                        if (mem != null)
                            mem();
                     
                    if (SleepTime > 0)
                        Thread.Sleep(SleepTime);

                }
                catch (Exception e)
                {
                    if (Log != null)
                        Log.Log(LogLevel.Error, e);
                }

            } while (!((State == LoopState.Stoping) || (State == LoopState.Stoped)));

            // Marks the end so a Break waiting on another thread sees Stoped.
            State = LoopState.Stoped;
        }
        #region Régualcja stanu wątku

        public LoopState ThreadState
        {
            get
            {
                return State;
            }
        }

        public DateTime ThreadCheckTime
        {
            get
            {
                return CheckTime;
            }
        }
        #endregion

        /// <summary>
        /// Funkcja bezwględnie i bezzłotnie przerywa petlę. Należy uważać aby nie spowoowac dziury w przydziale pamięci.
        /// </summary>
        public void Break()
        {
            TimeSpan threadTimeout = TimeSpan.FromSeconds(5);
            DateTime t_in = DateTime.Now;
            
            // Returns at once when the loop is already ending or ended.
            if ((State == LoopState.Stoping) || (State == LoopState.Stoped))
                return;

            State = LoopState.Stoping;

            // Called from the worker itself: waiting would deadlock, so the loop ends after the
            // current pass.
            if (WorkThread == Thread.CurrentThread)
                return;

            // Waits up to 5 s, checking every 2 ms, for the worker to finish its current pass.
            while ((State != LoopState.Stoped) && (DateTime.Now - t_in < threadTimeout))
                Thread.Sleep(2);

            if (State != LoopState.Stoped)
            {
                if (Log != null)
                    Log.Log(LogLevel.Warning, "AbordThread needed: ThName={0}", WorkThread.Name);

                try
                {
                    WorkThread.Abort();
                }
                catch (Exception e)
                {
                    if(Log != null)
                        Log.Log(LogLevel.Error, e);
                }              
            }
        }

        public void Pause()
        {
            if (State != LoopState.Runing)
                return;

            // Blocks until the worker reaches the top of its next pass, so it must only be called
            // while a worker is running the loop.
            State = LoopState.Pausing;

            while (State != LoopState.Paused)
                Thread.Sleep(2);

        }

        public void StartStoping()
        {
            if (State != LoopState.Runing)
                return;

            // Non-blocking stop: the loop exits after the current pass, and nothing waits for it.
            State = LoopState.Stoping;
                      
        }

        public void Continue()
        {
            // Sets Runing unconditionally, which releases a paused loop.
            State = LoopState.Runing;
        }


        /// <summary>
        /// Override point for the main per-pass work; it runs before the registered delegates.
        /// </summary>
        protected virtual void LoopOperations()
        {
        }



    }
}
