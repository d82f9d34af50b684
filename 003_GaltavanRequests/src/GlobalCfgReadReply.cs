/*
 * Carries the global configuration back to the client as the reply to a global configuration read.
 * Serialize writes the base reply fields followed by Config, and Deserialize reads them in the
 * same order, so the two must change together.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Prebere ostale nastavitve
    /// </summary>
    public class GlobalCfgReadReply : GaltavanReply
    {
        #region VARIABLES
        public GlobalConfig Config = new GlobalConfig();
        #endregion
        
        #region LIFECIKLUS

        public GlobalCfgReadReply() : base(RequestType.GlobCfgRead, ResultCodes.Ok)
        {
        }

        public GlobalCfgReadReply(ResultCodes code) : base(RequestType.GlobCfgRead, code)
        {
        }

        /// <summary>
        /// The copy gets Config.Clone() rather than this reply's Config reference.
        /// </summary>
        public GlobalCfgReadReply Clone()
        {
            GlobalCfgReadReply rep = new GlobalCfgReadReply(ResultCode);
            rep.Config = Config.Clone();
            return rep;
        }
        #endregion

        #region Sistemas
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            Config.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            // Reads into a new object and assigns it only once it has been fully read, so an
            // exception mid-read leaves the previous Config in place.
            GlobalConfig cfg = new GlobalConfig();
            cfg.Deserialize(br);
            Config = cfg;
        }
        #endregion
    }
}
