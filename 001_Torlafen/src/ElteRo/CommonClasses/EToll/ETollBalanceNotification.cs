/*
 * Carries one vehicle's e-toll balance reading, with the client name and the date of the reading,
 * as a binary-serializable data holder.
 */
using System;


namespace ElteRo.CommonClasses.EToll
{
    [Serializable()]
    public class ETollBalanceNotification
    {
        public string ClientName { get; set; }
        public int IdETollBalance { get; set; }
        public double Balance { get; set; }
        public DateTime BalanceDate { get; set; }
        public int IdVehicle { get; set; }
    }
}
