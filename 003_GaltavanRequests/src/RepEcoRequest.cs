/*
 * Asks for an eco report over the From to To range, selected by report type and by optional lists
 * of vehicle and person IDs. Serialize writes the base fields, the two range values, the report
 * type as one byte and then each ID list preceded by its count, and Deserialize reads them back in
 * the same order.
 */
using System;
using System.IO;
using System.Collections.Generic;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Vrne eko porocilo
    /// </summary>
    public class RepEcoRequest : GaltavanRequest
    {
        #region VARIABLES

        /// <summary>
        /// Values are serialized as a single byte, so they must stay within 0 to 255.
        /// </summary>
        public enum EcoRequestType { All, Vehicles, Persons }

        /// <summary>
        /// Od kdaj
        /// </summary>
        public int From;

        /// <summary>
        /// Do kdaj
        /// </summary>
        public int To;

        /// <summary>
        /// Vrsta poročila
        /// </summary>
        public EcoRequestType ReqType = EcoRequestType.Vehicles;

        /// <summary>
        /// seznam vozil. če je prazen, vrne vsa vozila katerih id je vozilo 
        /// (ali voznik)
        /// </summary>
        public List<int> VehiclesIDs = new List<int>();

        /// <summary>
        /// Seznam voznikov
        /// </summary>
        public List<int> PersonsIDs = new List<int>();
        #endregion
        
        #region LIFECIKLUS

        public RepEcoRequest() : base(RequestType.RepEco)
        {
        }

        /// <summary>
        /// Copies the ID values into new lists so the copy and the original can be edited
        /// independently; PersonsIDs on the copy is already a fresh list from its field
        /// initializer.
        /// </summary>
        public RepEcoRequest Clone()
        {
            RepEcoRequest req = new RepEcoRequest();
            req.SessionID = SessionID;
            req.From = From;
            req.To = To;
            req.ReqType = ReqType;
            req.VehiclesIDs = new List<int>();
            foreach(int i in VehiclesIDs)
            {
                req.VehiclesIDs.Add(i);
            }
            foreach(int i in PersonsIDs)
            {
                req.PersonsIDs.Add(i);
            }
            return req;
        }
        #endregion

        #region Sistemas
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(From);
            bw.Write(To);
            // The reader casts this byte straight back to EcoRequestType without checking that it
            // is a defined value.
            bw.Write((byte)ReqType);
            bw.Write(VehiclesIDs.Count);
            for(int i = 0 ; i < VehiclesIDs.Count ; i++)
            {
                bw.Write(VehiclesIDs[i]);
            }
            bw.Write(PersonsIDs.Count);
            for(int i = 0 ; i < PersonsIDs.Count ; i++)
            {
                bw.Write(PersonsIDs[i]);
            }
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            From = br.ReadInt32();
            To = br.ReadInt32();
            ReqType = (EcoRequestType)br.ReadByte();
            // IDs are appended to the existing lists, so this expects a freshly constructed
            // request.
            int cnt = br.ReadInt32();
            for(int i = 0 ; i < cnt ; i++)
            {
                VehiclesIDs.Add(br.ReadInt32());
            }
            cnt = br.ReadInt32();
            for(int i = 0 ; i < cnt ; i++)
            {
                PersonsIDs.Add(br.ReadInt32());
            }
        }
        #endregion
    }
}
