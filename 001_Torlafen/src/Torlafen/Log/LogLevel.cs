/*
 * Severity levels stored in one byte, ordered from Trace at zero to FatalError at six.
 */
namespace Torlafen.Log {
    public enum LogLevel : byte {
        Trace = 0x00,
        Debug = 0x01,
        Information = 0x02,
        Event = 0x03,
        Warning = 0x04,
        Error = 0x05,
        FatalError = 0x06
    }
}
