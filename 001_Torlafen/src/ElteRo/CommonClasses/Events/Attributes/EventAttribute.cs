/*
 * Enums for an event attribute's kind, a route's private, work or unspecified type, and whether it
 * is described.
 */
namespace ElteRo.CommonClasses.Events.Attributes
{
    public enum AttributeType
    {
        RouteType = 1,
        Describe = 2,
    }

    public enum WorkerRouteType
    {
        Private = 0,
        Work = 1,
        Unspecified = 2
    }

    public enum DescribeOption
    {
        NotDescribed = 0,
        Described = 1
    }
}
