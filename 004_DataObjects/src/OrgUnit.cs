/*
 * Holds an organization unit with its owner ids, name and archive flag. Clone copies the four
 * fields, and Serialize writes them in the same order that Deserialize reads them.
 */
using System.IO;

namespace DataObjects
{
  public class OrgUnit : ISerialize
  {
    public int IdOwner;
    public int IdOwnerParent;
    public string Name = "";
    public bool Archived;

    /// <summary>
    /// Returns the copy of the organization unit.
    /// </summary>
    /// <returns>deep copy of organization unit</returns>
    public OrgUnit Clone()
    {
      // Name is a string and so is shared, but strings are immutable, which leaves this copy fully
      // independent.
      return new OrgUnit()
      {
        IdOwner = IdOwner,
        IdOwnerParent = IdOwnerParent,
        Name = Name,
        Archived = Archived
      };
    }

    #region Serializacija
    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdOwner);
      bw.Write(IdOwnerParent);
      bw.Write(Name);
      bw.Write(Archived);
    }

    public void Deserialize(BinaryReader br)
    {
      IdOwner = br.ReadInt32();
      IdOwnerParent = br.ReadInt32();
      Name = br.ReadString();
      Archived = br.ReadBoolean();
    }
    #endregion
  }
}
