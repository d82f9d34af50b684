/*
 * Holds the text of a command frame together with its quantity byte and, depending on the codec,
 * either a timestamp or an IMEI. The IMEI is stored in decimal form, converted from a value whose
 * hexadecimal digits spell the decimal digits, and GetIMEIhex converts it back.
 */
using System;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    public class TeltonikaCommands
    {
        #region Properties
        public string CommandsString { get; private set; }
        public byte Quantity { get; private set; }
        public DateTime Timestamp { get; private set; }
        public ulong IMEI { get; private set; }

        /// <summary>
        /// Inverse of the conversion done by the IMEI constructor: a stored 123 yields 0x123.
        /// </summary>
        public ulong GetIMEIhex()
        {
            return IMEIuint2hex(IMEI);
        }
        #endregion

        #region Initialization
        public TeltonikaCommands(string commands, byte quantity)
        {
            CommandsString = commands;
            Quantity = quantity;
        }

        public TeltonikaCommands(string commands, byte quantity, DateTime timestamp)
        {
            CommandsString = commands;
            Quantity = quantity;
            Timestamp = timestamp;
        }

        /// <summary>
        /// The IMEI arrives as it was read from the frame, with each hex nibble holding one decimal
        /// digit.
        /// </summary>
        public TeltonikaCommands(string commands, byte quantity, ulong imei)
        {
            CommandsString = commands;
            Quantity = quantity;
            IMEI = IMEIhex2uint(imei);
        }

        /// <summary>
        /// Reads the value one nibble at a time, lowest first, and reweights each nibble as a
        /// decimal digit; for example, 0x123 gives 3*1 + 2*10 + 1*100 = 123. Zero gives zero.
        /// </summary>
        private static ulong IMEIhex2uint(ulong imei)
        {
            ulong tmp = 0;
            ulong counter = 1;
            while (imei > 0)
            {
                tmp += (imei % 0x10) * counter;
                imei /= 0x10;
                counter *= 10;
            }
            return tmp;
        }

        /// <summary>
        /// Mirror of IMEIhex2uint: it peels off decimal digits and places each in its own nibble,
        /// so 123 gives 3 + 2*0x10 + 1*0x100 = 0x123.
        /// </summary>
        private static ulong IMEIuint2hex(ulong imei)
        {
            ulong tmp = 0;
            ulong counter = 1;
            while (imei > 0)
            {
                tmp += (imei % 10) * counter;
                imei /= 10;
                counter *= 0x10;
            }
            return tmp;
        }
        #endregion
    }
}
