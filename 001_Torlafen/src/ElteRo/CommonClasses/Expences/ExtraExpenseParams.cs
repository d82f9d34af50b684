/*
 * Holds the free-form extra details of a vehicle expense, plus a fuel-specific subclass that
 * serializes under the same XML root element name. A factory picks the subclass from the expense
 * type. For fuel, the nullable counter and the fuel enum are hidden from the serializer and
 * exposed instead through string proxies. These proxies format and parse with a fixed en-US number
 * format and fall back to null or Unknown on bad input.
 */
using System.Globalization;
using System.Xml.Serialization;
using Torlafen.DataTypes;

namespace ElteRo.CommonClasses.Expences
{
    public class ExtraExpenseParams
    {
        public string InvoiceNumber { get; set; }
        public string ExpenseInfo { get; set; }
        public string ExpenseName { get; set; }
        public string Source { get; set; }

        /// <summary>
        /// Returns FuelExpenceParams only for Fuel; every other expense type gets the base class.
        /// </summary>
        public static ExtraExpenseParams CreateExtraParams( FMExpenseTypes forExpenseType )
        {
            if (forExpenseType == FMExpenseTypes.Fuel)
                return new FuelExpenceParams();

            return new ExtraExpenseParams();
        }
    }
    /// <summary>
    /// Without this root name the subclass would serialize under its own class name, so base and
    /// fuel params share one XML shape.
    /// </summary>
    [XmlRoot( "ExtraExpenseParams" )]
    public class FuelExpenceParams : ExtraExpenseParams
    {
        [XmlIgnore]
        public double? Counter { get; set; }

        [XmlIgnore]
        public FuelTypes FuelType { get; set; }

        public bool Full { get; set; }

        [XmlElement("Counter")]
        public string CounterString
        {
            // Writes one decimal with a dot, e.g. 12345.67 becomes "12345.7"; an absent counter
            // becomes empty element text.
            get { return Counter.HasValue ? Counter.Value.ToString( "F1", NFI ) : string.Empty; }
            set
            {
                if (!string.IsNullOrEmpty( value ))
                {
                    double cnt;
                    
                    // Commas become dots first, so "1234,5" parses as 1234.5 under the en-US
                    // format; unparseable or empty text leaves Counter null instead of throwing.
                    if (double.TryParse( value.Replace( ',', '.' ), NumberStyles.Number, NFI, out cnt ))
                        Counter = cnt;
                    else
                        Counter = null;
                }
                else
                    Counter = null;
            }
        }

        [XmlElement("FuelType")]
        public string FuelTypeString
        {
            get { return FuelType.ToString(); }
            set
            {
                if (!string.IsNullOrEmpty( value ))
                {
                    try
                    {
                        // Matching ignores case, so "lpg" and "LPG" give the same member; a name
                        // with no match throws, is logged below, and leaves Unknown.
                        FuelType = (FuelTypes)System.Enum.Parse( typeof( FuelTypes ), value, true );
                    }
                    catch (System.Exception e)
                    {
                        FuelType = FuelTypes.Unknown;
                        FentaTo.Log.Logs.Log( FentaTo.Log.Logs.LogLevel.Error, e, "FuelType " + value + " in FuelExpenseParams is not match to type" );
                    }
                }
                else
                {
                    FuelType = FuelTypes.Unknown;
                }
            }
        }

        /// <summary>
        /// Culture-fixed format, so the XML text does not depend on the machine's regional
        /// settings.
        /// </summary>
        static NumberFormatInfo NFI = new CultureInfo( "en-US", false ).NumberFormat;
    }
}
