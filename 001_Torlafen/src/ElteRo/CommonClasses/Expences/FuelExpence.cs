/*
 * Models a vehicle expense generically over its extra-parameter type, so fuel expenses carry
 * FuelExpenceParams and other expenses carry the base params. The constructor creates an empty
 * params object. The XML methods round-trip that object through the shared serializer, and
 * SetExtraParams replaces it wholesale.
 */
using System;
using System.Xml.Serialization;
using Torlafen.DataTypes;
using FentaTo;

namespace ElteRo.CommonClasses.Expences
{
    public class VehicleExpense<T> : IVehicleExpense
        where T: ExtraExpenseParams, new()
    {
        public int ID { get; set; }
        public int VehicleID { get; set; }
        public DateTime Time { get; set; }
        public FMExpenseTypes ExpenseType { get; set; }
        public float Value { get; set; }
        public decimal? Cost { get; set; }
        public MeasureUnits? JM { get; set; }
        public int? IdWorker { get; set; }
        public T ExtraParams { get; protected set; }

        public VehicleExpense()
        {
            ExtraParams = new T();
        }

        /// <summary>
        /// Exposes the typed params as the base type for callers that only see IVehicleExpense.
        /// </summary>
        public ExtraExpenseParams GetExtraParams()
        {
            return ExtraParams;
        }

        public string GetExtraParamsXml()
        {
            if (ExtraParams != null)
                return XmlSerializationSupport.Instance.SerializeToXml( ExtraParams, true );

            return null;
        }

        public void SetExtraParams( string xml )
        {
            // Capitalised booleans are lowercased because XML boolean parsing accepts only
            // lowercase true and false, so Full would otherwise fail to read; a null xml throws
            // here.
            xml = xml.Replace( ">True<", ">true<" ).Replace( ">False<", ">false<" );
            XmlSerializationSupport serializer = XmlSerializationSupport.Instance;
            ExtraParams = serializer.DeserializeFormXml<T>( xml );
        }
    }

    public class FuelExpence : VehicleExpense<FuelExpenceParams>, IFuelExpence
    { }

    public class OtherExpence : VehicleExpense<ExtraExpenseParams>
    { }
}
