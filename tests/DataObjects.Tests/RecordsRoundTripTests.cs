/*
 * xUnit facts that write DataObjects records with BinaryWriter, read them back and compare the
 * fields, and that pin down a few helpers of those records. Most facts compare two object arrays,
 * so a field must come back with the same boxed type as well as the same value. Beside the round
 * trips they fix which parameter types count as fuel, how parameters sort and scale, how
 * TriggerFactory maps a type byte to a class, when a trigger counts as similar, and how RepVatCfg
 * reads XML. The facts share no state; each builds its own objects and streams.
 */
using System;
using System.Collections.Generic;
using System.IO;
using DataObjects;
using Torlafen.DataTypes;
using Xunit;

namespace DataObjects.Tests
{
    /// <summary>
    /// Binary round trip of each record family: what Serialize writes, Deserialize reads back
    /// field for field, and the whole stream is consumed.
    /// </summary>
    public class RecordsRoundTripTests
    {
        /// <summary>
        /// Reads back into a fresh T from its parameterless constructor, so the target starts from
        /// that constructor's defaults before Deserialize fills it.
        /// </summary>
        internal static T RoundTrip<T>(T obj) where T : ISerialize, new()
        {
            return RoundTrip(obj, new T());
        }

        /// <summary>
        /// Lets the caller choose the object to read into, as the ValuesOfParam fact does; the
        /// filled target is returned for field comparison.
        /// </summary>
        internal static T RoundTrip<T>(ISerialize obj, T into) where T : ISerialize
        {
            var ms = new MemoryStream();
            obj.Serialize(new BinaryWriter(ms));
            // The writer leaves the position at the end of what it wrote; without the rewind
            // Deserialize would start at the end and run out of bytes.
            ms.Position = 0;
            into.Deserialize(new BinaryReader(ms));
            // If Deserialize reads fewer bytes than Serialize wrote, Position stays below Length
            // and the fact fails even when every compared field matches; reading more would hit
            // the end of the stream instead.
            Assert.Equal(ms.Length, ms.Position);
            return into;
        }

        [Fact]
        public void Vehicle()
        {
            var v = new Vehicle
            {
                IdMeasureObject = 7, UniqName = "WX 1234", IdOwner = 3, GlobalID = "G-7", RegistrationNr = "WX1234",
                IdWorker = 12, Archived = true, Mark = "Skoda", Model = "Octavia", ProdYear = 2019, HaveTacho = true,
                RegisterSentgeo = true, SentgeoActive = false, RegisterEtoll = true, SendToEtoll = true,
                BusinessNumber = "B1", DevicePin = "0000"
            };
            var r = RoundTrip(v);
            // ProdYear is a short, so the expected array holds (short)2019; a plain 2019 would box
            // as an int and not equal the read-back short.
            Assert.Equal(new object[] { 7, "WX 1234", 3, "G-7", "WX1234", 12, true, "Skoda", "Octavia", (short)2019, true, true, false, true, true, "B1", "0000" },
                         new object[] { r.IdMeasureObject, r.UniqName, r.IdOwner, r.GlobalID, r.RegistrationNr, r.IdWorker, r.Archived, r.Mark, r.Model, r.ProdYear, r.HaveTacho, r.RegisterSentgeo, r.SentgeoActive, r.RegisterEtoll, r.SendToEtoll, r.BusinessNumber, r.DevicePin });
        }

        [Fact]
        public void VehicleHasFuelWithEitherFuelTypeOnly()
        {
            // HasFuel is static and looks only at a parameter list: one Fuel2 parameter already
            // counts, as does one Fuel parameter.
            Assert.True(DataObjects.Vehicle.HasFuel(new List<Parameter> { new Parameter { IdParamType = (int)ParamTypes.Fuel2 } }));
            Assert.True(DataObjects.Vehicle.HasFuel(new List<Parameter> { new Parameter { IdParamType = (int)ParamTypes.Fuel } }));
            // A list holding neither fuel type gives false.
            Assert.False(DataObjects.Vehicle.HasFuel(new List<Parameter> { new Parameter { IdParamType = (int)ParamTypes.Speed } }));
        }

        [Fact]
        public void DeviceWithSensorsAndTheirParameters()
        {
            var d = new Device { IdDevice = 5, SerialNR = "SN-55", GlobalTypeID = 9, Archived = false, IdMeasureObject = 7, IsActive = true };
            var s = new Sensor { IdSensor = 1, IdSensorType = 2, PlaceName = "Tank", IsActive = false, Archived = 1, TypeGlobalID = 4, Calibration = "c", ConnInfo = "i", Params = "p" };
            s.ParamList.Add(new Parameter { IdParam = 100, IdVehicle = 7, IdParamType = (int)ParamTypes.Fuel, Binary = false, Name = "Paliwo", JM = "l", Precision = 0.1, IdParamSubtype = 2, Archived = true, IdJM = 3, Main = false });
            d.SensorsList.Add(s);
            // The second sensor sets only IdSensor and PlaceName, so its empty ParamList and
            // default fields must also survive without shifting what is read after them.
            d.SensorsList.Add(new Sensor { IdSensor = 2, PlaceName = "Door" });

            var r = RoundTrip(d);
            Assert.Equal("SN-55", r.SerialNR);
            Assert.Equal(9, r.GlobalTypeID);
            Assert.True(r.IsActive);
            Assert.Equal(2, r.SensorsList.Count);
            Sensor rs = r.SensorsList[0];
            // Sensor.Archived is a byte, hence (byte)1 in the expected array.
            Assert.Equal(new object[] { 1, 2, "Tank", false, (byte)1, 4, "c", "i", "p" },
                         new object[] { rs.IdSensor, rs.IdSensorType, rs.PlaceName, rs.IsActive, rs.Archived, rs.TypeGlobalID, rs.Calibration, rs.ConnInfo, rs.Params });
            // Assert.Single fails unless the list holds exactly one element, and returns that
            // element.
            Parameter p = Assert.Single(rs.ParamList);
            Assert.Equal(new object[] { 100, 7, (int)ParamTypes.Fuel, "Paliwo", "l", 0.1, 2, true, 3, false },
                         new object[] { p.IdParam, p.IdVehicle, p.IdParamType, p.Name, p.JM, p.Precision, p.IdParamSubtype, p.Archived, p.IdJM, p.Main });
            Assert.Equal("Door", r.SensorsList[1].PlaceName);
            // The device cache stores copies: a copy keeps the sensor's parameters.
            Assert.Equal(100, Assert.Single(RoundTrip(d.Clone()).SensorsList[0].ParamList).IdParam);
        }

        [Fact]
        public void Person()
        {
            // The constructor arguments land in IdPerson, LastName, Name and RFID, as the
            // comparison below shows; RFID is a long, hence the L suffix.
            var p = new Person(4, "Kowalski", "Jan", 1234567890123L) { IdOwner = 2, MobilePhone = "600", Mail = "j@k.pl", HavePhoto = true, IdUser = 9 };
            var r = RoundTrip(p);
            Assert.Equal(new object[] { 4, 2, "Jan", "Kowalski", "600", "j@k.pl", 1234567890123L, true, false, 9 },
                         new object[] { r.IdPerson, r.IdOwner, r.Name, r.LastName, r.MobilePhone, r.Mail, r.RFID, r.HavePhoto, r.Archived, r.IdUser });
            Assert.Equal("Kowalski Jan", r.ToString());
        }

        [Fact]
        public void AreaWithPoints()
        {
            var a = new Area { IdArea = 3, Name = "Baza", Info = "i", IdAreaType = AreaTester.polygon, Tolerance = 25.5, Archived = true, IdTrigger = 8, IdAreaTag = 2 };
            // AreaPointObj takes the id, then longitude, then latitude: point 2 reads back with
            // Latitude 52.5 and Longitude 21.5.
            a.Points.Add(new AreaPointObj(1, 21.0, 52.0));
            a.Points.Add(new AreaPointObj(2, 21.5, 52.5));
            a.Points.Add(new AreaPointObj(3, 21.0, 52.5));

            var r = RoundTrip(a);
            // IdAreaType is a short, so the polygon constant is cast to short for the comparison.
            Assert.Equal(new object[] { 3, "Baza", "i", (short)AreaTester.polygon, 25.5, true, 8, 2 },
                         new object[] { r.IdArea, r.Name, r.Info, r.IdAreaType, r.Tolerance, r.Archived, r.IdTrigger, r.IdAreaTag });
            Assert.Equal(3, r.Points.Count);
            Assert.Equal(2, r.Points[1].IdPoint);
            Assert.Equal(52.5, r.Points[1].Latitude);
            Assert.Equal(21.5, r.Points[1].Longitude);

            double lat, lon;
            // The points span latitude 52.0 to 52.5 and longitude 21.0 to 21.5; the expected 52.25
            // and 21.25 are the centres of those spans, whereas a plain mean of the three points
            // would give about 52.333 and 21.167.
            Assert.True(r.GetMidPoint(out lat, out lon));
            // Compared to 9 decimal places, as the midpoint comes out of floating-point
            // arithmetic.
            Assert.Equal(52.25, lat, 9);
            Assert.Equal(21.25, lon, 9);
        }

        [Fact]
        public void OrgUnit()
        {
            var r = RoundTrip(new OrgUnit { IdOwner = 10, IdOwnerParent = 1, Name = "Oddział", Archived = true });
            Assert.Equal(new object[] { 10, 1, "Oddział", true }, new object[] { r.IdOwner, r.IdOwnerParent, r.Name, r.Archived });
        }

        [Fact]
        public void TriggerFamilyThroughFactory()
        {
            var speed = new TriggerSpeedExceedXX { IdTrigger = 1, IdPerson = 2, Notify = true, Active = true };
            speed.Params.SpeedLimit = 90; speed.Params.VehicleID = 7;
            var limit = new TriggerSpeedLimitExceed { IdTrigger = 2 };
            limit.Params.PersonID = 4; limit.Params.SpeedTreshold = 30;
            var volt = new TriggerVoltageLow { IdTrigger = 3 };
            volt.Params.MinVoltage = 11.5; volt.Params.VehicleID = 7;
            var entry = new TriggerEntryArea { IdTrigger = 4 };
            entry.Params.AreaID = 12; entry.Params.PersonID = 5; entry.Params.IsAreaMonitoring = true;
            var start = new TriggerStartCar { IdTrigger = 5 };
            start.Params.VehicleID = 7; start.Params.TimeStart = 3600; start.Params.TimeStop = 7200; start.Params.DayOption = TriggerStartCar.EDaysOptions.Weekend;
            var region = new TriggerRegionChange { IdTrigger = 6 };
            region.Param.Name = "Mazowieckie"; region.Param.VehicleID = 7; region.Param.AltMobile = "601"; region.Param.Enter = true;
            var oc = new TriggerProlongOC { IdTrigger = 7 };
            oc.Param.Remind = true; oc.Param.VehicleID = 7; oc.Param.Date = 1000;
            var oil = new TriggerOilChange { IdTrigger = 8 };
            oil.Param.FirstEvent = 500; oil.Param.VehicleID = 7;
            // Eleven triggers, the last three with no parameters set, so both parameterised and
            // plain classes go through the factory.
            var triggers = new List<Trigger> { speed, limit, volt, entry, start, region, oc, oil,
                new TriggerLossGPS { IdTrigger = 9 }, new TriggerTowageCar { IdTrigger = 10 }, new TriggerDeviceDisconnect { IdTrigger = 11, Active = true } };

            var ms = new MemoryStream();
            var bw = new BinaryWriter(ms);
            foreach (var t in triggers)
            {
                // The type byte goes ahead of each body because reading must pick the class before
                // Deserialize can run; the stream is type byte and body, repeated eleven times.
                bw.Write((byte)t.Type);
                t.Serialize(bw);
            }
            ms.Position = 0;
            var br = new BinaryReader(ms);
            var read = new List<Trigger>();
            foreach (var t in triggers)
            {
                // The byte read decides the class; the asserts below require the same runtime
                // class, Type and IdTrigger as the written trigger.
                Trigger r = TriggerFactory.CreateTrigger((TriggerType)br.ReadByte());
                r.Deserialize(br);
                Assert.Equal(t.GetType(), r.GetType());
                Assert.Equal(t.Type, r.Type);
                Assert.Equal(t.IdTrigger, r.IdTrigger);
                read.Add(r);
            }
            // No byte may be left after the eleventh trigger, so each class reads exactly its own
            // body.
            Assert.Equal(ms.Length, ms.Position);

            var rSpeed = (TriggerSpeedExceedXX)read[0];
            Assert.Equal(new object[] { 2, true, true, 90, 7 }, new object[] { rSpeed.IdPerson, rSpeed.Notify, rSpeed.Active, rSpeed.Params.SpeedLimit, rSpeed.Params.VehicleID });
            Assert.Equal(30, ((TriggerSpeedLimitExceed)read[1]).Params.SpeedTreshold);
            Assert.Equal(11.5, ((TriggerVoltageLow)read[2]).Params.MinVoltage);
            Assert.True(((TriggerEntryArea)read[3]).Params.IsAreaMonitoring);
            Assert.Equal(12, ((TriggerEntryArea)read[3]).Params.AreaID);
            Assert.Equal(TriggerStartCar.EDaysOptions.Weekend, ((TriggerStartCar)read[4]).Params.DayOption);
            Assert.Equal(7200, ((TriggerStartCar)read[4]).Params.TimeStop);
            var rRegion = (TriggerRegionChange)read[5];
            // RegionType is never set on region, so ERegionType.Line is the value a new
            // TriggerRegionChange carries and keeps through the trip.
            Assert.Equal(new object[] { ERegionType.Line, "Mazowieckie", 7, "601", true }, new object[] { rRegion.Param.RegionType, rRegion.Param.Name, rRegion.Param.VehicleID, rRegion.Param.AltMobile, rRegion.Param.Enter });
            Assert.Equal(1000, ((TriggerProlongOC)read[6]).Param.Date);
            Assert.Equal(500, ((TriggerOilChange)read[7]).Param.FirstEvent);

            // Fuel and engine-temperature alerts have no class.
            Assert.Null(TriggerFactory.CreateTrigger(TriggerType.alertFuelLow));
            // alertUndef gives null too, so for these types CreateTrigger returns null rather than
            // throwing.
            Assert.Null(TriggerFactory.CreateTrigger(TriggerType.alertUndef));
        }

        [Fact]
        public void SimilarTriggerIsFoundOnlyAmongOtherActiveOnesWithTheSameParams()
        {
            var a = new TriggerSpeedExceedXX { IdTrigger = 1, Active = true };
            a.Params.SpeedLimit = 90; a.Params.VehicleID = 7;
            var same = (TriggerSpeedExceedXX)a.Clone();
            same.IdTrigger = 2;
            var other = (TriggerSpeedExceedXX)a.Clone();
            other.IdTrigger = 3; other.Params.SpeedLimit = 100;
            var inactive = (TriggerSpeedExceedXX)a.Clone();
            inactive.IdTrigger = 4; inactive.Active = false;

            // The first list gives true through same (id 2, equal params, active); the second
            // gives false although it holds a itself, other with limit 100 and an identical but
            // inactive copy, so the trigger itself, different params and inactive triggers are all
            // passed over.
            Assert.True(a.SimilarTriggerExists(new List<Trigger> { a, other, same }));
            Assert.False(a.SimilarTriggerExists(new List<Trigger> { a, other, inactive }));
        }

        [Fact]
        public void FullAndShortStatus()
        {
            // FullStatus keeps its coordinates as integers, unlike the double coordinates of area
            // points.
            var fs = new FullStatus { IdVehicle = 7, Time = 1000, LastCorrectLocationTime = 940, Latitude = 52000000, Longitude = 21000000, Address = "Warszawa, Prosta 1", ShortAddress = "Prosta 1", SpeedLimit = 50, IgnChTime = 900, State = VehicleState.Move };
            fs.Status.Add(new ParamValue { IdParam = 100, IdParamType = (int)ParamTypes.Fuel, Time = 999, Value = 4321 });
            fs.Status.Add(new ParamValue { IdParam = 101, IdParamType = (int)ParamTypes.SwitchState, Time = 999, Value = 1 });
            var r = RoundTrip(fs);
            Assert.Equal(new object[] { 7, 1000, 940, 52000000, 21000000, "Warszawa, Prosta 1", "Prosta 1", 50, 900, VehicleState.Move },
                         new object[] { r.IdVehicle, r.Time, r.LastCorrectLocationTime, r.Latitude, r.Longitude, r.Address, r.ShortAddress, r.SpeedLimit, r.IgnChTime, r.State });
            Assert.Equal(2, r.Status.Count);
            Assert.Equal(4321, r.Status[0].Value);
            Assert.Equal((int)ParamTypes.SwitchState, r.Status[1].IdParamType);

            var ss = new ShortStatus { IdVehicle = 7, Time = 1000, RFID = 99, Fuel = 40.5, Latitude = 1, Longitude = 2, Address = "A", ShortAddress = "S", Speed = 60, Voltage = 12.6, Rotation = 2000, IdDriver = 3, Direction = 180, SpeedLimit = 50, GSMLevel = 4, Satellites = 9, IgnChTime = 5, State = VehicleState.AlarmOnMove };
            var rs = RoundTrip(ss);
            // RFID is a long and Direction a short in ShortStatus, hence 99L and (short)180 in the
            // expected array.
            Assert.Equal(new object[] { 7, 1000, 99L, 40.5, 1, 2, "A", "S", 60, 12.6, 2000, 3, (short)180, 50, 4, 9, 5, VehicleState.AlarmOnMove },
                         new object[] { rs.IdVehicle, rs.Time, rs.RFID, rs.Fuel, rs.Latitude, rs.Longitude, rs.Address, rs.ShortAddress, rs.Speed, rs.Voltage, rs.Rotation, rs.IdDriver, rs.Direction, rs.SpeedLimit, rs.GSMLevel, rs.Satellites, rs.IgnChTime, rs.State });
            Assert.Equal(VehicleState.Unknown, new ShortStatus().State);
        }

        [Fact]
        public void ParamValueIsScaledByPrecisionExceptSwitchStates()
        {
            var pList = new List<Parameter>
            {
                new Parameter { IdParam = 100, IdParamType = (int)ParamTypes.Fuel, Precision = 0.1 },
                new Parameter { IdParam = 101, IdParamType = (int)ParamTypes.SwitchState, Precision = 0.1 },
            };
            var values = new List<ParamValue>
            {
                new ParamValue { IdParam = 100, IdParamType = (int)ParamTypes.Fuel, Value = 1234 },
                new ParamValue { IdParam = 101, IdParamType = (int)ParamTypes.SwitchState, Value = 1 },
            };
            // Fuel's raw 1234 times its parameter's Precision 0.1 gives 123.4; GetValue returns an
            // object and the (double) cast unboxes it, so the result must be a boxed double.
            Assert.Equal(123.4, (double)values[0].GetValue(values, pList), 9);
            // The switch state comes back unscaled, as a long 1, although its parameter also has
            // Precision 0.1.
            Assert.Equal(1L, values[1].GetValue(values, pList));
            // Unknown parameter and missing value have their own markers.
            Assert.Equal(-2.0, new ParamValue { IdParam = 5 }.GetValue(values, pList));
            // Parameter 100 is in pList but the value list passed is empty, which gives -3.0.
            Assert.Equal(-3.0, values[0].GetValue(new List<ParamValue>(), pList));
        }

        [Fact]
        public void ParametersSortListedTypesFirstAndGpsQualityLast()
        {
            var list = new List<Parameter>
            {
                new Parameter { IdParamType = (int)ParamTypes.GPS_Quality },
                new Parameter { IdParamType = (int)ParamTypes.Fuel2 },
                new Parameter { IdParamType = (int)ParamTypes.CANVoltage },
                new Parameter { IdParamType = (int)ParamTypes.EngineSpeed },
                new Parameter { IdParamType = (int)ParamTypes.HDOP },
            };
            // Sort without a comparer uses Parameter's own comparison; starting from GPS_Quality,
            // Fuel2, CANVoltage, EngineSpeed, HDOP it must give the order below.
            list.Sort();
            Assert.Equal(new[] { ParamTypes.HDOP, ParamTypes.CANVoltage, ParamTypes.Fuel2, ParamTypes.EngineSpeed, ParamTypes.GPS_Quality },
                         list.ConvertAll(p => (ParamTypes)p.IdParamType).ToArray());
            // IsBinary and GetPrecision are static lookups by parameter type and need no Parameter
            // instance.
            Assert.True(Parameter.IsBinary(ParamTypes.DoorOpened));
            Assert.False(Parameter.IsBinary(ParamTypes.Speed));
            Assert.Equal(0.000001, Parameter.GetPrecision(ParamTypes.Traffic_Distance));
            Assert.Equal(0.1, Parameter.GetPrecision(ParamTypes.Fuel));
        }

        [Fact]
        public void RouteSegment()
        {
            var s = new RouteSegment
            {
                IdSegment = 1, IdVehicle = 7, StartTime = 100, StopTime = 3700, Length = 55.5f, SpeedMax = 120f, SpeedAvg = 55.5f,
                OverSpeedLimitsCnt = 2, OverSpeedLimit = 20f, FuelUsed = 4.5f, FuelCombustion = 8.1f, IdDriver = 3, RFID = 77,
                AddressStart = "A", AddressStop = "B", LatitudeStart = 52.1, LongitudeStart = 21.1, LatitudeStop = 52.2, LongitudeStop = 21.2,
                OverFiftyLimit = 1, OverTwentyLimit = 2, IdArea = 4, AvgBreak = 0.2, AvgAcc = 0.3, Over120Distance = 1.5, UsedEnergy = 30, BrakingCnt = 5, TurnsCnt = 6
            };
            var r = RoundTrip(s);
            // UsedEnergy is a double, so the expected array holds 30.0; the float fields use f
            // literals for the same reason.
            Assert.Equal(new object[] { 1, 7, 100, 3700, 55.5f, 120f, 55.5f, 2, 20f, 4.5f, 8.1f, 3, 77L, "A", "B", 52.1, 21.1, 52.2, 21.2, 1, 2, 4, 0.2, 0.3, 1.5, 30.0, 5, 6 },
                         new object[] { r.IdSegment, r.IdVehicle, r.StartTime, r.StopTime, r.Length, r.SpeedMax, r.SpeedAvg, r.OverSpeedLimitsCnt, r.OverSpeedLimit, r.FuelUsed, r.FuelCombustion, r.IdDriver, r.RFID, r.AddressStart, r.AddressStop, r.LatitudeStart, r.LongitudeStart, r.LatitudeStop, r.LongitudeStop, r.OverFiftyLimit, r.OverTwentyLimit, r.IdArea, r.AvgBreak, r.AvgAcc, r.Over120Distance, r.UsedEnergy, r.BrakingCnt, r.TurnsCnt });
            // The start coordinates set above make LocStartCorrect true; a new segment, with its
            // stop coordinates left at default, gives false for LocStopCorrect.
            Assert.True(r.LocStartCorrect);
            Assert.False(new RouteSegment().LocStopCorrect);
        }

        [Fact]
        public void AlarmObj()
        {
            var a = new AlarmObj { ID = 1, IdTrigger = 2, IdVehicle = 7, Type = TriggerType.alertEntryArea, Time = 500, Readed = true, IdPerson = 3, RFID = 44, DetectTime = 123456789012L, IdArea = 5, Latitude = 52000000, Longitude = 21000000, Address = "Prosta 1" };
            var r = RoundTrip(a);
            // RFID and DetectTime are longs, hence 44L and the L-suffixed time.
            Assert.Equal(new object[] { 1, 2, 7, TriggerType.alertEntryArea, 500, true, 3, 44L, 123456789012L, 5, 52000000, 21000000, "Prosta 1" },
                         new object[] { r.ID, r.IdTrigger, r.IdVehicle, r.Type, r.Time, r.Readed, r.IdPerson, r.RFID, r.DetectTime, r.IdArea, r.Latitude, r.Longitude, r.Address });
            Assert.True(r.LocCorrect);
            Assert.False(new AlarmObj().LocCorrect);
        }

        [Fact]
        public void ValuesOfParamKinds()
        {
            // Each kind's constructor argument becomes IDParam, as the read-back checks show for 1
            // and 6; the reads go into parameterless instances of the same kind.
            var i = new IntValuesOfParam(1); i.Values.AddRange(new[] { 1, -2, 3 });
            var s = new ShortValuesOfParam(2); s.Values.AddRange(new short[] { 7, -8 });
            var l = new LongValuesOfParam(3); l.Values.Add(long.MaxValue);
            var loc = new LocationValuesOfParam(4); loc.Longitude.AddRange(new[] { 21000000, 21100000 }); loc.Latitude.AddRange(new[] { 52000000, 52100000 });
            var b = new BinaryValuesOfParam(5); b.Values.Add(new BinValue { From = 1, To = 2, Value = true });
            var rf = new RFIDValuesOfParam(6); rf.Values.Add(new RFIDValue { From = 3, To = 4, Value = 998877, IdDriver = 9 });

            var ri = RoundTrip(i, new IntValuesOfParam());
            Assert.Equal(new[] { 1, -2, 3 }, ri.Values);
            Assert.Equal(1, ri.IDParam);
            // Type follows the class: an IntValuesOfParam reports IntValue after the read.
            Assert.Equal(ValuesOfParam.TypeOfParam.IntValue, ri.Type);
            Assert.Equal(new short[] { 7, -8 }, RoundTrip(s, new ShortValuesOfParam()).Values);
            // long.MaxValue checks that all eight bytes of a long value survive.
            Assert.Equal(new[] { long.MaxValue }, RoundTrip(l, new LongValuesOfParam()).Values);
            var rloc = RoundTrip(loc, new LocationValuesOfParam());
            Assert.Equal(new[] { 21000000, 21100000 }, rloc.Longitude);
            Assert.Equal(new[] { 52000000, 52100000 }, rloc.Latitude);
            var rb = RoundTrip(b, new BinaryValuesOfParam());
            Assert.True(Assert.Single(rb.Values).Value);
            Assert.Equal(2, rb.Values[0].To);
            var rrf = RoundTrip(rf, new RFIDValuesOfParam());
            Assert.Equal(new object[] { 3, 4, 998877L, 9 }, new object[] { rrf.Values[0].From, rrf.Values[0].To, rrf.Values[0].Value, rrf.Values[0].IdDriver });
            Assert.Equal(6, rrf.IDParam);

            // AddData joins values of the same kind and refuses another kind.
            var merged = (IntValuesOfParam)i.Clone();
            merged.AddData(i);
            // Three values in the clone plus the three of i gives six.
            Assert.Equal(6, merged.Values.Count);
            Assert.Throws<InvalidCastException>(() => merged.AddData(s));
        }

        [Fact]
        public void RepVatRecordAndItsConfigInBinaryAndXml()
        {
            var rec = new RepVatRecord { IdEvent = 1, IdWorker = 2, IdEventDesc = 3, RouteStart = 100, RouteStop = 200, RouteTarget = "Klient", RouteFrom = "Baza", RouteTo = "Magazyn", Distance = 12.5f, LatitudeStart = 52, LongitudeStart = 21, LatitudeStop = 52.1, LongitudeStop = 21.1, Odometer = 123456.7 };
            var r = RoundTrip(rec);
            // LatitudeStart was set from the int 52 but is a double, so 52.0 is expected.
            Assert.Equal(new object[] { 1, 2, 3, 100, 200, "Klient", "Baza", "Magazyn", 12.5f, 52.0, 21.0, 52.1, 21.1, 123456.7 },
                         new object[] { r.IdEvent, r.IdWorker, r.IdEventDesc, r.RouteStart, r.RouteStop, r.RouteTarget, r.RouteFrom, r.RouteTo, r.Distance, r.LatitudeStart, r.LongitudeStart, r.LatitudeStop, r.LongitudeStop, r.Odometer });
            Assert.True(r.LocStopCorrect);

            var cfg = new RepVatCfg { AutoSendMail = true, StreetName = false, DriverNameFillEmpty = false, HideRoutesShorter = 3, ShowCounterEndRoute = true, ShowDriverName = false, EmptyColSignature = true, Mail = "a@b.pl" };
            // One expected array serves both the binary and the XML trip, so both must give the
            // same values.
            var expected = new object[] { true, false, false, 3, true, false, true, "a@b.pl" };
            var rb = RoundTrip(cfg);
            Assert.Equal(expected, new object[] { rb.AutoSendMail, rb.StreetName, rb.DriverNameFillEmpty, rb.HideRoutesShorter, rb.ShowCounterEndRoute, rb.ShowDriverName, rb.EmptyColSignature, rb.Mail });

            var rx = new RepVatCfg();
            Assert.True(rx.FromXml(cfg.ToXml()));
            Assert.Equal(expected, new object[] { rx.AutoSendMail, rx.StreetName, rx.DriverNameFillEmpty, rx.HideRoutesShorter, rx.ShowCounterEndRoute, rx.ShowDriverName, rx.EmptyColSignature, rx.Mail });

            // Missing entries take the defaults; text that is no XML is refused.
            var rd = new RepVatCfg { Mail = "old" };
            // NoShowShorter is the element read into HideRoutesShorter; entries left out take
            // defaults even over a value set before, so Mail goes from "old" to "" and StreetName
            // to true.
            Assert.True(rd.FromXml("<ReportVAT><NoShowShorter>5</NoShowShorter></ReportVAT>"));
            Assert.Equal(new object[] { false, true, 5, "" }, new object[] { rd.AutoSendMail, rd.StreetName, rd.HideRoutesShorter, rd.Mail });
            // Text that does not parse makes FromXml return false instead of throwing.
            Assert.False(new RepVatCfg().FromXml("not xml"));
        }
    }
}
