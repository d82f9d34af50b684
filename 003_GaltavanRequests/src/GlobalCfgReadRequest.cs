/*
 * Asks for global configuration, optionally narrowed to one configuration type. After the base
 * request fields, Serialize writes the session ID as a 64-bit integer and then the type, and
 * Deserialize reads them back in that order.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Prebere "Ostale nastavitve"
    /// </summary>
    public class GlobalCfgReadRequest : GaltavanRequest
    {
        #region VARIABLES
        /// <summary>
        /// Tip konfiguracije ki jo beremo (-1 = vse)
        /// </summary>
        public int GlobalConfigType = -1;

        #endregion
        
        #region LIFECIKLUS

        public GlobalCfgReadRequest() : base(RequestType.GlobCfgRead)
        {
        }

        /// <summary>
        /// Copies the session ID and the configuration type into a fresh request.
        /// </summary>
        public GlobalCfgReadRequest Clone()
        {
            GlobalCfgReadRequest req = new GlobalCfgReadRequest();
            req.SessionID = SessionID;
            req.GlobalConfigType = GlobalConfigType;
            return req;
     
        }

        #endregion

        #region Sistemas
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(SessionID);
            bw.Write(GlobalConfigType);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            // The field order here mirrors Serialize exactly; a mismatch would shift every value
            // read after it.
            SessionID  = br.ReadInt64();
            GlobalConfigType = br.ReadInt32();
        }
        #endregion
    }
}
