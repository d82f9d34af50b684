/*
 * Byte offsets gathered while a frame's records are parsed, along with the width of the parameter
 * IDs for that codec.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.Teltonika2021 {

    public class TeltonikaDiagnostic
    {
        /// <summary>
        /// Set to 1 for codec 08 and to 2 for codecs 8E and 16 by TeltonikaFrame before records are
        /// parsed.
        /// </summary>
        public int IDsize { get; set; }
        public List<int> RecordsStartIndexes { get; } = new List<int>(30);
        public List<int> ParamIDStartIndexes { get; } = new List<int>(150);
    }
}
