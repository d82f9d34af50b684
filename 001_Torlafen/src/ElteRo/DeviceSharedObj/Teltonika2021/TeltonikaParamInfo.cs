/*
 * Describes one Teltonika I/O parameter: its size, sign, range, scaling, unit and text. It can
 * also hold a set of named bit flags, each keyed by its bitmask, that describe individual bits of
 * the value.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public class TeltonikaParamInfo : IParameterInfo
    {
        #region Properties
        public int ID { get; private set; }
        public string Name { get; private set; }
        public int BytesCount { get; private set; }
        public ESignType SignType { get; private set; }
        public long MinValue { get; private set; }
        public long MaxValue { get; private set; }
        public double Multiplier { get; private set; }
        public string Unit { get; private set; }
        public string Description { get; private set; }
        public string DevSupport { get; private set; }
        #endregion

        /// <summary>
        /// Keyed by the exact bitmask, so a value containing several flags has to be looked up one
        /// mask at a time.
        /// </summary>
        private Dictionary<ulong, IBinParameterInfo> BinaryParameters = new Dictionary<ulong, IBinParameterInfo>();

        #region Initialization
        public TeltonikaParamInfo(int id, string name, int bytesCount, ESignType signType, long minValue, long maxValue, double multiplier, string unit, string description, string devSupport)
        {
            ID = id;
            Name = name;
            BytesCount = bytesCount;
            SignType = signType;
            MinValue = minValue;
            MaxValue = maxValue;
            Multiplier = multiplier;
            Unit = unit;
            Description = description;
            DevSupport = devSupport;
        }
        #endregion

        #region Public functions
        /// <summary>
        /// Dictionary.Add throws if the same bitmask is registered twice for this parameter. Each
        /// flag inherits this parameter's ID.
        /// </summary>
        internal void AddBinaryParamInfo(ulong bitmask, string name, string description, string devSupport)
        {
            BinaryParameters.Add(bitmask, new TeltonikaBinaryParamInfo(ID, bitmask, name, description, devSupport));
        }

        /// <summary>
        /// Returns null when no flag was registered under exactly this mask.
        /// </summary>
        public IBinParameterInfo GetBinaryParamInfo(ulong bitmask)
        {
            if (!BinaryParameters.TryGetValue(bitmask, out var binInfo))
                binInfo = null;

            return binInfo;
        }

        /// <summary>
        /// Returns a new list each time, so changes to the result do not affect the stored flags.
        /// </summary>
        public List<IBinParameterInfo> GetBinaryParamList()
        {
            return new List<IBinParameterInfo>(BinaryParameters.Values);
        }
        #endregion
    }
}
