/*
 * Holds a person's identity, contact fields and RFID, and formats a display name. Clone copies all
 * fields, and the class serializes ten fields in a fixed order that Deserialize reads back.
 */
using System;
using System.IO;

namespace DataObjects
{
  public class Person : ISerialize
  {
    public int IdPerson;
    public int IdOwner;
    /// <summary>
    /// Unlike the other strings, Name has no initializer, so it is null after the parameterless
    /// constructor.
    /// </summary>
    public string Name;
    public string LastName = "";
    public string MobilePhone = "";
    public string Mail = "";
    public long RFID;
    public bool HavePhoto;
    public bool Archived;
    public int IdUser = -1;

    public Person()
    {
    }

    /// <summary>
    /// The parameters take the last name before the first name; fName goes into Name.
    /// </summary>
    public Person(int id, string lName, string fName, long rfid)
    {
      IdPerson = id;
      Name = fName;
      LastName = lName;
      RFID = rfid;
    }

    public override string ToString()
    {
      // An empty trim array trims trailing whitespace, so LastName "Lee" with an empty or null
      // Name formats as "Lee " and then becomes "Lee".
      return string.Format("{0} {1}", LastName, Name).TrimEnd(new char[] { });
    }

    /// <summary>
    /// Returns the copy of a person
    /// </summary>
    /// <returns>deep copy of person</returns>
    public Person Clone()
    {
      return new Person()
      {
        IdPerson = IdPerson,
        IdOwner = IdOwner,
        Name = Name,
        LastName = LastName,
        MobilePhone = MobilePhone,
        Mail = Mail,
        RFID = RFID,
        HavePhoto = HavePhoto,
        Archived = Archived,
        IdUser = IdUser
      };
    }

    #region Serializacija
    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdPerson);
      bw.Write(IdOwner);
      bw.Write(Name);
      bw.Write(LastName);
      bw.Write(MobilePhone);
      bw.Write(Mail);
      bw.Write(RFID);
      bw.Write(HavePhoto);
      bw.Write(Archived);
      bw.Write(IdUser);
    }

    public void Deserialize(BinaryReader br)
    {
      IdPerson = br.ReadInt32();
      IdOwner = br.ReadInt32();
      Name = br.ReadString();
      LastName = br.ReadString();
      MobilePhone = br.ReadString();
      Mail = br.ReadString();
      RFID = br.ReadInt64();
      HavePhoto = br.ReadBoolean();
      Archived = br.ReadBoolean();
      IdUser = br.ReadInt32();
    }
    #endregion
  }
}
