/*
 * Declares a contract that accepts one measurement element at a time.
 */
using System.Net.Sockets;

namespace FentaTo.Measurement
{
    public interface Measurement
    {
        void PickMeasure(MeasurementElement value);
    }
}
