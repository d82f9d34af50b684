/*
 * Describes one named flag within a Teltonika parameter value. The flag is identified by the
 * owning parameter's ID plus a bitmask, and carries descriptive text and a device-support note;
 * every property is fixed by the constructor.
 */
namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public class TeltonikaBinaryParamInfo : IBinParameterInfo
    {
        #region Properties
        public int ID { get; private set; }
        /// <summary>
        /// Key under which TeltonikaParamInfo stores this entry; lookups need an exact match of the
        /// whole mask.
        /// </summary>
        public ulong Bitmask { get; private set; }
        public string Name { get; private set; }
        public string Description { get; private set; }
        public string DevSupport { get; private set; }
        #endregion

        #region Initialization
        public TeltonikaBinaryParamInfo(int id, ulong bitmask, string name, string description, string devSupport)
        {
            ID = id;
            Bitmask = bitmask;
            Name = name;
            Description = description;
            DevSupport = devSupport;
        }
        #endregion
    }
}
