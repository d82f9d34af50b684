/*
 * Reads a fuel-card transaction record from XML and turns it into a vehicle expense. The product
 * group code selects the fuel type, and the unit text selects the measure unit. Together these
 * choose the expense type, which in turn picks a FuelExpence or an OtherExpence. ConvertToExpence
 * fills in the amount, cost, UTC time and vehicle, then copies the invoice number and, for fuel,
 * the fuel type and odometer into the extra parameters. Transakcje wraps a list of these records
 * for the list XML root.
 */
using System;
using System.Xml.Serialization;
using Torlafen.DataTypes;
using ElteRo.CommonClasses.Expences;
using ElteRo.CommonClasses.Fleet;
using FentaTo;

namespace ElteRo.CommonClasses.Orlen
{
    [XmlRoot("Transakcja", Namespace = "http://tempuri.org/")]
    public class Transakcja : ITransactionData
    {
        public Transakcja()
        { }

        public int Lp { get; set; }
        public long ID { get; set; }
        public string IDFloty { get; set; }
        public string NumerKarty { get; set; }
        public string NumerRej { get; set; }
        public int IDStacji { get; set; }
        public string Miejscowosc { get; set; }
        public string EAN { get; set; }
        public string NazwaProduktu { get; set; }
        public double PobranaIlosc { get; set; }
        public string JM { get; set; }
        public double Cena { get; set; }
        public double Wartosc { get; set; }
        public int LicznikKM { get; set; }
        public string MPK { get; set; }
        public string GrProdukut { get; set; }
        public string KatPojazdu { get; set; }
        public string VAT { get; set; }
        public string NumerFaktury { get; set; }
        public string Imie { get; set; }
        public string Nazwisko { get; set; }
        public string DaneKosztowe { get; set; }
        public string DaneDodatkowe { get; set; }
        public int? IdStacjiLocOperator { get; set; }

        [XmlIgnore]
        public DateTime DataTransakcji { get; set; }

        /// <summary>
        /// Maps a trimmed, case-insensitive "L" to litres and "SZT" to units; anything else,
        /// including empty, is None.
        /// </summary>
        [XmlIgnore]
        public MeasureUnits MeasureUnit
        {
            get
            {
                if (String.IsNullOrEmpty(JM))
                    return MeasureUnits.None;

                string jm = JM.Trim().ToUpper();

                if (jm == "L")
                    return MeasureUnits.L;

                if (jm == "SZT")
                    return MeasureUnits.Unit;

                return MeasureUnits.None;
            }
        }

        /// <summary>
        /// Written with a fixed pattern, but reading accepts any text DateTime.Parse understands
        /// and marks the result as local time, so that ToUniversalTime converts it.
        /// </summary>
        [XmlElement("DataTransakcji")]
        public string DataTransakcjiString
        {
            get { return DataTransakcji.ToString("yyyy-MM-dd HH:mm:ss"); }
            set { DataTransakcji = new DateTime(DateTime.Parse(value).Ticks, DateTimeKind.Local); }
        }

        /// <summary>
        /// Several group codes map to one fuel type, and codes must match exactly, including the
        /// leading zero.
        /// </summary>
        private static System.Collections.Generic.Dictionary<string, FuelTypes> FuelGrups = new System.Collections.Generic.Dictionary<string, FuelTypes>()
		{
			{"01", FuelTypes.ON},
			{"02", FuelTypes.ON},
			{"03", FuelTypes.NPb95},
			{"04", FuelTypes.NPb98},
			{"05", FuelTypes.NPb98},
			{"06", FuelTypes.LPG},
			{"07", FuelTypes.OE},
			{"08", FuelTypes.ON},
			{"81", FuelTypes.AdBlue}
		};

        public IVehicleExpense ConvertToExpence(IVehicleFinder vehicleFinder)
        {
            IVehicleExpense expence = CreateExpence();
            expence.Cost = Convert.ToDecimal(Wartosc);
            expence.ExpenseType = GetExpenceType();
            expence.JM = MeasureUnit;

            // Local time is converted to UTC; for example, 12:00 local at UTC+2 becomes 10:00.
            expence.Time = DataTransakcji.ToUniversalTime();
            expence.Value = (float)PobranaIlosc;
            // -1 marks that no single vehicle could be identified.
            expence.VehicleID = vehicleFinder.FindVehicleID(NumerRej, NumerKarty) ?? -1;

            // Runs after CreateExpence, so the params object already has the subtype matching the
            // expense type.
            SetupExtraParams(expence.GetExtraParams());

            return expence;
        }

        private void SetupExtraParams(ExtraExpenseParams extraParams)
        {
            extraParams.Source = "FuelBuyTransactions";
            extraParams.InvoiceNumber = NumerFaktury;

            // Only fuel params get a fuel type and counter; an odometer of zero or less is stored
            // as no reading.
            if (extraParams is FuelExpenceParams)
                SetupFuelExtraParams((FuelExpenceParams)extraParams);
        }

        private void SetupFuelExtraParams(FuelExpenceParams extraParams)
        {
            extraParams.FuelType = GetFuelType();
            extraParams.Counter = LicznikKM > 0 ? (double?)LicznikKM : null;
        }

        private ExtraExpenseParams CreateExtraParams(FMExpenseTypes expenseTypes)
        {
            if (expenseTypes == FMExpenseTypes.Fuel)
                return new FuelExpenceParams();

            return new ExtraExpenseParams();
        }

        private IVehicleExpense CreateExpence()
        {
            if (GetExpenceType() == FMExpenseTypes.Fuel)
                return new FuelExpence();

            return new OtherExpence();
        }

        /// <summary>
        /// AdBlue is checked first, so it counts as an exploitation cost even though it is measured
        /// in litres; other litre products are fuel, and everything else is Unknow.
        /// </summary>
        private FMExpenseTypes GetExpenceType()
        {
            if (GetFuelType() == FuelTypes.AdBlue)
                return FMExpenseTypes.Exploitation;

            if (MeasureUnit == MeasureUnits.L)
                return FMExpenseTypes.Fuel;

            return FMExpenseTypes.Unknow;
        }

        private FuelTypes GetFuelType()
        {
            // Null is checked first because a dictionary lookup throws on a null key.
            if (GrProdukut != null && FuelGrups.ContainsKey(GrProdukut))
                return FuelGrups[GrProdukut];

            return FuelTypes.Unknown;
        }
    }

    [XmlRoot("Transakcje", Namespace = "http://tempuri.org/")]
    public class Transakcje : System.Collections.Generic.List<Transakcja>
    {
        public Transakcje()
            : base()
        { }
    }
}
