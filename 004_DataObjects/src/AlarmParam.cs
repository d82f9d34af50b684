/*
 * Carries one parameter reading and an optional alarm value, and writes a presence flag so that
 * the optional decimal is stored only when it is set.
 */
using System.IO;

namespace DataObjects
{
  public class AlarmParam : ISerialize
  {
    public int IdParameter;
    public decimal MeasureValue;
    public decimal? AlarmValue;
    public AlarmParam()
    {
    }
    public void Serialize(BinaryWriter bw)
    {
      bw.Write(IdParameter);
      bw.Write(MeasureValue);
      bw.Write(AlarmValue.HasValue);

      if (AlarmValue.HasValue)
      {
        bw.Write(AlarmValue.Value);
      }
    }

    public void Deserialize(BinaryReader br)
    {
      IdParameter = br.ReadInt32();
      MeasureValue = br.ReadDecimal();

      // When the flag is false, AlarmValue keeps whatever it held before; a new AlarmParam starts
      // at null.
      if (br.ReadBoolean())
      {
        AlarmValue = br.ReadDecimal();
      }
    }

    public AlarmParam Clone()
    {
      return (AlarmParam)MemberwiseClone();
    }
  }
}
