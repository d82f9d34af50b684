/*
 * Holds one timestamped parameter reading whose raw long Value GetValue scales by the matching
 * Parameter's Precision; Clone and the binary format carry all four fields.
 */
using System.IO;
using System.Collections.Generic;
using Torlafen.DataTypes;

namespace DataObjects
{
    public class ParamValue: ISerialize
    {
        public int  IdParam;
        public int  IdParamType;
        public int  Time;
        public long Value;

        //************ Methods ************************************
        public object GetValue(List<ParamValue> values, List<Parameter> pList)
        {
            // Looks up this IdParam in pList, then takes the reading from the matching entry in
            // values, not from this instance. A missing definition returns -2.0 and a missing
            // reading returns -3.0, both as boxed doubles. A SwitchState reading returns the raw
            // long, and any other type returns Value times Precision.
            bool isBool = IdParamType == (int)ParamTypes.SwitchState;
            var p = pList.Find( op => op.IdParam == IdParam);
            if ( p == null ) return isBool ? (object) (-2.0) : (object) (-2.0) ;

            var s = values.Find(op => op.IdParam == p.IdParam);
            if ( s == null ) return isBool ? (object) (-3.0) : (object) (-3.0);
            
            if ( isBool )  return s.Value;

            return s.Value * p.Precision;
        }

        public ParamValue Clone()
        {
            return new ParamValue
                       {
                           IdParam     = IdParam,
                           IdParamType = IdParamType,
                           Time        = Time,
                           Value       = Value,
                       };
        }

        public void Serialize(BinaryWriter bw)
        {
            bw.Write(IdParam);
            bw.Write(IdParamType);
            bw.Write(Time);
            bw.Write(Value);
        }

        public void Deserialize(BinaryReader br)
        {
            IdParam     = br.ReadInt32();
            IdParamType = br.ReadInt32();
            Time        = br.ReadInt32();
            Value       = br.ReadInt64();
        }
    }
}
