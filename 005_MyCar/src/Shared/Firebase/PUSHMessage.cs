/*
 * Plain data carriers for a push message: a typed message with descriptive strings, a time,
 * optional start coordinates and a list of NameValueJM entries.
 */
using System;
using System.Collections.Generic;

using ElteRo;

namespace MyCar.Shared.Firebase
{
    public class PUSHMessage
    {
        public EPUSHMsgType MsgType { get; set; }

        public string Name { get; set; }

        public string VehName { get; set; }

        public string Owner { get; set; }

        public DateTime Time { get; set; }

        public string Details { get; set; }

        public double? StartLat { get; set; } = null;

        public double? StartLon { get; set; } = null;

        public List<NameValueJM> Params = new List<NameValueJM>();
    }

    public class NameValueJM
    {
        public string Name { get; set; }

        public string Value { get; set; }

        public string JM { get; set; }
    }

    public enum EPUSHMsgType
    {
        /// <summary>
        /// Numbering starts at 1, so an unset MsgType, whose default is 0, matches none of these
        /// names.
        /// </summary>
        Alert = 1,
        Schedule = 2,
        Notification = 3
    }
}
