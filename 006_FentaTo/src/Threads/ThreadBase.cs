/*
 * Runs a worker thread that repeatedly calls the overridable LoopOperations step and any
 * registered delegates, with optional sleeping between passes. The State field carries requests
 * between threads. Pause, StartStoping, Continue and Break set it from outside, and the loop
 * thread reacts each pass, setting Stoped when it ends. A static list tracks instances while their
 * thread callback runs, so the slowest last pass can be reported across all of them. Init starts
 * the thread. Break waits for the loop to finish and falls back to Thread.Abort after the timeout.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using FentaTo.Log;


// Класс работы с потоком, аналог QThread
namespace FentaTo.Threads
{
    public class ThreadBase
    {
        /// <summary>
        /// Break waits this long for the loop to report Stoped before aborting the thread.
        /// </summary>
        private static readonly TimeSpan BreakTimeout = TimeSpan.FromSeconds(5);
        private static List<ThreadBase> Threads = new List<ThreadBase>();
        private static object ThreadsLocker = new object();

        protected List<DelegateLoopFunction> LoopFunctions;
        protected int SleepTime;
        private DateTime CheckTime;
        private LoopState State;
        private Thread WorkThread;

        // Получить значение наиболее длительного цикла среди потоков
        public static double MaxTimeOfThreadsLoop()
        {
            lock (ThreadsLocker)
            {
                // Starting at zero means an empty list, or threads that have not finished a pass,
                // give 0.
                double max = 0;
                foreach (ThreadBase th in Threads)
                    if (th.LastLoopTime.TotalSeconds > max)
                        max = th.LastLoopTime.TotalSeconds;
                return max;
            }
        }


        // Класс информации о времени работы потока
        public class ThreadStatInfo
        {
            public double Time = 0;
            public string ThName = "";
        }



        // Получить информацию о самых долгих циклах потоков
        public static List<ThreadStatInfo> MaxTimeOfThreadsLoop(int topThCnt)
        {
            lock (ThreadsLocker)
            {
                List<ThreadStatInfo> res = new List<ThreadStatInfo>(100);
                foreach (ThreadBase th in Threads)
                {
                    res.Add(new ThreadStatInfo()
                    {
                        Time = th.LastLoopTime.TotalSeconds,
                        ThName = th.Name + "[" + th.ThreadID.ToString() + "]"
                    });
                }
                // Sorts by time in descending order, so times 0.2, 1.5 and 0.7 become 1.5, 0.7 and
                // 0.2.
                res.Sort((ThreadStatInfo i1, ThreadStatInfo i2) => { return i2.Time.CompareTo(i1.Time); });
                // With topThCnt 2 and five entries, RemoveRange(2, 3) keeps the two slowest. A
                // count at or above the number of entries keeps all of them.
                if (topThCnt < res.Count)
                    res.RemoveRange(topThCnt, res.Count - topThCnt);
                return res;
            }
        }


        // Стек вызовов всех потоков (не поддерживается, всегда пустая строка)
        public static string GetStackTraceOfAllThreads()
        {
            return string.Empty;
        }


        public string Name = "";
        private int ThreadID = 0;
        public object Locker = new object();
        private object LockerAddLoopFN = new object();
        private TimeSpan LastLoopTime = TimeSpan.Zero;
        /// <summary>
        /// Setting this from outside cuts short the sleep between passes. An AutoResetEvent clears
        /// itself after releasing the wait.
        /// </summary>
        public AutoResetEvent AwakeEvent = new AutoResetEvent(false);

        public enum LoopState
        {
            Runing,
            Stoping,
            Stoped,
            Pausing,
            Paused,
        }

        public ThreadBase()
        {
            this.SleepTime = 0;
            this.State = LoopState.Stoped;
            this.LoopFunctions = new List<DelegateLoopFunction>();
        }

        //-- добавить функцию (в список)
        public void AddLoopFunction(DelegateLoopFunction loopFunction)
        {
            // The loop holds the same lock while calling the delegates, so adding a function waits
            // until the running pass has finished its delegate calls.
            lock (LockerAddLoopFN)
            {
                this.LoopFunctions.Add(loopFunction);
            }
        }


        //-- установить время сна
        public void SetSleepTimeMS(int sleepTime)
        {
            this.SleepTime = sleepTime;
        }



        public virtual void Init()
        {
            this.Init(false);
        }


        /// <summary>
        /// With oneLoopOnly, the state is Stoped before the thread starts. The do-while in Loop
        /// then runs one pass and exits.
        /// </summary>
        public virtual void Init(bool oneLoopOnly)
        {
            // Начать поток
            this.CheckTime = DateTime.Now;
            if (oneLoopOnly)
                this.State = LoopState.Stoped;
            else
                this.State = LoopState.Runing;
            // Every call starts a new thread that runs Loop on this object.
            Thread th = new Thread(ThreadBase.ThreadCallback);
            th.Start(this);
        }



        public virtual void Dispose()
        {
            Break();
        }



        //-- прекратить работу
        public void Break()
        {
            DateTime t1 = DateTime.Now;
            // When called from the loop thread itself, Break only requests the stop. Waiting here
            // would block the very loop that has to set Stoped.
            if (WorkThread == Thread.CurrentThread)
            {
                State = LoopState.Stoping;
                return;
            }

            // Only a Runing, Pausing or Paused loop is waited for; from Stoping or Stoped this
            // returns at once.
            if (State != LoopState.Runing && State != LoopState.Pausing && State != LoopState.Paused)
                return;

            State = LoopState.Stoping;
            // Polls every 2 ms until the loop sets Stoped or BreakTimeout passes. For example, a
            // SleepTime above 5000 ms with no AwakeEvent signal lets this wait run out.
            while (State != LoopState.Stoped && DateTime.Now - t1 < BreakTimeout)
                Thread.Sleep(2);

            if (State != LoopState.Stoped)
            {
                if (WorkThread != null)
                    Logs.Log(Logs.LogLevel.Error, "AbordThread needed: ThName={0}", WorkThread.Name);
                // Thread.Abort is the fallback after the timeout. Any exception it raises is
                // logged, not rethrown.
                try
                {
                    if (WorkThread != null)
                        WorkThread.Abort();
                }
                catch(Exception ex)
                {
                    Logs.Log(Logs.LogLevel.FatalError, ex);
                }
            }
        }



        //-- приостановить работу
        public void Pause()
        {
            // Blocks with no timeout until the loop thread marks Paused at the top of its next
            // pass.
            if (State != LoopState.Runing)
                return;
            State = LoopState.Pausing;
            while (State != LoopState.Paused)
                Thread.Sleep(2);
        }



        //-- начать остановку
        public void StartStoping()
        {
            // Unlike Break, this only sets the request and returns without waiting for the loop to
            // end.
            if (State != LoopState.Runing)
                return;
            State = LoopState.Stoping;
        }


        //-- продолжить работу
        public void Continue()
        {
            if (State != LoopState.Paused)
                return;
            State = LoopState.Runing;
        }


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

        public string ThreadName
        {
            get
            {
                return Name;
            }
            set
            {
                Name = value;
            }
        }




        /// <summary>
        /// Выполнение цикла
        /// </summary>
        private void Loop()
        {
            do
            {
                DateTime t1 = DateTime.UtcNow;
                // The pause check happens once per pass, so a pass already running finishes before
                // Paused is reported.
                if (State == LoopState.Pausing || State == LoopState.Paused)
                {
                    State = LoopState.Paused;
                    Thread.Sleep(2);
                }
                else
                {
                    try
                    {
                        // CheckTime is refreshed at each working pass, so ThreadCheckTime shows
                        // when the loop last started one.
                        this.CheckTime = DateTime.Now;
                        this.LoopOperations();
                        lock (this.LockerAddLoopFN)
                        {
                            foreach (DelegateLoopFunction func in this.LoopFunctions)
                                if (func != null)
                                    func();
                        }
                        // The sleep is a wait on AwakeEvent, so a Set ends it early. A SleepTime
                        // of 0 or less skips waiting.
                        if (this.SleepTime > 0)
                            this.AwakeEvent.WaitOne(this.SleepTime, false);
                    }
                    catch (Exception exc)
                    {
                        // An exception from LoopOperations or a delegate is logged, and the rest
                        // of that pass is skipped. The loop still carries on with its next pass.
                        Logs.Log(Logs.LogLevel.FatalError, exc, string.Format("THREAD EXCEPTION; ID={0}; NAME={1}; OBJ={2}", this.ThreadID, this.Name, this.ToString()));
                    }
                    // LastLoopTime includes the sleep, so unless AwakeEvent is set, a SleepTime of
                    // 100 adds about 0.1 s to the reported time.
                    this.LastLoopTime = DateTime.UtcNow - t1;
                } // if(Pause)
            } while (this.State != LoopState.Stoping && this.State != LoopState.Stoped);
            // Setting Stoped here is what releases a Break waiting on another thread.
            this.State = LoopState.Stoped;
        }
        
        
        /// <summary>
        /// Выполнить операции цикла 
        /// </summary>
        protected virtual void LoopOperations() {}



        /// <summary>
        /// Метод обратного вызова потока
        /// </summary>
        private static void ThreadCallback(Object stateInfo)
        {
            // The instance is listed before its loop starts and removed after the callback
            // finishes, so the statistics cover running loops.
            ThreadBase thread = stateInfo as ThreadBase;
            lock (ThreadsLocker)
            {
                Threads.Add(thread);
            }

            // Exceptions escaping Loop are caught below without being logged.
            try
            {
                // Name is taken from the ToString override of the subclass. A pool thread that ran
                // an earlier loop keeps its name; a name is set only once.
                try { Thread.CurrentThread.Name = stateInfo.ToString(); } catch (InvalidOperationException) { }

                if (thread == null)
                    return;
                
                thread.WorkThread = Thread.CurrentThread;
                // AppDomain.GetCurrentThreadId returns the operating-system thread ID, which is
                // used in log lines and in the statistics names.
                thread.ThreadID = AppDomain.GetCurrentThreadId();

                Logs.Log(Logs.LogLevel.Debug, "*TH; ID={0}; NAME={1}; OBJ={2}", thread.ThreadID, thread.Name, thread.ToString());
                thread.Loop();
            }
            catch
            {
            }

            lock (ThreadsLocker)
            {
                Threads.Remove(thread);
            }
        }
    }
}
