namespace ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription
{
    /// <summary>
    /// Kinds a telemetric value's raw bits can be read as; Unknown is zero, the value of an unset
    /// field.
    /// </summary>
    public enum ETelemetricValueType
    {
        Unknown             = 0,
        Unsigned            = 1,
        Signed              = 2,
        Bit                 = 3,
        VarChar             = 4,
        Hex                 = 5,
        Signed_BE           = 6,
        Unsigned_BE         = 7,
    }
}
