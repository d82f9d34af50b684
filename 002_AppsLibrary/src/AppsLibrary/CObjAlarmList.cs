/*
 * Keeps one list of alarm objects for a single AlarmUserType in memory, fills it from server
 * requests and saves it as a versioned binary file. LoadList picks a start time, which is one
 * month ago or the DetectTime of the newest stored alarm, whichever is later. It then calls
 * UpdatePeriod, which sends an AlarmsListRequest and appends the reply's alarms. ClearOlderData
 * and GetDataFromMem both filter on mTimeFrom, and LastAPIReq limits how often LoadList calls the
 * server. Write and Read move the list to and from disk through Serialize and Deserialize, and
 * Read drops the data when its stored version differs. CObjAlarmsCnt wraps an alarm count reply.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FentaTo.Log;
using Galtavan.Requests;
using DataObjects;
using AppsLibrary.Communication;

namespace AppsLibrary {

    /// <summary>
    /// Wraps an AlarmsCountReply whose notification, alarm and area alarm counters all start at
    /// zero.
    /// </summary>
    public class CObjAlarmsCnt  {
        public Galtavan.Requests.AlarmsCountReply Reply = new Galtavan.Requests.AlarmsCountReply();
        public CObjAlarmsCnt()  {
            Reply.Notifications = 0;
            Reply.Alarms = 0;
            Reply.AreaAlarms = 0;
        }
        /// <summary>
        /// Returns a new wrapper holding the result of Reply.Clone() rather than this wrapper's
        /// reply object.
        /// </summary>
        public CObjAlarmsCnt Clone() {
            CObjAlarmsCnt obj = new CObjAlarmsCnt();
            obj.Reply =  new Galtavan.Requests.AlarmsCountReply();
            obj.Reply = Reply.Clone();
            return obj;
        }

    }

    public class CObjAlarmsList : CObj {
        private DataObjects.AlarmUserType mListType;
        private Int64 mTimeFrom;


        /// <summary>
        /// For a list type whose ToString gives "X", this yields "alerts_X.dat". Write and Read
        /// append it straight to dir, so dir must already end with a path separator.
        /// </summary>
        string FileName {
            get {
                string str = string.Format("alerts_{0}.dat", mListType.ToString());
                return str;
            }
        }
   
        private DataObjects.AlarmUserType ListType {
            get {
                return mListType;
            }
        }
   
        /// <summary>
        /// Holds the version actually read from disk, while Serialize always writes VersionStatic.
        /// Read compares the two.
        /// </summary>
        public  Int16 Version = VersionStatic;
        public static readonly Int16 VersionStatic = 5;

        private long TimeFrom {
            get {
                return mTimeFrom;
            }
        }

        /// <summary>
        /// New alarms are added at the end. FindLastTime takes the last element's DetectTime as the
        /// point to resume from, and GetDataFromMem reads from the end to get the newest first.
        /// </summary>
        public List<DataObjects.AlarmObj> Alarms = new List<DataObjects.AlarmObj>();
        /// <summary>
        /// MaxRows caps how many alarms GetDataFromMem returns. ApiReqSec is how many seconds
        /// LoadList with cnt 0 waits before it asks the server again.
        /// </summary>
        private const int MaxRows = 500;
        private const int ApiReqSec = 60;

        public CObjAlarmsList(Galtavan.Requests.AlarmsListRequest req) : base("alarms_.dat") {
            mListType = req.ListType;
            mTimeFrom = req.TimeFrom;
        }
        public CObjAlarmsList(DataObjects.AlarmUserType type, Int64 timeFrom) : base("alarms_.dat") {
            mListType = type;
            mTimeFrom = timeFrom;
        }
        /// <summary>
        /// Sets the start time to one month before now, converted with Tools.ToMyCarTimeLong.
        /// </summary>
        public CObjAlarmsList(DataObjects.AlarmUserType type) : base("alarms_.dat") {
            int periodInMonths = 1;
            DateTime tmFrom = DateTime.Now.AddMonths(-periodInMonths);

            mListType = type;
            mTimeFrom = Tools.ToMyCarTimeLong(tmFrom);
        }

        /// <summary>
        /// Layout is an Int16 version, an Int32 count, then each alarm's own serialization.
        /// Deserialize must read the fields in this same order.
        /// </summary>
        public override void Serialize(System.IO.BinaryWriter bw) {
            bw.Write(VersionStatic);
            bw.Write(Alarms.Count);
            for (int i = 0; i < Alarms.Count; i++) {
                 Alarms[i].Serialize(bw);
            }
        }

        /// <summary>
        /// Clears the list before reading, so a reread replaces the data instead of adding to it.
        /// The version is stored even when it differs, and Read rejects it afterwards.
        /// </summary>
        public override void Deserialize(System.IO.BinaryReader br) {
            Version = br.ReadInt16();
            Alarms.Clear();
            Int32 cnt = br.ReadInt32();
            for (int i = 0; i < cnt; i++) {
                DataObjects.AlarmObj p = new DataObjects.AlarmObj();
                p.Deserialize(br);
                Alarms.Add(p);
            }
        }

        /// <summary>
        /// Passes the list type and start time through a request object, and copies each alarm with
        /// AlarmObj.Clone. The new object's LastAPIReq is MinValue, so its first LoadList always
        /// asks the server.
        /// </summary>
        public CObjAlarmsList  Clone() {
            Galtavan.Requests.AlarmsListRequest request = new Galtavan.Requests.AlarmsListRequest() {
                TimeFrom = this.TimeFrom,
                ListType = this.ListType
            };
            CObjAlarmsList res = new CObjAlarmsList(request);
            res.Alarms = new List<DataObjects.AlarmObj>();
            foreach(DataObjects.AlarmObj alarm in this.Alarms) {
                res.Alarms.Add(alarm.Clone());
            }

            return res;
        }

        /// <summary>
        /// Set only after a reply that carries a list. MinValue means no request has been made yet.
        /// </summary>
        DateTime LastAPIReq = DateTime.MinValue;

        /// <summary>
        /// Creates the directory if it is missing and overwrites any existing file. Any exception
        /// is logged and gives false. The closes in finally run again after those in try, and
        /// closing an already closed stream is allowed.
        /// </summary>
        public override bool Write(string dir) {
            Logs.Log(Logs.LogLevel.Debug, "Write: path:{0}", dir + FileName);
            System.IO.FileStream fs = null;
            System.IO.BinaryWriter bw = null;
            try {
                if (!System.IO.Directory.Exists(dir))  System.IO.Directory.CreateDirectory(dir);
                fs = new System.IO.FileStream(dir + FileName, System.IO.FileMode.Create);
                bw = new System.IO.BinaryWriter(fs);
                Serialize(bw);
                bw.Close();
                fs.Close();
            } catch (Exception e) {
                Logs.Log(FentaTo.Log.Logs.LogLevel.Error, e);
                return false;
            } finally {
                if (bw != null) bw.Close();
                if (fs != null) fs.Close();
            }
            return true;
        }

        /// <summary>
        /// A missing file gives false with no log. The catch clears the list because Deserialize
        /// may have filled it partly before failing. A version mismatch also clears the list and
        /// returns false.
        /// </summary>
        public override bool Read(string dir) {
            if (!System.IO.File.Exists(dir + FileName))  {
                //File not found - normal situation on application start
                return false;
            }

            Logs.Log(Logs.LogLevel.Debug, "Read: path:{0}", dir + FileName);
            BinaryReader br = null;
            FileStream fs = null;
            try  {
                fs = new System.IO.FileStream(dir + FileName, System.IO.FileMode.Open, System.IO.FileAccess.Read);
                br = new System.IO.BinaryReader(fs);
                Deserialize(br);
                br.Close();
                fs.Close();
            } catch (Exception e) {
                Alarms.Clear();
                Logs.Log(Logs.LogLevel.Error, e);
                return false;
            } finally {
                if (br != null) br.Close();
                if (fs != null) fs.Close();
            }
            if (Version != VersionStatic)  {
                Alarms.Clear();
                return false;
            }
            return true;
        }

        /// <summary>
        /// Skips the server only when cnt is 0, the last request was under 60 s ago and the list
        /// holds alarms. Otherwise it resumes from the later of two times: one month ago, or the
        /// last alarm's DetectTime. If the last alarm is from 3 days ago, that time is used. If
        /// there is none (-1) or it is older than a month, one month ago is used.
        /// </summary>
        public ResultCodes LoadList(int cnt) {
            if (cnt == 0 && DateTime.Now < LastAPIReq.AddSeconds(ApiReqSec) && Alarms.Count > 0)
                return ResultCodes.Ok;

            int periodInMonths = 1;
            //in case older alerts are deleted from memory:
            Int64 lastTime = FindLastTime();
            Int64 fromTime = Tools.ToMyCarTimeLong(DateTime.Now.AddMonths(-periodInMonths));
            if (lastTime > 0 && lastTime > fromTime)
                fromTime = lastTime;

            return UpdatePeriod(fromTime);
        }

        /// <summary>
        /// Moves mTimeFrom to one month ago and removes older alarms in place. After RemoveAt, i--
        /// and cnt-- keep the index on the element that shifted down. For example, removing index 2
        /// of 5 checks the new index 2 next, with cnt now 4.
        /// </summary>
        public void ClearOlderData() {
            int periodInMonths = 1;
            Int64 fromTime = Tools.ToMyCarTimeLong(DateTime.Now.AddMonths(-periodInMonths));
            this.mTimeFrom = fromTime;
            int cnt = this.Alarms.Count;
            for (int i = 0; i < cnt; i++) {
                if (this.Alarms[i].DetectTime < fromTime) {
                    this.Alarms.RemoveAt(i);
                    i--;
                    cnt--;
                }
            }
        }

        /// <summary>
        /// Walks from the end, so the result is newest first. It keeps only alarms with DetectTime
        /// strictly after mTimeFrom, up to MaxRows (500). It returns the stored objects themselves,
        /// not clones.
        /// </summary>
        public List<DataObjects.AlarmObj> GetDataFromMem() {
            List<DataObjects.AlarmObj> list = new List<DataObjects.AlarmObj>();
            int cnt = Alarms.Count - 1, added = 0;
            for (; cnt >= 0; cnt--) {
                DataObjects.AlarmObj alarm = Alarms[cnt];
                if (alarm.DetectTime > this.mTimeFrom && added < MaxRows)  {
                    list.Add(alarm);
                    added++;
                }
            }
            return list;
        }

        /// <summary>
        /// Marks only the first alarm with a matching ID as read. Returns false when no ID matches.
        /// </summary>
        public bool SetReaded(Int32 id) {
            foreach (DataObjects.AlarmObj alarm in Alarms) {
                if (alarm.ID == id) {
                    alarm.Readed = true;
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Sends the request with 160 passed to SendRequest. On failure it returns the request's
        /// ResultCode, or Fail when no request object came back. On success it appends the reply's
        /// alarms without checking for ones already held.
        /// </summary>
        ResultCodes UpdatePeriod(Int64 timeFrom) {
            AlarmsListRequest request = new AlarmsListRequest();
            request.ListType = mListType;
            request.TimeFrom = timeFrom;
            Logs.Log(Logs.LogLevel.Debug, "AlarmsListRequest send. FromTime:{0},  listType:{1}", Tools.FromMyCarTimeLong(timeFrom), mListType);
            CommRequest req = CommRequestMgr.SendRequest(request, 160);
            if (req == null || req.RequestResult != ReqResult.Ok || req.ResultCode != ResultCodes.Ok) {
                ResultCodes resC = ResultCodes.Fail;
                if (req != null)
                    resC = req.ResultCode;
                Logs.Log(Logs.LogLevel.Debug, "UpdatePeriod() ERRROR: {0} ", resC);
                return resC;
            }
            AlarmsListReply res = (AlarmsListReply)req.AReply;
            if (res != null && res.Alarms != null) {
                Alarms.AddRange(res.Alarms);
                LastAPIReq = DateTime.Now;
            }
            Logs.Log(Logs.LogLevel.Debug, "UpdatePeriod() OK,  AlarmsCnt: {0} ", (res != null && res.Alarms != null) ? res.Alarms.Count : 0);
            return req.ResultCode;
        }

        /// <summary>
        /// Returns -1 for a null or empty list, which LoadList's lastTime &gt; 0 test treats as no
        /// stored alarm.
        /// </summary>
        Int64 FindLastTime() {
            if (Alarms == null) return -1;
            int i = Alarms.Count;
            if (i == 0) return -1;
            return Alarms[i - 1].DetectTime;
        }
    }
}
