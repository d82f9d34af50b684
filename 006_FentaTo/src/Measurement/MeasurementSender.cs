using System;
using System.Threading;
using System.Threading.Tasks.Dataflow;

using FentaTo.Log;

namespace FentaTo.Measurement
{
    // Google Analytics Measurement Protocol
    // https://developers.google.com/analytics/devguides/collection/protocol/v1/reference
    // Endpoints:
    // - https://www.google-analytics.com/collect
    // - https://www.google-analytics.com/debug/collect
    
    public class MeasurementSender : Measurement
    {
        /// <summary>
        /// Singleton; one background thread posts every queued hit in order.
        /// </summary>
        protected static MeasurementSender _instance;
        public static MeasurementSender getInstance()
        {
            // Unsynchronised lazy creation; concurrent first calls can build two senders each with
            // its own thread.
            if (_instance == null)
            {

                _instance = new MeasurementSender();
            }
            return _instance;
        }

        private readonly BufferBlock<MeasurementElement> _queue = new BufferBlock<MeasurementElement>();


        /// <summary>
        /// Starts the consumer before _instance is assigned; the thread reads _instance, so if it
        /// runs first it hits null and stops.
        /// </summary>
        private MeasurementSender()
        {
            RunConsumer();
        }

        public void PickMeasure(MeasurementElement element)
        {
            SendElement(element);
        }

        /// <summary>
        /// Post on an unbounded BufferBlock only fails once the block is completed; the failure is
        /// logged, not thrown.
        /// </summary>
        private void SendElement(MeasurementElement element)
        {
            try
            {
                _queue.Post(element);
            }
            catch (Exception e)
            {
                Logs.Log(100, Logs.LogLevel.WARNING, e.ToString());
            }
        }

        private void RunConsumer()
        {
            Thread thread = new Thread(ThreadProc);
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// One hit at a time: Receive blocks until work arrives; an escaping exception stops all
        /// sending for the process lifetime.
        /// </summary>
        private static void ThreadProc()
        {
            try
            {
                while (true)
                {
                    MeasurementElement element = _instance._queue.Receive();
                    _instance.SendToAnalytics(element);
                }
            }
            catch (Exception e)
            {
                Logs.Log(100, Logs.LogLevel.FATAL, e.ToString());
            }
        }

        /// <summary>
        /// Each hit is a separate synchronous POST; errors, including a required field missing from
        /// payload(), are logged and the hit dropped.
        /// </summary>
        private void SendToAnalytics(MeasurementElement element)
        {
            try
            {
                // Send to google analytics
                RestClient rClient = new RestClient();
                rClient.endPoint = "https://www.google-analytics.com/collect";
                rClient.httpMethod = httpVerb.POST;
                // The content type is fixed here regardless of the form-style body.
                rClient.conentType = "application/text";
                rClient.postConent = element.payload();
                rClient.MakeRequest();
            }
            catch(Exception e)
            {
                Logs.Log(100, Logs.LogLevel.WARNING, e.ToString());
            }
        }
    }
}
