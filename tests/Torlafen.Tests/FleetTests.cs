using System;
using System.IO;
using System.Linq;
using System.Xml.Serialization;
using ElteRo.CommonClasses;
using ElteRo.CommonClasses.Expences;
using ElteRo.CommonClasses.Orlen;
using Torlafen.DataTypes;
using Xunit;

namespace Torlafen.Tests
{
    public class FleetTests
    {
        class Car : IVehicleDto
        {
            public int IdMo { get; set; }
            public string RegistrationNr { get; set; }
            public string GlobalId { get; set; }
            public string FuelCardNr { get; set; }
        }

        const string Xml = @"<?xml version=""1.0"" encoding=""utf-8""?>
<Transakcje xmlns=""http://tempuri.org/"">
  <Transakcja><Lp>1</Lp><ID>9001</ID><NumerKarty>7000 1111</NumerKarty><NumerRej>wx 1234</NumerRej>
    <GrProdukut>01</GrProdukut><JM>L</JM><PobranaIlosc>52.5</PobranaIlosc><Wartosc>330.75</Wartosc>
    <LicznikKM>120500</LicznikKM><NumerFaktury>FV/1/2024</NumerFaktury><DataTransakcji>2024-03-05 14:30:00</DataTransakcji></Transakcja>
  <Transakcja><Lp>2</Lp><ID>9002</ID><NumerRej>KR 777</NumerRej>
    <GrProdukut>81</GrProdukut><JM>l</JM><PobranaIlosc>10</PobranaIlosc><Wartosc>45</Wartosc><DataTransakcji>2024-03-06 08:00:00</DataTransakcji></Transakcja>
  <Transakcja><Lp>3</Lp><ID>9003</ID><NumerKarty>7000 3333</NumerKarty>
    <GrProdukut>03</GrProdukut><JM>L</JM><PobranaIlosc>40</PobranaIlosc><Wartosc>260</Wartosc><DataTransakcji>2024-03-07 09:15:00</DataTransakcji></Transakcja>
  <Transakcja><Lp>4</Lp><ID>9004</ID><NumerRej>PO 0000</NumerRej>
    <GrProdukut>99</GrProdukut><JM>SZT</JM><PobranaIlosc>1</PobranaIlosc><Wartosc>20</Wartosc><DataTransakcji>2024-03-08 10:00:00</DataTransakcji></Transakcja>
</Transakcje>";

        [Fact]
        public void Transakcje_TurnedIntoExpenses_ThroughDefaultOrlenVehicleFinder()
        {
            var finder = new DefaultOrlenVehicleFinder(new[]
            {
                new Car { IdMo = 1, RegistrationNr = "WX1234", FuelCardNr = "70001111" },
                new Car { IdMo = 2, RegistrationNr = "WE 5555", GlobalId = "FLOTA-KR777-A" },
                new Car { IdMo = 3, RegistrationNr = "DW 3333", FuelCardNr = "7000 3333" },
            });
            var list = (Transakcje)new XmlSerializer(typeof(Transakcje)).Deserialize(new StringReader(Xml));
            Assert.Equal(4, list.Count);
            var expenses = list.Select(t => t.ConvertToExpence(finder)).ToList();

            // By plate (spaces and case ignored): a fuel purchase.
            var fuel = Assert.IsType<FuelExpence>(expenses[0]);
            Assert.Equal(1, fuel.VehicleID);
            Assert.Equal(FMExpenseTypes.Fuel, fuel.ExpenseType);
            Assert.Equal(330.75m, fuel.Cost);
            Assert.Equal(52.5f, fuel.Value);
            Assert.Equal(MeasureUnits.L, fuel.JM);
            Assert.Equal(new DateTime(2024, 3, 5, 14, 30, 0, DateTimeKind.Local).ToUniversalTime(), fuel.Time);
            Assert.Equal(FuelTypes.ON, fuel.ExtraParams.FuelType);
            Assert.Equal(120500.0, fuel.ExtraParams.Counter);
            Assert.Equal("FV/1/2024", fuel.ExtraParams.InvoiceNumber);
            Assert.Equal("FuelBuyTransactions", fuel.ExtraParams.Source);

            // By global id; AdBlue counts as exploitation, not fuel.
            var adBlue = Assert.IsType<OtherExpence>(expenses[1]);
            Assert.Equal(2, adBlue.VehicleID);
            Assert.Equal(FMExpenseTypes.Exploitation, adBlue.ExpenseType);

            // No plate: by fuel card.
            Assert.Equal(3, expenses[2].VehicleID);
            Assert.Equal(FuelTypes.NPb95, ((FuelExpence)expenses[2]).ExtraParams.FuelType);

            // Nothing matches: -1; a product counted in units is of unknown type.
            Assert.Equal(-1, expenses[3].VehicleID);
            Assert.Equal(FMExpenseTypes.Unknow, expenses[3].ExpenseType);
            Assert.Equal(MeasureUnits.Unit, expenses[3].JM);
        }

        [Fact]
        public void DefaultOrlenVehicleFinder_AmbiguousOrEmptyKeysGiveNoVehicle()
        {
            var finder = new DefaultOrlenVehicleFinder(new[]
            {
                new Car { IdMo = 1, RegistrationNr = "WX1", GlobalId = "WX1-A", FuelCardNr = "1" },
                new Car { IdMo = 2, RegistrationNr = "WX1", GlobalId = "WX1-B", FuelCardNr = "2" },
            });
            // Two vehicles share the plate and the global ids both contain it; the card decides.
            Assert.Null(finder.FindVehicleID("WX1", null));
            Assert.Equal(2, finder.FindVehicleID("WX1", "2"));
            Assert.Null(finder.FindVehicleID("", null));
            Assert.Null(new DefaultOrlenVehicleFinder(new Car[0]).FindVehicleID("WX1", "1"));
        }
    }
}
