/*
 * Describes a user's permissions as lists of rights, clients, modules and properties. The
 * constructor sets each list to a new empty list, so none is null right after construction.
 * PropertyDto keeps its value as text and exposes an integer reading of it.
 */
using System;
using System.Collections.Generic;

namespace MyCarWebApi.Application.Shared.UserPermissions
{
    public class MyCarUserPermissionsDto
    {
        public MyCarUserPermissionsDto()
        {
            UserRights = new List<string>();
            Clients = new List<string>();
            Modules = new List<string>();
            Properties = new List<PropertyDto>();
        }
        public List<string> UserRights { get; set; }
        public List<string> Clients { get; set; }
        public List<string> Modules { get; set; }
        public List<PropertyDto> Properties { get; set; }


    }

    public class PropertyDto : IProperty
    {
        public int    Id          { get; set; }
        public string Name        { get; set; }
        public byte   Type        { get; set; }
        /// <summary>
        /// Parses ValueString. Null or unparseable text gives 0, so this never returns null even
        /// though it is int?. For example, "42" gives 42 and "4.2" gives 0.
        /// </summary>
        public int?   Value       { 
            get {
                int value = 0;
                bool success = Int32.TryParse(ValueString, out value);
                if (success) return value;
                return 0;
            } 
        }
        public string ValueString { get; set; }
    }
}
