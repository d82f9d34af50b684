/*
 * Reply to a global configuration save that carries only the request type and a result code. The
 * Serialize and Deserialize overrides add nothing to the base fields, so the wire form is the base
 * reply alone.
 */
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Shrani ostale nastavitve
    /// </summary>
    public class GlobalCfgSaveReply : GaltavanReply
    {
        #region LIFECIKLUS

        public GlobalCfgSaveReply() : base(RequestType.GlobCfgSave, ResultCodes.Ok)
        {
        }

        public GlobalCfgSaveReply(ResultCodes code) : base(RequestType.GlobCfgSave, code)
        {
        }

        /// <summary>
        /// The result code is the only state to copy.
        /// </summary>
        public GlobalCfgSaveReply Clone()
        {
            return new GlobalCfgSaveReply(ResultCode);
        }

        #endregion

        #region Sistemas
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
        }

        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
        }
        #endregion
    }
}
