/*
 * SMS flags and delivery states. SMSFlags is a [Flags] byte with one bit per property, so all
 * eight together make 255.
 */
using System;

namespace Torlafen.SMS
{
    [Flags]
    public enum SMSFlags : byte
    {
        WaitForReply = 1,
        WaitEternity = 2,
        Alarm = 4,
        UserSMS = 8,
        Notice = 16,
        DeviceConfig = 32,
        DriverReply = 64,
        FullMessage = 128,
    }

    public enum SMSState : byte
    {
        New = 0,
        Sended = 1,
        Error = 2,
        Readed = 3,
        LimitReached = 4,
    }
}
