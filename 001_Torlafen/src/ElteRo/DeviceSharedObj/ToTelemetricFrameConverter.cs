/*
 * Turns decoded frames from three device families into MSG_TelemetricFrame messages that share one
 * layout. Each public Convert fills the header: device type, subtype, serial number, frame number,
 * times and generating reason. It then maps each decoded value through the matching private
 * ToTelemetricValue. For Teltonika and ITek it also appends position fields as extra values with
 * fixed IDs. The Teltonika list overload makes one message per record, and the other overloads
 * make one message each.
 */
using System.Collections.Generic;
using DataTypes = Torlafen.DataTypes;

namespace ElteRo.DeviceSharedObj
{
	public static class ToTelemetricFrameConverter
	{
		public static List<Shared.Communication3.MSG_TelemetricFrame> Convert(Teltonika2021.TeltonikaFrame frame)
		{
			// A frame with no records gives null, not an empty list, so callers must check for
			// null.
			if (frame.Records == null || frame.Records.Count == 0)
				return null;

			var result = new List<Shared.Communication3.MSG_TelemetricFrame>();
			foreach (var record in frame.Records)
			{
				var newFrame = new Shared.Communication3.MSG_TelemetricFrame();
				newFrame.DevType = DataTypes.DeviceType.Teltonika2021;
				newFrame.S_DevSubType = (int)frame.DeviceSubtype;
				newFrame.S_DeviceSN = frame.SerialNr;
				// The frame number is set to 0 for every Teltonika message.
				newFrame.S_FrameNr = 0;
				// Every record of the frame gets the frame's creation time as its received time,
				// while the single-record overload uses the record's own CreateTime.
				newFrame.S_ReceivedTime = frame.CreationTime;
				newFrame.S_MeasureTime = record.RTCDate;
				newFrame.S_FrameGenerateReason = record.RecordCreatingEventIO;
				newFrame.S_TelemetricValues = new FentaTo.Communication.MsgList<Shared.Communication3.MSG_TelemetricValue>();
				foreach (var paramValue in record.GetParamValues())
				{
					newFrame.S_TelemetricValues.Add(ToTelemetricValue(paramValue));
				}
				// GPS fields go after the decoded parameters under the fixed IDs -6 to -11.
				// Longitude, latitude and altitude are stored in S_DValue, and direction,
				// satellite count and speed in S_LValue.
				newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -6, S_DValue = record.Longitude });
				newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -7, S_DValue = record.Latitude });
				newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -8, S_LValue = record.Direction });
				newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -9, S_LValue = record.SatelitesCount });
				newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -10, S_DValue = record.Altitude });
				newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -11, S_LValue = record.SpeedGPS });
				result.Add(newFrame);
			}
			return result;
		}
		
		/// <summary>
		/// Builds one message from a single record when the caller supplies the serial number and
		/// subtype, with the same value layout as the list overload.
		/// </summary>
		public static Shared.Communication3.MSG_TelemetricFrame Convert(ulong serialNr, int deviceSubtype, Teltonika2021.TeltonikaRecord record)
		{
			var newFrame = new Shared.Communication3.MSG_TelemetricFrame();
			newFrame.DevType = DataTypes.DeviceType.Teltonika2021;
			newFrame.S_DevSubType = deviceSubtype;
			newFrame.S_DeviceSN = serialNr;
			newFrame.S_FrameNr = 0;
			newFrame.S_ReceivedTime = record.CreateTime;
			newFrame.S_MeasureTime = record.RTCDate;
			newFrame.S_FrameGenerateReason = record.RecordCreatingEventIO;
			newFrame.S_TelemetricValues = new FentaTo.Communication.MsgList<Shared.Communication3.MSG_TelemetricValue>();
			foreach (var paramValue in record.GetParamValues())
			{
				newFrame.S_TelemetricValues.Add(ToTelemetricValue(paramValue));
			}
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -6, S_DValue = record.Longitude });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -7, S_DValue = record.Latitude });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -8, S_LValue = record.Direction });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -9, S_LValue = record.SatelitesCount });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -10, S_DValue = record.Altitude });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = -11, S_LValue = record.SpeedGPS });
			
			return newFrame;
		}
		
		/// <summary>
		/// Copies the ID, the raw value, its boolean, double and long forms and the error flag; bit
		/// shift, bit count, string value and value type keep their defaults.
		/// </summary>
		private static Shared.Communication3.MSG_TelemetricValue ToTelemetricValue(Teltonika2021.ParamValue paramValue)
		{
			return new Shared.Communication3.MSG_TelemetricValue()
			{
				S_ID = paramValue.ID,
				S_Hex = paramValue.VarValue,
				S_BValue = paramValue.BValue,
				S_DValue = paramValue.DValue,
				S_LValue = paramValue.LValue,
				S_IsNAorErrorValue = paramValue.ValueError
			};
		}

		/// <summary>
		/// Takes the frame number, record time and generating reason straight from the ITekV2
		/// frame; the subtype is 0 and no position values are added.
		/// </summary>
		public static Shared.Communication3.MSG_TelemetricFrame Convert(ITekV2.FrV2RequestTelemetryRecord frame)
		{
			var values = frame.GetValues();
			var newFrame = new Shared.Communication3.MSG_TelemetricFrame();
			newFrame.DevType = DataTypes.DeviceType.ITekV2;
			newFrame.S_DevSubType = 0;
			newFrame.S_DeviceSN = frame.DeviceSerialNr;
			newFrame.S_FrameNr = frame.FrameId;
			newFrame.S_ReceivedTime = frame.CreationTime;
			newFrame.S_MeasureTime = frame.RecordTime;
			newFrame.S_FrameGenerateReason = (int)frame.GenerateReason;
			newFrame.S_TelemetricValues = new FentaTo.Communication.MsgList<Shared.Communication3.MSG_TelemetricValue>();
			foreach (var telemetricValue in values)
			{
				newFrame.S_TelemetricValues.Add(ToTelemetricValue(telemetricValue));
			}
			return newFrame;
		}

		/// <summary>
		/// Unlike the Teltonika mapping, this also carries the bit shift, bit count, string value
		/// and value type. Signed_BE becomes target value 2 and Unsigned_BE becomes 1, and any
		/// other type passes through as its own number, so a type numbered 3 stays 3.
		/// </summary>
		private static Shared.Communication3.MSG_TelemetricValue ToTelemetricValue(TelemetricValue telemetricValue)
		{
			return new Shared.Communication3.MSG_TelemetricValue()
			{
				S_ID = telemetricValue.Key.ID,
				S_BitsShift = telemetricValue.Key.BitsShift,
				S_BitsCount = telemetricValue.Key.BitsCount,
				S_Hex = telemetricValue.Hex,
				S_BValue = telemetricValue.BValue,
				S_DValue = telemetricValue.DValue,
				S_LValue = telemetricValue.LValue,
				S_SValue = telemetricValue.SValue,
				S_ValueType = (Shared.Communication3.MSG_TelemetricValue.ETeleValueType)(telemetricValue.ValueType == ITekV2.TelemetricDataDescription.ETelemetricValueType.Signed_BE ? 2 : telemetricValue.ValueType == ITekV2.TelemetricDataDescription.ETelemetricValueType.Unsigned_BE ? 1 : (int)telemetricValue.ValueType),
				S_IsNAorErrorValue = telemetricValue.IsNAvalue
			};
		}

		public static Shared.Communication3.MSG_TelemetricFrame Convert(Torlafen.SharedObj.ITek.ITekFrame frame)
		{
			// Returns null when the frame has no decoded record.
			if (frame.Record == null)
				return null;

			var newFrame = new Shared.Communication3.MSG_TelemetricFrame();
			newFrame.DevType = DataTypes.DeviceType.ITek;
			newFrame.S_DevSubType = 0;
			newFrame.S_DeviceSN = frame.SerialNr;
			newFrame.S_FrameNr = frame.FrameNr;
			newFrame.S_ReceivedTime = frame.CreationTime;
			newFrame.S_MeasureTime = frame.Record.RTCDate;
			// A missing generating reason is sent as 0.
			newFrame.S_FrameGenerateReason = frame.Record.GeneratingDataReason ?? 0;
			newFrame.S_TelemetricValues = new FentaTo.Communication.MsgList<Shared.Communication3.MSG_TelemetricValue>();
			foreach (var telemetricValue in frame.Record.GetTelemetricValues())
			{
				newFrame.S_TelemetricValues.Add(ToTelemetricValue(telemetricValue));
			}
			// Position and distance values use the fixed IDs 1004 to 1007. Each .Value needs its
			// nullable field to be set, otherwise it throws InvalidOperationException.
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = 1004, S_DValue = frame.Record.Longitude.Value });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = 1005, S_DValue = frame.Record.Latitude.Value });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = 1007, S_DValue = frame.Record.Distance.Value });
			newFrame.S_TelemetricValues.Add(new Shared.Communication3.MSG_TelemetricValue() { S_ID = 1006, S_DValue = frame.Record.MaxSpeed.Value });
			return newFrame;
		}
	}
}
