/*
 * Holds per-vehicle and per-person eco report records and supplies the static scoring used for
 * them. Raw counts are normalised to events per 100 km by Count100km, each normalised count or
 * measured value becomes a 0 to 100 item rating where 100 is best, and SafeRating or EcoRating
 * combine item ratings into a weighted total whose weights add up to 100. On the wire the reply
 * writes the base fields, then the vehicle records and then the person records, each list preceded
 * by its count.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataObjects;

namespace Galtavan.Requests
{
    /// <summary>
    /// Vrne eko porocilo
    /// </summary>
    public class RepEcoReply : GaltavanReply
    {
        #region static SAFE DRIVING

        /// <summary>
        /// maksimalno stevilo ovinkov na 100km
        /// </summary>
        public const double Max_TurnsCnt100km = 20;

        /// <summary>
        /// Maksimalno stevilo močnih zaviranj na 100 km
        /// </summary>
        public const double Max_BreakCnt100km = 20;

        /// <summary>
        /// Maksimalno stevilo prekoračitev na 100 km
        /// </summary>
        public const double Max_SpeedCnt100km = 30;

        #region Weights
        /// <summary>
        /// The safe driving weights sum to 100, so a total built from item ratings between 0 and
        /// 100 also stays between 0 and 100.
        /// </summary>
        public const double Weight_Turns = 40;
        public const double Weight_Break = 40;
        public const double Weight_Speed = 20;
        #endregion

        /// <summary>
        /// Calculate the "safe driving" rating
        /// </summary>
        public static double? SafeRating(double? turnsRating, double? brakingRating, double? speedLimitRaiting)
        {
            // A missing item rating counts as 0 instead of making the total null, so a number
            // comes back even when all three inputs are null. Example: turns 75, braking 50 and
            // speed 100 give 30 + 20 + 20 = 70.
            double turns = turnsRating.HasValue ? turnsRating.Value * Weight_Turns / 100 : 0;
            double brake = brakingRating.HasValue ? brakingRating.Value * Weight_Break / 100 : 0;
            double speed = speedLimitRaiting.HasValue ? speedLimitRaiting.Value * Weight_Speed / 100 : 0;
            return turns + brake + speed;
        }

        /// <summary>
        /// Maps a per-100 km count onto a score that falls linearly from 100 at zero events to 0 at
        /// maxCnt100. Example with max 20: 5 events gives (20 - 5) * 100 / 20 = 75, while 30 events
        /// is clamped to 20 and gives 0.
        /// </summary>
        public static double? ItemRaiting(double cnt100, double maxCnt100)
        {

            // A negative count is treated as no data and yields null instead of a score above 100.
            if (cnt100 < 0)
            {
                return null;
            }
            // Clamping keeps counts above the limit from producing a negative score.
            if (cnt100 > maxCnt100)
            {
                cnt100 = maxCnt100;
            }
            double? res = (maxCnt100 - cnt100) * 100;
            if (!res.HasValue)
            {
                return null;
            }
            return res.Value / maxCnt100;
        }

        /// <summary>
        /// Izračuna oceno ovinkov na 100 km. Max_TurnsCnt100km predstavlja 0, raven 0 prestavlja 100
        /// </summary>
        public static double? TurnsRating(double turnsCnt100km)
        {
            return ItemRaiting(turnsCnt100km, Max_TurnsCnt100km);
        }

        /// <summary>
        /// Izračuna oceno močnih zaviranj na 100 km. Max_BreakCnt100km predstavlja 0, raven 0 prestavlja 100
        /// </summary>
        public static double? BrakingRating(double brakingCnt100km)
        {
            return ItemRaiting(brakingCnt100km, Max_BreakCnt100km);
        }

        /// <summary>
        /// Izračuna oceno prekoračitev hitrosti na 100 km. Max_SpeedCnt100km predstavlja 0, raven 0 prestavlja 100
        /// </summary>
        public static double? SpeedLimitRaiting(double speedLimitCnt100km)
        {
            return ItemRaiting(speedLimitCnt100km, Max_SpeedCnt100km);
        }

        /// <summary>
        /// Normalises an event count to events per 100 units of route length. Example: 3 events
        /// over 150 gives 3 * 100 / 150 = 2.
        /// </summary>
        public static double? Count100km(int cnt, double routeLen)
        {

            // A zero or negative length would divide by zero or flip the sign, so it yields null.
            if (routeLen <= 0)
            {
                return null;
            }
            // A negative count is reported as 0 events rather than as null.
            if (cnt < 0)
            {
                return 0;
            }
            return (double)cnt * 100 / routeLen;
        }

        #endregion

        #region static ECO DRIVING

        #region min and max
        /// <summary>
        /// Each eco measure is scored between its Min_ and Max_ bound: at or below the minimum it
        /// rates 100, and at or above the maximum it rates 0.
        /// </summary>
        public const double Min_AvgDeceleration = 0.06;
        public const double Min_AvgAcceleration = 0.08;

        public const double Min_OverSpeedLen = 0;
        public const double Min_AccIntensitySum = 2000;

        public const double Max_AvgDeceleration = 0.3;
        public const double Max_AvgAcceleration = 0.18;

        public const double Max_OverSpeedLen = 60;
        public const double Max_AccIntensitySum = 12000;
        #endregion


        #region Weights
        /// <summary>
        /// The eco weights also sum to 100, with the acceleration intensity sum counting for half
        /// of the total.
        /// </summary>
        public const double Weight_AvgDeceleration = 15;
        public const double Weight_AvgAcceleration = 15;
        public const double Weight_OverSpeedLen = 20;
        public const double Weight_AccIntensitySum = 50;
        #endregion

        public static double? AvgDecelerationRating(double avgDecelerationCnt)
        {
            return EcoItemRating(avgDecelerationCnt,Min_AvgDeceleration, Max_AvgDeceleration);
        }

        public static double? AvgAccelerationRating(double avgAccelerationCnt)
        {
            return EcoItemRating(avgAccelerationCnt,Min_AvgAcceleration, Max_AvgAcceleration);
        }

        public static double? OverSpeedLenRating(double overSpeedLenCnt)
        {
            return EcoItemRating(overSpeedLenCnt, Min_OverSpeedLen, Max_OverSpeedLen);
        }

        public static double? AccIntensitySumRating(double accIntensitySumCnt)
        {
            return EcoItemRating(accIntensitySumCnt,Min_AccIntensitySum, Max_AccIntensitySum);
        }

        /// <summary>
        /// Uses the same scheme as SafeRating, where missing ratings add 0. Example: ratings 100,
        /// 50, 80 and 75 give 15 + 7.5 + 16 + 37.5 = 76.
        /// </summary>
        public static double? EcoRating(double? AvgDecelerationRating, double? AvgAccelerationRating, double? OverSpeedLenRating, double? AccIntensitySumRating)
        {
            double avgDecelerationRate = AvgDecelerationRating.HasValue ? AvgDecelerationRating.Value * Weight_AvgDeceleration / 100 : 0;
            double avgAccelerationRate = AvgAccelerationRating.HasValue ? AvgAccelerationRating.Value * Weight_AvgAcceleration / 100 : 0;
            double overSpeedLenRate = OverSpeedLenRating.HasValue ? OverSpeedLenRating.Value * Weight_OverSpeedLen / 100 : 0;
            double accIntensitySumRate = AccIntensitySumRating.HasValue ? AccIntensitySumRating.Value * Weight_AccIntensitySum / 100 : 0;
            return avgDecelerationRate + avgAccelerationRate + overSpeedLenRate + accIntensitySumRate;
        }

        /// <summary>
        /// Computes (max - cnt) / (max - min) * 100 after clamping cnt into [min, max]. Example
        /// with min 2000 and max 12000: 4500 gives (12000 - 4500) / 10000 * 100 = 75.
        /// </summary>
        public static double? EcoItemRating(double cnt, double min, double max)
        {
            // The negative check runs before clamping, so a negative value gives null rather than
            // being raised to min and scoring 100.
            if (cnt < 0)
            {
                return null;
            }
            if (cnt > max)
            {
                cnt = max;
            }
            if (cnt < min)
            {
                cnt = min;
            }
            double zgor = (max - min) - (cnt - min);
            double spod = max - min;
            double res = zgor / spod;
            return res * 100;
        }

        #endregion

        #region Variables

        /// <summary>
        /// Vsebuje vozila
        /// </summary>
        public List<RepEcoRecord> VehiclesRecords = new List<RepEcoRecord>();

        /// <summary>
        /// Voznike
        /// </summary>
        public List<RepEcoRecord> PersonsRecords = new List<RepEcoRecord>();
        #endregion
        
        #region LIFECIKLUS

        public RepEcoReply() : base(RequestType.RepEco, ResultCodes.Ok)
        {
        }

        public RepEcoReply(ResultCodes code) : base(RequestType.RepEco, code)
        {
        }

        /// <summary>
        /// Builds new lists holding a clone of each record, so adding or removing records on the
        /// copy leaves this reply's lists unchanged.
        /// </summary>
        public RepEcoReply Clone()
        {
            RepEcoReply rep = new RepEcoReply(ResultCode);
            for(int i = 0 ; i < VehiclesRecords.Count ; i++)
            {
                rep.VehiclesRecords.Add(VehiclesRecords[i].Clone());
            }
            for(int i = 0 ; i < PersonsRecords.Count ; i++)
            {
                rep.PersonsRecords.Add(PersonsRecords[i].Clone());
            }
            return rep;
        }

        #endregion

        #region Sistemas
        /// <summary>
        /// Each list is written as an Int32 count followed by its records, vehicles first;
        /// Deserialize depends on this exact order.
        /// </summary>
        public override void Serialize(BinaryWriter bw)
        {
            base.Serialize(bw);
            bw.Write(VehiclesRecords.Count);
            VehiclesRecords.ForEach(delegate (RepEcoRecord r) { r.Serialize(bw); });
            bw.Write(PersonsRecords.Count);
            PersonsRecords.ForEach(delegate (RepEcoRecord r) { r.Serialize(bw); });
        }

        /// <summary>
        /// Records are appended to the existing lists, so this expects a freshly constructed reply
        /// whose lists are empty.
        /// </summary>
        public override void Deserialize(BinaryReader br)
        {
            base.Deserialize(br);
            Int32 cnt = br.ReadInt32();
            for (int c = 0; c < cnt; c++)
            {
                RepEcoRecord r = new RepEcoRecord();
                r.Deserialize(br);
                VehiclesRecords.Add(r);
            }
            cnt = br.ReadInt32();
            for (int c = 0; c < cnt; c++)
            {
                RepEcoRecord r = new RepEcoRecord();
                r.Deserialize(br);
                PersonsRecords.Add(r);
            }
        }
        #endregion
    }
}
