/*
 * Caches speed-limit intervals for one vehicle and persists them in a file named after its id.
 * Update takes the span covered by the cached limits from the first Start to the last Stop. It
 * requests only the parts of the wanted range before and after that span, split into windows of
 * limited length. Incoming limits are added unless one with the same Start is already cached, and
 * the list is re-sorted by Start. Progress for each window is reported on the CacheRequest stored
 * by Update. GetDataFromMem and ClearOlderData work only on the in-memory list.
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
    public class CObjSpeedLimits : CObj
    {
        public int IdVehicle;

        /// <summary>
        /// Set by Update so UpdLimits can add progress steps to the same request. UpdLimits must
        /// not run before Update has stored a request.
        /// </summary>
        private CacheRequest mReq;

        public List<SpeedLimit> Limits = new List<SpeedLimit>();

        /// <summary>
        /// F1 and F2 hold the first limit's Start and the last limit's Stop, or -1 when the list is
        /// empty. SetCacheRange recomputes them on each Update.
        /// </summary>
        private int F1 = -1;
        private int F2 = -1;

        public CObjSpeedLimits(int idVehicle)
            : base("speedlimits.dat")
        {
            IdVehicle = idVehicle;
        }

        #region Write/Read
        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(Limits.Count);

            for (int i = 0; i < Limits.Count; i++)
            {
                Limits[i].Serialize(bw);
            }
        }

        public override void Deserialize(BinaryReader br)
        {
            Limits.Clear();
            int c = br.ReadInt32();
            for (int i = 0; i < c; i++)
            {
                SpeedLimit l = new SpeedLimit();
                l.Deserialize(br);
                Limits.Add(l);
            }
        }

        /// <summary>
        /// Deep-copies the limits; the stored request and the span bounds are not copied.
        /// </summary>
        public CObjSpeedLimits Clone()
        {
            CObjSpeedLimits aReq = new CObjSpeedLimits(IdVehicle);
            aReq.Limits = new List<SpeedLimit>();

            foreach (SpeedLimit l in Limits)
                aReq.Limits.Add(l.Clone());

            return aReq;
        }

        public override bool Write(string dir)
        {
            FileStream fs = null;
            BinaryWriter bw = null;
            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);
                // The dir argument is concatenated directly with the per-vehicle file name and
                // must end with a path separator. FileMode.Create overwrites any earlier file.
                fs = new FileStream((dir) + FileName, FileMode.Create);
                bw = new BinaryWriter(fs);
                Serialize(bw);
                bw.Close(); fs.Close();
                return true;
            }
            catch (Exception ex)
            {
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
            // A missing file returns false and leaves Limits untouched. Otherwise Deserialize
            // clears the list first, so a read replaces it.
            if (!File.Exists((dir) + FileName))
                return false;

            FileStream fs = null;
            BinaryReader br = null;
            try
            {
                fs = new FileStream((dir) + FileName, FileMode.Open, FileAccess.Read);
                br = new BinaryReader(fs);
                Deserialize(br); br.Close(); fs.Close();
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
            SpeedLimitsRequest rReq = (SpeedLimitsRequest)cReq.RequestParams;
            int t1 = rReq.From;
            int t2 = rReq.To;
            // An empty or inverted range fetches nothing and returns Ok.
            if (t1 >= t2)
                return ResultCodes.Ok;
            SetCacheRange();

            ResultCodes retCode = ResultCodes.Ok;
            // Nothing cached: the whole range is fetched with the full 100 percent of progress.
            if ((F1 < 0) && (F2 < 0))
                retCode = UpdLimits(t1, t2, 0);
            else
            {
                if (retCode == ResultCodes.Ok)
                    retCode = UpdLimits(t1, F1, t2 - F2);

                if (retCode == ResultCodes.Ok)
                    retCode = UpdLimits(F2, t2, F1 - t1);
            }

            return retCode;
        }

        public List<SpeedLimit> GetDataFromMem(SpeedLimitsRequest req)
        {
            List<SpeedLimit> myLimits = new List<SpeedLimit>();
            foreach (SpeedLimit f in Limits)
            {
                // Both bounds are exclusive on Start, and the cached objects are returned rather
                // than copies.
                if ((f.Start > req.From) && (f.Start < req.To))
                    myLimits.Add(f);
            }
            return myLimits;
        }

        public void ClearOlderData()
        {
            // Drops limits whose Start is more than three months before the current local time.
            // The i and len decrements re-check the element that shifted into the removed slot.
            int dt = Tools.ToMyCarTime(DateTime.Now.AddMonths(-3));
            for (int i = 0, len = Limits.Count; i < len; i++)
            {
                if (Limits[i].Start < dt)
                {
                    Limits.RemoveAt(i);
                    i--;
                    len--;
                }
            }
        }

        #region Private methods
        private ResultCodes UpdLimits(int t1, int t2, int otherRange)
        {
            if (t1 >= t2)
                return ResultCodes.Ok;
            // A part that does not extend past its start is skipped, which is the case when the
            // range is already fully cached.
            double percent = GetPercent(t1, t2, otherRange);
            List<SpeedLimitsRequest> reqs = DivideToRanges(t1, t2);
            ResultCodes retCode = ResultCodes.Ok;

            double step = percent / reqs.Count;
            int j = 0;

            // Every window is requested even after one fails, so the code returned is that of the
            // last window.
            foreach (SpeedLimitsRequest rPR in reqs)
            {
                j++;
                retCode = UpdOneRange(rPR);
 
                if (j != reqs.Count)
                    mReq.AddProgressStep(step);
            }

            // Sorting by Start keeps Limits[0] the earliest entry, which SetCacheRange reads as
            // F1.
            Limits.Sort(delegate(SpeedLimit p1, SpeedLimit p2) { return p1.Start.CompareTo(p2.Start); });

            return retCode;
        }

        private ResultCodes UpdOneRange(SpeedLimitsRequest aReq)
        {
            // Called without a second argument, unlike the other fetches here. A null reply maps
            // to DataFail; otherwise the reply's code is passed on.
            CommRequest commReq = CommRequestMgr.SendRequest(aReq);
            SpeedLimitsRequest aReq1 = (SpeedLimitsRequest)commReq.ARequest;

            Logs.Log(Logs.LogLevel.Debug, "-----------------------------------");
            Logs.Log(Logs.LogLevel.Debug, "IdVehicle: {0}, start: {1}, stop: {2}", new object[]{aReq1.IdVehicle, Tools.FromMyCarTime(aReq1.From), Tools.FromMyCarTime(aReq1.To)});
            
            if ((commReq == null) || (commReq.RequestResult != ReqResult.Ok) || (commReq.ResultCode != ResultCodes.Ok))
            {
                ResultCodes errCode = ResultCodes.DataFail;
                if (commReq != null)
                    errCode = commReq.ResultCode;
                return errCode;
            }

            SpeedLimitsReply aReply = (SpeedLimitsReply)commReq.AReply;

            if ((aReply != null) && (aReply.Limits != null))
            {
                foreach (SpeedLimit l in aReply.Limits)
                {
                    Logs.Log(Logs.LogLevel.Debug, "Limit: {0}, start: {1}, stop: {2}", new object[]{l.Limit, Tools.FromMyCarTime(l.Start), Tools.FromMyCarTime(l.Stop)});
                    // Deduplicates on Start alone: an incoming limit with a Start already cached
                    // is dropped even if its Stop or value differ. Each incoming limit is compared
                    // against the whole cached list.
                    if (!ContainsItem(l.Start))
                    {
                        Limits.Add(l);
                    }
                }
            }

            return commReq.ResultCode;
        }

        private bool ContainsItem(int start)
        {
            foreach (SpeedLimit l in Limits)
            {
                if (l.Start == start)
                    return true;
            }
            return false;
        }

        private double GetPercent(int t1, int t2, int otherRange)
        {
            if (otherRange <= 0)
                return 100;
            double percent = ((t2 - t1) * 100d) / (double)(t2 - t1 + otherRange);
            return percent;
        }

        private List<SpeedLimitsRequest> DivideToRanges(int t1, int t2)
        {
            List<SpeedLimitsRequest> list = new List<SpeedLimitsRequest>();
            // Windows span DaysLimit days of seconds minus one, and each starts one second after
            // the previous To, so no second is requested twice.
            int step = SpeedLimitsRequest.DaysLimit * 24 * 3600 - 1;
            int t = t1;
            while (t < t2)
            {
                SpeedLimitsRequest rr = new SpeedLimitsRequest();
                rr.From = t;
                rr.To = (t + step < t2) ? t + step : t2;
                rr.IdVehicle = IdVehicle;
                t = t + step + 1;
                list.Add(rr);
            }

            return list;
        }

        private void SetCacheRange()
        {
            F1 = -1;
            F2 = -1;

            if (Limits == null)
                return;
            int rlen = Limits.Count;
            if (rlen == 0)
                return;
            F1 = Limits[0].Start;
            F2 = Limits[rlen - 1].Stop;
        }
        #endregion

        private string FileName
        {
            // One file per vehicle; for example, IdVehicle 12 reads and writes speedlimit12.dat.
            get { return string.Format("speedlimit{0}.dat", IdVehicle); }
        }
    }
}
