using System;
using Torlafen.DataTypes;

namespace Torlafen.SharedObj.VT300 {
	public interface VT300Data {
    /// <summary>
    /// Parses the slice of data given by posStart and dataLen and returns the result as a
    /// FrameStatus.
    /// </summary>
    FrameStatus Parse(Byte[] data, Int32 posStart, Int32 dataLen);

		DateTime CreationTime { get; } // Czas utworzenia obiektu na podstawie danych zawartych w ramce
    Int32 PosInFrame { get; } //poźycja w ramce
    Int32 DataLen { get; } //rozmiar danych
    }
}
