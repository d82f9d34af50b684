/*
 * Sends measurement hits in the background: PickMeasure posts an element to an in-memory queue and
 * returns, while one background thread started by the private constructor takes elements off the
 * queue one at a time, renders each payload and POSTs it to EndPoint through RestClient.
 * getInstance creates the single instance on first use.
 */
using System;
using System.Threading;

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
        protected static MeasurementSender _instance;
        public static MeasurementSender getInstance()
        {
            if (_instance == null)
            {

                _instance = new MeasurementSender();
            }
            return _instance;
        }

        /// <summary>
        /// Where every hit is posted; a run points it at its own collector.
        /// </summary>
        public static string EndPoint = "https://www.google-analytics.com/collect";

        /// <summary>
        /// Shared between PickMeasure callers, which post, and the consumer thread, which receives.
        /// </summary>
        private readonly BufferBlock<MeasurementElement> _queue = new BufferBlock<MeasurementElement>();


        private MeasurementSender()
        {
            RunConsumer();
        }

        public void PickMeasure(MeasurementElement element)
        {
            SendElement(element);
        }

        private void SendElement(MeasurementElement element)
        {
            try
            {
                _queue.Post(element);
            }
            catch (Exception e)
            {
                Logs.Log(100, Logs.LogLevel.Warning, e.ToString());
            }
        }

        private void RunConsumer()
        {
            Thread thread = new Thread(ThreadProc);
            // Background, so the consumer does not keep the process alive at exit.
            thread.IsBackground = true;
            thread.Start();
        }

        private void ThreadProc()
        {
            try
            {
                while (true)
                {
                    MeasurementElement element = _queue.Receive();
                    // SendToAnalytics catches its own exceptions, so a failed hit is logged and
                    // the loop goes on to the next one.
                    SendToAnalytics(element);
                }
            }
            catch (Exception e)
            {
                Logs.Log(100, Logs.LogLevel.FatalError, e.ToString());
            }
        }

        private void SendToAnalytics(MeasurementElement element)
        {
            try
            {
                // Send to google analytics
                RestClient rClient = new RestClient();
                rClient.endPoint = EndPoint;
                rClient.httpMethod = httpVerb.POST;
                rClient.conentType = "application/text";
                // payload() runs here, on the consumer thread, so an element missing a required
                // field throws into the catch below and is dropped with a warning.
                rClient.postConent = element.payload();
                rClient.MakeRequest();
            }
            catch(Exception e)
            {
                Logs.Log(100, Logs.LogLevel.Warning, e.ToString());
            }
        }
    }
}
