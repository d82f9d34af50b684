/*
 * Caches route segments for one person, identified by a person id or an RFID, and persists them in
 * a file named after that identity. Update computes the span already held in memory from the first
 * route's start to the last route's stop. It then fetches only the parts of the requested range
 * before and after that span, in windows of limited length. Each fetch appends segments, reports
 * progress on the shared CacheRequest and watches it for a timeout, and the list is re-sorted by
 * StartTime afterwards. GetDataFromMem answers queries from memory, and ClearOlderData trims old
 * entries.
 */
using Galtavan.Requests;
using AppsLibrary.Communication;
using AppsLibrary.Cache;
using DataObjects;
using System;
using System.Collections.Generic;
using System.IO;
using FentaTo.Log;


namespace AppsLibrary
{
    public class CObjRoutesPerson : CObj
    {
        /// <summary>
        /// IdPerson and Rfid identify the person in both the file name and every outgoing request.
        /// </summary>
        private int IdPerson;
        private Int64 Rfid;

        /// <summary>
        /// Set by Update and read by UpdRoutes for progress steps and timeout checks. UpdRoutes
        /// must not run before Update has stored a request.
        /// </summary>
        private CacheRequest mReq;

        public List<RouteSegment> Routes = new List<RouteSegment>();

        /// <summary>
        /// F1 and F2 bound the cached span as the first route's StartTime and the last route's
        /// StopTime, or -1 when nothing is cached. SetCacheRange recomputes them on each Update.
        /// </summary>
        private int F1 = -1;
        private int F2 = -1;

        public CObjRoutesPerson(int idPerson, Int64 rfid)
            : base("routesPerson1.dat")
        {
            IdPerson = idPerson;
            Rfid = rfid;
        }

        /// <summary>
        /// Deep-copies the routes only; the pending request and the cached-span bounds are not
        /// carried over.
        /// </summary>
        public CObjRoutesPerson Clone()
        {
            CObjRoutesPerson aReq = new CObjRoutesPerson(IdPerson, Rfid);
            aReq.Routes = new List<RouteSegment>();

            foreach (RouteSegment r in Routes)
                aReq.Routes.Add(r.Clone());

            return aReq;
        }
        
        #region Write/Read
        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(Routes.Count);

            for (int i = 0; i < Routes.Count; i++)
            {
                Routes[i].Serialize(bw);
            }
        }

        public override void Deserialize(BinaryReader br)
        {
            Routes.Clear();
            // The file format is an Int32 count followed by that many segments, matching
            // Serialize. Clearing first makes a read replace the list instead of adding to it.
            int c = br.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                RouteSegment r = new RouteSegment();
                r.Deserialize(br);
                Routes.Add(r);
            }
        }

        /// <summary>
        /// Uses this class's FileName, so each person gets a separate file. The dir argument is
        /// concatenated directly and must end with a path separator.
        /// </summary>
        public override bool Write(string dir)
        { 
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // FileMode.Create truncates any existing file, so the whole list is rewritten each
                // time.
                fs = new FileStream((dir) + FileName, FileMode.Create);
                bw = new BinaryWriter(fs);
                Serialize(bw);
                bw.Close(); fs.Close();

                Logs.Log(Logs.LogLevel.Information, "RoutesPerson Write().  Ilość zapisanych do pliku tras: {0}", Routes.Count);
                return true;
            }
            catch (Exception ex)
            {
                // Any I/O or serialization exception is logged and reported as false rather than
                // thrown.
                Logs.Log(Logs.LogLevel.Error, ex);
                return false;
            }
            finally
            {
                if (bw != null)
                    bw.Close();
                if (fs != null)
                    fs.Close();
            }
        }

        public override bool Read(string dir)
        {
            // A missing file returns false without logging, and the in-memory routes are left
            // untouched.
            if (!File.Exists((dir) + FileName))
                return false;

            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = new FileStream((dir) + FileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                Deserialize(br); br.Close(); fs.Close();

                Logs.Log(Logs.LogLevel.Information, "RoutesPerson Read().  Ilość odczytanych z pliku tras: {0}", Routes.Count);
                return true;
            }
            catch (Exception ex)
            {
                Logs.Log(Logs.LogLevel.Error, ex);
                return false;
            }
            finally
            {
                if (br != null)
                    br.Close();
                if (fs != null)
                    fs.Close();
            }
        }
        #endregion

        public ResultCodes Update(CacheRequest cReq)
        {
            mReq = cReq;
            RoutesPersonRequest rReq = (RoutesPersonRequest)cReq.RequestParams;
            int t1 = rReq.From;
            int t2 = rReq.To;
            // An empty or inverted range fetches nothing and counts as success.
            if (t1 >= t2)
                return ResultCodes.Ok;
            SetCacheRange();

            Logs.Log(Logs.LogLevel.Information, "RoutesPerson Update(). t1: {0}   t2:{1}  F1:{2}  F2:{3}", Tools.FromMyCarTime(t1), Tools.FromMyCarTime(t2), Tools.FromMyCarTime(F1), Tools.FromMyCarTime(F2));

            ResultCodes retCode = ResultCodes.Ok;
            // With no cached routes, the whole range is fetched as one part that carries the full
            // 100 percent of progress.
            if ((F1 < 0) && (F2 < 0))
                retCode = UpdRoutes(t1, t2, 0);
            else
            {
                // The part before the cache ends at F1 - 1: the server includes To, and the route
                // at F1 is cached. The progress share for each side is weighted by the length of
                // the other side, so the two fetches together add up to about 100.
                if (retCode == ResultCodes.Ok)
                    retCode = UpdRoutes(t1, F1 - 1, t2 - F2);

                // For example, with t1 0, F1 100, F2 300 and t2 400, the first call fetches 0..99
                // weighted 99*100/199 ≈ 49.7, and this call fetches 300..400 weighted 50.
                if (retCode == ResultCodes.Ok)
                    retCode = UpdRoutes(F2, t2, F1 -  t1);
            }

            return retCode;
        }

        public List<RouteSegment> GetDataFromMem(RoutesPersonRequest req)
        {
            List<RouteSegment> myRoutes = new List<RouteSegment>();
            foreach (RouteSegment f in Routes)
            {
                // Both bounds are exclusive, so a route starting exactly at From or To is left
                // out. The returned list holds the cached segment objects themselves, not copies.
                if ((f.StartTime > req.From) && (f.StartTime < req.To))
                    myRoutes.Add(f);
            }

            Logs.Log(Logs.LogLevel.Information, "RoutesPerson GetDataFromMem().  AllRoutes.Count:{0}, Myroutes.Count:{1}", Routes.Count, myRoutes.Count);

            return myRoutes;
        }

        public void ClearOlderData()
        {
            // The cutoff is three months before the current local time, converted with
            // Tools.ToMyCarTime to the same time scale as StartTime.
            int dt = Tools.ToMyCarTime(DateTime.Now.AddMonths(-3));
            for (int i = 0, len = Routes.Count; i < len; i++)
            {
                if (Routes[i].StartTime < dt)
                {
                    // After RemoveAt, the next element moves into index i. Decrementing i and len
                    // re-checks that slot and keeps the bound equal to the new count.
                    Routes.RemoveAt(i);
                    i--;
                    len--;
                }
            }
        }

        #region Private methods
        private ResultCodes UpdRoutes(int t1, int t2, int otherRange)
        {
            // A part whose end is not after its start is skipped. This happens when the requested
            // range lies inside the cached span.
            if (t1 >= t2)
                return ResultCodes.Ok;
            double percent = GetPercent(t1, t2, otherRange);
            List<RoutesPersonRequest> reqs = DivideToRanges(t1, t2);
            ResultCodes retCode = ResultCodes.Ok;

            // A request that has already timed out returns Ok rather than an error, so the
            // caller sees no failure code.
            if (mReq.RequestResult == ReqResult.Timeout)
            {
                Logs.Log(Logs.LogLevel.Error, "RoutesPerson timeout.");
                return retCode;
            }

            // Spreads this part's share evenly over its windows. For example, a share of 50 split
            // over 4 windows adds 12.5 after each of the first three.
            double step = percent / reqs.Count;
            int j = 0;

            foreach (RoutesPersonRequest rPR in reqs)
            {
                j++;
                // Stops on the first error or timeout. Segments already appended stay in Routes
                // and are still sorted below.
                retCode = UpdOneRange(rPR);

                if (mReq.RequestResult == ReqResult.Timeout)
                {
                    Logs.Log(Logs.LogLevel.Error, "RoutesPerson timeout.");
                    break;
                }

                if (retCode != ResultCodes.Ok)
                    break;

                if (j != reqs.Count)
                    mReq.AddProgressStep(step);
            }

            // Sorting keeps Routes[0] as the earliest route, which SetCacheRange relies on for F1.
            Routes.Sort(delegate(RouteSegment p1, RouteSegment p2) { return p1.StartTime.CompareTo(p2.StartTime); });

            return retCode;
        }

        private ResultCodes UpdOneRange(RoutesPersonRequest aReq)
        {
            // The 30 passed here is the second argument to SendRequest. A null reply maps to
            // DataFail; otherwise the reply's own code is returned.
            CommRequest commReq = CommRequestMgr.SendRequest(aReq, 30);

            if ((commReq == null) || (commReq.RequestResult != ReqResult.Ok) || (commReq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes errCode = ResultCodes.DataFail;
                if (commReq != null)
                    errCode = commReq.ResultCode;
                return errCode;
            }

            RoutesPersonReply aReply = (RoutesPersonReply)commReq.AReply;
            if ((aReply != null) && (aReply.Segments != null))
            {
                // Segments are appended without a duplicate check. Update keeps the fetched parts
                // outside the cached span.
                Routes.AddRange(aReply.Segments);
            }

            return commReq.ResultCode;
        }

        private double GetPercent(int t1, int t2, int otherRange)
        {
            // A zero or negative other side gives this part the whole 100.
            if (otherRange <= 0)
                return 100;
            // The share is proportional to this part's length. For example, lengths 99 and 100
            // give 9900 / 199 ≈ 49.75.
            double percent = ((t2 - t1) * 100d) / (double)(t2 - t1 + otherRange);
            return percent;
        }

        private List<RoutesPersonRequest> DivideToRanges(int t1, int t2)
        {
            List<RoutesPersonRequest> list = new List<RoutesPersonRequest>();
            // Each window spans MaxDaysRange days of seconds minus one, and the next starts one
            // second after the previous To. If MaxDaysRange were 1, the range 0..200000 would
            // become [0,86399], [86400,172799] and [172800,200000].
            int step = RoutesPersonRequest.MaxDaysRange * 24 * 3600 - 1;
            int t = t1;
            while (t < t2)
            {
                RoutesPersonRequest rr = new RoutesPersonRequest();
                rr.From = t;
                rr.To = (t + step < t2) ? t + step : t2;
                rr.IdPerson = IdPerson;
                rr.RFID = Rfid;

                t = t + step + 1;
                list.Add(rr);
            }
            return list;
        }

        private void SetCacheRange()
        {
            F1 = -1;
            F2 = -1;

            if (Routes == null)
                return;
            int rlen = Routes.Count;
            if (rlen == 0)
                return;
            F1 = Routes[0].StartTime;
            F2 = Routes[rlen - 1].StopTime;
        }
        #endregion

        protected string FileName
        {
            get
            {
                string val = "";
                // A positive person id takes priority over the RFID. For example, id 7 gives
                // routesPerson1_id7.dat, and id 0 with RFID 123 gives routesPerson1_rfid123.dat.
                if (IdPerson > 0)
                    val = string.Format("id{0}", IdPerson);
                else
                    val = string.Format("rfid{0}", Rfid);
                return string.Format("routesPerson1_{0}.dat", val);
            }
        }

        /// <summary>
        /// Fetches directly and does not store the result in Routes. Returns null on any
        /// communication failure or a missing reply; otherwise it returns the reply's segments,
        /// each marked as not complete.
        /// </summary>
        public List<RouteSegment> GetNotCompletedRoutes(RoutesPersonNotCompleteRequest aReq)
        {
            CommRequest commReq = CommRequestMgr.SendRequest(aReq, 200);
            if ((commReq == null) || (commReq.RequestResult != ReqResult.Ok) || (commReq.ResultCode != ResultCodes.Ok))
            {
                return null;
            }

            RoutesPersonReply aReply = (RoutesPersonReply)commReq.AReply;
            if (aReply != null)
            {
                if (aReply.Segments != null)
                    foreach (RouteSegment segment in aReply.Segments)
                        segment.IsCompleteRoute = false;

                return aReply.Segments;
            }

            return null;
        }
    }
}
