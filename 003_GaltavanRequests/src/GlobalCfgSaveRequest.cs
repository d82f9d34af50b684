/*
 * Sends a global configuration to be saved. After the base request fields it writes the session ID
 * as a 64-bit integer and then the configuration, and Deserialize reads them back in that order.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Shrani "Ostale nastavitve"
    /// </summary>
    public class GlobalCfgSaveRequest : GaltavanRequest
    {
        #region VARIABLES
        public GlobalConfig Config = new GlobalConfig();
        #endregion
        
        #region LIFECIKLUS

        public GlobalCfgSaveRequest() : base(RequestType.GlobCfgSave)
        {
        }

        public GlobalCfgSaveRequest Clone()
        {
            GlobalCfgSaveRequest req = new GlobalCfgSaveRequest();
            req.SessionID = SessionID;
            // Uses Config.Clone() rather than sharing this request's Config reference.
            req.Config = Config.Clone();
            return req;
        }

        #endregion

        #region Sistemas
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(SessionID);
            Config.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            SessionID  = br.ReadInt64();
            // Reads into the existing Config instance, which on a fresh request is the one created
            // by the field initializer.
            Config.Deserialize(br);
        }
        #endregion
    }
}
