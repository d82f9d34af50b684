/*
 * Collects monitoring values through two background threads started by the private constructor.
 * SetValue and AddValue wrap the value in an element and post it to a queue that one thread
 * drains, printing each element to the console before handing it to SendToQueue. Count instead
 * merges values into a dictionary keyed per application, parameter and minute, which the second
 * thread empties about once a minute and passes on the same way. getInstance creates the single
 * instance on first use.
 */
using System;
using System.Collections.Generic;
using System.Threading;

using FentaTo.Log;

namespace FentaTo.Monitoring
{
    public class MonitorSender : Monitor
    {
        protected static MonitorSender _instance;
        public static MonitorSender getInstance()
        {
            if (_instance == null)
            {

                _instance = new MonitorSender();
            }
            return _instance;
        }

        private readonly BufferBlock<MonitoredElement> _queue = new BufferBlock<MonitoredElement>();

        /// <summary>
        /// Guarded by locking the dictionary itself; shared between Count and the counter thread.
        /// </summary>
        protected Dictionary<MonitoredCountKey, MonitoredCountElement> counterDict = new Dictionary<MonitoredCountKey, MonitoredCountElement>();

        private MonitorSender()
        {
            Thread thread = new Thread(RunConsumer);
            thread.IsBackground = true;
            thread.Start();

            Thread thread2 = new Thread(RunCounterConsumer);
            thread2.IsBackground = true;
            thread2.Start();
        }
        
        public void SetValue(string application, string parameter, int value)
        {
            MonitoredElement element = new MonitoredSetElement(application, parameter, value);
            PrepareToSendElement(element);
        }
        public void AddValue(string application, string parameter, int value = 1)
        {
            MonitoredElement element = new MonitoredAddElement(application, parameter, value);
            PrepareToSendElement(element);
        }

        /// <summary>
        /// Unlike SetValue and AddValue, counts are not queued but aggregated until the counter
        /// thread's next pass.
        /// </summary>
        public void Count(string application, string parameter, int value = 1)
        {
            MonitoredCountElement element = new MonitoredCountElement(application, parameter, value);

            MonitoredCountKey key = element.GetKey();

            // Equal keys add up: Count("app", "p", 2) then Count("app", "p", 3) under one key
            // leave a single element with Value 5; the first element object is kept and mutated.
            lock (counterDict)
            {
                if (counterDict.ContainsKey(key))
                {
                    counterDict[key].Value += value;
                }
                else
                {
                    counterDict[key] = element;
                }
            }

        } 

        private void PrepareToSendElement(MonitoredElement element)
        {
            _queue.Post(element);
        }

        private void RunConsumer()
        {
            try
            {
                while (true)
                {
                    MonitoredElement element = _queue.Receive();
                    Console.WriteLine(element.ToString());
                    SendToQueue(element);
                }
            }
            catch (Exception e)
            {
                // An exception from the loop ends this consumer thread; nothing in the class
                // restarts it.
                Logs.Log(Logs.LogLevel.FatalError, e.ToString());
            }
        }

        private void RunCounterConsumer()
        {
            try
            {
                while (true)
                {
                    DateTime start = DateTime.Now;
                    IList<MonitoredCountElement> tmp;
                    lock (counterDict)
                    {
                        // Snapshot and clear under the lock so Count can keep adding while the
                        // snapshot is sent outside it; a count arriving after the clear lands in
                        // the next round.
                        tmp = new List<MonitoredCountElement>(counterDict.Values);
                        counterDict.Clear();
                    }

                    foreach (MonitoredCountElement element in tmp)
                    {
                        SendToQueue(element);
                    }

                    // Capping at 60000 keeps the sleep from going negative, e.g. 1500 ms of work
                    // sleeps 58500 ms.
                    int elapsedMilliseconds = (int)Math.Floor((DateTime.Now - start).TotalMilliseconds);
                    elapsedMilliseconds = elapsedMilliseconds >= 60000 ? 60000 : elapsedMilliseconds;
                    Thread.Sleep((60000 - elapsedMilliseconds));
                }
            }
            catch (Exception e)
            {
                Logs.Log(Logs.LogLevel.FatalError, e.ToString());
            }
        }

        private void SendToQueue(MonitoredElement element)
        {
        }
    }
}
