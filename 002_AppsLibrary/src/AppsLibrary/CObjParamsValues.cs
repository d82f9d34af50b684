/*
 * Loads parameter values for a requested time span by splitting the span into consecutive windows
 * and sending one request per window. Replies are merged into the public Times and Values lists as
 * they arrive. Progress is reported on the cache request after each window, and the final Ok or
 * failure reply is set on that same request. Serialize writes a count-prefixed list of times, then
 * a count-prefixed list of value series.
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
    /// <summary>
    /// Times and Values grow across calls to Add. LoadParams resets only mBaseTime, so they keep
    /// data from earlier loads on the same instance.
    /// </summary>
    public class CObjParamsValues : CObj
    {
        /// <summary>
        /// Holds the first time of the most recent reply. The later times of that reply are stored
        /// as offsets added to it.
        /// </summary>
        private int mBaseTime=0;

        public List<int> Times = new List<int>();

        public List<ValuesOfParam> Values = new List<ValuesOfParam>();

        public CObjParamsValues() 
            : base("paramsvalues.dat")
        {
        }

        #region Write/Read
        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(Times.Count);
            for (int i = 0; i < Times.Count; i++)
            {
                bw.Write(Times[i]);
            }

            bw.Write(Values.Count);
            for (int i = 0; i < Values.Count; i++)
            {
                Values[i].Serialize(bw);
            }
        }

        public override void Deserialize(BinaryReader br)
        {
            ;
        }
        #endregion

        public void LoadParams(CacheRequest req)
        {
            mBaseTime = 0;
            // The request parameters must be a ParamsValuesRequest; any other type makes this cast
            // throw.
            ParamsValuesRequest prv = (ParamsValuesRequest)req.RequestParams;
            CObjParamsValues cache = new CObjParamsValues();
            List<ParamsValuesRequest> prvList = DivideToRanges(prv);
            ResultCodes resCode = ResultCodes.Ok;
            // An empty window list means From is not below To. That case is reported as DataFail
            // rather than as an empty success.
            if (prvList.Count == 0)
            {
                req.SetReply(this, ReqResult.Fail, ResultCodes.DataFail);
                return;
            }

            // Each window's share of 100. For example, 3 windows give 33.33 after the first and
            // after the second; the last window adds none before the reply is set.
            double step = 100d / (double)prvList.Count;
            int j = 0;
            foreach (ParamsValuesRequest pr in prvList)
            {
                j++;
                // Stops at the first window whose code is not Ok. Values from the windows already
                // merged stay in the lists.
                resCode = LoadOnePeriod(pr, req);
                if (resCode != ResultCodes.Ok)
                {
                    req.SetReply(this, ReqResult.Fail, resCode);
                    return;
                }

                if (j != prvList.Count)
                    req.AddProgressStep(step);
            }
            req.SetReply(this, ReqResult.Ok, ResultCodes.Ok);
        }

        private ResultCodes LoadOnePeriod(ParamsValuesRequest pr, CacheRequest req)
        {
            CommRequest commRes = CommRequestMgr.SendRequest(pr, 60);

            // A null reply becomes DataFail; otherwise the caller gets the code the communication
            // layer reported.
            if ((commRes == null) || (commRes.RequestResult != ReqResult.Ok) || (commRes.ResultCode != ResultCodes.Ok))
            {
                ResultCodes errCode = ResultCodes.DataFail;
                if (commRes != null)
                    errCode = commRes.ResultCode;
                return errCode;
            }

            // Clones the reply before merging, so later changes to the communication object do not
            // reach the stored series.
            ParamsValuesReply pvReply = ((ParamsValuesReply)commRes.AReply).Clone();
            Add(pvReply);

            return commRes.ResultCode;
        }

        private void Add(ParamsValuesReply r)
        {
            // The first time in each reply is absolute and the rest are offsets from it. For
            // example, reply times [1000, 5, 10] append 1000, 1005 and 1010.
            int cR = 0;
            foreach (int time in r.Times)
            {
                if (cR == 0)
                {
                    mBaseTime = time;
                    Times.Add(mBaseTime);
                }
                else
                    Times.Add(mBaseTime + time);
                cR++;
            }

            // The first reply supplies the series as they are. Later replies are merged into the
            // series with the same IDParam, and series with an unmatched IDParam are dropped.
            if (Values.Count == 0)
                Values.AddRange(r.Values);
            else
            {
                foreach (ValuesOfParam valR in r.Values)
                {
                    foreach (ValuesOfParam val in Values)
                    {
                        if (valR.IDParam == val.IDParam)
                            val.AddData(valR);
                    }
                }
            }
        }

        private List<ParamsValuesRequest> DivideToRanges(ParamsValuesRequest pr)
        {
            int t1 = pr.From;
            int t2 = pr.To;
            List<ParamsValuesRequest> list = new List<ParamsValuesRequest>();
            // Consecutive windows are step + 1 apart and do not overlap. For example, From 0 and
            // To 200000 give [0,86399], [86400,172799] and [172800,200000].
            int step = 86399;
            int t = t1;
            while (t < t2)
            {
                ParamsValuesRequest prv = new ParamsValuesRequest();
                prv = pr.Clone();

                prv.From = t;
                prv.To = (t + step < t2) ? t + step : t2;
                t = t + step + 1;
                list.Add(prv);
            }
            return list;
        }
    }
}
