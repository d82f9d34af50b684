/*
 * Frame type numbers of the ITekV2 protocol. From 0 to 27 the codes come in pairs: each even value
 * is a request and the next odd value is its response, so a response code is its request code plus
 * one, for example RequestGetConfig 14 and ResponseGetConfig 15.
 */
namespace ElteRo.DeviceSharedObj.ITekV2
{
    public enum EITekV2FrameType : int
    {
        RequestInit                             = 000,
        ResponseInit                            = 001,

        RequestSetTelemetryRecordsTransfer      = 002,
        ResponseSetTelemetryRecordsTransfer     = 003,

        RequestTelemetryRecord                  = 004,
        ResponseTelemetryRecord                 = 005,

        RequestTelemetryRecordDiff              = 006,
        ResponseTelemetryRecordDiff             = 007,

        RequestGetActualTelemetryData           = 008,
        ResponseGetActualTelemetryData          = 009,

        /// <summary>
        /// Leading zeros such as 010 are still decimal in C#, not octal, so this value is ten and
        /// its response is eleven.
        /// </summary>
        RequestSetOutState                      = 010,
        ResponseSetOutState                     = 011,

        RequestSetConfig                        = 012,
        ResponseSetConfig                       = 013,

        RequestGetConfig                        = 014,
        ResponseGetConfig                       = 015,

        /// <summary>
        /// Firmware handling uses three request and response pairs, start, packet and validate,
        /// numbered 16 through 21.
        /// </summary>
        RequestFirmwareStart                    = 016,
        ResponseFirmwareStart                   = 017,

        RequestFirmwarePacket                   = 018,
        ResponseFirmwarePacket                  = 019,

        RequestFirmwareValidate                 = 020,
        ResponseFirmwareValidate                = 021,

        RequestSetTime                          = 022,
        ResponseSetTime                         = 023,

        RequestGetTime                          = 024,
        ResponseGetTime                         = 025,

        RequestTachoTransaction                 = 026,
        ResponseTachoTransaction                = 027,

        /// <summary>
        /// At 254 this sits far outside the paired range 0 to 27 and has no matching response
        /// member.
        /// </summary>
        RequestTelemetryRecordVirtual           = 254,
    }
}
