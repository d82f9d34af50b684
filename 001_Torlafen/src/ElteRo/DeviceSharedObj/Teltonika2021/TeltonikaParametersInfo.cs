/*
 * Keeps a single lazily created catalogue of parameter descriptions, grouped first by device
 * subtype and then by parameter ID. The catalogue is filled once when the TeltonikaSetupDefault,
 * TeltonikaSetupFMB640 and TeltonikaSetupFMB640CAN classes are constructed with the shared
 * dictionary. Lookups return null for an unknown subtype or ID, and the overloads without a device
 * type use subtype 0.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public partial class TeltonikaParametersInfo
    {
        #region Singleton members
        private static TeltonikaParametersInfo Instance;
        /// <summary>
        /// Builds the catalogue on first use; later calls return the same instance.
        /// </summary>
        public static TeltonikaParametersInfo GetInstance()
        {
            if (Instance == null)
                Instance = new TeltonikaParametersInfo();
            return Instance;
        }
        #endregion

        Dictionary<ETeltonikaSubtype, Dictionary<int, TeltonikaParamInfo>> Parameters = new Dictionary<ETeltonikaSubtype, Dictionary<int, TeltonikaParamInfo>>();

        #region Contructors and initializers
        private TeltonikaParametersInfo()
        {
            Initialize();
        }

        void Initialize()
        {
            // The setup objects are not kept; each one is constructed with the shared dictionary
            // to fill in its entries.
            new TeltonikaSetupDefault(Parameters);
            new TeltonikaSetupFMB640(Parameters);
            new TeltonikaSetupFMB640CAN(Parameters);
        }
        #endregion

        #region Public functions

        public TeltonikaParamInfo GetParamInfo(int id)
        {
            return GetParamInfo(0, id);
        }

        /// <summary>
        /// devType is cast straight to ETeltonikaSubtype, so the number must match the enum value
        /// under which a setup class stored its table.
        /// </summary>
        public TeltonikaParamInfo GetParamInfo(int devType, int id)
        {
            if (!Parameters.TryGetValue((ETeltonikaSubtype)devType, out var dict))
                return null;

            if (!dict.TryGetValue(id, out var paramInfo))
                return null;

            return paramInfo;
        }

        public IBinParameterInfo GetBinaryParamInfo(int id, ulong bitmask)
        {
            return GetBinaryParamInfo(0, id, bitmask);
        }

        /// <summary>
        /// Returns null when the subtype, the parameter ID or the exact bitmask is not found.
        /// </summary>
        public IBinParameterInfo GetBinaryParamInfo(int devType, int id, ulong bitmask)
        {
            if (!Parameters.TryGetValue((ETeltonikaSubtype)devType, out var dict))
                return null;

            if (!dict.TryGetValue(id, out var paramInfo))
                return null;

            return paramInfo.GetBinaryParamInfo(bitmask);
        }

        public List<TeltonikaParamInfo> GetParamInfoList()
        {
            return GetParamInfoList(0);
        }

        /// <summary>
        /// Returns null for an unknown subtype, but a new list, which may be empty, for a known
        /// one.
        /// </summary>
        public List<TeltonikaParamInfo> GetParamInfoList(int devType)
        {
            if (!Parameters.TryGetValue((ETeltonikaSubtype)devType, out var dict))
                return null;

            return new List<TeltonikaParamInfo>(dict.Values);
        }
        #endregion
    }
}
