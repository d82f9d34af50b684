/*
 * Tachograph service state: none, card reader present, or card present.
 */
namespace Shared.Communication3
{
    public enum ETachoServiceState
    {
        None = 0x00,
        CardReaderPresent   = 0x01,
        CardPresent         = 0x02,
    }
}
