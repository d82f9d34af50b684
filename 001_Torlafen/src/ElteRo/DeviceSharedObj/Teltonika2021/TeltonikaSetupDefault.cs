/*
 * Builds the catalogue of IO elements for the ETeltonikaSubtype.Default setup. Initialize
 * registers each element id with Add, giving a display name, a size, a sign kind, an allowed raw
 * range, a scale factor, a unit and a description. It then names individual bit masks inside the
 * flag elements 123, 124 and 132 with AddBinary. The constructor hands the caller's subtype-keyed
 * dictionary and the Default subtype to TeltonikaParametersSetup, and this class declares no
 * fields, so every entry ends up in that shared dictionary. InitializeLannobexOverrides restates
 * id 87 with a kilometre factor and unit. Ids are what identify entries; names, units and
 * descriptions repeat across different ids.
 */
using System.Collections.Generic;

namespace ElteRo.DeviceSharedObj.Teltonika2021
{
    /// <summary>
    /// Declares no fields and keeps no state of its own. Everything it produces goes through the
    /// inherited Add, AddBinary and AddOverride calls into the dictionary given to the constructor.
    /// A second setup for another subtype would follow the same shape with a different
    /// ETeltonikaSubtype value and its own table.
    /// </summary>
    internal class TeltonikaSetupDefault : TeltonikaParametersSetup
    {
        /// <summary>
        /// The outer dictionary is keyed by subtype and the inner one by element id, as its type
        /// shows. The caller owns it and passes it in. This constructor fixes the subtype to
        /// ETeltonikaSubtype.Default and does nothing else, so when the table is filled depends on
        /// TeltonikaParametersSetup calling Initialize.
        /// </summary>
        public TeltonikaSetupDefault(Dictionary<ETeltonikaSubtype, Dictionary<int, TeltonikaParamInfo>> parameters)
            : base(parameters, ETeltonikaSubtype.Default)
        {
        }
        /// <summary>
        /// Each Add call has the same positional layout: id, name, size, sign kind, minimum,
        /// maximum, factor, unit, description and a trailing empty string. For fixed-width numbers
        /// the size matches the maximum. For example, 1 pairs with 1 or 255, 2 with 65535 (2^16−1)
        /// and 4 with 4294967295 (2^32−1). Ids run upward but with gaps, so a missing id such as 7
        /// or 109 has no entry here at all.
        /// </summary>
        protected override void Initialize()
        {
            // Inputs 1 to 3 are one-byte unsigned values limited to 0 and 1, so any raw byte above
            // 1 falls outside the registered range.
            Add(1, "Digital Input 1", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1", "");
            Add(2, "Digital Input 2", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1", "");
            Add(3, "Digital Input 3", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1", "");
            // The four-byte counters take the full unsigned 32-bit range: 4294967295 is 2^32−1.
            // The minimum and maximum are long values, so this maximum fits without overflow even
            // though it exceeds int.MaxValue.
            Add(4, "Pulse Counter Din1", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "Counts pulses, count is reset when records are saved", "");
            Add(5, "Pulse Counter Din2", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "Counts pulses, count is reset when records are saved", "");
            // Analog Input 2 has id 6 while Analog Input 1 has id 9, so the number in a name does
            // not follow id order. Code that looks up an input must use the id, not the number in
            // the name.
            Add(6, "Analog Input 2", 2, ESignType.Unsigned, 0L, 65535L, 1d, "mV", "Voltage", "");
            // Eight-byte unsigned elements use 9223372036854775807 as maximum, which is
            // long.MaxValue (2^63−1). The maximum is a long, so it cannot express 2^64−1; the same
            // cap repeats for every eight-byte id below, such as 11, 14, 71 and 78.
            Add(8, "Authorized iButton", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "If ID is shown in this I/O that means that attached iButton is in iButton List", "");
            Add(9, "Analog Input 1", 2, ESignType.Unsigned, 0L, 65535L, 1d, "mV", "Voltage", "");
            Add(10, "SD Status", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 - not present 1 - present", "");
            // The SIM ICCID is split across two eight-byte entries, 11 and 14. Each half is
            // registered on its own, and nothing in this table joins them.
            Add(11, "ICCID1", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Value of SIM ICCID, MSB", "");
            // The factor 0.001 pairs with the unit "l", so a raw 1500 corresponds to 1.5 litres.
            // Its neighbour 13 uses 0.01 with "l/100km", so a raw 850 corresponds to 8.50 l/100km.
            Add(12, "Fuel Used GPS", 4, ESignType.Unsigned, 0L, 4294967295L, 0.001, "l", "Fuel Used", "");
            // The two-byte maximum here is 32767, half of the unsigned two-byte span. Id 60 uses
            // the same cap and factor, so raw values above 32767 lie outside the registered range
            // for both.
            Add(13, "Fuel Rate GPS", 2, ESignType.Unsigned, 0L, 32767L, 0.01, "l/100km", "Average Fuel Use", "");
            Add(14, "ICCID2", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Value of SIM ICCID, LSB", "");
            Add(15, "Eco Score", 2, ESignType.Unsigned, 0L, 65535L, 0.01, "", "Average amount of events on some distance", "");
            // The odometer is four bytes, but its maximum is 2147483647 (int.MaxValue) rather than
            // 4294967295. Its unsigned range is therefore narrower than the pulse counters above,
            // even though the size is the same.
            Add(16, "Total Odometer", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "", "Total Odometer value in meters", "");
            // The three axes are signed two-byte values bounded at ±8000 mG. The minimum is
            // negative here, unlike every Unsigned entry, and the range is far inside the
            // −32768..32767 that two signed bytes allow.
            Add(17, "Axis X", 2, ESignType.Signed, -8000L, 8000L, 1d, "mG", "X axis value", "");
            Add(18, "Axis Y", 2, ESignType.Signed, -8000L, 8000L, 1d, "mG", "Y axis value", "");
            Add(19, "Axis Z", 2, ESignType.Signed, -8000L, 8000L, 1d, "mG", "Z axis value", "");
            Add(20, "BLE Battery #2", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Battery level of sensor #2", "");
            Add(21, "GSM Signal", 1, ESignType.Unsigned, 0L, 5L, 1d, "", "Value in range 1-5", "");
            Add(22, "BLE Battery #3", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Battery level of sensor #3", "");
            Add(23, "BLE Battery #4", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Battery level of sensor #4", "");
            Add(24, "Speed", 2, ESignType.Unsigned, 0L, 350L, 1d, "km/h", "Value", "");
            // BLE temperatures use factor 0.01, so the bounds −4000 and 12500 correspond to −40.00
            // °C and 125.00 °C. The coded values 2000, 3000 and 4000 from the description fall
            // inside these bounds. A range check therefore treats them like ordinary readings of
            // 20.00, 30.00 and 40.00 °C.
            Add(25, "BLE Temperature #1", 2, ESignType.Signed, -4000L, 12500L, 0.01, "°C", "Degrees ( °C ), -40 - +125;\r\nError codes:\r\n4000 - abnormal sensor state\r\n3000 - sensor not found\r\n2000 - failed sensor data parsing", "");
            Add(26, "BLE Temperature #2", 2, ESignType.Signed, -4000L, 12500L, 0.01, "°C", "Degrees ( °C ), -40 - +125;\r\nError codes:\r\n4000 - abnormal sensor state\r\n3000 - sensor not found\r\n2000 - failed sensor data parsing", "");
            Add(27, "BLE Temperature #3", 2, ESignType.Signed, -4000L, 12500L, 0.01, "°C", "Degrees ( °C ), -40 - +125;\r\nError codes:\r\n4000 - abnormal sensor state\r\n3000 - sensor not found\r\n2000 - failed sensor data parsing", "");
            Add(28, "BLE Temperature #4", 2, ESignType.Signed, -4000L, 12500L, 0.01, "°C", "Degrees ( °C ), -40 - +125;\r\nError codes:\r\n4000 - abnormal sensor state\r\n3000 - sensor not found\r\n2000 - failed sensor data parsing", "");
            Add(29, "BLE Battery #1", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Battery level of sensor #1", "");
            // ESignType.Variable appears here with a one-byte size. The same kind is used further
            // down for multi-byte strings and blobs such as VIN and crash trace data. The sign
            // kind alone does not tell fixed from variable length; the size has to be read with
            // it.
            Add(30, "Number of DTC", 1, ESignType.Variable, 0L, 255L, 1d, "", "Number of DTC", "");
            Add(31, "Engine Load", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Calculated engine load value", "");
            // A one-byte signed temperature spans −128 to 127, the full sbyte range, with factor
            // 1. A raw value maps directly to degrees, so the byte 0xF6 read as signed is −10 °C.
            Add(32, "Coolant Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Engine coolant temperature", "");
            // The signed trim range is asymmetric, −100 to 99. A raw 100 is outside the range
            // while −100 is inside.
            Add(33, "Short Fuel Trim", 1, ESignType.Signed, -100L, 99L, 1d, "%", "Short term fuel trim 1", "");
            Add(34, "Fuel pressure", 2, ESignType.Unsigned, 0L, 765L, 1d, "kPa", "Fuel pressure", "");
            Add(35, "Intake MAP", 1, ESignType.Unsigned, 0L, 255L, 1d, "kPa", "Intake manifold absolute pressure", "");
            // Engine RPM is two bytes with a maximum of 16384. Id 85 registers the same name, size
            // and range again under a different description, so the name "Engine RPM" maps to two
            // ids.
            Add(36, "Engine RPM", 2, ESignType.Unsigned, 0L, 16384L, 1d, "rpm", "Engine RPM", "");
            Add(37, "Vehicle Speed", 1, ESignType.Unsigned, 0L, 255L, 1d, "km/h", "Vehicle speed", "");
            Add(38, "Timing Advance", 1, ESignType.Signed, -64L, 64L, 1d, "°", "Timing advance", "");
            Add(39, "Intake Air Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Intake air temperature", "");
            // MAF uses factor 0.01 over the full two-byte span, so the maximum raw 65535
            // corresponds to 655.35 g/sec.
            Add(40, "MAF", 2, ESignType.Unsigned, 0L, 65535L, 0.01, "g/sec", "MAF air flow rate", "");
            Add(41, "Throttle Position", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Throttle position", "");
            Add(42, "Runtime since engine start", 2, ESignType.Unsigned, 0L, 65535L, 1d, "s", "Runtime since engine start", "");
            Add(43, "Distance Traveled MIL On", 2, ESignType.Unsigned, 0L, 65535L, 1d, "km", "Distance ormattin MIL on", "");
            // With factor 0.1, the maximum raw 5178 corresponds to 517.8 kPa. Id 68 uses the same
            // factor over the full two-byte span, topping out at 6553.5 kPa.
            Add(44, "Relative Fuel Rail Pressure", 2, ESignType.Unsigned, 0L, 5178L, 0.1, "kPa", "Relative fuel rail pressure", "");
            // Factor 10 is the one factor above 1 in this table, so raw values are multiplied up.
            // A raw 250 corresponds to 2500 kPa, and the maximum 65535 to 655350 kPa.
            Add(45, "Direct Fuel Rail Pressure", 2, ESignType.Unsigned, 0L, 65535L, 10d, "kPa", "Direct Fuel Rail Pressure", "");
            Add(46, "Commanded EGR", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Commanded EGR", "");
            Add(47, "EGR Error", 1, ESignType.Signed, -100L, 100L, 1d, "%", "EGR error", "");
            Add(48, "Fuel Level", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Fuel level", "");
            Add(49, "Distance Since Codes Clear", 2, ESignType.Unsigned, 0L, 65535L, 1d, "km", "Distance traveled since codes cleared", "");
            Add(50, "Barometic Pressure", 1, ESignType.Unsigned, 0L, 255L, 1d, "kPa", "Barometic pressure", "");
            // Voltage with factor 0.001 over two unsigned bytes reaches 65.535 V at raw 65535. A
            // raw 14200 reads as 14.2 V. Ids 66, 67 and 68 follow the same pattern for volts and
            // amperes.
            Add(51, "Control Module Voltage", 2, ESignType.Unsigned, 0L, 65535L, 0.001, "V", "Control module voltage", "");
            Add(52, "Absolute Load Value", 2, ESignType.Unsigned, 0L, 25700L, 1d, "%", "Absolute load value", "");
            Add(53, "Ambient Air Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Ambient air temperature", "");
            Add(54, "Time Run With MIL On", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min", "Time run with MIL on", "");
            Add(55, "Time Since Codes Cleared", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min", "Time since codes cleared", "");
            Add(56, "Absolute Fuel Rail Pressure", 2, ESignType.Unsigned, 0L, 65535L, 0.1, "kPa", "Absolute fuel rail pressure", "");
            Add(57, "Hybrid battery pack life", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Hybrid battery pack remaining life", "");
            Add(58, "Engine Oil Temperature", 1, ESignType.Unsigned, 0L, 215L, 1d, "°C", "Engine oil temperature", "");
            // The signed range −21000..30200 with factor 0.01 corresponds to −210.00° to 302.00°.
            // A raw −150 would be −1.50°.
            Add(59, "Fuel injection timing", 2, ESignType.Signed, -21000L, 30200L, 0.01, "°", "Fuel injection timing", "");
            Add(60, "Fuel Rate", 2, ESignType.Unsigned, 0L, 32767L, 0.01, "l/100km", "Engine fuel rate, l/100km", "");
            // Geofence zone numbers do not follow the ids. Zones 06–10 are ids 61–65, 11 is 70, 12
            // is 88, 13–21 are 91–99, 22–23 are 153–154, 01–05 are 155–159, 24–32 are 190–198,
            // 33–34 are 208–209 and 35–50 are 216–231. Each zone entry is one unsigned byte with
            // range 0..3.
            Add(61, "Geofence zone 06", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(62, "Geofence zone 07", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(63, "Geofence zone 08", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(64, "Geofence zone 09", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(65, "Geofence zone 10", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(66, "External Voltage", 2, ESignType.Unsigned, 0L, 65535L, 0.001, "V", "Voltage", "");
            Add(67, "Battery Voltage", 2, ESignType.Unsigned, 0L, 65535L, 0.001, "V", "Voltage", "");
            Add(68, "Battery Current", 2, ESignType.Unsigned, 0L, 65535L, 0.001, "A", "Current", "");
            // GNSS status is a one-byte enumeration-like value with range 0..3. The meaning of
            // each value lives only in the description text, not in any AddBinary mask.
            Add(69, "GNSS Status", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 - GNSS OFF\r\n1 – GNSS ON with fix\r\n2 - GNSS ON without fix\r\n3 - GNSS sleep", "");
            Add(70, "Geofence zone 11", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            // Dallas sensor ids are out of step with their sensor numbers. ID 4 is element 71,
            // while IDs 1–3 are elements 76, 77 and 79, and element 78 between them belongs to
            // iButton.
            Add(71, "Dallas Temperature ID 4", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Dallas sensor ID", "");
            // Dallas temperatures are four signed bytes with factor 0.1, so −550 and 1150 bound
            // −55.0 °C to 115.0 °C. The coded value 850 from the description lies inside this
            // range and reads as 85.0 °C, while 2000 and above lie outside it.
            Add(72, "Dallas Temperature 1", 4, ESignType.Signed, -550L, 1150L, 0.1, "°C", "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850", "");
            Add(73, "Dallas Temperature 2", 4, ESignType.Signed, -550L, 1150L, 0.1, "°C", "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850", "");
            Add(74, "Dallas Temperature 3", 4, ESignType.Signed, -550L, 1150L, 0.1, "°C", "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850", "");
            Add(75, "Dallas Temperature 4", 4, ESignType.Signed, -550L, 1150L, 0.1, "°C", "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850", "");
            Add(76, "Dallas Temperature ID 1", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Dallas sensor ID", "");
            Add(77, "Dallas Temperature ID 2", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Dallas sensor ID", "");
            Add(78, "iButton", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "iButton ID", "");
            Add(79, "Dallas Temperature ID 3", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Dallas sensor ID", "");
            // Data mode is a one-byte value with range 0..5. The six states are only listed in the
            // description text.
            Add(80, "Data Mode", 1, ESignType.Unsigned, 0L, 5L, 1d, "", "0 – Home On Stop\r\n1 – Home On Moving\r\n2 – Roaming On Stop\r\n3 – Roaming On Moving\r\n4 – Unknown On Stop\r\n5 – Unknown On Moving", "");
            // This repeats the name "Vehicle Speed" from id 37 with the same size and range.
            // Lookups by name would be ambiguous between the two.
            Add(81, "Vehicle Speed", 1, ESignType.Unsigned, 0L, 255L, 1d, "km/h", "Vehicle Speed", "");
            Add(82, "Accelerator Pedal Position", 1, ESignType.Unsigned, 0L, 102L, 1d, "%", "Value in percentages", "");
            // Fuel consumed uses factor 0.1 on a four-byte value capped at int.MaxValue. A raw
            // 12345 corresponds to 1234.5 litres.
            Add(83, "Fuel Consumed", 4, ESignType.Unsigned, 0L, 2147483647L, 0.1, "l", "Value in liters", "");
            // Two entries are named "Fuel level" with different units. This one, id 84, is litres
            // with factor 0.1, so a raw 452 reads as 45.2 l. Id 89 below is a percentage with
            // factor 1.
            Add(84, "Fuel level", 2, ESignType.Unsigned, 0L, 65535L, 0.1, "l", "Value in liters", "");
            Add(85, "Engine RPM", 2, ESignType.Unsigned, 0L, 16384L, 1d, "rpm", "Value in rounds per minute", "");
            // Humidity uses factor 0.1 with a maximum of 1000, which corresponds to 100.0 %RH. Ids
            // 104, 106 and 108 repeat this for sensors 2 to 4.
            Add(86, "BLE Humidity #1", 2, ESignType.Unsigned, 0L, 1000L, 0.1, "%RH", "Humidity", "");
            // Total Mileage is reported in metres; InitializeLannobexOverrides rescales this id to
            // kilometres.
            Add(87, "Total Mileage", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "m", "Value in meters", "");
            Add(88, "Geofence zone 12", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(89, "Fuel level", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Value in percentages", "");
            // Door status is registered as a plain two-byte value, not as AddBinary masks. Its
            // bits are only spelled out in the description. The maximum 16128 is 0x3F00, the sum
            // of bits 8 to 13, so a raw 768 (256+512) means both front doors are open.
            Add(90, "Door Status", 2, ESignType.Unsigned, 0L, 16128L, 1d, "", "Door status value: Min – 0, Max – 16128\r\nDoor status is represented as bitmask converted to decimal value. Possible values:\r\n0 – all doors closed\r\n0x100 (256) – front left door is opened\r\n0x200 (512) – front right door is opened\r\n0x400 (1024) – rear left door is opened\r\n0x800 (2048) – rear right door is opened\r\n0x1000 (4096) – hood is opened\r\n0x2000 (8192) – trunk is opened\r\n0x3F00 (16128) – all doors are opened\r\nor combinations of values", "");
            Add(91, "Geofence zone 13", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(92, "Geofence zone 14", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(93, "Geofence zone 15", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(94, "Geofence zone 16", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(95, "Geofence zone 17", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(96, "Geofence zone 18", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(97, "Geofence zone 19", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(98, "Geofence zone 20", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(99, "Geofence zone 21", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            // Program number is a four-byte value whose maximum 99999 is far below the four-byte
            // span. Any larger raw value is outside the registered range.
            Add(100, "Program Number", 4, ESignType.Unsigned, 0L, 99999L, 1d, "", "Value: Min – 0, Max – 99999", "");
            Add(101, "Module ID 8B", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Module ID 8 Bytes", "");
            Add(102, "Engine Worktime", 4, ESignType.Unsigned, 0L, 1677215L, 1d, "min", "Engine work time", "");
            Add(103, "Engine Worktime (counted)", 4, ESignType.Unsigned, 0L, 1677215L, 1d, "min", "Total engine work time", "");
            Add(104, "BLE Humidity #2", 2, ESignType.Unsigned, 0L, 1000L, 0.1, "%RH", "Humidity", "");
            // The counted mileage stays in metres with factor 1. The Lannobex override below
            // rescales id 87 alone, so id 105 keeps the metre unit.
            Add(105, "Total Mileage (counted)", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "m", "Total Vehicle Mileage", "");
            Add(106, "BLE Humidity #3", 2, ESignType.Unsigned, 0L, 1000L, 0.1, "%RH", "Humidity", "");
            Add(107, "Fuel Consumed(counted)", 4, ESignType.Unsigned, 0L, 2147483647L, 0.1, "l", "Total Fuel Consumed", "");
            Add(108, "BLE Humidity #4", 2, ESignType.Unsigned, 0L, 1000L, 0.1, "%RH", "Humidity", "");
            // Id 109 is skipped. This fuel rate uses l/h with factor 0.1, unlike id 60's l/100km
            // with factor 0.01, so a raw 125 here reads as 12.5 l/h.
            Add(110, "Fuel Rate", 2, ESignType.Unsigned, 0L, 32768L, 0.1, "l/h", "Fuel rate", "");
            Add(111, "AdBlue Level", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "AdBlue", "");
            // Id 111 and this id 112 share the name "AdBlue Level". One is a percentage and the
            // other litres with factor 0.1.
            Add(112, "AdBlue Level", 2, ESignType.Unsigned, 0L, 65535L, 0.1, "l", "AdBlue level", "");
            Add(113, "Battery Level", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "Battery capacity level", "");
            Add(114, "Engine Load", 1, ESignType.Unsigned, 0L, 130L, 1d, "%", "Engine Load", "");
            // Engine temperature is two signed bytes with factor 0.1, so −600..1270 corresponds to
            // −60.0 °C through 127.0 °C. Id 151 uses the same bounds.
            Add(115, "Engine Temperature", 2, ESignType.Signed, -600L, 1270L, 0.1, "°C", "Engine Temperature", "");
            Add(118, "Axle 1 Load", 2, ESignType.Unsigned, 0L, 32768L, 1d, "kg", "Axle 1 load", "");
            Add(119, "Axle 2 Load", 2, ESignType.Unsigned, 0L, 32768L, 1d, "kg", "Axle 2 load", "");
            Add(120, "Axle 3 Load", 2, ESignType.Unsigned, 0L, 32768L, 1d, "kg", "Axle 3 load", "");
            Add(121, "Axle 4 Load", 2, ESignType.Unsigned, 0L, 32768L, 1d, "kg", "Axle 4 load", "");
            Add(122, "Axle 5 Load", 2, ESignType.Unsigned, 0L, 32768L, 1d, "kg", "Axle 5 load", "");
            // Id 123 is four unsigned bytes. Its 32 individual bits receive names through the
            // AddBinary calls after the Add block, each mask from 2^0 to 2^31 once.
            Add(123, "Control State Flags", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "Control state flags", "");
            // Id 124 is an eight-byte value whose bits are named by the second AddBinary group.
            // That group lists masks up to 2^61.
            Add(124, "Agricultural Machinery Flags", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Agricultural machinery flags", "");
            // The maximum 16777215 is 2^24−1, so only the lower three of the four bytes are within
            // range.
            Add(125, "Harvesting Time", 4, ESignType.Unsigned, 0L, 16777215L, 1d, "min", "Harvesting time", "");
            Add(126, "Area of Harvest", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "m2", "Area of harvest in square meters", "");
            Add(127, "LVC of Harvest", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "m2/h", "Mowing efficiency", "");
            Add(128, "Grain Mow Volume", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "kg", "Mow volume", "");
            Add(129, "Grain Moisture", 2, ESignType.Unsigned, 0L, 100L, 1d, "%", "Grain moisture", "");
            Add(130, "Harvesting Drum RPM", 2, ESignType.Unsigned, 0L, 65535L, 1d, "rpm", "Harvesting drum rpm", "");
            Add(131, "Gap Under Harvesting Drum", 1, ESignType.Unsigned, 0L, 255L, 1d, "mm", "Gap under harvesting drum", "");
            // Id 132 is the eight-byte value named by the third AddBinary group. Some of that
            // group's masks span two bits rather than one.
            Add(132, "Security State Flags", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Security state flags", "");
            Add(133, "Tacho Total Distance", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "m", "Tacho Total Vehicle Distance", "");
            Add(134, "Trip Distance", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "m", "Trip distance", "");
            Add(135, "Tacho Vehicle Speed", 2, ESignType.Unsigned, 0L, 255L, 1d, "km/h", "Tacho vehicle speed", "");
            // Card presence is a one-byte value with range 0..3. No description lists the
            // individual states.
            Add(136, "Tacho Driver Card Presence", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "Tacho Driver Card Presence", "");
            Add(137, "Driver 1 States", 1, ESignType.Unsigned, 0L, 255L, 1d, "", "Driver 1 States", "");
            Add(138, "Driver 2 States", 1, ESignType.Unsigned, 0L, 255L, 1d, "", "Driver 2 States", "");
            Add(139, "Driver 1 Driving Time", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 1 Continuous Driving Time, minutes", "");
            Add(140, "Driver 2 Driving Time", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 2 Continuous Driving Time, minutes", "");
            Add(141, "Driver 1 Break Time", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 1 Cumulative Break Time, minutes", "");
            Add(142, "Driver 2 Break Time", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 2 Cumulative Break Time, minutes", "");
            Add(143, "Driver 1 Acitivity Duratation", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 1 Duration Of Selected Activity, minutes", "");
            Add(144, "Driver 2 Acitivity Duratation", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 2 Duration Of Selected Activity, minutes", "");
            // Ids 139 and 145 both carry the name "Driver 1 Driving Time", and ids 140 and 146 the
            // Driver 2 counterpart. Only their descriptions distinguish continuous from cumulative
            // time.
            Add(145, "Driver 1 Driving Time", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 1 Cumulative Driving Time, minutes", "");
            Add(146, "Driver 2 Driving Time", 2, ESignType.Unsigned, 0L, 65535L, 1d, "min.", "Driver 2 Cumulative Driving Time, minutes", "");
            // Each driver ID is split into a High and a Low eight-byte entry, 147/148 for driver 1
            // and 149/150 for driver 2. The halves are registered independently.
            Add(147, "Driver 1 ID High", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Driver 1 ID High", "");
            Add(148, "Driver 1 ID Low", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Driver 1 ID Low", "");
            Add(149, "Driver 2 ID High", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Driver 2 ID High", "");
            Add(150, "Driver 2 ID Low", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Driver 2 ID Low", "");
            // Ids 151 and 152 carry an empty description string, unlike most entries.
            Add(151, "Battery Temperature", 2, ESignType.Signed, -600L, 1270L, 0.1, "°C", "", "");
            Add(152, "Battery Level", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "", "");
            Add(153, "Geofence zone 22", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(154, "Geofence zone 23", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            // Zones 01 to 05 sit at ids 155–159, after zones 22 and 23 at 153–154. A zone's number
            // cannot be derived from its id by arithmetic.
            Add(155, "Geofence zone 01", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(156, "Geofence zone 02", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(157, "Geofence zone 03", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(158, "Geofence zone 04", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(159, "Geofence zone 05", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(160, "DTC Faults Count", 1, ESignType.Unsigned, 0L, 255L, 1d, "", "DTC faults", "");
            // The arm angles are signed two-byte values. Slope is bounded at ±3276 and rotation at
            // ±180, both with factor 1.
            Add(161, "Slope of Arm", 2, ESignType.Signed, -3276L, 3276L, 1d, "Degrees °", "Slope Of Arm", "");
            Add(162, "Rotation of Arm", 2, ESignType.Signed, -180L, 180L, 1d, "Degrees °", "Rotation Of Arm", "");
            Add(163, "Eject of Arm", 2, ESignType.Unsigned, 0L, 6553L, 1d, "m", "Eject of arm", "");
            Add(164, "Horizontal Distance Arm", 2, ESignType.Unsigned, 0L, 6553L, 1d, "m", "Horizontal Distance Arm Vehicle", "");
            Add(165, "Height Arm Above Ground", 2, ESignType.Unsigned, 0L, 6553L, 1d, "m", "Height Arm Above Ground", "");
            Add(166, "Drill RPM", 2, ESignType.Unsigned, 0L, 65535L, 1d, "rpm", "Drill RPM", "");
            Add(167, "Spread Salt", 2, ESignType.Unsigned, 0L, 655L, 1d, "g/m2", "Amount Of Spread Salt Square Meter", "");
            Add(168, "Battery Voltage", 2, ESignType.Unsigned, 0L, 6553L, 1d, "V", "Battery Voltage", "");
            // The spread amounts at ids 169–178 are four-byte values capped at 1677722, well below
            // the four-byte span. Their units alternate between "T" and "m3" by material.
            Add(169, "Spread Fine Grained Salt", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "T", "Amount Of Spread Fine Grained Salt", "");
            Add(170, "Coarse Grained Salt", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "T", "Amount Of Coarse Grained Salt", "");
            Add(171, "Spread DiMix", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "T", "Amount Of Spread DiMix", "");
            Add(172, "Spread Coarse Grained Calcium", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "m3", "Amount Of Spread Coarse Grained Calcium", "");
            Add(173, "Spread Calcium Chloride", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "m3", "Amount Of Spread Calcium Chloride", "");
            Add(174, "Spread Sodium Chloride", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "m3", "Amount Of Spread Sodium Chloride", "");
            Add(175, "Auto Geofence", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(176, "Spread Magnesium Chloride", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "m3", "Amount Of Spread Magnesium Chloride", "");
            Add(177, "Amount Of Spread Gravel", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "T", "Amount Of Spread Gravel", "");
            Add(178, "Amount Of Spread Sand", 4, ESignType.Unsigned, 0L, 1677722L, 1d, "T", "Amount Of Spread Sand", "");
            // Digital outputs 1 and 2 are ids 179 and 180. Digital output 3 is id 380, far from
            // them.
            Add(179, "Digital Output 1", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1", "");
            Add(180, "Digital Output 2", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic 0/1", "");
            // PDOP and HDOP use factor 0.1 with a maximum of 500, so the range corresponds to 0.0
            // through 50.0. A raw 12 reads as 1.2.
            Add(181, "GNSS PDOP", 2, ESignType.Unsigned, 0L, 500L, 0.1, "", "Coefficient,\u00A0calculation formula", "");
            Add(182, "GNSS HDOP", 2, ESignType.Unsigned, 0L, 500L, 0.1, "", "Coefficient,\u00A0calculation formula", "");
            Add(183, "Width Pouring Left", 2, ESignType.Unsigned, 0L, 655L, 1d, "m", "Width Pouring Left", "");
            Add(184, "Width Pouring Right", 2, ESignType.Unsigned, 0L, 655L, 1d, "m", "Width Pouring Right", "");
            Add(185, "Salt Spreader Working Hours", 4, ESignType.Unsigned, 0L, 167722L, 1d, "h", "Salt Spreader Working Hours", "");
            Add(186, "Distance During Salting", 4, ESignType.Unsigned, 0L, 167722L, 1d, "km", "Distance During Salting", "");
            // Load weight and cruise time at ids 187 and 189 share the maximum 16772215. Retarder
            // load at 188 is a one-byte percentage allowed up to 130.
            Add(187, "Load Weight", 4, ESignType.Unsigned, 0L, 16772215L, 1d, "kg", "Load Weight", "");
            Add(188, "Retarder Load", 1, ESignType.Unsigned, 0L, 130L, 1d, "%", "Retarded Load", "");
            Add(189, "Cruise Time", 4, ESignType.Unsigned, 0L, 16772215L, 1d, "min", "Cruise time", "");
            Add(190, "Geofence zone 24", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(191, "Geofence zone 25", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(192, "Geofence zone 26", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(193, "Geofence zone 27", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(194, "Geofence zone 28", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(195, "Geofence zone 29", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(196, "Geofence zone 30", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(197, "Geofence zone 31", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(198, "Geofence zone 32", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(199, "Trip Odometer", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "m", "Trip Odometer value", "");
            // Sleep mode is a one-byte value with range 0..4, each state listed in the
            // description.
            Add(200, "Sleep Mode", 1, ESignType.Unsigned, 0L, 4L, 1d, "", "0 - No Sleep\r\n1 – GPS Sleep\r\n2 - Deep Sleep\r\n3 – Online Sleep\r\n4 - Ultra Sleep", "");
            // LLS fuel levels allow a minimum of −4. The raw values −4 through −1 are within range
            // besides the non-negative levels up to 32767.
            Add(201, "LLS 1 Fuel Level", 2, ESignType.Signed, -4L, 32767L, 1d, "kvants or ltr", "Fuel level measured by LLS sensor via RS232/RS485", "");
            Add(202, "LLS 1 Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature measured by LLS via RS232/RS485", "");
            Add(203, "LLS 2 Fuel Level", 2, ESignType.Signed, -4L, 32767L, 1d, "kvants or ltr", "Fuel level measured by LLS sensor via RS485", "");
            Add(204, "LLS 2 Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature measured by LLS via RS485", "");
            // GSM cell ID and area code are two-byte unsigned values. The UMTS/LTE cell ID at id
            // 636 is four bytes.
            Add(205, "GSM Cell ID", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "GSM base station ID", "");
            Add(206, "GSM Area Code", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "Location Area code (LAC), it depends on GSM operator. It provides unique number which assigned to a set of base GSM stations.", "");
            Add(207, "RFID", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "RFID ID", "");
            Add(208, "Geofence zone 33", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(209, "Geofence zone 34", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(210, "LLS 3 Fuel Level", 2, ESignType.Unsigned, -4L, 32767L, 1d, "kvants or ltr", "Fuel level measured by LLS sensor via RS485", "");
            Add(211, "LLS 3 Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature measured by LLS via RS485", "");
            Add(212, "LLS 4 Fuel Level", 2, ESignType.Signed, -4L, 32767L, 1d, "kvants or ltr", "Fuel level measured by LLS sensor via RS485", "");
            Add(213, "LLS 4 Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature measured by LLS via RS485", "");
            Add(214, "LLS 5 Fuel Level", 2, ESignType.Signed, -4L, 32767L, 1d, "kvants or ltr", "Fuel level measured by LLS sensor via RS485", "");
            Add(215, "LLS 5 Temperature", 1, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature measured by LLS via RS485", "");
            Add(216, "Geofence zone 35", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(217, "Geofence zone 36", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(218, "Geofence zone 37", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(219, "Geofence zone 38", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(220, "Geofence zone 39", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(221, "Geofence zone 40", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(222, "Geofence zone 41", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(223, "Geofence zone 42", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(224, "Geofence zone 43", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(225, "Geofence zone 44", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(226, "Geofence zone 45", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(227, "Geofence zone 46", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(228, "Geofence zone 47", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(229, "Geofence zone 48", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(230, "Geofence zone 49", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            Add(231, "Geofence zone 50", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "0 – target left zone\r\n1 – target entered zone\r\n2 – over speeding end\r\n3 – over speeding start", "");
            // CNG entries 232–234 mix a 0/1 status, a four-byte mass in kg and a one-byte
            // percentage.
            Add(232, "CNG status", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "CNG status", "");
            Add(233, "CNG used", 4, ESignType.Unsigned, 0L, 16772215L, 1d, "kg", "CNG used", "");
            Add(234, "CNG level", 1, ESignType.Unsigned, 0L, 100L, 1d, "%", "CNG used", "");
            Add(235, "Engine Oil Level", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Oil Level", "");
            Add(236, "Alarm", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – Reserved\r\n1 – Alarm event occured", "");
            // Network type has range 0..99. The description lists 0 to 4 and 99, so values 5 to 98
            // fall inside the range without a listed meaning.
            Add(237, "Network Type", 1, ESignType.Unsigned, 0L, 99L, 1d, "", "0 - 3G\r\n1 - GMS\r\n2 - 4G\r\n3 - LTE CAT M1\r\n4 - LTE CAT NB1\r\n99 - Unknow", "");
            // Id 238 is an eight-byte unsigned value capped at long.MaxValue like the other
            // eight-byte ids.
            Add(238, "User ID", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "MAC address of NMEA receiver device connected via Bluetooth", "");
            // Ignition at 239 and movement at 240 are one-byte values limited to 0 and 1. Id 303
            // further down carries a separate instant movement value with the same range.
            Add(239, "Ignition", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – Ignition Off\r\n1 – Ignition On", "");
            Add(240, "Movement", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – Movement Off\r\n1 – Movement On", "");
            Add(241, "Active GSM Operator", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "Currently used GSM Operator code", "");
            // Ids 242, 244 and 245 are skipped. Green driving duration is two bytes in
            // milliseconds, topping out at 65535 ms.
            Add(243, "Green driving event duration", 2, ESignType.Unsigned, 0L, 65535L, 1d, "ms", "Duration of event that did generate Green driving", "");
            Add(246, "Towing", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – steady\r\n1 – towing", "");
            Add(247, "Crash detection", 1, ESignType.Unsigned, 1L, 6L, 1d, "", "1 – real crash detected (device is calibrated)\r\n2 – limited crash trace (device not calibrated)\r\n3 - limited crash trace (device is calibrated)\r\n4 - full crash trace (device not calibrated)\r\n5 - full crash trace (device is calibrated)\r\n6 - real crash detected (device not calibrated)\r\n7 - fake crash detected (device calibrated, pothole)\r\n8 - fake crash detected (device calibrated, speed check)", "");
            Add(248, "Immobilizer", 1, ESignType.Unsigned, 0L, 2L, 1d, "", "0 – iButton not connected\r\n1 – iButton connected (Immobilizer)\r\n2 – iButton connected (Authorized Driving)", "");
            Add(249, "Jamming", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – jamming stop\r\n1 – jamming start", "");
            Add(250, "Trip", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – trip stop\r\n1 – trip start\r\nFrom 01.00.24 fw version available with BT app new values:\r\n2 – Business Status\r\n3 – Private Status\r\n4-9 – Custom Statuses", "");
            Add(251, "Idling", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – moving\r\n1 – idling", "");
            Add(252, "Unplug", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "0 – battery present\r\n1 – battery unplugged", "");
            Add(253, "Green driving type", 1, ESignType.Unsigned, 1L, 3L, 1d, "", "1 – harsh acceleration\r\n2 – harsh braking\r\n3 – harsh cornering", "");
            // Factor 0.01 on one byte caps the value at 2.55. The description's example raw 123
            // gives 1.23.
            Add(254, "Green Driving Value", 1, ESignType.Unsigned, 0L, 255L, 0.01, "G or rad", "Depending on green driving type: if harsh acceleration or braking – g*100 (value 123 -> 1.23g). If Green driving source is „GPS“ – harsh cornering value is rad/s*100. If source is „Accelerometer“ – g*100.", "");
            Add(255, "Over Speeding", 1, ESignType.Unsigned, 0L, 255L, 1d, "km/h", "At over speeding start km/h, at over speeding end km/h", "");
            // VIN has size 17 with the Variable sign kind and range 0..255. Id 325 registers the
            // same name, size and range a second time.
            Add(256, "VIN", 17, ESignType.Variable, 0L, 255L, 1d, "", "VIN number", "");
            // Crash trace data has size 255 with a maximum of 1200. Sizes 255 and 256 only appear
            // with the Variable kind, for ids such as 257, 264, 281, 282, 385 and the BLE custom
            // slots.
            Add(257, "Crash trace data", 255, ESignType.Variable, 0L, 1200L, 1d, "", "Crash trace data", "");
            Add(258, "EcoMaximum", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Element stores maximum accelerometer values in mg on all axis during Eco driving event\r\n8 Bytes:\r\n2B Zeros 2B - X axis 2B - Y axis 2B - Z axis", "");
            Add(259, "EcoAverage", 8, ESignType.Unsigned, 0L, 9223372036854775807L, 1d, "", "Element stores average accelerometer values in mg on all axis during Eco driving event\r\n8 Bytes:\r\n2B Zeros 2B - X axis 2B - Y axis 2B - Z axis", "");
            Add(260, "EcoDuration", 2, ESignType.Unsigned, 0L, 65535L, 1d, "ms", "Duration of Eco driving event in miliseconds", "");
            Add(263, "BT Status", 1, ESignType.Unsigned, 0L, 4L, 1d, "", "0 - BT is disabled\r\n1 - BT Enabled, not device connected\r\n2 - Device connected, BTv3 Only\r\n3 - Device connected, BLE only\r\n4 - Device connected, BLE + BT", "");
            Add(264, "Barcode ID", 255, ESignType.Variable, 0L, 32L, 1d, "", "Barcode ID", "");
            // Escort LLS sensor n uses three consecutive ids: temperature at 269+3(n−1), fuel
            // level at 270+3(n−1) and battery voltage at 271+3(n−1). For n = 3 that gives 275, 276
            // and 277. Voltage uses factor 0.01, so a raw 360 reads as 3.60 V.
            Add(269, "Escort LLS Temperature #1", 2, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature", "");
            Add(270, "BLE Fuel Level #1", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "Fuel Level", "");
            Add(271, "Escort LLS Battery Voltage #1", 2, ESignType.Unsigned, 0L, 65535L, 0.01, "V", "Battery Voltage", "");
            Add(272, "Escort LLS Temperature #2", 2, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature", "");
            Add(273, "BLE Fuel Level #2", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "Fuel Level", "");
            Add(274, "Escort LLS Battery Voltage #2", 2, ESignType.Unsigned, 0L, 65535L, 0.01, "V", "Battery Voltage", "");
            Add(275, "Escort LLS Temperature #3", 2, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature", "");
            Add(276, "BLE Fuel Level #3", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "Fuel Level", "");
            Add(277, "Escort LLS Battery Voltage #3", 2, ESignType.Unsigned, 0L, 65535L, 0.01, "V", "Battery Voltage", "");
            Add(278, "Escort LLS Temperature #4", 2, ESignType.Signed, -128L, 127L, 1d, "°C", "Fuel temperature", "");
            Add(279, "BLE Fuel Level #4", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "Fuel Level", "");
            Add(280, "Escort LLS Battery Voltage #4", 2, ESignType.Unsigned, 0L, 65535L, 0.01, "V", "Battery Voltage", "");
            // Fault codes and DTC fault codes are Variable entries of size 255 with a maximum of
            // 128.
            Add(281, "Fault Codes", 255, ESignType.Variable, 0L, 128L, 1d, "", "Fault Codes (values separated via", "");
            Add(282, "DTC Faults code", 255, ESignType.Variable, 0L, 128L, 1d, "", "DTC Fault code", "");
            Add(283, "Driving State", 1, ESignType.Unsigned, 0L, 3L, 1d, "", "1 - Ignition ON\r\n2 - Driving\r\n3 - Ignition OFF", "");
            Add(284, "Driving Records", 2, ESignType.Unsigned, 0L, 65535L, 1d, "", "Number of Records between Ignition ON and Ignition OFF", "");
            // The value packs two fields into two bytes, as the description lays out: the upper 14
            // bits and the low 2 bits. For a raw 4001, shifting right by 2 gives 1000, or 1.000
            // per mille, and 4001 AND 3 gives 1, an active test. The registered factor is 1, so
            // this entry does not split the fields itself.
            Add(285, "Blood alcohol content", 2, ESignType.Unsigned, 0L, 9999L, 1d, "", "Alcohol content in blood in perlims and mode. First 14 bits from MSB are perlims multiplied by 1000 and last to bits are 0 - Passive test, 1 Active test, 2 and 3 are reserved.", "");
            Add(303, "Instant Movement", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1 returns movement value", "");
            Add(304, "Vehicle Range on Battery", 4, ESignType.Unsigned, 0L, 16777215L, 1d, "m", "Vehicle Range on Battery", "");
            Add(305, "Vehicle Range On Additional Fuel", 4, ESignType.Unsigned, 0L, 16777215L, 1d, "m", "Vehicle Range On Additional Fuel", "");
            // BLE fuel frequencies 306–309 are four-byte values capped at int.MaxValue, one id per
            // sensor 1 to 4.
            Add(306, "BLE Fuel Frequency #1", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "", "Frequency value of BLE fuel sensor #1", "");
            Add(307, "BLE Fuel Frequency #2", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "", "Frequency value of BLE fuel sensor #2", "");
            Add(308, "BLE Fuel Frequency #3", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "", "Frequency value of BLE fuel sensor #3", "");
            Add(309, "BLE Fuel Frequency #4", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "", "Frequency value of BLE fuel sensor #4", "");
            Add(317, "Crash event counter", 1, ESignType.Unsigned, 0L, 255L, 1d, "", "Connects trace with specific eventual crash record", "");
            Add(325, "VIN", 17, ESignType.Variable, 0L, 255L, 1d, "", "VIN number", "");
            Add(327, "UL202-02 Sensor Fuel level", 2, ESignType.Signed, -150L, 32767L, 0.1, "mm", "UL202-02 Sensor Fuel level", "");
            // Custom slot #1 for BLE sensors 1–4 is ids 331–334. Slots #2–#5 sit at 463 + 4(s−1) +
            // (k−2) for sensor s and slot k, so sensor 3 slot 4 is 463+8+2 = 473. All of them have
            // size 256 and maximum 4294967295.
            Add(331, "BLE 1 Custom #1", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(332, "BLE 2 Custom #1", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(333, "BLE 3 Custom #1", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(334, "BLE 4 Custom #1", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            // Luminosity for sensors 1 to 4 uses ids 335–338, two unsigned bytes in lux with
            // factor 1.
            Add(335, "BLE Luminosity #1", 2, ESignType.Unsigned, 0L, 65535L, 1d, "lx", "Luminosity value of BLE sensor", "");
            Add(336, "BLE Luminosity #2", 2, ESignType.Unsigned, 0L, 65535L, 1d, "lx", "Luminosity value of BLE sensor", "");
            Add(337, "BLE Luminosity #3", 2, ESignType.Unsigned, 0L, 65535L, 1d, "lx", "Luminosity value of BLE sensor", "");
            Add(338, "BLE Luminosity #4", 2, ESignType.Unsigned, 0L, 65535L, 1d, "lx", "Luminosity value of BLE sensor", "");
            Add(380, "Digital output 3", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1", "");
            Add(381, "Ground Sense", 1, ESignType.Unsigned, 0L, 1L, 1d, "", "Logic: 0/1", "");
            // The beacon list has size 255 with a maximum of 1024, a different bound from other
            // size-255 entries.
            Add(385, "Beacon", 255, ESignType.Variable, 0L, 1024L, 1d, "", "List of Beacon IDs", "");
            // The coordinates entry has size 34 and a long.MaxValue maximum. The value format is
            // given only in the description text.
            Add(387, "ISO6709 Coordinates", 34, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "ISO6709 Coordinates\r\nLatitude, Longitude (in Degrees, Minutes and Seconds) and Altitude:\r\nIO value format: ±DDMMSS.SSSS±DDDMMSS.SSSS±AAA.AAA/", "");
            // Module ID exists in two widths: eight bytes at id 101 and 17 bytes at id 388 with
            // the Variable kind.
            Add(388, "Module ID 17B", 17, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Module ID 17 Bytes", "");
            // OEM total mileage is registered directly in km with factor 1. The kilometre override
            // in InitializeLannobexOverrides touches id 87 only, not this one.
            Add(389, "OBD OEM Total Mileage", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "km", "Total mileage received by requesting vehicle specific PID", "");
            Add(390, "OBD OEM Fuel Level", 4, ESignType.Unsigned, 0L, 4294967295L, 0.1, "l", "Fuel level in litres received by requesting vehicle specific PID", "");
            Add(391, "Private mode", 1, ESignType.Unsigned, 0L, 255L, 1d, "", "Private mode state\r\n0 - Private mode off 1 - Private mode on", "");
            // Driver name has size 35 and a range of 0..0, the same bounds used for id 407.
            Add(403, "Driver Name", 35, ESignType.Variable, 0L, 0L, 1d, "", "Driver name extracted from card, displayed without delimiters ($ signs)", "");
            // License type is a one-byte value with range 0..8, one value per license class in the
            // description.
            Add(404, "Driver card license type", 1, ESignType.Unsigned, 0L, 8L, 1d, "", "None - 0\r\nB.1 license type - 1\r\nB.2 license type - 2\r\nB.3 license type - 3\r\nB.4 license type - 4\r\nT.1 license type - 5\r\nT.2 license type - 6\r\nT.3 license type - 7\r\nT.4 license type - 8", "");
            Add(405, "Driver Gender", 1, ESignType.Unsigned, 0L, 2L, 1d, "", "None - 0\r\nMale - 1\r\nFemale - 2", "");
            Add(406, "Driver Card ID", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "None - 0\r\nMale - 1\r\nFemale - 2", "");
            Add(407, "Driver Card Issue Year", 1, ESignType.Unsigned, 0L, 0L, 1d, "", "Value from card as it is", "");
            Add(408, "Driver Card Issue Year", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "-", "");
            Add(409, "Driver Status Event", 1, ESignType.Unsigned, 0L, 2L, 1d, "", "Registered - 0\r\nDeregistered - 1\r\nSwapping - 2", "");
            Add(449, "Ignition On Counter", 4, ESignType.Unsigned, 0L, 2147483647L, 1d, "s", "0 - Disable\r\n1 - Enable", "");
            // The ids 463–478 continue the BLE custom slot layout begun at 331–334. Each slot is
            // Variable with size 256.
            Add(463, "BLE 1 Custom #2", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(464, "BLE 1 Custom #3", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(465, "BLE 1 Custom #4", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(466, "BLE 1 Custom #5", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(467, "BLE 2 Custom #2", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(468, "BLE 2 Custom #3", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(469, "BLE 2 Custom #4", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(470, "BLE 2 Custom #5", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(471, "BLE 3 Custom #2", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(472, "BLE 3 Custom #3", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(473, "BLE 3 Custom #4", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(474, "BLE 3 Custom #5", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(475, "BLE 4 Custom #2", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(476, "BLE 4 Custom #3", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(477, "BLE 4 Custom #4", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(478, "BLE 4 Custom #5", 256, ESignType.Variable, 0L, 4294967295L, 1d, "", "Custom IO element for BLE sensor", "");
            Add(483, "UL202-02 Sensor Status", 1, ESignType.Unsigned, 0L, 255L, 1d, "", "UL202-02 sensor status codes", "");
            // The protocol 4 flag words 517–522 are eight-byte Variable entries. No AddBinary
            // masks are registered for them, unlike ids 123, 124 and 132.
            Add(517, "SecurityStateFlags_P4", 8, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Security state flags protocol 4, more information click here\u00A0Flags", "");
            Add(518, "ControlStateFlags_P4", 8, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Control state flags protocol 4, more information click here\u00A0Flags", "");
            Add(519, "IndicatorStateFlags_P4", 8, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Indicator state flags protocol 4, more information click here\u00A0Flags", "");
            Add(520, "AgriculturalStateFlags_P4", 8, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Agricultural state flags protocol 4, more information click here\u00A0Flags", "");
            Add(521, "UtilityStateFlags_P4", 8, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Utility state flags protocol 4, more information click here\u00A0Flags", "");
            Add(522, "CisternStateFlags_P4", 8, ESignType.Variable, 0L, 9223372036854775807L, 1d, "", "Cistern state flags protocol 4, more information click here\u00A0Flags", "");
            Add(636, "UMTS/LTE Cell ID", 4, ESignType.Unsigned, 0L, 4294967295L, 1d, "", "", "");
            // LNG totals 855 and 856 share the maximum 214748364 kg, while levels 857 and 858 are
            // two-byte values in percent and kg.
            Add(855, "Total LNG Used", 4, ESignType.Unsigned, 0L, 214748364L, 1d, "kg", "Total LNG used in kilograms", "");
            Add(856, "Total LNG Used Counted", 4, ESignType.Unsigned, 0L, 214748364L, 1d, "kg", "Total LNG used counted in kg", "");
            Add(857, "LNG Level Proc", 2, ESignType.Unsigned, 0L, 100L, 1d, "%", "LNG level in proc", "");
            Add(858, "LNG Level kg", 2, ESignType.Unsigned, 0L, 6553L, 1d, "kg", "LNG level in kg", "");

            // Each AddBinary call takes the element id, one mask, a label, a group text and an
            // empty string. Every label here starts with a space. For id 123, a raw 8448 is
            // 8192+256, so it matches the masks labelled ABS and CHECK ENGINE.
            AddBinary(123, 1uL, " STOP", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 2uL, " Oil pressure / level", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 4uL, " Coolant liquid temperature / level", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 8uL, " Handbrake system", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 16uL, " Battery not charging", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 32uL, " AIRBAG", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 64uL, " EPS (Electric power steering)", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 128uL, " ESP (Electronic Stability Program)", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 256uL, " CHECK ENGINE", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 512uL, " Lights failure", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 1024uL, " Low tire pressure", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 2048uL, " Wear of brake pads", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 4096uL, " Warning", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 8192uL, " ABS", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 16384uL, " Low Fuel", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 32768uL, " Maintenance required", "Kontrolki z deski rozdzielczej", "");
            // The label " ESP" at 2^16 is separate from the ESP entry at 128. Labels alone do not
            // identify a mask within id 123.
            AddBinary(123, 65536uL, " ESP", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 131072uL, " Glow plug indicator", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 262144uL, " FAP", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 524288uL, " Electronics pressure control", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 1048576uL, " Parking lights", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 2097152uL, " Dipped headlights", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 4194304uL, " Full beam headlights", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 8388608uL, " Front foglights", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 16777216uL, " Ready to drive", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 33554432uL, " Cruise control", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 67108864uL, " Automatic Retarder", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 134217728uL, " Manual retarder", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 268435456uL, " Air Conditioning", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 536870912uL, " Rear foglights", "Kontrolki z deski rozdzielczej", "");
            AddBinary(123, 1073741824uL, " Passenger's seat belt", "Kontrolki z deski rozdzielczej", "");
            // 2147483648 is 2^31, the top bit of the four-byte value registered for id 123. It is
            // the last of its 32 single-bit masks.
            AddBinary(123, 2147483648uL, " Driver's seat belt", "Kontrolki z deski rozdzielczej", "");

            // The masks for id 124 are not in ascending order; each bit is still listed at most
            // once. Bits 2^4–2^7, 2^62 and 2^63 have no name.
            AddBinary(124, 1uL, " Mowing", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 2uL, " Grain release from hopper", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 4uL, " First front hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 8uL, " Rear Power Take-Off turned on", "Kontrolki maszyn rolniczych", "");
            // Masks 2^12 through 2^15 come before 2^8 through 2^11. All of them are single bits of
            // the eight-byte value for id 124.
            AddBinary(124, 4096uL, " Excessive play under the threshing drum", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 8192uL, " Grain tank is open", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 16384uL, " 100% of Grain tank", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 32768uL, " 70% of Grain tank", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 256uL, " Drain filter in hydraulic system of drive cylinders is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 512uL, " Pressure filter of drive cylinders hydraulic system is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 1024uL, " Alarm oil level in oil tank", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 2048uL, " Pressure filter of brakes hydraulic system is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 1048576uL, " Oil filter of engine is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 2097152uL, " Fuel filter is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 4194304uL, " Air filter is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 8388608uL, " Alarm oil temperature in hydraulic system of chassis", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 65536uL, " Alarm oil temperature in hydraulic system of drive cylinders", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 131072uL, " Alarm oil pressure in engine", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 262144uL, " Alarm coolant level", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 524288uL, " Overflow chamber of hydraulic unit", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 268435456uL, " Unloader drive is ON. Unloading tube pivot is in idle position", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 536870912uL, " No operator!", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 1073741824uL, " Straw walker is plugged", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 2147483648uL, " Water in fuel", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 16777216uL, " Cleaning fan RPM", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 33554432uL, " Trashing drum RPM", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 67108864uL, " Pouring chemicals turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 134217728uL, " Conveyor belt turned on", "Kontrolki maszyn rolniczych", "");
            // Masks 2^36 to 2^39 come before 2^32 to 2^35, which follow at the right joystick
            // entries.
            AddBinary(124, 68719476736uL, " Salt spreaders drive wheel turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 137438953472uL, " Low water level in the tank", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 274877906944uL, " First rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 549755813888uL, " Standalone engine working", "Kontrolki maszyn rolniczych", "");
            // The right joystick uses bits 32–35 in the order right, left, front, back. The left
            // joystick repeats that order at bits 55–58.
            AddBinary(124, 4294967296uL, " Right joystick moved right", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 8589934592uL, " Right joystick moved left", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 17179869184uL, " Right joystick moved front", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 34359738368uL, " Right joystick moved back", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 1099511627776uL, " Brushes turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 2199023255552uL, " Water supply turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 4398046511104uL, " Vacuum cleaner", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 8796093022208uL, " Unloading from the hopper", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 17592186044416uL, " High Pressure washer (Karcher)", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 35184372088832uL, " Salt (sand) disperser ON", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 70368744177664uL, " Low salt (sand) level", "Kontrolki maszyn rolniczych", "");
            // This is bit 47, between bits 46 and 48.
            AddBinary(124, 140737488355328uL, " Second front hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 281474976710656uL, " Third front hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 562949953421312uL, " Fourth front hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 1125899906842624uL, " Second rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 2251799813685248uL, " Third rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 4503599627370496uL, " Fourth rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 9007199254740992uL, " Front three-point Hitch turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 18014398509481984uL, " Rear three-point Hitch turned on", "Kontrolki maszyn rolniczych", "");
            // This is bit 55, just below the other left joystick bits 56–58.
            AddBinary(124, 36028797018963968uL, " Left joystick moved right", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 72057594037927936uL, " Left joystick moved left", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 144115188075855872uL, " Left joystick moved front", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 288230376151711744uL, " Left joystick moved back", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 576460752303423488uL, " Front Power Take-Off turned on", "Kontrolki maszyn rolniczych", "");
            AddBinary(124, 1152921504606846976uL, " Liquid pump turned on", "Kontrolki maszyn rolniczych", "");
            // 2^61 is the highest mask registered for id 124.
            AddBinary(124, 2305843009213693952uL, " Light signal turned on", "Kontrolki maszyn rolniczych", "");

            // Masks 1, 2 and 3 cover bits 0–1, and 3 is the union of the other two. The same
            // pattern gives 4, 8 and 12 for CAN2 and 16, 32 and 48 for CAN3. Unlike ids 123 and
            // 124, these first nine masks are not all single bits.
            AddBinary(132, 1uL, " CAN1 not connected, require connection", "Kontrolki CAN", "");
            AddBinary(132, 2uL, " CAN1 not connected, require connection", "Kontrolki CAN", "");
            AddBinary(132, 3uL, " CAN1 connected", "Kontrolki CAN", "");
            AddBinary(132, 4uL, " CAN2 not connected, require connection", "Kontrolki CAN", "");
            AddBinary(132, 8uL, " CAN2 not connected, require connection", "Kontrolki CAN", "");
            AddBinary(132, 12uL, " CAN2 connected", "Kontrolki CAN", "");
            AddBinary(132, 16uL, " CAN3 not connected, require connection", "Kontrolki CAN", "");
            AddBinary(132, 32uL, " CAN3 not connected, require connection", "Kontrolki CAN", "");
            AddBinary(132, 48uL, " CAN3 connected", "Kontrolki CAN", "");
            // After the two-bit fields ending at 48, the next mask is 2^18, so bits 6 to 17 of id
            // 132 have no label here.
            AddBinary(132, 262144uL, " Battery charging", "Kontrolki CAN", "");
            AddBinary(132, 524288uL, " Charging cable connected", "Kontrolki CAN", "");
            AddBinary(132, 1048576uL, " Vehicle working mode, 1- business mode, 0 - private mode", "Kontrolki CAN", "");
            AddBinary(132, 2097152uL, " Bit appears when any operate button in car was put. This bit is reset if the button is released", "Kontrolki CAN", "");
            AddBinary(132, 4194304uL, " Bit appears when immobilizer is in service mode", "Kontrolki CAN", "");
            AddBinary(132, 8388608uL, " Immobiliser, bit appears during introduction of a programmed sequence of keys in the car", "Kontrolki CAN", "");
            AddBinary(132, 16777216uL, " The key is in ignition lock", "Kontrolki CAN", "");
            AddBinary(132, 33554432uL, " Ignition on", "Kontrolki CAN", "");
            AddBinary(132, 67108864uL, " Dynamic ignition on", "Kontrolki CAN", "");
            AddBinary(132, 134217728uL, " Webasto", "Kontrolki CAN", "");
            AddBinary(132, 268435456uL, " Car closed", "Kontrolki CAN", "");
            AddBinary(132, 536870912uL, " Car closed by factory's remote control", "Kontrolki CAN", "");
            AddBinary(132, 1073741824uL, " Factory-installed alarm system is actuated (is in panic mode)", "Kontrolki CAN", "");
            AddBinary(132, 2147483648uL, " Factory-installed alarm system is emulated by module", "Kontrolki CAN", "");
            // 2^32 is followed by 2^36, leaving bits 33 to 35 without a label.
            AddBinary(132, 4294967296uL, " Parking activated (automatic gearbox)", "Kontrolki CAN", "");
            AddBinary(132, 68719476736uL, " Handbrake is actuated (information available only with ignition on)", "Kontrolki CAN", "");
            AddBinary(132, 137438953472uL, " Footbrake is actuated (information available only with ignition on)", "Kontrolki CAN", "");
            AddBinary(132, 274877906944uL, " Engine is working (information available only when the ignition on)", "Kontrolki CAN", "");
            AddBinary(132, 549755813888uL, " Reverse is on", "Kontrolki CAN", "");
            AddBinary(132, 1099511627776uL, " Front left door opened", "Kontrolki CAN", "");
            AddBinary(132, 2199023255552uL, " Front right door opened", "Kontrolki CAN", "");
            AddBinary(132, 4398046511104uL, " Rear left door opened", "Kontrolki CAN", "");
            AddBinary(132, 8796093022208uL, " Rear right door opened", "Kontrolki CAN", "");
            AddBinary(132, 17592186044416uL, " Engine cover opened", "Kontrolki CAN", "");
            AddBinary(132, 35184372088832uL, " Trunk door opened", "Kontrolki CAN", "");
            // 2^48 follows 2^45, so bits 46 and 47 of id 132 are unlabelled.
            AddBinary(132, 281474976710656uL, " Car was closed by the factory's remote control", "Kontrolki CAN", "");
            AddBinary(132, 562949953421312uL, " Car was opened by the factory's remote control", "Kontrolki CAN", "");
            AddBinary(132, 1125899906842624uL, " Module has sent a rearming signal", "Kontrolki CAN", "");
            // 2^55 is the highest mask registered for id 132. It leaves bits 51 to 54 and 56 to 63
            // without labels.
            AddBinary(132, 36028797018963968uL, " CAN module goes to sleep mode", "Kontrolki CAN", "");
        }
        /// <summary>
        /// Overrides the base hook to restate a single entry, id 87. The new values are meant to
        /// take the place of the metre scaling set in Initialize.
        /// </summary>
        protected override void InitializeLannobexOverrides()
        {
            // Passes null for the two arguments after the id and gives factor 0.001, unit "km" and
            // a new description. A raw 123456 in metres then corresponds to 123.456 km.
            AddOverride(87, null, null, 0.001, "km", "Value in kilometers");
        }
    }
}
