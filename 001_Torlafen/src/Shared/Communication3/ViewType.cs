/*
 * Selects one of six views, or None at zero.
 */
namespace Shared.Communication3 {
  public enum ViewType {
    None = 0,
    DeviceInfo = 1,
    DeviceData = 2,
    AggregStatus = 3,
    Log = 4,
    FileDBStats = 5,
    SrvState = 6
  }
}
