/*
 * Driver activity states; None is -1, which leaves zero for Rest.
 */
namespace Shared.Communication3
{
    public enum ETachoWorkState
    {
        None    = -1,
        Rest    = 0,
        Ready   = 1,
        Work    = 2,
        Drive   = 3,
    }
}
