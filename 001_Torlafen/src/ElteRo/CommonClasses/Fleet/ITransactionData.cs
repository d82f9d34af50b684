/*
 * Describes one fuel card transaction from a fleet account and how it turns into a vehicle
 * expense. ConvertToExpence receives an IVehicleFinder, whose FindVehicleID maps a registration
 * number and fuel card to a vehicle ID, so the conversion can look up the vehicle the transaction
 * belongs to.
 */
using System;
using Torlafen.DataTypes;
using ElteRo.CommonClasses.Expences;

namespace ElteRo.CommonClasses.Fleet
{
    public enum FleetAccountType
    {
        /// <summary>
        /// ORLEN is the only account type listed.
        /// </summary>
        ORLEN
    }
    public enum AccountConnectionState
    {
        Unknow,
        Active,
        Error
    }

    public interface ITransactionData
    {
        long ID { get; set; }
        /// <summary> Идентификатор транзакции </summary>
        string IDFloty { get; set; }
        /// <summary> Номер карты </summary>
        string NumerKarty { get; set; }
        string NumerRej { get; set; }
        /// <summary> Номер АЗС </summary>
        int IDStacji { get; set; }
        string Miejscowosc { get; set; }
        string EAN { get; set; }
        string NazwaProduktu { get; set; }
        double PobranaIlosc { get; set; }
        string JM { get; set; }
        double Cena { get; set; }
        double Wartosc { get; set; }
        int LicznikKM { get; set; }
        /// <summary> Идентификатор машины в системе заказчика </summary>
        string MPK { get; set; }
        string GrProdukut { get; set; }
        string KatPojazdu { get; set; }
        string VAT { get; set; }
        string NumerFaktury { get; set; }
        string Imie { get; set; }
        string Nazwisko { get; set; }
        string DaneKosztowe { get; set; }
        string DaneDodatkowe { get; set; }
        int? IdStacjiLocOperator { get; set; }
        DateTime DataTransakcji { get; set; }
        /// <summary>
        /// MeasureUnit has only a getter and is typed, while JM holds the unit as settable free
        /// text.
        /// </summary>
        MeasureUnits MeasureUnit { get; }

        /// <summary>
        /// The finder comes in as an argument on each call rather than being held by the
        /// transaction.
        /// </summary>
        IVehicleExpense ConvertToExpence(IVehicleFinder vehicleFinder);
    }
}
