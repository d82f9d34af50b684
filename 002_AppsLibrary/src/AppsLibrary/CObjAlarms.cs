/*
 * Holds the alarms stored in alarms.dat as a count followed by each alarm's own serialized data,
 * with no version header. Deserialize adds to the current list rather than replacing it, and Clone
 * fills a new instance with clones of every alarm.
 */
using DataObjects;
using System.Collections.Generic;
using System.IO;

namespace AppsLibrary
{
    public class CObjAlarms : CObj
    {
        public List<AlarmObj> Alarms = new List<AlarmObj>();


        public CObjAlarms() : base("alarms.dat") { }

        public override void Serialize(BinaryWriter bw)
        {
            bw.Write(Alarms.Count);
            for (int i = 0; i < Alarms.Count; i++)
                Alarms[i].Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            int count = br.ReadInt32();

            for (int i = 0; i < count; i++)
            {
                AlarmObj alarmobj = new AlarmObj();
                alarmobj.Deserialize(br);
                Alarms.Add(alarmobj);
            }
        }

        public CObjAlarms Clone()
        {
            CObjAlarms c_alarms = new CObjAlarms();

            c_alarms.Alarms = new List<AlarmObj>();
            foreach (AlarmObj item in Alarms)
                c_alarms.Alarms.Add(item.Clone());

            return c_alarms;
        }
    }
}
