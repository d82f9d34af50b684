/*
 * Frame types of the EyeTekOnline protocol. A FrameRequests or initial frame code plus 128 gives
 * its answer: Initialization 1 becomes 129, Measure 3 becomes 131, and Configure 2 becomes
 * Configuration 130. FrameReplies repeats 129 and 131.
 */
namespace Torlafen.SharedObj.EyeTekOnline
{
    public enum FrameDataType
    {
        Unknown         = 0,
        Initialization  = 1,
        Measure         = 3,
        InitializationConfirmation = 129,
        MeasureConfirmation = 131,
        Configuration   = 130,
        Position        = 132,

        OutputsSet      = 133,
        Outputs         = 134,
        Telemetric      = 135
    }

    public enum FrameReplies
    {
        Initialization  = 129,
        Measure         = 131,
    }

    public enum FrameRequests
    {
        Unknown         = 000,
        Configure       = 002,
        GetPosition     = 004,
        SetOutputs      = 005,
        GetOutputs      = 006,
        GetTelemtric    = 007,
    }
}
