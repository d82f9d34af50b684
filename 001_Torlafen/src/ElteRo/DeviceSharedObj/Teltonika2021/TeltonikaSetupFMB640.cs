/*
 * Builds the FMB640 table of telemetry element definitions entirely from literal data. Initialize
 * makes one Add call per element, passing by position a numeric ID, a display name, a byte width,
 * a sign kind, lower and upper raw bounds, a multiplier, a unit, a description and a model tag. It
 * then makes AddBinary calls that label single bits or small bit groups of the flag elements 38,
 * 39 and 47, which Add registered earlier as 0x26, 0x27 and 0x2F. InitializeLannobexOverrides
 * separately calls AddOverride to give elements 192 and 36 a 0.001 multiplier and a km unit. The
 * constructor forwards a shared subtype-keyed dictionary and the FMB640 subtype to the base class,
 * and this class declares no fields of its own.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ElteRo.DeviceSharedObj;

namespace ElteRo.DeviceSharedObj.Teltonika2021 {
    /// <summary>
    /// Catalogue of telemetry elements for the FMB640 subtype; every entry is registered in
    /// Initialize, and two partner-format unit overrides are added in InitializeLannobexOverrides.
    /// </summary>
    class TeltonikaSetupFMB640 : TeltonikaParametersSetup
    {

        /// <summary>
        /// Hands the caller's dictionary straight to the base constructor together with
        /// ETeltonikaSubtype.FMB640. The outer key of that dictionary is a subtype and the inner
        /// key an int, the same integer type as the element IDs passed to Add below, so one
        /// dictionary instance can hold tables for several subtypes side by side. The body is
        /// empty, so this constructor does not add any entries itself.
        /// </summary>
        public TeltonikaSetupFMB640(Dictionary<ETeltonikaSubtype, Dictionary<int, TeltonikaParamInfo>> parameters) : base(parameters, ETeltonikaSubtype.FMB640) 
        { }


        /// <summary>
        /// Passes the whole FMB640 catalogue to Add and AddBinary as literal data, with no loops or
        /// branches, so changing the table means editing these calls. IDs are written partly in hex
        /// and partly in decimal, for example 0xEF is 239 and 484 is 0x1E4. The calls are grouped
        /// by topic rather than sorted by ID, so before adding a new ID, search for it in both
        /// notations. Every Add call in this method passes ten arguments in the same order.
        /// </summary>
        protected override void Initialize()
        {
            // Ignition is one unsigned byte with bounds 0 to 1 and multiplier 1, so the raw byte
            // is already the value. The unit is empty and the description names both states. Most
            // two-state entries in this method follow exactly this shape, so comparing a new flag
            // entry against this call is a quick way to catch a mistyped argument.
            this.Add(0xEF, "Ignition", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – Ignition Off\r\n1 – Ignition On", "FMB640");

            // Movement is another one-byte flag with the same bounds and multiplier as Ignition,
            // placed at 0xF0, the ID right after Ignition at 0xEF.
            this.Add(0xF0, "Movement", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – Movement Off\r\n1 – Movement On", "FMB640");

            // Data Mode packs two facts into one number from 0 to 5. Even codes mean stopped and
            // odd codes mean moving, while the pair selects home, roaming or unknown network; for
            // example, 3 reads as Roaming On Moving. The upper bound 5 matches the last listed
            // code, so a new code would need a higher bound and an extra description line
            // together.
            this.Add(0x16, "Data Mode", 1, ESignType.Unsigned, 0, 5, 1, "",
                "0 – Home On Stop\r\n1 – Home On Moving\r\n2 – Roaming On Stop\r\n3 – Roaming On Moving\r\n4 – Unknown On Stop\r\n5 – Unknown On Moving", "FMB640");

            // GSM Signal keeps the level as a plain one-byte count with multiplier 1, with bounds
            // 0 to 5 and an empty unit.
            this.Add(0x15, "GSM Signal", 1, ESignType.Unsigned, 0, 5, 1, "",
                "Value in range 1-5", "FMB640");

            // Sleep Mode is a one-byte flag with bounds 0 and 1. Its description gives the two
            // mode names on separate lines, in the same order as the values 0 and 1.
            this.Add(0xC8, "Sleep Mode", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Normal mode\r\nDeep Sleep", "FMB640");

            // GNSS Status uses six codes from 0 to 5, and the upper bound 5 equals the highest
            // listed code. Adding a state means raising the bound and extending the description
            // together.
            this.Add(0x47, "GNSS Status", 1, ESignType.Unsigned, 0, 5, 1, "",
                "0 - GNSS OFF\r\n1 - GNSS ON, no GPS antena\r\n2 - GNSS ON, without fix\r\n3 - GNSS ON, with fix\r\n4 - GNSS SLEEP\r\n5 - GNSS Overcurrent/protect state",
                "FMB640");

            // PDOP and HDOP are two-byte unsigned values capped at 500 with multiplier 1, so a raw
            // reading stays an integer; for example, 12 stays 12. Both entries use the same
            // one-word description.
            this.Add(0xB5, "GNSS PDOP", 2, ESignType.Unsigned, 0, 500, 1, "",
                "Probability", "FMB640");

            // HDOP uses the next ID after PDOP, 0xB6 after 0xB5, with identical width, bounds and
            // multiplier.
            this.Add(0xB6, "GNSS HDOP", 2, ESignType.Unsigned, 0, 500, 1, "",
                "Probability", "FMB640");

            // External Voltage allows up to 30000 raw units with multiplier 0.001, so raw 12345
            // gives 12.345 and the raw maximum gives 30. Battery Voltage 0x43 and the analog
            // inputs 0x09, 0x0A, 0x0B and 0xF5 use the same pair of 0..30000 and 0.001.
            this.Add(0x42, "External Voltage", 2, ESignType.Unsigned, 0, 30000, 0.001, "mV",
                "Voltage, mV", "FMB640");

            // Speed takes two unsigned bytes capped at 350 km/h with multiplier 1. The CAN speed
            // entries at 0x1E and 0xBF are separate elements with their own widths.
            this.Add(0x18, "Speed", 2, ESignType.Unsigned, 0, 350, 1, "km/h",
                "Value, km/h", "FMB640");

            // GSM Cell ID is four unsigned bytes, and its upper bound 4294967295L is 2^32 − 1, the
            // largest value four unsigned bytes hold. The L suffix types the literal as long. Many
            // other four-byte counters in this method use the same bound when they may fill the
            // whole width.
            this.Add(0xCD, "GSM Cell ID", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "GSM base station ID", "FMB640");

            // The area code uses bound 65535, which is 2^16 − 1, the full two-byte unsigned range,
            // with multiplier 1 and no unit.
            this.Add(0xCE, "GSM Area Code", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Location Area code (LAC), it depends on GSM operator. It provides unique number which assigned to a set of base GSM stations.",
                "FMB640");

            // Battery Voltage at 0x43 has the same 0..30000 bounds and 0.001 multiplier as
            // External Voltage, one ID above it at 0x42. The name Battery Voltage is reused later
            // for 0x1FB and 10041 with different scales, so only the ID tells these three apart.
            this.Add(0x43, "Battery Voltage", 2, ESignType.Unsigned, 0, 30000, 0.001, "mV",
                "Voltage, mV", "FMB640");

            // Battery Current follows at 0x44, two bytes capped at 2400 with multiplier 1 and unit
            // mA, so the raw number is used unscaled.
            this.Add(0x44, "Battery Current", 2, ESignType.Unsigned, 0, 2400, 1, "mA",
                "Current, mA", "FMB640");

            // Active GSM Operator takes the full four-byte unsigned range with no unit. The
            // operator code is kept as one whole number.
            this.Add(0xF1, "Active GSM Operator", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Currently used GSM Operator code", "FMB640");

            // Trip and total odometers use unit m with multiplier 1, so a raw 152340 is 152340
            // meters. InitializeLannobexOverrides leaves these IDs, 0xC7 and 0xD8, untouched and
            // only changes 192 and 36.
            this.Add(0xC7, "Trip Odometer", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m",
                "Trip Odometer value in meters", "FMB640");

            this.Add(0xD8, "Total Odometer", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m",
                "Total Odometer value in meters", "FMB640");

            // Digital inputs 1 to 4 sit at 0x01 to 0x04, but the outputs are split: outputs 1 and
            // 2 are at 0xB3 and 0xB4, and outputs 3 and 4 are at 0x32 and 0x33. The output number
            // cannot be worked out from the ID.
            this.Add(0x01, "Digital Input 1", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");

            // Analog Input 1 at 0x09 scales by 0.001 with bound 30000, so raw 5000 reads as 5.0
            // with unit V. Inputs 2, 3 and 4 reuse this scale at 0x0A, 0x0B and 0xF5.
            this.Add(0x09, "Analog Input 1", 2, ESignType.Unsigned, 0, 30000, 0.001, "V",
                "Voltage, V", "FMB640");

            // Digital Output 1 at 0xB3 is a one-byte 0/1 value, and output 2 is the next ID, 0xB4.
            this.Add(0xB3, "Digital Output 1", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");
            // The three axis entries are the signed values in this first group. Each is two bytes
            // with bounds −8000 to 8000 mG. A raw 0xFC18 read as signed is −1000, which lies
            // inside these bounds; read as unsigned it would be 64536, which lies above 8000.
            this.Add(0xEC, "Axis X", 2, ESignType.Signed, -8000, 8000, 1, "mG",
                "X axis value, mG", "FMB640");

            // Axis Y sits at 0xED between Axis X at 0xEC and Axis Z at 0xEE, with identical width,
            // sign and bounds.
            this.Add(0xED, "Axis Y", 2, ESignType.Signed, -8000, 8000, 1, "mG",
                "Y axis value, mG", "FMB640");

            this.Add(0xEE, "Axis Z", 2, ESignType.Signed, -8000, 8000, 1, "mG",
                "Z axis value, mG", "FMB640");
            // The SIM ICCID is split over three eight-byte parts at 0xDB, 0xDC and 0xDD. Each
            // part's upper bound is long.MaxValue, 2^63 − 1, the largest value a long can hold.
            this.Add(0xDB, "CCID Part1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Value of SIM ICCID", "FMB640");

            // Part 2 uses the same eight-byte width, bound and text as Part 1, one ID higher.
            this.Add(0xDC, "CCID Part2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Value of SIM ICCID", "FMB640");

            this.Add(0xDD, "CCID Part3", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Value of SIM ICCID", "FMB640");

            // SD Status is a one-byte presence flag with 0 for absent and 1 for present.
            this.Add(0x90, "SD Status", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0 – not present, 1 – present", "FMB640");

            // Digital Input 2 and 3 continue the input run at 0x02 and 0x03, each a one-byte 0/1
            // value.
            this.Add(0x02, "Digital Input 2", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");

            this.Add(0x03, "Digital Input 3", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");

            // Analog Input 2 at 0x0A directly follows Analog Input 1 at 0x09 with the same 0.001
            // scale. Input 3 is at 0x0B, but input 4 jumps to 0xF5.
            this.Add(0x0A, "Analog Input 2", 2, ESignType.Unsigned, 0, 30000, 0.001, "V",
                "Voltage, V", "FMB640");

            // Digital Output 2 at 0xB4 follows output 1 at 0xB3 and comes just before the GNSS
            // PDOP entry at 0xB5.
            this.Add(0xB4, "Digital Output 2", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");

            // Dallas temperatures are two signed bytes with raw bounds −550 to 1150 and multiplier
            // 0.1, so raw 235 gives 23.5. The bounds scale to −55 and 115, the span the
            // description gives. Sensors 1 to 4 sit at 0x48 to 0x4B, while sensors 5 and 6 are at
            // 0x06 and 0x08 further down.
            this.Add(0x48, "Dallas Temperature 1", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850",
                "FMB640");
            // Sensor 2 repeats sensor 1's width, bounds, multiplier and description text at 0x49.
            // Any change to the scale must be made in all six Dallas temperature calls.
            this.Add(0x49, "Dallas Temperature 2", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850",
                "FMB640");

            this.Add(0x4A, "Dallas Temperature 3", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850",
                "FMB640");

            this.Add(0x4B, "Dallas Temperature 4", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850",
                "FMB640");
            // The eight-byte IDs for Dallas sensors 1 to 4 sit at 0x3E to 0x41, just below the
            // temperatures at 0x48. The ID entry of sensor n is 0x3D + n for n from 1 to 4;
            // sensors 5 and 6 break this rule with IDs 0x05 and 0x07.
            this.Add(0x3E, "Dallas Temperature ID 1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Dallas sensor ID", "FMB640");

            this.Add(0x3F, "Dallas Temperature ID 2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Dallas sensor ID", "FMB640");

            this.Add(0x40, "Dallas Temperature ID 3", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Dallas sensor ID", "FMB640");

            this.Add(0x41, "Dallas Temperature ID 4", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Dallas sensor ID", "FMB640");
            // iButton and RFID values are eight unsigned bytes kept whole with multiplier 1 and no
            // unit, so the number reaches consumers without scaling.
            this.Add(0x4E, "iButton", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "iButton ID", "FMB640");

            // RFID at 0xCF is separate from RFID COM2 at 0xD9. Both share the same eight-byte
            // shape.
            this.Add(0xCF, "RFID", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "RFID ID", "FMB640");

            // LLS fuel levels are signed two-byte values from −4 to 32767, so a small negative
            // range is allowed and the top equals short.MaxValue. The unit string names two
            // possible units, and no conversion is set here. Sensors 1 and 2 use 0xC9 to 0xCC and
            // sensors 3 to 5 use 0xD2 to 0xD7, each level directly followed by its temperature.
            this.Add(0xC9, "LLS 1 Fuel Level", 2, ESignType.Signed, -4, 32767, 1, "kvants or ltr",
                "Fuel level measured by LLS sensor via RS232 in kvants or liters", "FMB640");

            // LLS temperatures take one signed byte, so the bounds −128 to 127 are exactly the
            // sbyte range, and multiplier 1 means whole degrees.
            this.Add(0xCA, "LLS 1 Temperature", 1, ESignType.Signed, -128, 127, 1, "°C",
                "Fuel temperature measured by LLS via RS232 in degrees Celsius", "FMB640");

            // LLS 2 fuel level at 0xCB pairs with its temperature at 0xCC. After that the LLS IDs
            // jump to 0xD2 for sensor 3, skipping 0xCD to 0xD1, which hold GSM Cell ID, GSM Area
            // Code, RFID and the ultrasonic statuses.
            this.Add(0xCB, "LLS 2 Fuel Level", 2, ESignType.Signed, -4, 32767, 1, "kvants or ltr",
                "Fuel level measured by LLS sensor via RS232 in kvants or liters", "FMB640");

            this.Add(0xCC, "LLS 2 Temperature", 1, ESignType.Signed, -128, 127, 1, "°C",
                "Fuel temperature measured by LLS via RS232 in degrees Celsius", "FMB640");

            this.Add(0xD2, "LLS 3 Fuel Level", 2, ESignType.Signed, -4, 32767, 1, "kvants or ltr",
                "Fuel level measured by LLS sensor via RS232 in kvants or liters", "FMB640");

            this.Add(0xD3, "LLS 3 Temperature", 1, ESignType.Signed, -128, 127, 1, "°C",
                "Fuel temperature measured by LLS via RS232 in degrees Celsius", "FMB640");

            this.Add(0xD4, "LLS 4 Fuel Level", 2, ESignType.Signed, -4, 32767, 1, "kvants or ltr",
                "Fuel level measured by LLS sensor via RS232 in kvants or liters", "FMB640");

            this.Add(0xD5, "LLS 4 Temperature", 1, ESignType.Signed, -128, 127, 1, "°C",
                "Fuel temperature measured by LLS via RS232 in degrees Celsius", "FMB640");

            this.Add(0xD6, "LLS 5 Fuel Level", 2, ESignType.Signed, -4, 32767, 1, "kvants or ltr",
                "Fuel level measured by LLS sensor via RS232 in kvants or liters", "FMB640");

            this.Add(0xD7, "LLS 5 Temperature", 1, ESignType.Signed, -128, 127, 1, "°C",
                "Fuel temperature measured by LLS via RS232 in degrees Celsius", "FMB640");
            // The last argument here is FMC640, as it is for the BLE entries 701 to 744, while the
            // other entries pass FMB640. The bound 99 covers the five listed codes 0 to 4 with
            // room to spare.
            this.Add(0xB2, "Network Type", 1, ESignType.Unsigned, 0, 99, 1, "",
                "0 - 3G\r\n1 - 2G\r\n2 - 4G\r\n3 - CAT M1\r\n4 - CAT NB1", "FMC640");
            // Digital Input 4 at 0x04 completes the 0x01 to 0x04 run of inputs, placed in the
            // listing after Network Type.
            this.Add(0x04, "Digital Input 4", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");
            // Digital outputs 3 and 4 are at 0x32 and 0x33, next to the tacho entry at 0x34 rather
            // than next to outputs 1 and 2.
            this.Add(0x32, "Digital Output 3", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");

            this.Add(0x33, "Digital Output 4", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Logic: 0/1", "FMB640");

            this.Add(0x0B, "Analog Input 3", 2, ESignType.Unsigned, 0, 30000, 0.001, "V",
                "Voltage, V", "FMB640");

            // Analog Input 4 lives at 0xF5, far from inputs 1 to 3 at 0x09 to 0x0B, with the same
            // 0.001 scale.
            this.Add(0xF5, "Analog Input 4", 2, ESignType.Unsigned, 0, 30000, 0.001, "V",
                "Voltage, V", "FMB640");

            // PCB Temperature reuses the Dallas scale of −550 to 1150 raw at 0.1, so raw −100
            // reads as −10.0 degrees.
            this.Add(0x46, "PCB Temperature", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C )", "FMB640");

            // Dallas sensors 5 and 6 pair an eight-byte ID at 0x05 or 0x07 with the temperature
            // one ID higher, at 0x06 or 0x08. Sensors 1 to 4 keep their IDs and temperatures in
            // two separate ranges instead.
            this.Add(0x05, "Dallas Temperature ID 5", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Dallas sensor ID", "FMB640");
            // Dallas Temperature 5 repeats the sensor 1 scale and description at 0x06, right after
            // its ID entry at 0x05.
            this.Add(0x06, "Dallas Temperature 5", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850",
                "FMB640");

            this.Add(0x07, "Dallas Temperature ID 6", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Dallas sensor ID", "FMB640");

            this.Add(0x08, "Dallas Temperature 6", 2, ESignType.Signed, -550, 1150, 0.1, "°C",
                "Degrees ( °C ), -55 - +115,\r\nif 850 – Sensor not ready\r\nif 2000 – Value read error\r\nif 3000 – Not connected\r\nif 4000 – ID failed\r\nif 5000 – same as 850",
                "FMB640");

            // Fuel Counter is a four-byte unsigned difference of pulse counts with multiplier 1
            // and no unit, so the number is a plain count.
            this.Add(0x4C, "Fuel Counter", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Difference of generated impulses on two signal lines", "FMB640");
            // RFID COM2 and IMSI at 0xD9 and 0xDA are eight-byte unsigned values kept whole with
            // multiplier 1.
            this.Add(0xD9, "RFID COM2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "RFID ID on COM2", "FMB640");

            this.Add(0xDA, "IMSI", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "International mobile subscriber identity", "FMB640");

            // Ultrasonic levels allow −15 to 32767 raw with multiplier 0.1, so raw 1234 gives
            // 123.4 mm and the bounds scale to −1.5 and 3276.7. The description argument is empty
            // for both sensors.
            this.Add(0xE0, "Ultrasonic Fuel Level 1", 2, ESignType.Signed, -15, 32767, 0.1, "mm",
                "", "FMB640");

            // Level 2 at 0xE1 repeats level 1's signed bounds and 0.1 scale.
            this.Add(0xE1, "Ultrasonic Fuel Level 2", 2, ESignType.Signed, -15, 32767, 0.1, "mm",
                "", "FMB640");

            // Status 1 is one unsigned byte with bounds 0 to 255, and the description lists the
            // codes with their meanings. Status 2 at 0xD1 points back to this text instead of
            // repeating it, so editing this list changes the meaning of both.
            this.Add(0xD0, "Ultrasonic Software Status 1", 1, ESignType.Unsigned, 0, 255, 1, "",
                "0 – Software – Normal\r\n1 – Software – The system has just started, output measurement value\r\n2 – Software – Gas delay count\r\n3 – Software – The measured value is invalid\r\n4 – Software – The stationary state\r\n5 – No data received for 50-60 seconds\r\n9 – Software – a sudden drop\r\n10 – Software – a sudden rise\r\n11 – Software – delay time of the sudden drop\r\n12 – Software – delay time of the sudden rise\r\n13 – Software – The stationary state, maintain the liquid level height value outputu changed\r\n15 – Software – A sudden drop/rise on an tilt",
                "FMB640");

            // Status 2 shares the full byte range 0 to 255 and reuses Status 1's code list through
            // its description.
            this.Add(0xD1, "Ultrasonic Software Status 2", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Values are identical to Ultrasonic Software Status 1", "FMB640");
            // External Sensor Temperatures 1 to 6 use decimal IDs 484 to 489, which are 0x1E4 to
            // 0x1E9. They take the full signed two-byte range −32768 to 32767 with multiplier 1,
            // so whole degrees pass through unscaled.
            this.Add(484, "External Sensor Temperature 1", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "Degrees, °C", "FMB640");

            // Sensor 2 at 485 has the same full signed range, one ID after sensor 1.
            this.Add(485, "External Sensor Temperature 2", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(486, "External Sensor Temperature 3", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(487, "External Sensor Temperature 4", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(488, "External Sensor Temperature 5", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(489, "External Sensor Temperature 6", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "Degrees, °C", "FMB640");
            // BLE temperatures are signed two-byte values from −400 to 1250 at multiplier 0.1,
            // which scales to −40.0 and 125.0, the span in the description. For sensor n from 1 to
            // 4, the temperature is at 700 + n, battery at 704 + n and humidity at 708 + n.
            this.Add(701, "BLE 1 temperature", 2, ESignType.Signed, -400, 1250, 0.1, "°C",
                "Degrees, °C, -40 - +125; Error codes:\r\n4000 - abnormal sensor state 3000 - sensor not found 2000 - failed sensor data parsing",
                "FMC640");

            // BLE 2 temperature at 702 repeats sensor 1's bounds, scale and error-code text.
            this.Add(702, "BLE 2 temperature", 2, ESignType.Signed, -400, 1250, 0.1, "°C",
                "Degrees, °C, -40 - +125; Error codes:\r\n4000 - abnormal sensor state 3000 - sensor not found 2000 - failed sensor data parsing",
                "FMC640");

            this.Add(703, "BLE 3 temperature", 2, ESignType.Signed, -400, 1250, 0.1, "°C",
                "Degrees, °C, -40 - +125; Error codes:\r\n4000 - abnormal sensor state 3000 - sensor not found 2000 - failed sensor data parsing",
                "FMC640");

            this.Add(704, "BLE 4 temperature", 2, ESignType.Signed, -400, 1250, 0.1, "°C",
                "Degrees, °C, -40 - +125; Error codes:\r\n4000 - abnormal sensor state 3000 - sensor not found 2000 - failed sensor data parsing",
                "FMC640");

            // BLE battery values are one unsigned byte capped at 100 with unit %. Sensor n's
            // battery entry is 704 + n, so 705 is sensor 1.
            this.Add(705, "BLE 1 Battery Voltage", 1, ESignType.Unsigned, 0, 100, 1, "%",
                "Battery voltage of sensor #1", "FMC640");

            // Sensor 2's battery entry at 706 shares the 0 to 100 percent bounds.
            this.Add(706, "BLE 2 Battery Voltage", 1, ESignType.Unsigned, 0, 100, 1, "%",
                "Battery voltage of sensor #2", "FMC640");

            this.Add(707, "BLE 3 Battery Voltage", 1, ESignType.Unsigned, 0, 100, 1, "%",
                "Battery voltage of sensor #3", "FMC640");

            this.Add(708, "BLE 4 Battery Voltage", 1, ESignType.Unsigned, 0, 100, 1, "%",
                "Battery voltage of sensor #4", "FMC640");

            // Humidity uses 0 to 1000 with multiplier 0.1, which gives 0.0 to 100.0 %RH; raw 456
            // reads as 45.6.
            this.Add(709, "BLE 1 Humidity", 2, ESignType.Unsigned, 0, 1000, 0.1, "%RH",
                "Humidity as measured by sensor #1", "FMC640");

            // BLE 2 humidity at 710 shares sensor 1's 0.1 scale.
            this.Add(710, "BLE 2 Humidity", 2, ESignType.Unsigned, 0, 1000, 0.1, "%RH",
                "Humidity as measured by sensor #2", "FMC640");

            this.Add(711, "BLE 3 Humidity", 2, ESignType.Unsigned, 0, 1000, 0.1, "%RH",
                "Humidity as measured by sensor #3", "FMC640");

            this.Add(712, "BLE 4 Humidity", 2, ESignType.Unsigned, 0, 1000, 0.1, "%RH",
                "Humidity as measured by sensor #4", "FMC640");

            // Custom 1 to 4 carry eight raw bytes each at 713 to 716, so sensor n's custom value
            // is 712 + n. The later custom entries 729 to 744 carry four bytes each, so the width
            // differs between the two custom groups.
            this.Add(713, "BLE Sensor Custom 1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Raw data of 1st BLE sensor", "FMC640");

            // Custom 2 at 714 keeps eight raw bytes as one unsigned number, like Custom 1.
            this.Add(714, "BLE Sensor Custom 2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Raw data of 2nd BLE sensor", "FMC640");

            this.Add(715, "BLE Sensor Custom 3", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Raw data of 3rd BLE sensor", "FMC640");

            this.Add(716, "BLE Sensor Custom 4", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Raw data of 4th BLE sensor", "FMC640");

            // BLE luminosity values at 717 to 720 are the full two-byte unsigned range with no
            // unit, so sensor n's luminosity is 716 + n.
            this.Add(717, "BLE Luminosity 1", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Luminosity value of a 1st BLE sensor", "FMC640");

            // Luminosity 2 at 718 has the same full 0 to 65535 range.
            this.Add(718, "BLE Luminosity 2", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Luminosity value of a 2nd BLE sensor", "FMC640");

            this.Add(719, "BLE Luminosity 3", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Luminosity value of a 3rd BLE sensor", "FMC640");

            this.Add(720, "BLE Luminosity 4", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Luminosity value of a 4th BLE sensor", "FMC640");

            // BLE LLS fuel levels at 721 to 724 are two unsigned bytes with multiplier 1, so
            // sensor n is 720 + n.
            this.Add(721, "BLE LLS Fuel 1", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Fuel level of a 1st BLE sensor", "FMC640");

            this.Add(722, "BLE LLS Fuel 2", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Fuel level of a 2nd BLE sensor", "FMC640");

            this.Add(723, "BLE LLS Fuel 3", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Fuel level of a 3rd BLE sensor", "FMC640");

            this.Add(724, "BLE LLS Fuel 4", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Fuel level of a 4th BLE sensor", "FMC640");

            // Frequency 1 to 4 at 725 to 728 use the full four-byte unsigned range 0 to
            // 4294967295L, with no unit and multiplier 1, so sensor n is 724 + n.
            this.Add(725, "BLE Frequency 1", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Frequency value of BLE fuel sensor #1", "FMC640");

            // Frequency 2 at 726 repeats sensor 1's four-byte range.
            this.Add(726, "BLE Frequency 2", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Frequency value of BLE fuel sensor #2", "FMC640");

            this.Add(727, "BLE Frequency 3", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Frequency value of BLE fuel sensor #3", "FMC640");

            this.Add(728, "BLE Frequency 4", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Frequency value of BLE fuel sensor #4", "FMC640");

            // The sixteen entries 729 to 744 form one contiguous run of four-byte raw values.
            // Their name suffixes are not derived from the ID, so a new entry here needs both the
            // ID and the name chosen by hand.
            this.Add(729, "BLE Sensor Custom 12", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(730, "BLE Sensor Custom 13", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(731, "BLE Sensor Custom 14", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(732, "BLE Sensor Custom 15", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            // Custom 22 at 733 starts the second group of four within the 729 to 744 run, with the
            // same four-byte range.
            this.Add(733, "BLE Sensor Custom 22", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(734, "BLE Sensor Custom 23", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(735, "BLE Sensor Custom 24", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(736, "BLE Sensor Custom 25", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            // Custom 32 at 737 starts the third group of four, still four bytes wide.
            this.Add(737, "BLE Sensor Custom 32", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(738, "BLE Sensor Custom 33", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(739, "BLE Sensor Custom 34", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(740, "BLE Sensor Custom 35", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            // Custom 42 at 741 starts the last group of four, which ends at 744.
            this.Add(741, "BLE Sensor Custom 42", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(742, "BLE Sensor Custom 43", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(743, "BLE Sensor Custom 44", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");

            this.Add(744, "BLE Sensor Custom 45", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "RAW Data of BLE sensor", "FMC640");
            // Eco score stores two unsigned bytes at multiplier 0.01, so raw 250 reads as 2.50 and
            // the maximum 65535 as 655.35.
            this.Add(10009, "Eco score", 2, ESignType.Unsigned, 0, 65535, 0.01, "",
                "Average amount of events on some distance", "FMB640");
            // The six 1Wire humidity entries use consecutive IDs 10487 to 10492, right after
            // External Temperature 6 at 10486. Each is one unsigned byte with bound 255 and unit
            // %.
            this.Add(10487, "1Wire Humidity 1", 1, ESignType.Unsigned, 0, 255, 1, "%", "1Wire Humidity 1", "FMB640");

            // Humidity 2 at 10488 shares the one-byte shape of humidity 1.
            this.Add(10488, "1Wire Humidity 2", 1, ESignType.Unsigned, 0, 255, 1, "%", "1Wire Humidity 2", "FMB640");

            this.Add(10489, "1Wire Humidity 3", 1, ESignType.Unsigned, 0, 255, 1, "%", "1Wire Humidity 3", "FMB640");

            this.Add(10490, "1Wire Humidity 4", 1, ESignType.Unsigned, 0, 255, 1, "%", "1Wire Humidity 4", "FMB640");

            this.Add(10491, "1Wire Humidity 5", 1, ESignType.Unsigned, 0, 255, 1, "%", "1Wire Humidity 5", "FMB640");

            this.Add(10492, "1Wire Humidity 6", 1, ESignType.Unsigned, 0, 255, 1, "%", "1Wire Humidity 1", "FMB640");
            // The impulse counters alternate frequency and RPM on consecutive IDs: 10640 and 10641
            // for input 1, and 10642 and 10643 for input 2. All four are four-byte unsigned values
            // with multiplier 1.
            this.Add(10640, "Impulse counter frequency 1", 4, ESignType.Unsigned, 0, 4294967295L, 1, "Hz",
                "Impulse frequency of the selected input", "FMB640");

            this.Add(10641, "Impulse counter RPM 1", 4, ESignType.Unsigned, 0, 4294967295L, 1, "RPM",
                "Impulse RPM of the selected input", "FMB640");

            this.Add(10642, "Impulse counter frequency 2", 4, ESignType.Unsigned, 0, 4294967295L, 1, "Hz",
                "Impulse frequency of the selected input", "FMB640");

            this.Add(10643, "Impulse counter RPM 2", 4, ESignType.Unsigned, 0, 4294967295L, 1, "RPM",
                "Impulse RPM of the selected input", "FMB640");
            // The block from 0x4F to 0x68 is contiguous with one element per ID. Axle weights 1 to
            // 15 take 0x59 to 0x67, so axle n is at 0x58 + n.
            this.Add(0x4F, "Brake Switch", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Pedal released\r\n1 - Pedal pressed", "FMB640");

            // Wheel Based Speed at 0x50 is declared four bytes wide with unit km/h and multiplier
            // 1.
            this.Add(0x50, "Wheel Based Speed", 4, ESignType.Unsigned, 0, 65536, 1, "km/h",
                "", "FMB640");

            // Cruise Control Active uses 0 for off and 1 for on, the same order as the other
            // switches in this block.
            this.Add(0x51, "Cruise Control Active", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Switched off\r\n1 - Switched on", "FMB640");

            this.Add(0x52, "Clutch Switch", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Pedal released\r\n1 - Pedal pressed", "FMB640");

            // PTO State's description names three states, 0, 1 and 2, while its bounds are 0 to 1.
            this.Add(0x53, "PTO State", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off/disabled\r\n1 - Set\r\n2 - Not available", "FMB640");

            // The acceleration pedal and fuel level percentages are declared four bytes wide with
            // bounds only up to 102. Byte width and value range are set independently in each
            // call.
            this.Add(0x54, "Acceleration Pedal Position", 4, ESignType.Unsigned, 0, 102, 1, "%",
                "", "FMB640");

            // Engine Current Load is one unsigned byte capped at 125 with unit %.
            this.Add(0x55, "Engine Current Load", 1, ESignType.Unsigned, 0, 125, 1, "%",
                "", "FMB640");

            this.Add(0x56, "Engine Total Fuel Used", 4, ESignType.Unsigned, 0, 2105540607L, 1, "l",
                "Value in liters, L", "FMB640");

            // Fuel Level at 0x57 is a four-byte percentage capped at 102. Another Fuel Level
            // element at 10040 uses a one-byte value with a 0.5 scale.
            this.Add(0x57, "Fuel Level", 4, ESignType.Unsigned, 0, 102, 1, "%",
                "", "FMB640");

            // Engine Speed at 0x58 is a four-byte value capped at 8032 rpm. Engine RPM at 0x23 is
            // a separate two-byte element.
            this.Add(0x58, "Engine Speed", 4, ESignType.Unsigned, 0, 8032, 1, "rpm",
                "", "FMB640");

            // Axle weight 1 at 0x59 begins the fifteen axle entries, each two unsigned bytes
            // capped at 32766 kg.
            this.Add(0x59, "Axle weight 1", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x5A, "Axle weight 2", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x5B, "Axle weight 3", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x5C, "Axle weight 4", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x5D, "Axle weight 5", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x5E, "Axle weight 6", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x5F, "Axle weight 7", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x60, "Axle weight 8", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x61, "Axle weight 9", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x62, "Axle weight 10", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x63, "Axle weight 11", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x64, "Axle weight 12", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x65, "Axle weight 13", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x66, "Axle weight 14", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            this.Add(0x67, "Axle weight 15", 2, ESignType.Unsigned, 0, 32766, 1, "kg",
                "", "FMB640");

            // Engine Total Hours Of Operation at 0x68 closes the contiguous 0x4F to 0x68 block.
            this.Add(0x68, "Engine Total Hours Of Operation", 4, ESignType.Unsigned, 0, 214748364, 1, "h",
                "", "FMB640");

            // Software Version Supported keeps four bytes as one unsigned number. The description
            // says the first two bytes form ab and the last two form cd. With multiplier 1 this
            // entry does not split the bytes, so building the version text means extracting
            // byte1/byte2 and byte3/byte4 from the raw value.
            this.Add(0x6D, "Software Version Supported", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Format: ab.cd\r\nab = byte1 byte2\r\ncd = byte3 byte4", "FMB640");

            // Diagnostics Supported allows codes 0 to 3, all listed in the description.
            this.Add(0x6E, "Diagnostics Supported", 1, ESignType.Unsigned, 0, 3, 1, "",
                "0 - Diagnostics is not supported\r\n1 - Diagnostics is supported\r\n2 - reserved\r\n3 - do not care", "FMB640");

            // Requests Supported has the same bounds and the same description text as Diagnostics
            // Supported, one ID higher.
            this.Add(0x6F, "Requests Supported", 1, ESignType.Unsigned, 0, 3, 1, "",
                "0 - Diagnostics is not supported\r\n1 - Diagnostics is supported\r\n2 - reserved\r\n3 - do not care", "FMB640");

            // Service Distance is one of the few signed four-byte entries, with uneven bounds of
            // −160635 to 167040 km and multiplier 1.
            this.Add(0x71, "Service Distance", 4, ESignType.Signed, -160635, 167040, 1, "km",
                "", "FMB640");

            this.Add(0x7A, "Direction Indication", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Vehicle is moving Forward\r\n1 - Reverse", "FMB640");

            // Tachograph Performance, Handling Info and System Event at 0x7B to 0x7D are one-byte
            // flags with empty descriptions.
            this.Add(0x7B, "Tachograph Performance", 1, ESignType.Unsigned, 0, 1, 1, "",
                "", "FMB640");

            this.Add(0x7C, "Handling Info", 1, ESignType.Unsigned, 0, 1, 1, "",
                "", "FMB640");

            this.Add(0x7D, "System Event", 1, ESignType.Unsigned, 0, 1, 1, "",
                "", "FMB640");

            // Engine Coolant Temperature is one signed byte with bounds −40 to 210 and multiplier
            // 1.
            this.Add(0x7F, "Engine Coolant Temperature", 1, ESignType.Signed, -40, 210, 1, "°C",
                "", "FMB640");

            // Ambient Air Temperature is two signed bytes with bounds −273 to 1770 at multiplier
            // 1. The ambient reading of the fridge block at 10350 is a separate element with its
            // own 0.1 scale.
            this.Add(0x80, "Ambient Air Temperature", 2, ESignType.Signed, -273, 1770, 1, "°C",
                "", "FMB640");

            // Fuel Rate at 0x87 is a four-byte value with unit l/h and multiplier 1. The Fuel Rate
            // at 0x12 is a different two-byte element scaled by 0.1.
            this.Add(0x87, "Fuel Rate", 4, ESignType.Unsigned, 0, 3212, 1, "l/h",
                "", "FMB640");

            // Instantaneous Fuel Economy is capped at 125 km/l with multiplier 1.
            this.Add(0x88, "Instantaneous Fuel Economy", 4, ESignType.Unsigned, 0, 125, 1, "km/l",
                "", "FMB640");

            // PTO Drive Engagement codes 0 to 3 match its bounds.
            this.Add(0x89, "PTO Drive Engagement", 1, ESignType.Unsigned, 0, 3, 1, "",
                "0 - No PTO drive is engaged\r\n1 - At least one PTO drive is engaged\r\n2 - error\r\n3 - not available", "FMB640");

            // The unit text names two possible units, and the description points to another
            // setting that chooses between them. This entry has a single multiplier of 1, so this
            // data applies no unit switch.
            this.Add(0x8A, "High Resolution Engine Total Fuel Used", 4, ESignType.Unsigned, 0, 4211081215L, 1, "l or ml",
                "Resolution in l or ml depending on the FMS fuel settings (item id 121)", "FMB640");

            // Gross Combination Vehicle Weight is declared two bytes wide with unit kg and
            // multiplier 1.
            this.Add(0x8B, "Gross Combination Vehicle Weight", 2, ESignType.Unsigned, 0, 642550, 1, "kg",
                "The total weight of the truck and all attached trailers.", "FMB640");

            // AdBlue status codes 0 to 3 match its bounds: off, then red, yellow and info
            // conditions.
            this.Add(0xE5, "AdBlue status", 1, ESignType.Unsigned, 0, 3, 1, "",
                "0 - Off\r\n1 - cond. Red\r\n2 - cond. Yellow\r\n3 - cond. Info", "FMB640");

            // Brake Pedal Position at 0x165, which is 357, sits between geofence zone 50 at 0x164
            // and the custom scenarios at 0x166, so IDs in this table are not grouped by number.
            this.Add(0x165, "Brake Pedal Position", 1, ESignType.Unsigned, 0, 100, 1, "%",
                "The ratio of current brake pedal position to the maximum possible position", "FMB640");

            // Fuel level 2 is a four-byte percentage capped at 100.
            this.Add(10348, "Fuel level 2", 4, ESignType.Unsigned, 0, 100, 1, "%",
                "This parameter shows fuel level in secondary tank (if fuel type is different then currently used fuel)", "FMB640");

            // MIL indicator lists codes 0 to 3 and 7, and its bounds 0 to 100 include all of them.
            this.Add(10349, "MIL indicator", 1, ESignType.Unsigned, 0, 100, 1, "",
                "0 - OFF\r\n1 - Condition Red\r\n2 - Condition Yellow\r\n3 - Condition Info\r\n7 - Not Available\r\nThere are three possible conditions stated: Red, Yellow, Info. The interpretation of the status is manufacturer dependant and might be different. For details please refer to the manufacturer’s document.",
                "FMB640");
            // Tell Tale 0 to 3 use IDs 10428 to 10431, so block n is at 10428 + n. Each is eight
            // unsigned bytes kept whole.
            this.Add(10428, "Tell Tale 0", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "IO element describes Tell Tale Block ID message received from Block ID 0 in Hexadecimal format.", "FMB640");

            this.Add(10429, "Tell Tale 1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "IO element describes Tell Tale Block ID message received from Block ID 1 in Hexadecimal format.", "FMB640");

            this.Add(10430, "Tell Tale 2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "IO element describes Tell Tale Block ID message received from Block ID 2 in Hexadecimal format.", "FMB640");

            this.Add(10431, "Tell Tale 3", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "IO element describes Tell Tale Block ID message received from Block ID 3 in Hexadecimal format.", "FMB640");

            // Cruise duration and braking counts continue at 10432 and 10433 as four-byte unsigned
            // values with no unit.
            this.Add(10432, "Duration Cruise active", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Duration cruise active in seconds", "FMB640");

            this.Add(10433, "Braking number", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Braking count number", "FMB640");

            // Braking Number Accelerometer is the only entry in the 10432 to 10437 run with a
            // nonzero lower bound, 500, and its upper bound is 10000.
            this.Add(10434, "Braking Number Accelerometer", 4, ESignType.Unsigned, 500, 10000, 1, "",
                "Braking count number from accelerometer", "FMB640");

            // Fuel during PTO and fuel at idle at 10435 and 10436 take the full four-byte range
            // with no unit.
            this.Add(10435, "Fuel during PTO", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Fuel used during PTO", "FMB640");

            this.Add(10436, "Fuel at Idle", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Fuel used during idle", "FMB640");

            // Driving duration is in minutes per its description, although the unit argument is
            // empty.
            this.Add(10437, "Driving duration", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Driving duration in minutes", "FMB640");

            // Parking Brake takes a whole byte, 0 to 255. The description names 00 and 01.
            this.Add(10439, "Parking Brake", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Parking brake set (01) or not set (00)", "FMB640");

            // The two service air brake pressures use the full two-byte range, 0 to 65535 kPa,
            // with multiplier 1.
            this.Add(10440, "Service Air Brake Pressure 1", 2, ESignType.Unsigned, 0, 65535, 1, "kPa",
                "The pneumatic pressure in the service brake circuit or reservoir #1", "FMB640");

            this.Add(10441, "Service Air Brake Pressure 2", 2, ESignType.Unsigned, 0, 65535, 1, "kPa",
                "The pneumatic pressure in the service brake circuit or reservoir #2", "FMB640");

            // Selected Gear and Current Gear at 10442 and 10443 are one unsigned byte each with no
            // unit.
            this.Add(10442, "Selected Gear", 1, ESignType.Unsigned, 0, 255, 1, "",
                "The gear that the transmission will attempt to achieve during the current shift if a shift is in progress, or the next shift if one is pending", "FMB640");

            this.Add(10443, "Current Gear", 1, ESignType.Unsigned, 0, 255, 1, "",
                "The gear currently engaged in the transmission or the last gear engaged while the transmission is in the process of shifting to the new or selected gear", "FMB640");

            // Bellow pressures use multiplier 0.1, so raw 6500 reads as 650.0 kPa and the two-byte
            // maximum 65535 as 6553.5.
            this.Add(10444, "Bellow Pressure Front Left", 2, ESignType.Unsigned, 0, 65535, 0.1, "kPa",
                "Bellow Pressure Front Left", "FMB640");

            this.Add(10445, "Bellow Pressure Front Right", 2, ESignType.Unsigned, 0, 65535, 0.1, "kPa",
                "Bellow Pressure Front Right", "FMB640");

            this.Add(10446, "Bellow Pressure Rear Left", 2, ESignType.Unsigned, 0, 65535, 0.1, "kPa",
                "Bellow Pressure Rear Left", "FMB640");

            this.Add(10447, "Bellow Pressure Rear Right", 2, ESignType.Unsigned, 0, 65535, 0.1, "kPa",
                "Bellow Pressure Rear Right", "FMB640");

            // Transmission Oil Temperature is one unsigned byte with unit °C, so this data gives
            // it no negative range.
            this.Add(10448, "Transmission Oil Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "Transmission Oil Temperature", "FMB640");

            // This Door Status at 10449 is four bytes with no bit labels; the two-byte Door Status
            // at 0x8F documents its bitmask.
            this.Add(10449, "Door Status", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Door Status", "FMB640");
            // The run from 0x0C to 0x2F holds vehicle and agricultural readings. It skips 0x15,
            // 0x16 and 0x18, which are registered earlier as GSM Signal, Data Mode and Speed.
            this.Add(0x0C, "Program Number", 4, ESignType.Unsigned, 0, 999, 1, "",
                "Value: Min – 0, Max – 999", "FMB640");

            // Module ID at 0x0D is eight unsigned bytes. A separate 17-byte Variable Module ID is
            // at 0x211.
            this.Add(0x0D, "Module ID", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Module ID", "FMB640");

            // Engine worktime values are capped at 16777215, which is 2^24 − 1, the largest value
            // that fits in three bytes, although the entry is four bytes wide. The same cap
            // appears on Harvesting Time 0x28, Cruise Time 0x20B and several range and load
            // entries.
            this.Add(0x0E, "Engine Worktime", 4, ESignType.Unsigned, 0, 16777215, 1, "min",
                "Engine work time in minutes", "FMB640");

            this.Add(0x0F, "Engine Worktime (Counted)", 4, ESignType.Unsigned, 0, 16777215, 1, "min",
                "Total Engine work time in minutes", "FMB640");

            // Total Mileage (Counted) uses the full four-byte range in meters with multiplier 1.
            this.Add(0x10, "Total Mileage (Counted)", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m",
                "Total Vehicle Mileage, m", "FMB640");

            // Fuel Consumed (counted) uses bound 2147483647, which is int.MaxValue, with
            // multiplier 0.1, so raw 123456 reads as 12345.6 l.
            this.Add(0x11, "Fuel Consumed (counted)", 4, ESignType.Unsigned, 0, 2147483647, 0.1, "l",
                "Total Fuel Consumed, l", "FMB640");

            // Fuel Rate at 0x12 uses two bytes with multiplier 0.1, so raw 255 reads as 25.5 l/h.
            this.Add(0x12, "Fuel Rate", 2, ESignType.Unsigned, 0, 32768, 0.1, "l/h",
                "Fuel Rate l/h", "FMB640");

            this.Add(0x13, "AdBlue Level Percent", 1, ESignType.Unsigned, 0, 255, 0.1, "%",
                "AdBlue,\u00A0%", "FMB640");

            // AdBlue Level Liters spans two bytes at 0.1, so raw 655 reads as 65.5 l.
            this.Add(0x14, "AdBlue Level Liters", 2, ESignType.Unsigned, 0, 65535, 0.1, "l",
                "AdBlue level, L", "FMB640");

            // Engine Load at 0x17 is one byte capped at 130 with unit %, like Retarder Load at
            // 0x20A.
            this.Add(0x17, "Engine Load", 1, ESignType.Unsigned, 0, 130, 1, "%",
                "Engine load,\u00A0%", "FMB640");

            // Engine Temperature is two signed bytes, −600 to 1270 raw at 0.1, which gives −60.0
            // to 127.0 degrees; raw 905 reads as 90.5.
            this.Add(0x19, "Engine Temperature", 2, ESignType.Signed, -600, 1270, 0.1, "°C",
                "Engine Temperature, °C", "FMB640");

            // Axle loads 1 to 4 are at 0x1A to 0x1D, but axle 5 is at 0x20, after Vehicle Speed
            // and Accelerator Pedal Position. Axle n is at 0x19 + n only for n from 1 to 4.
            this.Add(0x1A, "Axle 1 Load", 2, ESignType.Unsigned, 0, 32768, 1, "kg",
                "Axle 1 load, kg", "FMB640");

            this.Add(0x1B, "Axle 2 Load", 2, ESignType.Unsigned, 0, 32768, 1, "kg",
                "Axle 2 load, kg", "FMB640");

            this.Add(0x1C, "Axle 3 Load", 2, ESignType.Unsigned, 0, 32768, 1, "kg",
                "Axle 3 load, kg", "FMB640");

            this.Add(0x1D, "Axle 4 Load", 2, ESignType.Unsigned, 0, 32768, 1, "kg",
                "Axle 4 load, kg", "FMB640");

            // Vehicle Speed at 0x1E is one byte, 0 to 255 km/h. The tachograph Vehicle Speed at
            // 0xBF is a separate two-byte element.
            this.Add(0x1E, "Vehicle Speed", 1, ESignType.Unsigned, 0, 255, 1, "km/h",
                "Value in km/h", "FMB640");

            this.Add(0x1F, "Accelerator Pedal Position", 1, ESignType.Unsigned, 0, 255, 0.1, "%",
                "Value in persentages,\u00A0%", "FMB640");

            // Axle 5 Load at 0x20 continues the axle load set after the 0x1E and 0x1F entries.
            this.Add(0x20, "Axle 5 Load", 2, ESignType.Unsigned, 0, 32768, 1, "kg",
                "Axle 5 load, kg", "FMB640");

            this.Add(0x21, "Fuel Consumed", 4, ESignType.Unsigned, 0, 2147483647, 0.1, "l",
                "Value in liters, L", "FMB640");
            // Fuel Level Liters uses two bytes at 0.1, so raw 4500 reads as 450.0 l.
            this.Add(0x22, "Fuel Level Liters", 2, ESignType.Unsigned, 0, 65535, 0.1, "l",
                "Value in liters, L", "FMB640");

            this.Add(0x23, "Engine RPM", 2, ESignType.Unsigned, 0, 16384, 1, "rpm",
                "Value in rounds per minute, rpm", "FMB640");

            // Total Mileage at 0x24, decimal 36, is one of the two IDs that
            // InitializeLannobexOverrides rescales from meters to kilometers.
            this.Add(0x24, "Total Mileage", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m",
                "Value in meters, m", "FMB640");

            this.Add(0x25, "Fuel Level Percent", 1, ESignType.Unsigned, 0, 255, 0.1, "%",
                "Value in percentages,\u00A0%", "FMB640");

            // Control State Flags 0x26 is decimal 38, the ID whose bits the first AddBinary group
            // labels one by one. Its four-byte width matches those masks, which reach up to 2^31.
            this.Add(0x26, "Control State Flags", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Control State Flags", "FMB640");

            // Agricultural Machinery Flags 0x27 is decimal 39, labelled bit by bit in the second
            // AddBinary group. Its eight-byte width holds the masks up to 2^61 used there.
            this.Add(0x27, "Agricultural Machinery Flags", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Agricultural machinery flags", "FMB640");

            // Harvesting Time is capped at 16777215 minutes, the same three-byte maximum as the
            // engine worktime counters.
            this.Add(0x28, "Harvesting Time", 4, ESignType.Unsigned, 0, 16777215, 1, "min",
                "Harvesting time, minutes", "FMB640");

            // Area of Harvest and Mowing Efficiency take the full four-byte range with units m2
            // and m2/h and multiplier 1.
            this.Add(0x29, "Area of Harvest", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m2",
                "Area of Harvest, m2", "FMB640");

            this.Add(0x2A, "Mowing Efficiency", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m2/h",
                "Mowing efficiency, (m^2)/h", "FMB640");

            this.Add(0x2B, "Grain Mown Volume", 4, ESignType.Unsigned, 0, 4294967295L, 1, "kg",
                "Mown Volume, kg", "FMB640");

            // Grain Moisture uses two bytes at 0.1, so raw 153 reads as 15.3 %.
            this.Add(0x2C, "Grain Moisture", 2, ESignType.Unsigned, 0, 65535, 0.1, "%",
                "Grain Moisture in proc,\u00A0%", "FMB640");

            this.Add(0x2D, "Harvesting Drum RPM", 2, ESignType.Unsigned, 0, 65535, 1, "rpm",
                "Harvesting Drum RPM, RPM", "FMB640");

            this.Add(0x2E, "Gap Under Harvesting Drum", 1, ESignType.Unsigned, 0, 255, 1, "mm",
                "Gap Under Harvesting Drum, mm", "FMB640");

            // Security State Flags 0x2F is decimal 47. The third AddBinary group labels its bits
            // and two-bit fields.
            this.Add(0x2F, "Security State Flags", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Security State Flag", "FMB640");

            // Signed range with Signed type: the minimum of -600 can occur because the raw value
            // is read as signed.
            this.Add(0x8D, "Battery Temperature", 2, ESignType.Signed, -600, 1270, 0.1, "°C",
                "Degrees, °C", "FMB640");

            // Battery Level Percent is one byte at multiplier 0.1, so raw 255 reads as 25.5 %.
            this.Add(0x8E, "Battery Level Percent", 1, ESignType.Unsigned, 0, 255, 0.1, "%",
                "Value in percentages,\u00A0%", "FMB640");

            // Door Status at 0x8F is a bitmask in decimal form, from 0x100 for front left to
            // 0x2000 for the trunk. The upper bound 16128 is 0x3F00, all six bits set. For
            // example, front left plus trunk is 256 + 8192 = 8448.
            this.Add(0x8F, "Door Status", 2, ESignType.Unsigned, 0, 16128, 1, "",
                "Min – 0, Max – 16128\r\nDoor status is represented as bitmask converted to decimal value.\r\nPossible values:\r\n0 – all doors closed,\r\n0x100 (256) – front left door is opened,\r\n0x200 (512) – front right door is opened,\r\n0x400 (1024) – rear left door is opened,\r\n0x800 (2048) – rear right door is opened,\r\n0x1000 (4096) – hood is opened,\r\n0x2000 (8192) – trunk is opened,\r\n0x3F00 (16128) – all doors are opened, or combinations of values",
                "FMB640");

            this.Add(0xB0, "DTC Errors", 1, ESignType.Unsigned, 0, 255, 1, "",
                "DTC Errors", "FMB640");

            // CNG Status, CNG Used and CNG Level follow at 0xE2 to 0xE4: a flag, a four-byte
            // amount in kg and a two-byte percentage.
            this.Add(0xE2, "CNG Status", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Engine not on CNG;\r\n1 - Engine on CNG.", "FMB640");

            this.Add(0xE3, "CNG Used", 4, ESignType.Unsigned, 0, 4294967295L, 1, "kg",
                "CNG Used", "FMB640");

            this.Add(0xE4, "CNG Level", 2, ESignType.Unsigned, 0, 65535, 1, "%",
                "CNG Level", "FMB640");

            // Slope Of Arm is signed, −3276 to 3276 degrees, and Rotation Of Arm is signed from
            // −180 to 180. The arm and salt entries from 0x1F6 on are unsigned.
            this.Add(0x1F4, "Slope Of Arm", 2, ESignType.Signed, -3276, 3276, 1, "°",
                "Slope Of Arm, degrees °", "FMB640");

            this.Add(0x1F5, "Rotation Of Arm", 2, ESignType.Signed, -180, 180, 1, "°",
                "Rotation Of Arm, degrees °", "FMB640");

            // Eject, horizontal distance and height of the arm share the bound 6553 m with
            // multiplier 1.
            this.Add(0x1F6, "Eject Of Arm", 2, ESignType.Unsigned, 0, 6553, 1, "m",
                "Eject Of Arm, m", "FMB640");

            this.Add(0x1F7, "Horizontal Distance Arm", 2, ESignType.Unsigned, 0, 6553, 1, "m",
                "Horizontal Distance Arm Vehicle, m", "FMB640");

            this.Add(0x1F8, "Height Arm Above Ground", 2, ESignType.Unsigned, 0, 6553, 1, "m",
                "Height Arm Above ground, m", "FMB640");

            this.Add(0x1F9, "Drill RPM", 2, ESignType.Unsigned, 0, 65535, 1, "rpm",
                "Drill RPM, RPM", "FMB640");

            // Spread Salt and the two pouring widths share the bound 655, and the salt amounts
            // below share 1677722. All of them use multiplier 1, so raw values pass through
            // unscaled.
            this.Add(0x1FA, "Spread Salt", 2, ESignType.Unsigned, 0, 655, 1, "g/m2",
                "Amount Of Spread Salt Square Meter, g/m2", "FMB640");

            // This Battery Voltage at 0x1FB is separate from the one at 0x43. It has bound 6553,
            // multiplier 1 and unit V.
            this.Add(0x1FB, "Battery Voltage", 2, ESignType.Unsigned, 0, 6553, 1, "V",
                "Battery Voltage, V", "FMB640");

            // The spread amounts from 0x1FC to 0x204 are four-byte values sharing the bound
            // 1677722. Their units vary between T and m2 per entry.
            this.Add(0x1FC, "Spread Fine Grained Salt", 4, ESignType.Unsigned, 0, 1677722, 1, "T",
                "Amount Of Spread Fine Grained Salt, T", "FMB640");

            this.Add(0x1FD, "Coarse Grained Salt", 4, ESignType.Unsigned, 0, 1677722, 1, "T",
                "Amount Of Coarsed Grained Salt, T", "FMB640");

            this.Add(0x1FE, "Spread DiMix", 4, ESignType.Unsigned, 0, 1677722, 1, "T",
                "Amount Of Spread DiMix, T", "FMB640");

            this.Add(0x1FF, "Spread Coarse Grained Calcium", 4, ESignType.Unsigned, 0, 1677722, 1, "m2",
                "Amount Of Spread Coarse Grained Calcium, m2", "FMB640");

            this.Add(0x200, "Spread Calcium Chloride", 4, ESignType.Unsigned, 0, 1677722, 1, "m2",
                "Amount Of Spread Calcium Chloride, m2", "FMB640");

            this.Add(0x201, "Spread Sodium Chloride", 4, ESignType.Unsigned, 0, 1677722, 1, "m2",
                "Amount Of Spread Sodium Chloride, m2", "FMB640");

            // This entry's display name includes the unit text m2, unlike its neighbours.
            this.Add(0x202, "Spread Magnesium Chloride, m2", 4, ESignType.Unsigned, 0, 1677722, 1, "m2",
                "Amount Of Spread Magnesium Chloride, m2", "FMB640");

            this.Add(0x203, "Amount Of Spread Gravel", 4, ESignType.Unsigned, 0, 1677722, 1, "T",
                "Amount Of Spread Gravel, T", "FMB640");

            this.Add(0x204, "Amount Of Spread Sand", 4, ESignType.Unsigned, 0, 1677722, 1, "T",
                "Amount Of Spread Sand, T", "FMB640");

            this.Add(0x205, "Width Pouring Left", 2, ESignType.Unsigned, 0, 655, 1, "m",
                "Width pouring left, m", "FMB640");

            this.Add(0x206, "Width Pouring Right", 2, ESignType.Unsigned, 0, 655, 1, "m",
                "Width pouring right, m", "FMB640");

            // Working hours and salting distance share the 1677722 bound, in h and km.
            this.Add(0x207, "Salt Spreader Working Hours", 4, ESignType.Unsigned, 0, 1677722, 1, "h",
                "Salt Spreader Working Hours, h", "FMB640");

            this.Add(0x208, "Distance During Salting", 4, ESignType.Unsigned, 0, 1677722, 1, "km",
                "Distance During salting, km", "FMB640");

            // Load Weight is capped at 16777215 kg, the three-byte maximum.
            this.Add(0x209, "Load Weight", 4, ESignType.Unsigned, 0, 16777215, 1, "kg",
                "Load Weight, kg", "FMB640");

            // Retarder Load is one byte capped at 130 %.
            this.Add(0x20A, "Retarder Load", 1, ESignType.Unsigned, 0, 130, 1, "%",
                "Retarder Load,\u00A0%", "FMB640");

            this.Add(0x20B, "Cruise Time", 4, ESignType.Unsigned, 0, 16777215, 1, "min",
                "Cruise time, minutes", "FMB640");

            // Engine Oil Level is one byte with no unit and no scaling.
            this.Add(0x20C, "Engine Oil Level", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Oil level", "FMB640");

            // Fault Codes is a Variable entry whose size and upper bound are both 128. Most
            // Variable entries in this method pair an equal size and bound, such as Crash Trace
            // Data at 466 and the RS232 data at 200. The description says the codes are separated
            // by dots.
            this.Add(0x20D, "Fault Codes", 128, ESignType.Variable, 0, 128, 1, "",
                "Fault Codes (values seperated via .)", "FMB640");

            // The two vehicle range entries are four-byte values in meters. They are capped at
            // 16777215 and 2147483647 respectively.
            this.Add(0x20E, "Vehicles Range On Battery", 4, ESignType.Unsigned, 0, 16777215, 1, "m",
                "Vehicles Range On Battery", "FMB640");

            this.Add(0x20F, "Vehicles Range On Additional Fuel", 4, ESignType.Unsigned, 0, 2147483647, 1, "m",
                "Vehicles Range On Additional Fuel", "FMB640");

            // VIN and Module ID 17B are both 17-byte Variable entries but differ in upper bound:
            // 255 for VIN and long.MaxValue for the module ID. For these two the bound does not
            // equal the size.
            this.Add(0x210, "VIN", 17, ESignType.Variable, 0, 255, 1, "",
                "VIN number", "FMB640");

            // Module ID 17B at 0x211 is the last of the contiguous run from 0x1F4.
            this.Add(0x211, "Module ID 17B", 17, ESignType.Variable, 0, long.MaxValue, 1, "",
                "Module ID 17 bytes", "FMB640");
            // The two seatbelt entries use IDs 10631 and 10632, between the RS232 data at 10611
            // and 10612 and the fridge error codes at 10639.
            this.Add(10631, "LVCAN Driver Seatbelt", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Driver Seatbelt", "FMB640");

            // The front passenger seatbelt is a one-byte 0/1 flag like the driver's.
            this.Add(10632, "LVCAN Front Passenger Seatbelt", 1, ESignType.Unsigned, 0, 1, 1, "",
                "Front Passenger Seatbelt", "FMB640");
            // Tacho drive no card is at 0x34, which is 52, next to digital outputs 3 and 4 at 0x32
            // and 0x33.
            this.Add(0x34, "Tacho drive no card", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – No card stop\r\n1 – No card start", "FMB640");

            // Geofence zones are split over three ID runs. Zones 1 to 20 use 0x9A + n (155 to
            // 174), zones 21 to 50 use 0x132 + n (327 to 356), and zones 51 to 100 use 0x1F3 + n
            // (550 to 599). For example, zone 60 is 0x1F3 + 60 = 0x22F.
            this.Add(0x9B, "Geofence zone 01", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0x9C, "Geofence zone 02", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0x9D, "Geofence zone 03", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0x9E, "Geofence zone 04", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0x9F, "Geofence zone 05", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA0, "Geofence zone 06", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA1, "Geofence zone 07", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA2, "Geofence zone 08", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA3, "Geofence zone 09", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA4, "Geofence zone 10", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA5, "Geofence zone 11", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA6, "Geofence zone 12", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA7, "Geofence zone 13", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA8, "Geofence zone 14", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xA9, "Geofence zone 15", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xAA, "Geofence zone 16", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            this.Add(0xAB, "Geofence zone 17", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone\r\n1 – target entered zone", "FMB640");

            // From zone 18 on, the description string has no \r\n between the two cases, so it
            // holds both on one line.
            this.Add(0xAC, "Geofence zone 18", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0xAD, "Geofence zone 19", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0xAE, "Geofence zone 20", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            // Zone 21 starts the second run at 0x147, directly after ME TSR VO at 0x146 in the ME
            // block registered later in this method.
            this.Add(0x147, "Geofence zone 21", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x148, "Geofence zone 22", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x149, "Geofence zone 23", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x14A, "Geofence zone 24", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x14B, "Geofence zone 25", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x14C, "Geofence zone 26", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x14D, "Geofence zone 27", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x14E, "Geofence zone 28", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x14F, "Geofence zone 29", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x150, "Geofence zone 30", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x151, "Geofence zone 31", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x152, "Geofence zone 32", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x153, "Geofence zone 33", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x154, "Geofence zone 34", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x155, "Geofence zone 35", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x156, "Geofence zone 36", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x157, "Geofence zone 37", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x158, "Geofence zone 38", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x159, "Geofence zone 39", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x15A, "Geofence zone 40", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x15B, "Geofence zone 41", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x15C, "Geofence zone 42", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x15D, "Geofence zone 43", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x15E, "Geofence zone 44", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x15F, "Geofence zone 45", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x160, "Geofence zone 46", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x161, "Geofence zone 47", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x162, "Geofence zone 48", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x163, "Geofence zone 49", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x164, "Geofence zone 50", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            // Zone 51 starts the third run at 0x226, directly after DigiMobi Beacon ID at 0x225.
            this.Add(0x226, "Geofence zone 51", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x227, "Geofence zone 52", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x228, "Geofence zone 53", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x229, "Geofence zone 54", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x22A, "Geofence zone 55", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x22B, "Geofence zone 56", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x22C, "Geofence zone 57", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x22D, "Geofence zone 58", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x22E, "Geofence zone 59", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x22F, "Geofence zone 60", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x230, "Geofence zone 61", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x231, "Geofence zone 62", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x232, "Geofence zone 63", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x233, "Geofence zone 64", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x234, "Geofence zone 65", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x235, "Geofence zone 66", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x236, "Geofence zone 67", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x237, "Geofence zone 68", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x238, "Geofence zone 69", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x239, "Geofence zone 70", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x23A, "Geofence zone 71", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x23B, "Geofence zone 72", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x23C, "Geofence zone 73", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x23D, "Geofence zone 74", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x23E, "Geofence zone 75", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x23F, "Geofence zone 76", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x240, "Geofence zone 77", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x241, "Geofence zone 78", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x242, "Geofence zone 79", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x243, "Geofence zone 80", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x244, "Geofence zone 81", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x245, "Geofence zone 82", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x246, "Geofence zone 83", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x247, "Geofence zone 84", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x248, "Geofence zone 85", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x249, "Geofence zone 86", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x24A, "Geofence zone 87", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x24B, "Geofence zone 88", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x24C, "Geofence zone 89", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x24D, "Geofence zone 90", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x24E, "Geofence zone 91", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x24F, "Geofence zone 92", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x250, "Geofence zone 93", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x251, "Geofence zone 94", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x252, "Geofence zone 95", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x253, "Geofence zone 96", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x254, "Geofence zone 97", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x255, "Geofence zone 98", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x256, "Geofence zone 99", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            this.Add(0x257, "Geofence zone 100", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");

            // Auto Geofence at 0xAF, which is 175, takes the ID right after zone 20 at 0xAE and
            // reuses the zone description text.
            this.Add(0xAF, "Auto Geofence", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – target left zone 1 – target entered zone", "FMB640");
            // Trip lists 1 before 0 in its description, but its bounds are 0 to 1 like the other
            // two-state events.
            this.Add(0xFA, "Trip", 1, ESignType.Unsigned, 0, 1, 1, "",
                "1 – trip start;\r\n0 – trip stop.", "FMB640");

            // Over Speeding carries a speed in km/h in one byte, 0 to 255, rather than a 0/1 flag.
            this.Add(0xFF, "Over Speeding", 1, ESignType.Unsigned, 0, 255, 1, "km/h",
                "At over speeding start km/h, at over speeding end km/h", "FMB640");

            // Crash Trace Data is the widest Variable entry in this method, at 466 bytes with
            // bound 466.
            this.Add(0x101, "Crash Trace Data", 466, ESignType.Variable, 0, 466, 1, "",
                "Crash Trace Data", "FMB640");

            // EcoMaximum and EcoAverage keep eight bytes as one unsigned number. The description
            // says the bytes are two zero bytes followed by 2-byte X, Y and Z values. With
            // multiplier 1 this data does not split them, so reading X means taking bytes 3 and 4
            // of the eight.
            this.Add(0x102, "EcoMaximum", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Element stores maximum accelerometer values in mg on all axis during Eco driving event 8 Bytes: 2B Zeros 2B - X axis 2B - Y axis 2B - Z axis",
                "FMB640");

            // EcoAverage uses the same eight-byte layout as EcoMaximum, one ID higher.
            this.Add(0x103, "EcoAverage", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Element stores average accelerometer values in mg on all axis during Eco 8 Bytes: 2B Zeros 2B - X axis 2B - Y axis 2B - Z axis",
                "FMB640");

            // EcoDuration is two unsigned bytes, and its description gives the unit as
            // milliseconds.
            this.Add(0x104, "EcoDuration", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "Duration of Eco driving in miliseconds.", "FMB640");

            // Timeframe Dout has empty unit and description strings.
            this.Add(0x1DC, "Timeframe Dout", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");
            // AI Reader Event uses byte.MaxValue, which is 255, as its upper bound.
            this.Add(0x1E2, "AI Reader Event", 1, ESignType.Unsigned, 0, byte.MaxValue, 1, "", "", "FMB640");
            // DigiMobi Beacon ID is a 20-byte Variable entry with bound 20.
            this.Add(0x225, "DigiMobi Beacon ID", 20, ESignType.Variable, 0, 20, 1, "", "Nearest Beacon ID", "FMB640");

            // Idling uses 0 for moving and 1 for idling.
            this.Add(0xF3, "Idling", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – moving,\r\n1 – idling", "FMB640");

            // Camera Image Generated is a four-byte value, and its description says it holds a
            // timestamp used as the image id.
            this.Add(0xF4, "Camera Image Generated", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "Image id is timestamp value", "FMB640");

            // Green Driving Type has lower bound 1 to match its first listed code: 1 for
            // acceleration, 2 for braking and 3 for cornering.
            this.Add(0xFD, "Green Driving Type", 1, ESignType.Unsigned, 1, 3, 1, "",
                "1 – harsh acceleration,\r\n2 – harsh braking,\r\n3 – harsh cornering", "FMB640");

            // Towing uses 0 for steady and 1 for towing.
            this.Add(0xF6, "Towing", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 – steady,\r\n1 – towing", "FMB640");

            this.Add(0xF8, "Geofence Zone Over Speeding", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            // Crash Detection allows 0 to 5, and its description lists codes 1 to 5.
            this.Add(0xF7, "Crash Detection", 1, ESignType.Unsigned, 0, 5, 1, "",
                "1 – Crash detected\r\n2 – limited crash trace (device not calibrated)\r\n3 - limited crash trace (device is calibrated)\r\n4 - full crash trace (device not calibrated)\r\n5 - full crash trace (device is calibrated)", "FMB640");

            // Immobilizer codes 0 to 3 match its bounds.
            this.Add(0xFB, "Immobilizer", 1, ESignType.Unsigned, 0, 3, 1, "",
                "0 – iButton not connected\r\n1 – iButton connected (Immobilizer)\r\n2 – iButton connected (Authorized Driving)\r\n3 - Authorization timeout", "FMB640");

            // Green Driving Value uses multiplier 0.01, which matches the example in its own
            // description: raw 123 times 0.01 is 1.23.
            this.Add(0xFE, "Green Driving Value", 1, ESignType.Unsigned, 0, 255, 0.01, "G or rad",
                "Depending on green driving type: if harsh acceleration or braking – g*100 (value 123 -> 1.23g), if harsh cornering – degrees (value in radians)", "FMB640");

            // Jamming lists 1 as start and 0 as stop.
            this.Add(0xF9, "Jamming", 1, ESignType.Unsigned, 0, 1, 1, "",
                "1 – jamming start\r\n0 – jamming stop", "FMB640");

            this.Add(0xFC, "Authorized Driving", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            // Data Limit Hit uses 0 for home and 1 for roaming.
            this.Add(0xF2, "Data Limit Hit", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Data limit hit in home;\r\n1 - Data limit hit in roaming.", "FMB640");

            // Trace Order is two unsigned bytes at 0x16A, right after the custom scenarios at
            // 0x166 to 0x169.
            this.Add(0x16A, "Trace Order", 2, ESignType.Unsigned, 0, 65535, 1, "", "", "FMB640");
            // Custom scenarios 1 to 4 are one-byte flags at 0x166 to 0x169, so scenario n is at
            // 0x165 + n.
            this.Add(0x166, "Custom Scenario 1", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");
            this.Add(0x167, "Custom Scenario 2", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");
            this.Add(0x168, "Custom Scenario 3", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");
            this.Add(0x169, "Custom Scenario 4", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            // BLE Advertisement data at 198 bytes and the two RS232 COM entries at 200 bytes each
            // are Variable entries whose bound equals their size.
            this.Add(10500, "BLE Advertisement data", 198, ESignType.Variable, 0, 198, 1, "",
                "List of parsed advertising data of BLE beacons (Eddystone and iBeacon) found by BLE scanning", "FMB640");

            // RS232 COM1 and COM2 data use consecutive IDs 10611 and 10612.
            this.Add(10611, "RS232_COM1Data", 200, ESignType.Variable, 0, 200, 1, "",
                "RS232_COM1Data to IO", "FMB640");

            this.Add(10612, "RS232_COM2Data", 200, ESignType.Variable, 0, 200, 1, "",
                "RS232_COM2Data to IO", "FMB640");
            // Manual CAN 00 to 09 use 0x91 to 0x9A (145 to 154), directly before geofence zone 1
            // at 0x9B. Each is eight unsigned bytes with empty unit and description.
            this.Add(0x91, "Manual CAN 00", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x92, "Manual CAN 01", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x93, "Manual CAN 02", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x94, "Manual CAN 03", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x95, "Manual CAN 04", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x96, "Manual CAN 05", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x97, "Manual CAN 06", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x98, "Manual CAN 07", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x99, "Manual CAN 08", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x9A, "Manual CAN 09", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            // Manual CAN 10 to 19 switch to a second run at 0x17C to 0x185 (380 to 389), so
            // channel n in this run is 0x172 + n.
            this.Add(0x17C, "Manual CAN 10", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x17D, "Manual CAN 11", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x17E, "Manual CAN 12", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x17F, "Manual CAN 13", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x180, "Manual CAN 14", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x181, "Manual CAN 15", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x182, "Manual CAN 16", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x183, "Manual CAN 17", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x184, "Manual CAN 18", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(0x185, "Manual CAN 19", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            // Manual CAN 20 to 69 use decimal IDs 10298 to 10347, so channel n here is 10278 + n;
            // for example, channel 45 is 10323. The three runs together give 70 channels, numbered
            // 00 to 69.
            this.Add(10298, "Manual CAN 20", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10299, "Manual CAN 21", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10300, "Manual CAN 22", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10301, "Manual CAN 23", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10302, "Manual CAN 24", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10303, "Manual CAN 25", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10304, "Manual CAN 26", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10305, "Manual CAN 27", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10306, "Manual CAN 28", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10307, "Manual CAN 29", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10308, "Manual CAN 30", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10309, "Manual CAN 31", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10310, "Manual CAN 32", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10311, "Manual CAN 33", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10312, "Manual CAN 34", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10313, "Manual CAN 35", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10314, "Manual CAN 36", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10315, "Manual CAN 37", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10316, "Manual CAN 38", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10317, "Manual CAN 39", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10318, "Manual CAN 40", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10319, "Manual CAN 41", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10320, "Manual CAN 42", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10321, "Manual CAN 43", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10322, "Manual CAN 44", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10323, "Manual CAN 45", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10324, "Manual CAN 46", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10325, "Manual CAN 47", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10326, "Manual CAN 48", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10327, "Manual CAN 49", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10328, "Manual CAN 50", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10329, "Manual CAN 51", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10330, "Manual CAN 52", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10331, "Manual CAN 53", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10332, "Manual CAN 54", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10333, "Manual CAN 55", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10334, "Manual CAN 56", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10335, "Manual CAN 57", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10336, "Manual CAN 58", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10337, "Manual CAN 59", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10338, "Manual CAN 60", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10339, "Manual CAN 61", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10340, "Manual CAN 62", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10341, "Manual CAN 63", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10342, "Manual CAN 64", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10343, "Manual CAN 65", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10344, "Manual CAN 66", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10345, "Manual CAN 67", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10346, "Manual CAN 68", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            this.Add(10347, "Manual CAN 69", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "", "", "FMB640");
            // Manual CAN Extended is a 224-byte Variable entry at 10358, after the last fixed
            // channel at 10347.
            this.Add(10358, "Manual CAN Extended", 224, ESignType.Variable, 0, 224, 1, "", "Variable size", "FMB640");
            this.Add(0xB7, "Drive Recognize", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");
            // Driver working states list codes 0 to 3, 6 and 7. The bound 7 covers all of them,
            // and also the unlisted 4 and 5.
            this.Add(0xB8, "Driver 1 Working State", 1, ESignType.Unsigned, 0, 7, 1, "",
                "0 - Rest;\r\n1 - Driver available\r\n2 - Work;\r\n3 - drive\r\n6 - error\r\n7 - not available", "FMB640");

            // Driver 2 Working State at 0xB9 repeats the driver 1 codes and bounds.
            this.Add(0xB9, "Driver 2 Working State", 1, ESignType.Unsigned, 0, 7, 1, "",
                "0 - Rest;\r\n1 - Driver available\r\n2 - Work;\r\n3 - drive\r\n6 - error\r\n7 - not available", "FMB640");

            // Tachograph Over Speed and the card presence entries are one-byte flags with empty
            // descriptions.
            this.Add(0xBA, "Tachograph Over Speed", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            this.Add(0xBB, "Driver 1 Card Presence", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            this.Add(0xBC, "Driver 2 Card Presence", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            // Driver time related states run from 0 to 15, and all sixteen codes are listed, so
            // the bound 15 is the highest code.
            this.Add(0xBD, "Driver 1 Time Related States", 1, ESignType.Unsigned, 0, 15, 1, "",
                "0 – normal;\r\n1 – 15 min before 4.5h;\r\n2 – 4.5h reached;\r\n3 – 15 min before 9h;\r\n4 – 9 h reached;\r\n5 – 15 min before 16h;\r\n6 – 16h reached;\r\n7 – weekly driving time pre-warning active;\r\n8 - weekly driving time warning active;\r\n9 - 2 weeks driving time pre-warning active;\r\n10 - 2 weeks driving time warning active;\r\n11 - driver 1 card expiry warning active;\r\n12 - next mandatory driver 1 card download warning active;\r\n13 – Other;\r\n14 – Error;\r\n15 – Not available..", "FMB640");

            this.Add(0xBE, "Driver 2 Time Related States", 1, ESignType.Unsigned, 0, 15, 1, "",
                "0 – normal;\r\n1 – 15 min before 4.5h;\r\n2 – 4.5h reached;\r\n3 – 15 min before 9h;\r\n4 – 9 h reached;\r\n5 – 15 min before 16h;\r\n6 – 16h reached;\r\n7 – weekly driving time pre-warning active;\r\n8 - weekly driving time warning active;\r\n9 - 2 weeks driving time pre-warning active;\r\n10 - 2 weeks driving time warning active;\r\n11 - driver 1 card expiry warning active;\r\n12 - next mandatory driver 1 card download warning active;\r\n13 – Other;\r\n14 – Error;\r\n15 – Not available..\r\n", "FMB640");

            // This Vehicle Speed at 0xBF is two bytes, 0 to 65535, and is separate from the
            // one-byte Vehicle Speed at 0x1E.
            this.Add(0xBF, "Vehicle Speed", 2, ESignType.Unsigned, 0, 65535, 1, "km/h", "", "FMB640");

            // Odometer at 0xC0, decimal 192, is the other ID that InitializeLannobexOverrides
            // rescales from meters to kilometers.
            this.Add(0xC0, "Odometer", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m",
                "Total vehicle distance", "FMB640");

            // Trip Distance at 0xC1 has the same four-byte meter range as Odometer but no
            // override.
            this.Add(0xC1, "Trip Distance", 4, ESignType.Unsigned, 0, 4294967295L, 1, "m",
                "Current vehicle distance", "FMB640");

            // Timestamp is four unsigned bytes with no unit and no scaling.
            this.Add(0xC2, "Timestamp", 4, ESignType.Unsigned, 0, 4294967295L, 1, "", "", "FMB640");

            // The registration number is split into two eight-byte parts at 0xE7 and 0xE8. The VIN
            // is split into two eight-byte parts plus a one-byte part at 0xE9 to 0xEB, 17 bytes in
            // total. The text marks them as ASCII bytes, but each part is kept as one unsigned
            // number here.
            this.Add(0xE7, "Vehicle Registration Number Part1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "ASCII bytes", "FMB640");

            this.Add(0xE8, "Vehicle Registration Number Part2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "ASCII bytes", "FMB640");

            this.Add(0xE9, "Vehicle Identification Number Part1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "ASCII bytes", "FMB640");

            this.Add(0xEA, "Vehicle Identification Number Part2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "ASCII bytes", "FMB640");

            // VIN Part3 holds the single remaining byte, so its bound is 255 rather than
            // long.MaxValue.
            this.Add(0xEB, "Vehicle Identification Number Part3", 1, ESignType.Unsigned, 0, 255, 1, "",
                "ASCII bytes", "FMB640");

            // The card issuing member states are one byte each, at 0xDE for card 1 and 0xDF for
            // card 2.
            this.Add(0xDE, "Card 1 Issuing Member State", 1, ESignType.Unsigned, 0, 255, 1, "",
                "NationNumeric as described in EEC 3821_85", "FMB640");

            this.Add(0xDF, "Card 2 Issuing Member State", 1, ESignType.Unsigned, 0, 255, 1, "",
                "NationNumeric as described in EEC 3821_85", "FMB640");

            // Driver IDs are split into MSB and LSB halves of eight bytes each: 0xC3 and 0xC4 for
            // driver 1, and 0xC5 and 0xC6 for driver 2.
            this.Add(0xC3, "Driver 1 ID MSB", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "How to read Driver ID", "FMB640");

            this.Add(0xC4, "Driver 1 ID LSB", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "How to read Driver ID", "FMB640");

            this.Add(0xC5, "Driver 2 ID MSB", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "How to read Driver ID", "FMB640");

            this.Add(0xC6, "Driver 2 ID LSB", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "How to read Driver ID", "FMB640");

            // The driver time counters are two-byte minute values from 0 to 65535. The driver 1
            // and driver 2 pairs sit on adjacent IDs 0x38 to 0x3D, but cumulative driving time is
            // at 0x45 for driver 1 and 0x4D for driver 2.
            this.Add(0x38, "Driver 1 Continuous Driving Time", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            this.Add(0x39, "Driver 2 Continuous Driving Time", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            this.Add(0x3A, "Driver 1 Cumulative Break Time", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            this.Add(0x3B, "Driver 2 Cumulative Break Time", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            this.Add(0x3C, "Driver 1 Selected Activity Duration", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            this.Add(0x3D, "Driver 2 Selected Activity Duration", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            // Driver 1 Cumulative Driving Time sits at 0x45, between the voltage and current
            // entries and the PCB temperature.
            this.Add(0x45, "Driver 1 Cumulative Driving Time", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            this.Add(0x4D, "Driver 2 Cumulative Driving Time", 2, ESignType.Unsigned, 0, 65535, 1, "min",
                "", "FMB640");

            // Tacho Data Source codes 0 to 4 match its bounds.
            this.Add(0x30, "Tacho Data Source", 1, ESignType.Unsigned, 0, 4, 1, "",
                "0 - Unknown (data not available);\r\n1 - K Line;\r\n2 - ALLCan;\r\n3 - TachoCan;\r\n4 - FMS.", "FMB640");
            // The block from 10501 to 10521 holds tachograph rule data. The driver 1 entries are
            // at 10504 to 10510, and the matching driver 2 entries are seven IDs higher at 10511
            // to 10517, so a driver 2 field is at the driver 1 ID + 7.
            this.Add(10501, "Drivers hours rules pre warning time delay", 1, ESignType.Unsigned, 0, 255, 1, "", "", "FMB640");

            this.Add(10502, "Out Of Scope Condition", 1, ESignType.Unsigned, 0, 255, 1, "", "", "FMB640");

            // Next Calibration Date is four unsigned bytes with no unit.
            this.Add(10503, "Next Calibration Date", 4, ESignType.Unsigned, 0, 4294967295L, 1, "", "", "FMB640");

            // The end-of-rest entries are four-byte values with empty unit and description.
            this.Add(10504, "Driver 1 end of last daily rest report", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "", "FMB640");

            this.Add(10505, "Driver 1 end of last weekly rest period", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "", "FMB640");

            this.Add(10506, "Driver 1 end of second last weekly rest period", 4, ESignType.Unsigned, 0, 4294967295L, 1,
                "",
                "", "FMB640");

            this.Add(10507, "Driver 1 current daily driving time", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "", "FMB640");

            this.Add(10508, "Driver 1 current weekly driving time", 2, ESignType.Unsigned, 0, 65535, 1, "", "", "FMB640");

            this.Add(10509, "Driver 1 time left until new daily rest period", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "", "FMB640");

            this.Add(10510, "Driver 1 number of times 9h daily driving time exceeds", 1, ESignType.Unsigned, 0, 255, 1,
                "",
                "", "FMB640");

            this.Add(10511, "Driver 2 end of last daily rest report", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "", "FMB640");

            this.Add(10512, "Driver 2 end of last weekly rest period", 4, ESignType.Unsigned, 0, 4294967295L, 1, "",
                "", "FMB640");

            this.Add(10513, "Driver 2 end of second last weekly rest period", 4, ESignType.Unsigned, 0, 4294967295L, 1,
                "",
                "", "FMB640");

            // Driver 2 current daily driving time at 10514 is driver 1's 10507 + 7.
            this.Add(10514, "Driver 2 current daily driving time", 2, ESignType.Unsigned, 0, 65535, 1, "", "", "FMB640");

            this.Add(10515, "Driver 2 current weekly driving time", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "", "FMB640");

            this.Add(10516, "Driver 2 time left until new daily rest period", 2, ESignType.Unsigned, 0, 65535, 1, "",
                "", "FMB640");

            this.Add(10517, "Driver 2 number of times 9h daily driving time exceeds", 1, ESignType.Unsigned, 0, 255, 1,
                "",
                "", "FMB640");

            // Driver names and surnames are 36-byte Variable entries at 10518 to 10521, in the
            // order driver 1 name, driver 1 surname, driver 2 name, driver 2 surname. The
            // description says the first byte gives the ISO/IEC 8859 coding.
            this.Add(10518, "Driver 1 Name", 36, ESignType.Variable, 0, 36, 1, "",
                "Driver1 Name (FirstByte - Coding ISO/IEC 8859)", "FMB640");

            this.Add(10519, "Driver 1 SurName", 36, ESignType.Variable, 0, 36, 1, "",
                "Driver1 SurName (FirstByte - Coding ISO/IEC 8859)", "FMB640");

            this.Add(10520, "Driver 2 Name", 36, ESignType.Variable, 0, 36, 1, "",
                "Driver2 Name (FirstByte - Coding ISO/IEC 8859)", "FMB640");

            this.Add(10521, "Driver 2 SurName", 36, ESignType.Variable, 0, 36, 1, "",
                "Driver2 SurName (FirstByte - Coding ISO/IEC 8859)", "FMB640");
            // The ME block runs contiguously from 0x120 to 0x146 (288 to 326). ME Sound Type codes
            // 0 to 7 match its bounds.
            this.Add(0x120, "ME Sound Type", 1, ESignType.Unsigned, 0, 7, 1, "",
                "0 - Silent;\r\n1 - LWD Left;\r\n2 - LWD Right;\r\n3 - HW 1;\r\n4 - TSR;\r\n5 - UFCW;\r\n6 - FCW + PCW;\r\n7 - Peds in danger zone (if enabled).", "FMB640");

            // Pedestrians in Danger Zone is a 0/1 flag at 0x121.
            this.Add(0x121, "ME Pedestrians in Danger Zone", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Pedestrian not in danger zone;\r\n1 - Pedestrian in danger zone.", "FMB640");

            this.Add(0x122, "ME Pedestrians in Forward Collision Warning", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - No forward collision warning;\r\n1 - Forward collision warning.", "FMB640");

            this.Add(0x123, "ME Time Indicator", 1, ESignType.Unsigned, 0, 2, 1, "",
                "0 - Day is indicated;\r\n1 - Dusk is indicated;\r\n2 - Night is indicated.", "FMB640");

            // ME Error Valid uses 0 for error and 1 for no error.
            this.Add(0x124, "ME Error Valid", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Error;\r\n1 - No error.", "FMB640");

            // ME Error Code is one byte capped at 127.
            this.Add(0x125, "ME Error Code", 1, ESignType.Unsigned, 0, 127, 1, "",
                "Error code", "FMB640");

            this.Add(0x126, "ME Zero Speed", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Host vehicle is moving;\r\n1 - Host vehicle is stopped.", "FMB640");

            this.Add(0x127, "ME Headway Valid", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Headway Valid is off;\r\n1 - Headway Valid is on (when CIPV is detected).", "FMB640");

            // Headway Measurement uses multiplier 0.1 with bound 99, so raw 99 reads as 9.9
            // seconds and raw 6 as 0.6.
            this.Add(0x128, "ME Headway Measurement", 1, ESignType.Unsigned, 0, 99, 0.1, "",
                "Seconds", "FMB640");

            // ME LDW Off uses 0 for enabled and 1 for disabled.
            this.Add(0x129, "ME LDW Off", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - LDW are enabled;\r\n1 - LDW are disabled.", "FMB640");

            this.Add(0x12A, "ME Left LDW On", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Left LDW are enabled;\r\n1 - Left LDW are disabled.", "FMB640");

            this.Add(0x12B, "ME Right LDW On", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Right LDW are enabled;\r\n1 - Right LDW are disabled", "FMB640");

            this.Add(0x12C, "ME Maintenance", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Internal error is not detected;\r\n1 - Internal error is detected.", "FMB640");

            this.Add(0x12D, "ME Fail Safe", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Fail Safe indicator is off;\r\n1 - Fail Safe indicator (modes) is on (blur image, saturated image, low sun, partial blockage, partial transparent).", "FMB640");

            this.Add(0x12E, "ME FCW On", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - FCW are disabled;\r\n1 - FCW are enabled;", "FMB640");

            this.Add(0x12F, "ME TSR Enabled", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - TSR feature is disabled; 1 - TSR feature is enabled.", "FMB640");

            this.Add(0x130, "ME Headway Warning Repeat Enabled", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Headway Warning Repeat is disabled;\r\n1 - Headway Warning Repeat is enabled.", "FMB640");

            // Headway warning level runs 0 to 2, and each bound matches its highest listed code.
            this.Add(0x131, "ME Headway Warning Level", 1, ESignType.Unsigned, 0, 2, 1, "",
                "0 - No CIPV is present;\r\n1 - A CIPV is present with HW > HW Config;\r\n2 - A CIPV is present with HW <= HW Config or HW < 0,6.", "FMB640");

            // TSR Warning Level codes 0 to 7 match its bounds.
            this.Add(0x132, "ME TSR Warning Level", 1, ESignType.Unsigned, 0, 7, 1, "",
                "0 - Speed <= Road Speed; 1 - Speed > Road Speed + [0-5 km/h];\r\n2 - Speed > Road Speed + [5-10 km/h];\r\n3 - Speed > Road Speed + [10-15 km/h];\r\n4 - Speed > Road Speed + [15-20 km/h];\r\n5 - Speed > Road Speed + [20-25 km/h];\r\n6 - Speed > Road Speed + [25-30 km/h];\r\n7 - Speed > Road Speed + [30-35 km/h] and + 35 km/h;", "FMB640");

            this.Add(0x133, "ME Tamper Alert", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - No tamper alert;\r\n1 - Tamper alert.", "FMB640");

            this.Add(0x134, "ME High Beam", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off;\r\n1 - On.", "FMB640");

            this.Add(0x135, "ME Low Beam", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off;\r\n1 - On.", "FMB640");

            this.Add(0x136, "ME Wipers", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off;\r\n1 - On.", "FMB640");

            this.Add(0x137, "ME Right Signal", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off;\r\n1 - On.", "FMB640");

            this.Add(0x138, "ME Left Signal", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off;\r\n1 - On.", "FMB640");

            this.Add(0x139, "ME Brake Signal", 1, ESignType.Unsigned, 0, 1, 1, "",
                "0 - Off;\r\n1 - On.", "FMB640");

            // The availability flags at 0x13A to 0x13D have empty descriptions.
            this.Add(0x13A, "ME Wipers Available", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            this.Add(0x13B, "ME Low Beam Available", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            this.Add(0x13C, "ME High Beam Available", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            this.Add(0x13D, "ME Speed Available", 1, ESignType.Unsigned, 0, 1, 1, "", "", "FMB640");

            // ME Speed is one byte, 0 to 255 km/h.
            this.Add(0x13E, "ME Speed", 1, ESignType.Unsigned, 0, 255, 1, "km/h", "", "FMB640");

            // ME TSR 1 to 7 at 0x13F to 0x145 and TSR VO at 0x146 each hold eight raw bytes as one
            // unsigned number.
            this.Add(0x13F, "ME TSR 1", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x140, "ME TSR 2", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x141, "ME TSR 3", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x142, "ME TSR 4", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x143, "ME TSR 5", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x144, "ME TSR 6", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x145, "ME TSR 7", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye sign recognition data", "FMB640");

            this.Add(0x146, "ME TSR VO", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Mobileye vision only sign type data", "FMB640");
            // The TPMS block begins with two one-byte totals and an eight-byte graphical position
            // at 10189 to 10191.
            this.Add(10189, "Total Tires", 1, ESignType.Unsigned, 0, 255, 1, "",
                "TPMS Total Tires", "FMB640");

            // Total Axles at 10190 is one byte with an empty description.
            this.Add(10190, "Total Axles", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            // Graphical Position is eight unsigned bytes kept whole.
            this.Add(10191, "Graphical Position", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "", "FMB640");

            // Tire pressures 1 to 24 use IDs 10192 to 10215, so tire n is at 10191 + n. The unit
            // argument is empty, and kPa appears in the description argument instead.
            this.Add(10192, "Tire 1 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10193, "Tire 2 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10194, "Tire 3 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10195, "Tire 4 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10196, "Tire 5 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10197, "Tire 6 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10198, "Tire 7 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10199, "Tire 8 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10200, "Tire 9 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10201, "Tire 10 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10202, "Tire 11 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10203, "Tire 12 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10204, "Tire 13 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10205, "Tire 14 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10206, "Tire 15 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10207, "Tire 16 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10208, "Tire 17 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10209, "Tire 18 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10210, "Tire 19 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10211, "Tire 20 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10212, "Tire 21 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10213, "Tire 22 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10214, "Tire 23 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            this.Add(10215, "Tire 24 pressure", 1, ESignType.Unsigned, 0, 255, 1, "",
                "kPa", "FMB640");

            // Tire temperatures and warnings alternate from 10360: tire n's temperature is at
            // 10358 + 2n and its warning at 10359 + 2n. Tire 24 therefore ends at 10406 and 10407.
            this.Add(10360, "Tire 1 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            // Tire 1 Warning at 10361 is one byte, 0 to 255, with no unit.
            this.Add(10361, "Tire 1 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10362, "Tire 2 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10363, "Tire 2 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10364, "Tire 3 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10365, "Tire 3 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10366, "Tire 4 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10367, "Tire 4 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10368, "Tire 5 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10369, "Tire 5 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10370, "Tire 6 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10371, "Tire 6 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10372, "Tire 7 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10373, "Tire 7 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10374, "Tire 8 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10375, "Tire 8 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10376, "Tire 9 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10377, "Tire 9 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10378, "Tire 10 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10379, "Tire 10 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10380, "Tire 11 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10381, "Tire 11 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10382, "Tire 12 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10383, "Tire 12 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10384, "Tire 13 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10385, "Tire 13 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10386, "Tire 14 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10387, "Tire 14 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10388, "Tire 15 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10389, "Tire 15 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10390, "Tire 16 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10391, "Tire 16 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10392, "Tire 17 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10393, "Tire 17 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10394, "Tire 18 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10395, "Tire 18 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10396, "Tire 19 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10397, "Tire 19 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10398, "Tire 20 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10399, "Tire 20 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10400, "Tire 21 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10401, "Tire 21 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10402, "Tire 22 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10403, "Tire 22 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10404, "Tire 23 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10405, "Tire 23 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10406, "Tire 24 Temperature", 1, ESignType.Unsigned, 0, 255, 1, "°C",
                "", "FMB640");

            this.Add(10407, "Tire 24 Warning", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");
            // This Fuel Level at 10040 uses multiplier 0.5, so each raw step is half a percent;
            // raw 150 reads as 75.0.
            this.Add(10040, "Fuel Level", 1, ESignType.Unsigned, 0, 1275, 0.5, "%",
                "", "FMB640");

            // This Battery Voltage at 10041 uses multiplier 0.1 with unit V, so raw 245 reads as
            // 24.5.
            this.Add(10041, "Battery Voltage", 2, ESignType.Unsigned, 0, 327675, 0.1, "V",
                "", "FMB640");

            // The three compressor minute totals share the upper bound 2147483648L, which is 2^31.
            // The L suffix is needed because the value is one above int.MaxValue.
            this.Add(10042, "Total Electric Minutes", 4, ESignType.Unsigned, 0, 2147483648L, 1, "min",
                "Compressor operating minutes from electrical power supply", "FMB640");

            this.Add(10043, "Total Vehicle Minutes", 4, ESignType.Unsigned, 0, 2147483648L, 1, "min",
                "Compressor total operating minutes", "FMB640");

            this.Add(10044, "Total Engine Minutes", 4, ESignType.Unsigned, 0, 2147483648L, 1, "min",
                "Compressor operating minutes when power is received from vehicle engine. Parameter displays total minutes after device was connected to the vehicle", "FMB640");

            // Each of zones 1 to 3 has nine consecutive IDs: alarm type, alarm code, six
            // temperatures and operating mode. Zone 2's IDs are zone 1's + 9, and zone 3's are +
            // 18.
            this.Add(10045, "Zone 1 Alarm Type", 1, ESignType.Unsigned, 0, 15, 1, "",
                "", "FMB640");

            this.Add(10046, "Zone 1 Alarm Code", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            // Zone temperatures are signed two-byte values at multiplier 0.1 with bounds −18382
            // and 18026, which scale to −1838.2 and 1802.6. Raw −185 reads as −18.5.
            this.Add(10047, "Zone 1 Return Air Temperature 1", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10048, "Zone 1 Supply Air Temperature 1", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10049, "Zone 1 Temperature Setpoint", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10050, "Zone 1 Evaporator Coil Temperature", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10051, "Zone 1 Return Air Temperature 2", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10052, "Zone 1 Supply Air Temperature 2", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            // Operating Mode is one byte capped at 7.
            this.Add(10053, "Zone 1 Operating Mode", 1, ESignType.Unsigned, 0, 7, 1, "",
                "", "FMB640");

            // Zone 2 starts at 10054, which is 10045 + 9.
            this.Add(10054, "Zone 2 Alarm Type", 1, ESignType.Unsigned, 0, 15, 1, "",
                "", "FMB640");

            this.Add(10055, "Zone 2 Alarm Code", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10056, "Zone 2 Return Air Temperature 1", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10057, "Zone 2 Supply Air Temperature 1", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10058, "Zone 2 Temperature Setpoint", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10059, "Zone 2 Evaporator Coil Temperature", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10060, "Zone 2 Return Air Temperature 2", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10061, "Zone 2 Supply Air Temperature 2", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10062, "Zone 2 Operating Mode", 1, ESignType.Unsigned, 0, 7, 1, "",
                "", "FMB640");

            this.Add(10063, "Zone 3 Alarm Type", 1, ESignType.Unsigned, 0, 15, 1, "",
                "", "FMB640");

            this.Add(10064, "Zone 3 Alarm Code", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10065, "Zone 3 Return Air Temperature 1", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10066, "Zone 3 Supply Air Temperature 1", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10067, "Zone 3 Temperature Setpoint", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10068, "Zone 3 Evaporator Coil Temperature", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10069, "Zone 3 Return Air Temperature 2", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10070, "Zone 3 Supply Air Temperature 2", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10071, "Zone 3 Operating Mode", 1, ESignType.Unsigned, 0, 7, 1, "",
                "", "FMB640");

            // Ambient air and coolant temperatures at 10350 and 10351 reuse the zone temperature
            // bounds and the 0.1 multiplier.
            this.Add(10350, "Ambient Air Temperature", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            this.Add(10351, "Coolant Temperature", 2, ESignType.Signed, -18382, 18026, 0.1, "°C",
                "Degrees, °C", "FMB640");

            // Error Count is one byte with no scaling.
            this.Add(10352, "Error Count", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            // IDs 10353 and 10354 both use the name RPM but differ in width: two bytes with unit
            // rpm versus one byte with no unit. Only the ID tells them apart.
            this.Add(10353, "RPM", 2, ESignType.Unsigned, 0, 200000, 1, "rpm", "", "FMB640");

            this.Add(10354, "RPM", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            this.Add(10355, "Door status", 1, ESignType.Unsigned, 0, 255, 1, "",
                "", "FMB640");

            // The installation and trailer serials are eight-byte unsigned numbers whose unit
            // argument is the word String.
            this.Add(10356, "Instalation Serial", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "String",
                "", "FMB640");

            this.Add(10357, "Trailer Serial", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "String",
                "", "FMB640");
            // External digital inputs 1 to 4, at 10464 to 10467, accept the whole byte from 0 to
            // 255, and the description gives the logic as 0/1.
            this.Add(10464, "External Digital Input 1", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Logic 0/1", "FMB640");

            this.Add(10465, "External Digital Input 2", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Logic 0/1", "FMB640");

            this.Add(10466, "External Digital Input 3", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Logic 0/1", "FMB640");

            this.Add(10467, "External Digital Input 4", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Logic 0/1", "FMB640");

            // The external analog inputs use two bytes, 0 to 65535, with multiplier 1 and unit V.
            // The built-in analog inputs use 0.001 instead.
            this.Add(10468, "External Analog Input 1", 2, ESignType.Unsigned, 0, 65535, 1, "V",
                "External Analog Input 1", "FMB640");

            this.Add(10469, "External Analog Input 2", 2, ESignType.Unsigned, 0, 65535, 1, "V",
                "External Analog Input 2", "FMB640");

            this.Add(10470, "External Analog Input 3", 2, ESignType.Unsigned, 0, 65535, 1, "V",
                "External Analog Input 3", "FMB640");

            this.Add(10471, "External Analog Input 4", 2, ESignType.Unsigned, 0, 65535, 1, "V",
                "External Analog Input 4", "FMB640");

            // Fridge ID, Battery Flags and Fuel Flags are one-byte values with no scaling.
            this.Add(10472, "Fridge ID", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge ID", "FMB640");

            this.Add(10473, "Battery Flags", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Battery Flags", "FMB640");

            this.Add(10474, "Fuel Flags", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fuel Flags", "FMB640");

            // Maintenance hours 1 to 5 at 10475 to 10479 take the full four-byte range in hours.
            this.Add(10475, "Maintenance 1 Hours", 4, ESignType.Unsigned, 0, 4294967295L, 1, "h",
                "Maintenance 1 Hours", "FMB640");

            this.Add(10476, "Maintenance 2 Hours", 4, ESignType.Unsigned, 0, 4294967295L, 1, "h",
                "Maintenance 2 Hours", "FMB640");

            this.Add(10477, "Maintenance 3 Hours", 4, ESignType.Unsigned, 0, 4294967295L, 1, "h",
                "Maintenance 3 Hours", "FMB640");

            this.Add(10478, "Maintenance 4 Hours", 4, ESignType.Unsigned, 0, 4294967295L, 1, "h",
                "Maintenance 4 Hours", "FMB640");

            this.Add(10479, "Maintenance 5 Hours", 4, ESignType.Unsigned, 0, 4294967295L, 1, "h",
                "Maintenance 5 Hours", "FMB640");

            // Run Mode is one byte with no unit.
            this.Add(10480, "Run Mode", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Run Mode", "FMB640");

            // External Temperature 1 to 6 at 10481 to 10486 are full-range signed two-byte whole
            // degrees, like the entries at 484 to 489 but on separate IDs.
            this.Add(10481, "External Temperature 1", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "External Temperature 1", "FMB640");

            this.Add(10482, "External Temperature 2", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "External Temperature 2", "FMB640");

            this.Add(10483, "External Temperature 3", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "External Temperature 3", "FMB640");

            this.Add(10484, "External Temperature 4", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "External Temperature 4", "FMB640");

            this.Add(10485, "External Temperature 5", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "External Temperature 5", "FMB640");

            this.Add(10486, "External Temperature 6", 2, ESignType.Signed, -32768, 32767, 1, "°C",
                "External Temperature 6", "FMB640");

            // Fridge Error Codes is a 16-byte Variable array with bound 16.
            this.Add(10639, "Fridge Error Codes", 16, ESignType.Variable, 0, 16, 1, "",
                "Fridge Error Codes Array", "FMB640");

            // Fridge temperature probes 1 to 6 at 10644 to 10649 are signed two-byte values with
            // no unit and multiplier 1. The TK temperatures below use 0.1 and °C.
            this.Add(10644, "Fridge Temperature Probe 1", 2, ESignType.Signed, -32768, 32767, 1, "",
                "Fridge temperature probe 1", "FMB640");

            this.Add(10645, "Fridge Temperature Probe 2", 2, ESignType.Signed, -32768, 32767, 1, "",
                "Fridge temperature probe 2", "FMB640");

            this.Add(10646, "Fridge Temperature Probe 3", 2, ESignType.Signed, -32768, 32767, 1, "",
                "Fridge temperature probe 3", "FMB640");

            this.Add(10647, "Fridge Temperature Probe 4", 2, ESignType.Signed, -32768, 32767, 1, "",
                "Fridge temperature probe 4", "FMB640");

            this.Add(10648, "Fridge Temperature Probe 5", 2, ESignType.Signed, -32768, 32767, 1, "",
                "Fridge temperature probe 5", "FMB640");

            this.Add(10649, "Fridge Temperature Probe 6", 2, ESignType.Signed, -32768, 32767, 1, "",
                "Fridge temperature probe 6", "FMB640");

            // The TK entries from 10683 come in groups: temperatures 1 to 4, statuses 1 to 4,
            // alarms 1 to 4, inputs 1 to 6 and setpoints 1 to 3, ending at 10703. The signed ones
            // scale by 0.1, so raw −32768 reads as −3276.8 and raw 32767 as 3276.7.
            this.Add(10683, "Fridge TK Temp 1", 2, ESignType.Signed, -32768, 32767, 0.1, "°C", 
                "Fridge TK Temp 1", "FMB640");

            this.Add(10684, "Fridge TK Temp 2", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Temp 2", "FMB640");

            this.Add(10685, "Fridge TK Temp 3", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Temp 3", "FMB640");

            this.Add(10686, "Fridge TK Temp 4", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Temp 4", "FMB640");

            // TK statuses 1 to 4 are one byte each at 10687 to 10690.
            this.Add(10687, "Fridge TK Status 1", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Status 1", "FMB640");

            this.Add(10688, "Fridge TK Status 2", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Status 2", "FMB640");

            this.Add(10689, "Fridge TK Status 3", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Status 3", "FMB640");

            this.Add(10690, "Fridge TK Status 4", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Status 4", "FMB640");

            // TK alarms 1 to 4 follow at 10691 to 10694.
            this.Add(10691, "Fridge TK Alarm 1", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Alarm 1", "FMB640");

            this.Add(10692, "Fridge TK Alarm 2", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Alarm 2", "FMB640");

            this.Add(10693, "Fridge TK Alarm 3", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Alarm 3", "FMB640");

            this.Add(10694, "Fridge TK Alarm 4", 1, ESignType.Unsigned, 0, 255, 1, "",
                "Fridge TK Alarm 4", "FMB640");

            // TK inputs 1 to 6 at 10695 to 10700 use the same signed 0.1 scale as the TK
            // temperatures.
            this.Add(10695, "Fridge TK Input 1", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Input 1", "FMB640");

            this.Add(10696, "Fridge TK Input 2", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Input 2", "FMB640");

            this.Add(10697, "Fridge TK Input 3", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Input 3", "FMB640");

            this.Add(10698, "Fridge TK Input 4", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Input 4", "FMB640");

            this.Add(10699, "Fridge TK Input 5", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Input 5", "FMB640");

            this.Add(10700, "Fridge TK Input 6", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Input 6", "FMB640");

            // TK setpoints 1 to 3 close the fridge block at 10701 to 10703.
            this.Add(10701, "Fridge TK Setpoint 1", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Setpoint 1", "FMB640");

            this.Add(10702, "Fridge TK Setpoint 2", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Setpoint 2", "FMB640");

            this.Add(10703, "Fridge TK Setpoint 3", 2, ESignType.Signed, -32768, 32767, 0.1, "°C",
                "Fridge TK Setpoint 3", "FMB640");

            // The driver 1 and 2 IDs in the partner format use 50121 and 50122, the highest IDs in
            // this method, as eight unsigned bytes kept whole.
            this.Add(50121, "Driver 1 ID - Lannobex", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Driver 1 ID - Lannobex format", "FMB640");

            // Driver 2 ID in the partner format sits one ID above driver 1.
            this.Add(50122, "Driver 2 ID - Lannobex", 8, ESignType.Unsigned, 0, long.MaxValue, 1, "",
                "Driver 2 ID - Lannobex format", "FMB640");


            // AddBinary calls pass the parent element ID, a single-bit or multi-bit mask, a label,
            // a group label shared by all masks of that ID, and an empty last string. For ID 38
            // the masks run from 2^0 to 2^31 in ascending order, one label per bit of the
            // four-byte Control State Flags. Every label in these calls begins with a space.
            this.AddBinary(38, 1, " STOP", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 2, " Oil pressure / level", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 4, " Coolant liquid temperature / level", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 8, " Handbrake system", "Kontrolki z deski rozdzielczej", "");

            // Mask 16 is bit 4.
            this.AddBinary(38, 16, " Battery not charging", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 32, " AIRBAG", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 64, " EPS (Electric power steering)", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 128, " ESP (Electronic Stability Program)", "Kontrolki z deski rozdzielczej", "");

            // Mask 256 is bit 8. A raw flags value of 264, which is 256 + 8, has both this bit and
            // the handbrake bit 3 set.
            this.AddBinary(38, 256, " CHECK ENGINE", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 512, " Lights failure", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 1024, " Low tire pressure", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 2048, " Wear of brake pads", "Kontrolki z deski rozdzielczej", "");

            // Mask 4096 is bit 12.
            this.AddBinary(38, 4096, " Warning", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 8192, " ABS", "Kontrolki z deski rozdzielczej", "");

            // Mask 16384 is bit 14.
            this.AddBinary(38, 16384, " Low Fuel", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 32768, " Maintenance required", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 65536, " ESP", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 131072, " Glow plug indicator", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 262144, " FAP", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 524288, " Electronics pressure control", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 1048576, " Parking lights", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 2097152, " Dipped headlights", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 4194304, " Full beam headlights", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 8388608, " Front foglights", "Kontrolki z deski rozdzielczej", "");

            // Mask 16777216 is bit 24.
            this.AddBinary(38, 16777216, " Ready to drive", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 33554432, " Cruise control", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 67108864, " Automatic Retarder", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 134217728, " Manual retarder", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 268435456, " Air Conditioning", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 536870912, " Rear foglights", "Kontrolki z deski rozdzielczej", "");

            this.AddBinary(38, 1073741824, " Passenger's seat belt", "Kontrolki z deski rozdzielczej", "");

            // Mask 2147483648 is 2^31, the top bit of the four-byte value. Without a suffix the
            // literal is typed uint, because it is above int.MaxValue.
            this.AddBinary(38, 2147483648, " Driver's seat belt", "Kontrolki z deski rozdzielczej", "");

            // For ID 39 the masks are not in bit order: bits 0 to 3 come first, then bits 12 to
            // 15, then 8 to 11, and so on. No mask in this group covers bits 4 to 7, so check the
            // whole group before reusing a bit.
            this.AddBinary(39, 1, " Mowing", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2, " Grain release from hopper", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 4, " First front hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 8, " Rear Power Take-Off turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 4096, " Excessive play under the threshing drum", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 8192, " Grain tank is open", "Kontrolki maszyn rolniczych", "");

            // Mask 16384 is bit 14 in group 39.
            this.AddBinary(39, 16384, " 100% of Grain tank", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 32768, " 70% of Grain tank", "Kontrolki maszyn rolniczych", "");

            // Masks 256 to 2048 are bits 8 to 11.
            this.AddBinary(39, 256, " Drain filter in hydraulic system of drive cylinders is plugged",
                "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 512, " Pressure filter of drive cylinders hydraulic system is plugged",
                "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 1024, " Alarm oil level in oil tank", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2048, " Pressure filter of brakes hydraulic system is plugged",
                "Kontrolki maszyn rolniczych", "");

            // Masks 1048576 to 8388608 are bits 20 to 23. Bits 16 to 19 come right after them.
            this.AddBinary(39, 1048576, " Oil filter of engine is plugged", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2097152, " Fuel filter is plugged", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 4194304, " Air filter is plugged", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 8388608, " Alarm oil temperature in hydraulic system of chassis",
                "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 65536, " Alarm oil temperature in hydraulic system of drive cylinders",
                "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 131072, " Alarm oil pressure in engine", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 262144, " Alarm coolant level", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 524288, " Overflow chamber of hydraulic unit", "Kontrolki maszyn rolniczych", "");

            // Masks 268435456 to 2147483648 are bits 28 to 31. Bits 24 to 27 follow.
            this.AddBinary(39, 268435456, " Unloader drive is ON. Unloading tube pivot is in idle position",
                "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 536870912, " No operator!", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 1073741824, " Straw walker is plugged", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2147483648, " Water in fuel", "Kontrolki maszyn rolniczych", "");

            // Mask 16777216 is bit 24, listed after bit 31.
            this.AddBinary(39, 16777216, " Cleaning fan RPM", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 33554432, " Trashing drum RPM", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 67108864, " Pouring chemicals turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 134217728, " Conveyor belt turned on", "Kontrolki maszyn rolniczych", "");

            // From here the masks exceed 32 bits: 68719476736 is 2^36, which needs the eight-byte
            // width of 0x27. Without a suffix such literals are typed long.
            this.AddBinary(39, 68719476736, " Salt spreaders drive wheel turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 137438953472, " Low water level in the tank", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 274877906944, " First rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 549755813888, " Standalone engine working", "Kontrolki maszyn rolniczych", "");

            // Masks 2^32 to 2^35 for the right joystick come after bits 36 to 39 in the listing;
            // 4294967296 is 2^32.
            this.AddBinary(39, 4294967296, " Right joystick moved right", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 8589934592, " Right joystick moved left", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 17179869184, " Right joystick moved front", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 34359738368, " Right joystick moved back", "Kontrolki maszyn rolniczych", "");

            // Bits 40 to 54 follow in ascending order, from 1099511627776 (2^40) to
            // 18014398509481984 (2^54).
            this.AddBinary(39, 1099511627776, " Brushes turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2199023255552, " Water supply turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 4398046511104, " Vacuum cleaner", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 8796093022208, " Unloading from the hopper", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 17592186044416, " High Pressure washer (Karcher)", "Kontrolki maszyn rolniczych", "");

            // Mask 35184372088832 is bit 45.
            this.AddBinary(39, 35184372088832, " Salt (sand) disperser ON", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 70368744177664, " Low salt (sand) level", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 140737488355328, " Second front hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 281474976710656, " Third front hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 562949953421312, " Fourth front hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 1125899906842624, " Second rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2251799813685248, " Third rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 4503599627370496, " Fourth rear hydraulic turned on", "Kontrolki maszyn rolniczych", "");

            // Mask 9007199254740992 is bit 53.
            this.AddBinary(39, 9007199254740992, " Front three-point Hitch turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 18014398509481984, " Rear three-point Hitch turned on", "Kontrolki maszyn rolniczych", "");

            // This mask is bit 55, just below the other left joystick bits 56-58.
            this.AddBinary(39, 36028797018963968, " Left joystick moved right", "Kontrolki maszyn rolniczych", "");

            // Bits 56, 57 and 58 complete the left joystick directions; 72057594037927936 is 2^56.
            this.AddBinary(39, 72057594037927936, " Left joystick moved left", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 144115188075855872, " Left joystick moved front", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 288230376151711744, " Left joystick moved back", "Kontrolki maszyn rolniczych", "");

            // The last three masks are bits 59, 60 and 61. 2305843009213693952 is 2^61, the
            // highest bit labelled for ID 39.
            this.AddBinary(39, 576460752303423488, " Front Power Take-Off turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 1152921504606846976, " Liquid pump turned on", "Kontrolki maszyn rolniczych", "");

            this.AddBinary(39, 2305843009213693952, " Light signal turned on", "Kontrolki maszyn rolniczych", "");

            // ID 47 begins with three two-bit fields: bits 0 and 1 for CAN1, bits 2 and 3 for
            // CAN2, and bits 4 and 5 for CAN3. Masks 1 and 2 are the single bits of the CAN1 field
            // and share one label, and mask 3 is their OR.
            this.AddBinary(47, 1, " CAN1 not connected, require connection", "Kontrolki CAN", "");

            this.AddBinary(47, 2, " CAN1 not connected, require connection", "Kontrolki CAN", "");

            // Mask 3 equals 1 | 2, so it overlaps both masks above. A raw value of 3 has bits 0
            // and 1 set, and each single-bit entry above covers one of them.
            this.AddBinary(47, 3, " CAN1 connected", "Kontrolki CAN", "");

            this.AddBinary(47, 4, " CAN2 not connected, require connection", "Kontrolki CAN", "");

            this.AddBinary(47, 8, " CAN2 not connected, require connection", "Kontrolki CAN", "");

            // Mask 12 is 4 | 8, and mask 48 below is 16 | 32, the CAN1 pattern shifted by two and
            // by four bits.
            this.AddBinary(47, 12, " CAN2 connected", "Kontrolki CAN", "");

            this.AddBinary(47, 16, " CAN3 not connected, require connection", "Kontrolki CAN", "");

            this.AddBinary(47, 32, " CAN3 not connected, require connection", "Kontrolki CAN", "");

            this.AddBinary(47, 48, " CAN3 connected", "Kontrolki CAN", "");

            // After the CAN fields the labels jump to bit 18, mask 262144, and continue one bit at
            // a time up to bit 32.
            this.AddBinary(47, 262144, " Battery charging", "Kontrolki CAN", "");

            this.AddBinary(47, 524288, " Charging cable connected", "Kontrolki CAN", "");

            // Bit 20 carries a two-valued label, 1 for business mode and 0 for private mode, so a
            // cleared bit also has a meaning here.
            this.AddBinary(47, 1048576, " Vehicle working mode, 1- business mode, 0 - private mode", "Kontrolki CAN", "");

            this.AddBinary(47, 2097152,
                " Bit appears when any operate button in car was put. This bit is reset if the button is released",
                "Kontrolki CAN", "");

            // Mask 4194304 is bit 22.
            this.AddBinary(47, 4194304, " Bit appears when immobilizer is in service mode", "Kontrolki CAN", "");

            this.AddBinary(47, 8388608,
                " Immobiliser, bit appears during introduction of a programmed sequence of keys in the car",
                "Kontrolki CAN", "");

            this.AddBinary(47, 16777216, " The key is in ignition lock", "Kontrolki CAN", "");

            // Mask 33554432 is bit 25.
            this.AddBinary(47, 33554432, " Ignition on", "Kontrolki CAN", "");

            this.AddBinary(47, 67108864, " Dynamic ignition on", "Kontrolki CAN", "");

            this.AddBinary(47, 134217728, " Webasto", "Kontrolki CAN", "");

            // Mask 268435456 is bit 28.
            this.AddBinary(47, 268435456, " Car closed", "Kontrolki CAN", "");

            this.AddBinary(47, 536870912, " Car closed by factory's remote control", "Kontrolki CAN", "");

            this.AddBinary(47, 1073741824, " Factory-installed alarm system is actuated (is in panic mode)",
                "Kontrolki CAN", "");

            this.AddBinary(47, 2147483648, " Factory-installed alarm system is emulated by module", "Kontrolki CAN", "");

            // Mask 4294967296 is 2^32. The next labelled bit is 36, mask 68719476736, so bits 33
            // to 35 have no label in this group.
            this.AddBinary(47, 4294967296, " Parking activated (automatic gearbox)", "Kontrolki CAN", "");

            // Masks 2^36 to 2^39 cover the brake, engine and reverse states.
            this.AddBinary(47, 68719476736,
                " Handbrake is actuated (information available only with ignition on)",
                "Kontrolki CAN", "");

            this.AddBinary(47, 137438953472,
                " Footbrake is actuated (information available only with ignition on)",
                "Kontrolki CAN", "");

            this.AddBinary(47, 274877906944, " Engine is working (information available only when the ignition on)",
                "Kontrolki CAN", "");

            this.AddBinary(47, 549755813888, " Reverse is on", "Kontrolki CAN", "");

            // The door masks are bits 40 to 43, followed by the engine cover at bit 44 and the
            // trunk at bit 45.
            this.AddBinary(47, 1099511627776, " Front left door opened", "Kontrolki CAN", "");

            this.AddBinary(47, 2199023255552, " Front right door opened", "Kontrolki CAN", "");

            this.AddBinary(47, 4398046511104, " Rear left door opened", "Kontrolki CAN", "");

            this.AddBinary(47, 8796093022208, " Rear right door opened", "Kontrolki CAN", "");

            // Mask 17592186044416 is bit 44.
            this.AddBinary(47, 17592186044416, " Engine cover opened", "Kontrolki CAN", "");

            this.AddBinary(47, 35184372088832, " Trunk door opened", "Kontrolki CAN", "");

            // Masks 2^48, 2^49 and 2^50 follow bit 45, the trunk, so bits 46 and 47 have no label
            // here.
            this.AddBinary(47, 281474976710656, " Car was closed by the factory's remote control", "Kontrolki CAN", "");

            this.AddBinary(47, 562949953421312, " Car was opened by the factory's remote control", "Kontrolki CAN", "");

            // Mask 1125899906842624 is bit 50.
            this.AddBinary(47, 1125899906842624, " Module has sent a rearming signal", "Kontrolki CAN", "");

            // The last ID 47 label is bit 55, mask 36028797018963968. Group 39 uses the same
            // number for a left joystick bit, and the two are told apart by their first argument.
            this.AddBinary(47, 36028797018963968, " CAN module goes to sleep mode", "Kontrolki CAN", "");
        }

        /// <summary>
        /// Applies the two partner-format changes. AddOverride is called with an element ID, null
        /// for the next two positions, a multiplier, a unit and a description.
        /// </summary>
        protected override void InitializeLannobexOverrides()
        {
            // ID 192 is Odometer 0xC0, registered in meters with multiplier 1. The override gives
            // 0.001 and km, so raw 123456 corresponds to 123.456 km.
            AddOverride(192, null, null, 0.001, "km", "Total vehicle distance in kilometers");
            // ID 36 is Total Mileage 0x24, also meters with multiplier 1 in Initialize; with
            // 0.001, raw 5000 becomes 5.0 km. Trip Odometer 0xC7 and Total Odometer 0xD8 get no
            // override here.
            AddOverride(36, null, null, 0.001, "km", "Value in kilometers");
        }
    }
    
}
