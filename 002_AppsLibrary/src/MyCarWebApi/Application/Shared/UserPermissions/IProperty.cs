/*
 * Read-only view of an identified, named, typed property with an optional integer value and a
 * string value.
 */
namespace MyCarWebApi.Application.Shared.UserPermissions
{
    public interface IProperty
    {
        int Id { get; }
        string Name { get; }
        byte Type { get; }
        int? Value { get; }
        string ValueString { get; }
    }
}
