namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    /// <summary>
    /// One I/O element of an AVL record: the raw bytes and the value scaled by the parameter
    /// catalogue (TeltonikaParametersInfo).
    /// </summary>
    public class ParamValue
    {
        public int ID { get; set; }
        /// <summary>
        /// Raw value bytes as sent (big-endian).
        /// </summary>
        public byte[] VarValue { get; set; }
        public bool BValue { get; set; }
        /// <summary>
        /// LValue times the catalogue multiplier.
        /// </summary>
        public double DValue { get; set; }
        public long LValue { get; set; }
        /// <summary>
        /// Set when the value lies outside the catalogue's minimum..maximum.
        /// </summary>
        public bool ValueError { get; set; }
    }
}
