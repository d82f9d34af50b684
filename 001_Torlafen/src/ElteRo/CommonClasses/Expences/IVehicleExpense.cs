using System;
using System.Xml.Serialization;
using Torlafen.DataTypes;

namespace ElteRo.CommonClasses.Expences
{
    /// <summary>
    /// Contract for a single vehicle expense. Fuel records extend it through IFuelExpence.
    /// </summary>
    public interface IVehicleExpense
    {
        /// <summary>
        /// Первичный ключ
        /// </summary>
        int ID { get; set; }
        /// <summary>
        /// Идентификатор машины
        /// </summary>
        int VehicleID { get; set; }
        /// <summary>
        /// Дата
        /// </summary>
        DateTime Time { get; set; }
        /// <summary>
        /// Тип расхода
        /// </summary>
        FMExpenseTypes ExpenseType { get; set; }
        /// <summary>
        /// Величина расхода.
        /// При расходе топлива - кол-во топлива
        /// </summary>
        float Value { get; set; }
        /// <summary>
        /// Расход в валюте (цена, стоимость)
        /// </summary>
        decimal? Cost { get; set; }
        /// <summary>
        /// Идентификатор объекта КП
        /// </summary>
        int? IdWorker { get; set; }
        /// <summary>
        /// Единица измерения
        /// </summary>
        MeasureUnits? JM { get; set; }

        ElteRo.CommonClasses.Expences.ExtraExpenseParams GetExtraParams();
        /// <summary>
        /// GetExtraParamsXml and SetExtraParams are the two directions of the XML text form of the
        /// extra parameters. GetExtraParams returns the object form.
        /// </summary>
        string GetExtraParamsXml();
        void SetExtraParams(string xml);
    }
}
