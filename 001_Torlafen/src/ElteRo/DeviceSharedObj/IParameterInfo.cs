/*
 * Describes how a device parameter is encoded: byte width, signedness, allowed range, scaling
 * multiplier and unit, plus any bit fields packed inside it.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj
{
    /// <summary> Description of data signedness </summary>
    public enum ESignType
    {
        Signed,
        Unsigned,
        Variable,
    }

    public interface IParameterInfo
    {
        int ID { get; }
        string Name { get; }
        int BytesCount { get; }
        ESignType SignType { get; }
        long MinValue { get; }
        long MaxValue { get; }
        double Multiplier { get; }
        string Unit { get; }
        string Description { get; }
        string DevSupport { get; }

        /// <summary>
        /// Returns the bit fields of this parameter as IBinParameterInfo entries.
        /// </summary>
        List<IBinParameterInfo> GetBinaryParamList();
    }
}
