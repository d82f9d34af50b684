/*
 * Keeps one shared catalogue of telemetric value descriptions, filled by
 * TelemetricInfoInitialization when GetInstance is first called. The catalogue is indexed twice:
 * by full IDKey for single lookups, and by numeric id for the list of all descriptions sharing
 * that id.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription
{
    /// <summary>
    /// Katalog opisów wartości telemetrycznych ITekV2 (wypełniany przez TelemetricInfoInitialization).
    /// </summary>
    public class TelemetricDataInfo
    {
        #region Singleton members
        private static TelemetricDataInfo Instance;
        private static readonly object Locker = new object();

        public static TelemetricDataInfo GetInstance()
        {
            // The lock ensures the catalogue is built only once, even when several threads call at
            // the same time.
            lock (Locker)
            {
                if (Instance == null)
                    Instance = new TelemetricDataInfo();
                return Instance;
            }
        }
        #endregion

        private readonly Dictionary<TelemetricValueInfo.IDKey, TelemetricValueInfo> ValuesInfo = new Dictionary<TelemetricValueInfo.IDKey, TelemetricValueInfo>();
        private readonly Dictionary<ushort, List<ITelemetricValueInfo>> ValuesInfoByID = new Dictionary<ushort, List<ITelemetricValueInfo>>();

        private TelemetricDataInfo()
        {
            TelemetricInfoInitialization.Initialize(ValuesInfo);
            foreach (var info in ValuesInfo.Values)
            {
                List<ITelemetricValueInfo> list;
                // Several keys can share one id, so each id maps to a list that gathers all their
                // descriptions.
                if (!ValuesInfoByID.TryGetValue((ushort)info.ID, out list))
                {
                    list = new List<ITelemetricValueInfo>();
                    ValuesInfoByID.Add((ushort)info.ID, list);
                }
                list.Add(info);
            }
        }

        /// <summary>
        /// Zwraca nową listę opisów dla danego id (pustą, gdy id nie jest znane); wywołujący może ją uzupełniać.
        /// </summary>
        public List<ITelemetricValueInfo> GetValueDescriptionList(ushort id)
        {
            List<ITelemetricValueInfo> list;
            if (!ValuesInfoByID.TryGetValue(id, out list))
                return new List<ITelemetricValueInfo>();
            // A copy is returned so that callers who add to it leave the shared index unchanged.
            // The description objects themselves are shared, not copied.
            return new List<ITelemetricValueInfo>(list);
        }

        /// <summary>
        /// Zwraca null, gdy nie ma opisu dla klucza.
        /// </summary>
        public ITelemetricValueInfo GetValueDescription(TelemetricValueInfo.IDKey key)
        {
            TelemetricValueInfo info;
            if (!ValuesInfo.TryGetValue(key, out info))
                return null;
            return info;
        }
    }
}
