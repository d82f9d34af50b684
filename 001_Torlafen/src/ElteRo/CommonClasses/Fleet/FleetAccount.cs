/*
 * Maps a list of fleet card accounts to and from an FBTConfig XML root, with one ACCOUNT element
 * per entry and uppercase element names. Accounts compare equal by type and user name only, so
 * password, state and the other fields do not affect list lookups or hashing.
 */
using System.Collections.Generic;
using System.Xml.Serialization;
using FentaTo;

namespace ElteRo.CommonClasses.Fleet
{
    [XmlRoot("FBTConfig")]
    public class FleetAccounts : List<ACCOUNT>
    {
        public FleetAccounts() { }
    }

    public class ACCOUNT : System.IEquatable<ACCOUNT>
    {
        [XmlElement(ElementName = "TYPE")]
        public FleetAccountType Type { get; set; }

        [XmlElement(ElementName = "USER")]
        public string User { get; set; }

        [XmlElement(ElementName = "PASS")]
        public string Password { get; set; }

        [XmlElement(ElementName = "FLEET_ID")]
        public string FleetID { get; set; }

        [XmlElement(ElementName = "ENABLED")]
        public bool Enabled { get; set; }

        [XmlElement(ElementName = "DESC")]
        public string Desc { get; set; }

        [XmlIgnore]
        public AccountConnectionState State { get; set; }

        /// <summary>
        /// The state enum is stored as its integer; any integer read from XML is accepted, even one
        /// with no matching enum member.
        /// </summary>
        [XmlElement(ElementName = "STATE")]
        public int StateInteger
        {
            get { return (int)State; }
            set { State = (AccountConnectionState)value; }
        }

        public override bool Equals(object obj)
        {
            return obj is ACCOUNT && Equals((ACCOUNT)obj);
        }

        /// <summary>
        /// User names compare case-sensitively; a null other or a null User on this account throws.
        /// </summary>
        public bool Equals(ACCOUNT other)
        {
            return this.Type == other.Type && this.User.Equals( other.User );
        }

        /// <summary>
        /// Combines the same two fields Equals uses, treating a null user as 0, so equal accounts
        /// hash equally.
        /// </summary>
        public override int GetHashCode()
        {
            return ((int)Type * 397) ^ (User == null ? 0 : User.GetHashCode());
        }
    }
}
