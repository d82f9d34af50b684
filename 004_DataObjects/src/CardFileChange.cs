/*
 * Notes one change to a record in a card file, copies it field by field, and serializes it as a
 * fixed 17-byte record: the card file as an int, the record id, a long change value and an
 * operation byte.
 */
using System.IO;

namespace DataObjects
{
  /// <summary>
  /// Class representing information about card file changed 
  /// </summary>
  public class CardFileChange : ISerialize
  {
    public Torlafen.DataTypes.CardFiles CardFile;
    public int IdRecord;
    public long LastChange;
    public byte Operation;

    public CardFileChange()
    {

    }

    public CardFileChange Clone()
    {
      return new CardFileChange()
      {
        CardFile = CardFile,
        IdRecord = IdRecord,
        LastChange = LastChange,
        Operation = Operation
      };
    }

    #region ISerialize Members

    public void Serialize(BinaryWriter bw)
    {
      bw.Write((int)CardFile);
      bw.Write(IdRecord);
      bw.Write(LastChange);
      bw.Write(Operation);
    }

    public void Deserialize(BinaryReader br)
    {
      // The int is cast straight to the enum, so values outside its named members pass through
      // unchecked.
      CardFile = (Torlafen.DataTypes.CardFiles)br.ReadInt32();
      IdRecord = br.ReadInt32();
      LastChange = br.ReadInt64();
      Operation = br.ReadByte();
    }

    #endregion
  }
}
