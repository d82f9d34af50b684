/*
 * Caches route segments for one vehicle in a per-vehicle file and fills in missing time ranges
 * from the server. Update takes the cached span from the first segment's start to the last
 * segment's stop and requests only the parts of the asked range outside that span. Each part is
 * split into requests of at most RoutesRequest.MaxDaysRange days, and the replies are appended and
 * re-sorted by start time. Progress goes to the CacheRequest held in mReq, and a timeout on it
 * stops further fetching.
 */
using Galtavan;
using Galtavan.Requests;
using DataObjects;
using System;
using System.Collections.Generic;
using System.IO;
using FentaTo.Log;
using AppsLibrary.Cache;
using AppsLibrary.Communication;

namespace AppsLibrary
{
	public class CObjRoutes : CObj
	{
		public int IdVehicle;
		/// <summary>
		/// Write and Read use this name, not the base one, so each vehicle has its own file;
		/// IdVehicle 7 gives routes37.dat.
		/// </summary>
		protected string FileName { get { return string.Format("routes3{0}.dat", IdVehicle); } }

		/// <summary>
		/// Set at the start of each Update so that UpdRoutes can check it for a timeout and add
		/// progress steps to it.
		/// </summary>
		private CacheRequest mReq;

		public List<RouteSegment> Routes = new List<RouteSegment>();

		//first time & last time : AKA from & to
		private int F1 = -1;//if -1 - not valid range
		private int F2 = -1;

		public CObjRoutes(int idVehicle) : base("routes3.dat") 
		{
			IdVehicle = idVehicle;
		}

		public override void Serialize(BinaryWriter bw)
		{
			bw.Write(Routes.Count);
			for (int i = 0; i < Routes.Count; i++)
				Routes[i].Serialize(bw);
		}

		public override void Deserialize(BinaryReader br)
		{
			// Clears first, so a Read replaces the in-memory segments instead of adding to them.
			Routes.Clear();
			int count = br.ReadInt32();
			for (int i = 0; i < count; i++)
			{
				RouteSegment segment = new RouteSegment();
				segment.Deserialize(br);
				Routes.Add(segment);
			}
		}

		public CObjRoutes Clone()
		{
			CObjRoutes c_routes = new CObjRoutes(IdVehicle);

			c_routes.Routes = new List<RouteSegment>();
			foreach (RouteSegment item in Routes)
				c_routes.Routes.Add(item.Clone());

			return c_routes;
		}

		public override bool Write(string dir)
		{
			FileStream fileStream = null;
			BinaryWriter binaryWriter = null;

			try
			{
				if (!Directory.Exists(dir))
					Directory.CreateDirectory(dir);

				fileStream = new FileStream(dir + FileName, FileMode.Create);
				binaryWriter = new BinaryWriter(fileStream);

				Serialize(binaryWriter);

				binaryWriter.Close();
				fileStream.Close();
			}
			catch (System.Exception ex)
			{
				Logs.Log(Logs.LogLevel.Error, ex);
				return false;
			}
			finally
			{
				if (binaryWriter != null)
					binaryWriter.Close();
				if (fileStream != null)
					fileStream.Close();
			}
			return true;
		}

		public override bool Read(string dir)
		{
			if (!File.Exists(dir + FileName))
				return false;

			FileStream fileStream = null;
			BinaryReader binaryReader = null;

			try
			{
				fileStream = new FileStream(dir + FileName, FileMode.Open, FileAccess.Read);
				binaryReader = new BinaryReader(fileStream);

				Deserialize(binaryReader);

				binaryReader.Close();
				fileStream.Close();
			}
			catch (System.Exception ex)
			{
				Logs.Log(Logs.LogLevel.Error, ex);
				return false;
			}
			finally
			{
				if (binaryReader != null)
					binaryReader.Close();
				if (fileStream != null)
					fileStream.Close();
			}
			return true;
		}

		public ResultCodes Update(CacheRequest cReq)
		{
			mReq = cReq;
			RoutesRequest req = (RoutesRequest)cReq.RequestParams;
			int t1 = req.From;
			int t2 = req.To;

			// An empty or reversed range fetches nothing and still reports Ok.
			if (t1 >= t2) //error in request
				return ResultCodes.Ok;

			SetCacheRange();

			ResultCodes res = ResultCodes.Ok;
			if (F1 < 0 && F2 < 0) //empty cache
				res = UpdRoutes(t1, t2, 0);
			else
			{
				// Before the cache: t1..F1 - 1 (the server includes To, and the route at F1 is
				// cached), weighted against the after part. Example: request 0..1000, cache
				// 300..800 gives 0..299 and 800..1000.
				if (res == ResultCodes.Ok)
					res = UpdRoutes(t1, F1 - 1, t2 - F2);
				// Runs only if the earlier part succeeded. When the request lies wholly inside the
				// cache, e.g. 400..700 with a cache of 300..800, both parts are reversed ranges
				// and nothing is fetched.
				if (res == ResultCodes.Ok)
					res = UpdRoutes(F2, t2, F1 - t1);
			}

			return res;
		}

		public List<RouteSegment> GetDataFromMem(RoutesRequest req)
        {
            List<RouteSegment> segments = new List<RouteSegment>();

            foreach (RouteSegment part in Routes)
            {
                // Strict bounds: a segment starting exactly at From or To is left out. The cached
                // instances themselves are returned, not clones.
                if (part.StartTime > req.From && part.StartTime < req.To)
                    segments.Add(part);
            }

            return segments;
        }

		public void ClearOlderData()
        {
            // The cut-off is three months before local now, converted by Tools.ToMyCarTime for
            // comparison with StartTime.
            DateTime pDate = DateTime.Now.AddMonths(-3);
            int pDateUnix = DataObjects.Tools.ToMyCarTime(pDate);

            for (int i = 0; i < Routes.Count; i++)
            {
                if (Routes[i].StartTime < pDateUnix)
                {
                    Routes.RemoveAt(i);
                    // Steps back after removing so that the element which moved into slot i is
                    // checked too.
                    i--;
                }
            }
        }

        /// <summary>
        /// Unlike Update, adds nothing to Routes: each returned segment is flagged IsCompleteRoute
        /// = false, and any failure returns null.
        /// </summary>
        public List<RouteSegment> GetNotCompletedRoutes(RoutesNotCompleteRequest aReq)
        {
            CommRequest commReq = CommRequestMgr.SendRequest(aReq, 200);
            if (commReq == null || commReq.RequestResult != ReqResult.Ok || commReq.ResultCode != ResultCodes.Ok)
            {
                return null;
            }

            RoutesReply routesReply = (RoutesReply)commReq.AReply;
            if (routesReply != null)
            {
                if (routesReply.Segments != null)
                    foreach (RouteSegment segment in routesReply.Segments)
                        segment.IsCompleteRoute = false;

                return routesReply.Segments;
            }
            return null;
        }

		private ResultCodes UpdRoutes(int t1, int t2, int otherRange)
		{
			if (t1 >= t2)
				return ResultCodes.Ok; //exit


			double percent = GetPercent(t1, t2, otherRange);
			List<RoutesRequest> lstReqs = DivideToRanges(t1, t2);

			ResultCodes res = ResultCodes.Ok;
			if (mReq.RequestResult == ReqResult.Timeout) //request timeout
				return res;

			// Splits this part's share of progress evenly; e.g. percent 60 over 3 ranges gives
			// steps of 20, added after the first two ranges only, so 40 is reported here.
			double step = percent / lstReqs.Count;
			int counter = 0;
			foreach (RoutesRequest req in lstReqs)
			{
				counter++;
				
				res = UpdOneRange(req);
				if (mReq.RequestResult == ReqResult.Timeout) //request timeout
					break;
				
				if (res != ResultCodes.Ok)
					break;

				if (counter != lstReqs.Count)
					mReq.AddProgressStep(step);
			}

			// Sorting runs even after a failure or timeout, since SetCacheRange takes the span
			// from the first and last elements.
			Routes.Sort((p1, p2) => p1.StartTime.CompareTo(p2.StartTime));

			return res;
		}

		private ResultCodes UpdOneRange(RoutesRequest aReq)
		{
			CommRequest commReq = CommRequestMgr.SendRequest(aReq, 200);

            if (commReq == null || commReq.RequestResult != ReqResult.Ok || commReq.ResultCode != ResultCodes.Ok)
            {
                // A failure returns the request's own code, or Fail when no request object came
                // back.
                ResultCodes resultCode = ResultCodes.Fail;
                if (commReq != null)
                    resultCode = commReq.ResultCode;

                return resultCode;
            }

            RoutesReply routesReply = (RoutesReply)commReq.AReply;
			if (routesReply != null)
			{
				if (routesReply.Segments != null)
					Routes.AddRange(routesReply.Segments);
			}
			
			//update range
			return commReq.ResultCode;
		}

		private double GetPercent(int t1, int t2, int otherRange)
		{
			if (otherRange <= 0)
				return 100;

			// Gives this part a share of progress by length; e.g. part 0..299 with otherRange 200
			// gives 299*100/499, about 59.9.
			return ((t2 - t1) * 100.0) / ((double)(t2 - t1) + otherRange);
		}

		private List<RoutesRequest> DivideToRanges(int t1, int t2)
		{
			List<RoutesRequest> lstReqs = new List<RoutesRequest>();
			// The bounds are inclusive, so each chunk spans MaxDaysRange days; with R for
			// RANGE_MAX, 0..2R splits into 0..R and R+1..2R.
			const int RANGE_MAX = RoutesRequest.MaxDaysRange * 24 * 3600 - 1;
			int r1 = t1;
			while (r1 < t2) //lets take r1 to r2 for RANGE_MAX or less if last
			{
				RoutesRequest rReq = new RoutesRequest();
				rReq.From = r1;
				rReq.To = ((r1 + RANGE_MAX) < t2 ? (r1 + RANGE_MAX) : t2);
				rReq.VehicleId = this.IdVehicle;
				r1 = r1 + RANGE_MAX + 1; //next round take first time skip 1 second of the end
				lstReqs.Add(rReq);
			}
			return lstReqs;
		}

		private void SetCacheRange()
		{
			F1 = -1;
			F2 = -1;

			if (Routes == null)
				return;
			int count = Routes.Count;
			if (count == 0)
				return;

			F1 = Routes[0].StartTime;
			// F2 is the StopTime of the last segment in StartTime order, which depends on the sort
			// done in UpdRoutes.
			F2 = Routes[count - 1].StopTime;
		}
	}
}
