/*
 * Decodes one tagged parameter of an ITek record from a byte buffer and publishes it in two
 * places: a typed field of the record and a TelemetricValue entry in the TeleValues list.
 * ParseParam first appends a default entry for the ID, marked as not available, through AddTValue.
 * A switch on the ID then reads the field at startIdx, stores it, and overwrites that same entry
 * through SetTValue once a usable value is read. It returns the field's length in bytes so a
 * caller walking the record can step to the next ID, and composite IDs hand their bytes to helper
 * parsers whose values replace the default entry.
 */
using System;
using System.Collections.Generic;
using ElteRo.DeviceSharedObj;
using FentaTo;
using ElteRo.DeviceSharedObj.ITekV2.TelemetricDataDescription;
using ElteRo.DeviceSharedObj.ITekV2;

namespace Torlafen.SharedObj.ITek
{
    /// <summary>
    /// Класс реализующий запись ITek и умеющий производить ее разбор 
    /// </summary>
    
    public partial class ITekRecord
    {
        #region Parser

        /// <summary>
        /// Reads the field for parameter id starting at buff[startIdx] and returns how many bytes
        /// it occupies. Each call first appends one default entry to TeleValues. Depending on the
        /// case, that entry is then filled, left not available, re-keyed with more entries added
        /// (146), or removed and replaced by a helper's values. Reads use BitConverter or direct
        /// indexing without a length check, so a buffer that ends inside the field throws rather
        /// than yielding a short count.
        /// </summary>
        private int ParseParam(byte id, byte[] buff, int startIdx)
        {
            // Default values for base ID
            TelemetricValue tValue = AddTValue(TeleValues, id, 0, 0, true, ETelemetricValueType.Unknown, 0, 0, false);

            // Scratch variables shared across cases; nBytesRd receives the length reported by the
            // helper parsers for the variable-length IDs.
            int nBytesRd;
            ushort _val_US;
            uint _val_UI;
            int _val_I;
            switch (id)
            {
                // This group and the other length-only cases just skip their bytes: nothing is
                // stored, and the default entry stays not available.
                case 0: return 4; // MCC
                case 30: return 8; // CID
                case 31: return 8; // LAC
                case 32: return 4;
                case 33:
                    // The two bytes are cast straight to the status flag enum; the entry carries
                    // the raw ushort in LValue and leaves DValue at 0.
                    mStatusFlags = (EStatusFlags)BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, (ushort)mStatusFlags.Value, 0, false);
                    return 2;
                case 34: return 4;
                case 35: return 4;
                case 36: return 2;
                case 37: // Current speed
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // The raw value is in tenths: 523 becomes 52.3f. The entry keeps 523 in LValue
                    // and the scaled 52.3 in DValue.
                    mCurrentSpeed = (float)_val_US / 10.0f;
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, _val_US, mCurrentSpeed.Value, false);
                    return 2;
                case 38: // Satelites Count
                    // One byte, stored unchanged in both numeric slots of the entry.
                    mSatelitesCount = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mSatelitesCount.Value, mSatelitesCount.Value, false);
                    return 1;
                case 39: // Altitude
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // Raw values of 32767 and above leave both mAltitude and the entry untouched,
                    // so the entry stays not available; a raw 1200 is stored as 1200.
                    if (_val_US < 32767)
                    {
                        mAltitude = _val_US;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Signed, _val_US, mAltitude.Value, false);
                    }
                    return 2;
                case 40: // Direction
                    mDirection = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mDirection.Value, mDirection.Value, false);
                    return 2;
                case 41: return 4;
                case 42: //IN
                case 43:
                case 44:
                case 45:
                case 46:
                case 47:
                case 48:
                case 49:
                case 50:
                case 51:
                case 52:
                case 53:
                case 54:
                case 55:
                case 56:
                case 57:
                    // IDs 42 to 57 map to mIns indexes 0 to 15, so the array needs at least 16
                    // slots. Any nonzero byte reads as true: ID 45 with byte 0x02 sets mIns[3] to
                    // true, and the entry holds 2 in both numeric slots and true in BValue.
                    mIns[id - 42] = buff[startIdx] != 0;
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Bit, buff[startIdx], buff[startIdx], mIns[id - 42].Value);
                    return 1;
                case 58: //AN
                case 59:
                case 60:
                case 61:
                case 62:
                case 63:
                case 64:
                case 65:
                case 66:
                case 67:
                case 68:
                case 69:
                case 70:
                case 71:
                case 72:
                case 73:
                    // IDs 58 to 73 map to mAnalogs indexes 0 to 15, with two bytes each.
                    mAnalogs[id - 58] = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mAnalogs[id - 58].Value, mAnalogs[id - 58].Value, false);
                    return 2;
                case 74: //Cntr
                case 75:
                case 76:
                case 77:
                case 78:
                    // IDs 74 to 78 map to mCounters indexes 0 to 4, each read as a four-byte
                    // unsigned value.
                    mCounters[id - 74] = BitConverter.ToUInt32(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCounters[id - 74].Value, mCounters[id - 74].Value, false);
                    return 4;
                case 79: //RFID
                case 80:
                    // IDs 79 and 80 map to mRFID indexes 0 and 1, each an eight-byte value read by
                    // BitConverterEx.ToInt64.
                    mRFID[id - 79] = BitConverterEx.ToInt64(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mRFID[id - 79].Value, mRFID[id - 79].Value, false);
                    return 8;
                case 81: //OUT
                case 82:
                case 83:
                case 84:
                case 85:
                case 86:
                case 87:
                case 88:
                    // IDs 81 to 88 map to mOuts indexes 0 to 7 and use the same nonzero-is-true
                    // rule as the inputs.
                    mOuts[id - 81] = buff[startIdx] != 0;
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Bit, buff[startIdx], buff[startIdx], mOuts[id - 81].Value);
                    return 1;
                case 89: // CAN
                case 90:
                    // The mCans array is shared by IDs 89 to 110 and 200 to 203. Here the index is
                    // id minus 89, so IDs 89 and 90 fill slots 0 and 1 from one byte each.
                    mCans[id - 89] = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCans[id - 89].Value, mCans[id - 89].Value, false);
                    return 1;
                case 91:
                case 92:
                    _val_UI = BitConverter.ToUInt32(buff, startIdx);
                    // Slots 2 and 3 take four bytes. A value of exactly 0x80000000 is skipped, so
                    // the slot keeps whatever it held and the entry stays not available.
                    if (_val_UI != 0x80000000)
                    {
                        mCans[id - 89] = _val_UI;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Unsigned, _val_UI, _val_UI, false);
                    }
                    return 4;
                case 93:
                case 94:
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // Slots 4 and 5 take two bytes. A value of exactly 0x8000 is skipped in the
                    // same way.
                    if (_val_US != 0x8000)
                    {
                        mCans[id - 89] = _val_US;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Unsigned, _val_US, _val_US, false);
                    }
                    return 2;
                case 95:
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // Unlike IDs 93 and 94, 0x8000 is replaced by 0 here rather than skipped, so
                    // slot 6 and its entry are always set.
                    mCans[id - 89] = _val_US == 0x8000 ? 0 : _val_US;
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCans[id - 89].Value, mCans[id - 89].Value, false);
                    return 2;
                case 96:
                    // The byte is turned into a signed value by hand: 0xFE gives -(256 - 254) =
                    // -2, and 0x05 stays 5. A byte of 0x80 gives -128, which is skipped, so slot 7
                    // is left unwritten.
                    _val_I = buff[startIdx] <= 127 ? buff[startIdx] : -(256 - buff[startIdx]);
                    if (_val_I != -0x80)
                    {
                        mCans[id - 89] = _val_I;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Signed, _val_I, _val_I, false);
                    }
                    return 1;
                case 97:
                    // Slot 8 follows the four-byte rule of IDs 91 and 92 and skips 0x80000000.
                    _val_UI = BitConverter.ToUInt32(buff, startIdx);
                    if (_val_UI != 0x80000000)
                    {
                        mCans[id - 89] = _val_UI;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Unsigned, _val_UI, _val_UI, false);
                    }
                    return 4;
                case 98:
                    // Slot 9 uses the same signed-byte conversion as ID 96 and skips -128.
                    _val_I = buff[startIdx] <= 127 ? buff[startIdx] : -(256 - buff[startIdx]);
                    if (_val_I != -0x80)
                    {
                        mCans[id - 89] = _val_I;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Signed, _val_I, _val_I, false);
                    }
                    return 1;
                case 99:
                    // Slot 10 takes two bytes with no skipped value.
                    mCans[id - 89] = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCans[id - 89].Value, mCans[id - 89].Value, false);
                    return 2;
                case 100:
                case 101:
                    // Slots 11 and 12 take one byte each, stored unconditionally.
                    mCans[id - 89] = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCans[id - 89].Value, mCans[id - 89].Value, false);
                    return 1;
                case 102:
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // Slot 13 takes two bytes and skips 0x8000.
                    if (_val_US != 0x8000)
                    {
                        mCans[id - 89] = _val_US;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Unsigned, _val_US, _val_US, false);
                    }
                    return 2;
                case 103:
                case 104:
                    // IDs 103 and 104 skip a fixed 19 bytes and store nothing.
                    return 19;
                case 105:
                case 106:
                case 107:
                    // Slots 16 to 18 take one byte each; slots 14 and 15 correspond to IDs 103 and
                    // 104 and are never written.
                    mCans[id - 89] = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCans[id - 89].Value, mCans[id - 89].Value, false);
                    return 1;
                case 108:
                    // Slot 19 uses the signed-byte conversion and skips -128.
                    _val_I = buff[startIdx] <= 127 ? buff[startIdx] : -(256 - buff[startIdx]);
                    if (_val_I != -0x80)
                    {
                        mCans[id - 89] = _val_I;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Signed, _val_I, _val_I, false);
                    }
                    return 1;
                case 109:
                    // The byte is not sign-converted here, so _val_I ranges from 0 to 255 and only
                    // exactly 128 is skipped. A byte of 200 is stored in slot 20 as 200, not -56.
                    _val_I = buff[startIdx];
                    if (_val_I != 0x80)
                    {
                        mCans[id - 89] = _val_I;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Signed, _val_I, _val_I, false);
                    }
                    return 1;
                case 110:
                    // Slot 21 takes one byte unconditionally.
                    mCans[id - 89] = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mCans[id - 89].Value, mCans[id - 89].Value, false);
                    return 1;
                case 111: // GSM Level
                    // One byte, stored unchanged.
                    mGSMLevel = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mGSMLevel.Value, mGSMLevel.Value, false);
                    return 1;
                case 112:
                    // Two bytes, stored unchanged; ID 113 below uses the same layout.
                    mAccelerometer = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mAccelerometer.Value, mAccelerometer.Value, false);
                    return 2;
                case 113:
                    mAccelerometerMax = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mAccelerometerMax.Value, mAccelerometerMax.Value, false);
                    return 2;
                case 114:
                case 115:
                case 116:
                case 117:
                    // IDs 114 to 117 map to mRS indexes 0 to 3 and use the nonzero-is-true rule.
                    mRS[id - 114] = (buff[startIdx] != 0);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Bit, buff[startIdx], buff[startIdx], mRS[id - 114].Value);
                    return 1;
                case 118:
                case 119:
                case 120:
                case 121:
                    // IDs 118 to 121 map to mFuelProbeAct indexes 0 to 3, with two bytes each.
                    mFuelProbeAct[id - 118] = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mFuelProbeAct[id - 118].Value, mFuelProbeAct[id - 118].Value, false);
                    return 2;
                case 122:
                case 123:
                case 124:
                case 125:
                    // IDs 122 to 125 map to mFuelProbeAvg indexes 0 to 3.
                    mFuelProbeAvg[id - 122] = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mFuelProbeAvg[id - 122].Value, mFuelProbeAvg[id - 122].Value, false);
                    return 2;
                case 126:
                case 127:
                case 128:
                case 129:
                    // IDs 126 to 129 map to mFuelProbeTemp indexes 0 to 3. They are read as
                    // unsigned two-byte values.
                    mFuelProbeTemp[id - 126] = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mFuelProbeTemp[id - 126].Value, mFuelProbeTemp[id - 126].Value, false);
                    return 2;
                case 130:
                case 131:
                    // IDs 130 and 131 map to mFuelProbeMove indexes 0 and 1, with one byte each.
                    mFuelProbeMove[id - 130] = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mFuelProbeMove[id - 130].Value, mFuelProbeMove[id - 130].Value, false);
                    return 1;
                case 132:
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // The raw value is in thousandths: 12450 becomes 12.45f in DValue, while
                    // LValue keeps 12450.
                    mPowerLevel = _val_US / 1000.0f;
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, _val_US, mPowerLevel.Value, false);
                    return 2;
                case 133:
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    // Same scaling as ID 132: raw 4100 gives 4.1f.
                    mAcuLevel = _val_US / 1000.0f;
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, _val_US, mAcuLevel.Value, false);
                    return 2;
                case 134:
                    // Uses the same two's-complement mapping as the CAN bytes but with no skipped
                    // value, so 0x80 is stored as -128 and 0xF6 as -10.
                    mCPUTemp = (short)(buff[startIdx] <= 127 ? buff[startIdx] : buff[startIdx] - 256);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, mCPUTemp.Value, mCPUTemp.Value, false);
                    return 1;
                case 135:
                case 136:
                case 137:
                case 138:
                case 139:
                    // IDs 135 to 139 map to mBlueIDs indexes 0 to 4, each an eight-byte signed
                    // value.
                    mBlueIDs[id - 135] = BitConverter.ToInt64(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, mBlueIDs[id - 135].Value, mBlueIDs[id - 135].Value, false);
                    return 8;
                case 140:
                case 141:
                case 142:
                case 143:
                case 144:
                    // IDs 140 to 144 map to mTemp indexes 0 to 4 through the signed-byte
                    // conversion. 0xEC is stored as -20, while 0x80 is skipped and leaves both the
                    // slot and the entry untouched.
                    _val_I = buff[startIdx] <= 127 ? buff[startIdx] : -(256 - buff[startIdx]);
                    if (_val_I != -0x80)
                    {
                        mTemp[id - 140] = (short)_val_I;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Signed, _val_I, _val_I, false);
                    }
                    return 1;
                case 145:
                    // One byte, stored unchanged.
                    mGeneratingDataReason = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mGeneratingDataReason.Value, mGeneratingDataReason.Value, false);
                    return 1;
                case 146:
                    // Two bytes hold three values, and this case produces three entries. The
                    // default entry is re-keyed to (146, 0, 4) for the low nibble of the first
                    // byte. New entries (146, 4, 4) and (146, 8, 8) are appended for its high
                    // nibble and for the second byte. For example, bytes 0x3A and 0x07 give GSM
                    // 10, GPS 3 and GPS_CW 7.
                    mJammingGSM = (byte)(buff[startIdx] & 0x0F);
                    // Redefine default values
                    tValue.Key = new TelemetricValueInfo.IDKey(146, 0, 4);
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mJammingGSM.Value, mJammingGSM.Value, false);
                    mJammingGPS = (byte)((buff[startIdx]) >> 4);
                    AddTValue(TeleValues, 146, 4, 4, false, ETelemetricValueType.Unsigned, mJammingGPS.Value, mJammingGPS.Value, false);
                    mJammingGPS_CW = buff[startIdx + 1];
                    AddTValue(TeleValues, 146, 8, 8, false, ETelemetricValueType.Unsigned, mJammingGPS_CW.Value, mJammingGPS_CW.Value, false);
                    return 2;
                case 147:
                    // Two bytes, stored unchanged; IDs 148 below use the same layout.
                    mHDOP = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mHDOP.Value, mHDOP.Value, false);
                    return 2;
                case 148:
                    mSOSsmsCounter = BitConverter.ToUInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mSOSsmsCounter.Value, mSOSsmsCounter.Value, false);
                    return 2;
                case 149:
                    // Four bytes read as a signed int and stored as a Signed entry.
                    mGSMOperatorCode = BitConverter.ToInt32(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, mGSMOperatorCode.Value, mGSMOperatorCode.Value, false);
                    return 4;
                case 150:
                    // IDs 150 to 152 each take one byte, stored unchanged.
                    mWeakPosObtainTime = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mWeakPosObtainTime.Value, mWeakPosObtainTime.Value, false);
                    return 1;
                case 151:
                    mGoodPosObtainTime = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mGoodPosObtainTime.Value, mGoodPosObtainTime.Value, false);
                    return 1;
                case 152:
                    mPrivateDriving = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, mPrivateDriving.Value, mPrivateDriving.Value, false);
                    return 1;
                case 153:
                    // Assembles a six-byte little-endian integer by starting at the highest byte
                    // and shifting left before adding each lower one. Bytes 01 02 03 04 05 06 give
                    // 0x060504030201. The result is kept in AccelAxesVal and written to the entry.
                    AccelAxesVal = buff[startIdx + 5];
                    AccelAxesVal = (AccelAxesVal << 8) + buff[startIdx + 4];
                    AccelAxesVal = (AccelAxesVal << 8) + buff[startIdx + 3];
                    AccelAxesVal = (AccelAxesVal << 8) + buff[startIdx + 2];
                    AccelAxesVal = (AccelAxesVal << 8) + buff[startIdx + 1];
                    AccelAxesVal = (AccelAxesVal << 8) + buff[startIdx];
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, AccelAxesVal, AccelAxesVal, false);
                    return 6;
                case 154:
                case 155:
                case 156:
                case 157:
                case 158:
                    // IDs 154 to 158 map to mTemp2 indexes 0 to 4 as two-byte signed values, with
                    // no skipped value.
                    mTemp2[id - 154] = BitConverter.ToInt16(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, mTemp2[id - 154].Value, mTemp2[id - 154].Value, false);
                    return 2;
                case 159:
                    // One byte, kept in ExceedingsVal and the entry.
                    ExceedingsVal = buff[startIdx];
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Unsigned, ExceedingsVal, ExceedingsVal, false);
                    return 1;
                case 200:
                case 201:
                case 202:
                case 203:
                    _val_US = BitConverter.ToUInt16(buff, startIdx);
                    if (_val_US != 0x8000)
                    {
                        // IDs 200 to 203 land in mCans slots 22 to 25 (id minus 178), continuing
                        // after slot 21, which is used by ID 110. 0x8000 is skipped.
                        mCans[id - 178] = _val_US;
                        // Redefine default values
                        SetTValue(tValue, false, ETelemetricValueType.Unsigned, _val_US, _val_US, false);
                    }
                    return 2;
                case 204:
                    // IDs 204 to 208 only skip their bytes and leave the default entry not
                    // available.
                    return 4;
                case 205:
                    return 1;
                case 206:
                    return 1;
                case 207: //auto + racing mode
                    return 1;
                case 208:
                    return 1;
                case 209:
                case 210:
                    // IDs 209 and 210 map to mTachoRFID indexes 0 and 1. The first eight bytes are
                    // decoded, and the returned length of 9 makes the caller step over one more
                    // byte.
                    mTachoRFID[id - 209] = BitConverter.ToInt64(buff, startIdx);
                    // Redefine default values
                    SetTValue(tValue, false, ETelemetricValueType.Signed, mTachoRFID[id - 209].Value, mTachoRFID[id - 209].Value, false);
                    return 9;
                case 211:
                    // Skips four bytes and stores nothing.
                    return 4;
                case 231:
                case 232:
                case 233:
                case 234:
                case 235:
                case 236:
                case 237:
                case 238:
                    // IDs 231 to 238 map to BlueSensorsVal indexes 0 to 7. The length comes from
                    // BlueSensorInfo.Parse through nBytesRd. RemoveAt(Count - 1) drops the default
                    // entry and depends on it still being the last element of TeleValues. If Parse
                    // yields null, this ID contributes no entry at all.
                    BlueSensorsVal[id - 231] = BlueSensorInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (BlueSensorsVal[id - 231] != null) TeleValues.AddRange(BlueSensorsVal[id - 231].GetTelemetricValues(id));
                    return nBytesRd;
                case 240:
                case 241:
                case 242:
                case 243:
                case 244:
                case 245:
                case 246:
                case 247:
                    // IDs 240 to 247 map to mModBusRTU indexes 0 to 7. Unlike the other
                    // helper-parsed IDs, the default entry is kept and only filled when the parser
                    // returns a value; on null it stays not available. Either way the parser's
                    // length is returned.
                    mModBusRTU[id - 240] = ModBusParser.Parse(buff, startIdx, out nBytesRd);
                    if (mModBusRTU[id - 240] != null) SetTValue(tValue, false, ETelemetricValueType.Signed, mModBusRTU[id - 240].Value, mModBusRTU[id - 240].Value, false);
                    return nBytesRd;
                case 248:
                    // IDs 248 to 253 follow the same replace-the-default pattern as the Bluetooth
                    // sensors, each into its own field. IDs 248 and 249 share CANTruckInfo.Parse,
                    // 250 and 251 share CANTachoInfo.Parse, and 252 and 253 share
                    // CANStdInfo.Parse.
                    mCANTruckTekom = CANTruckInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mCANTruckTekom != null) TeleValues.AddRange(mCANTruckTekom.GetTelemetricValues(id));
                    return nBytesRd;
                case 249:
                    mCANTruckFormula = CANTruckInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mCANTruckFormula != null) TeleValues.AddRange(mCANTruckFormula.GetTelemetricValues(id));
                    return nBytesRd;
                case 250:
                    mCANTachoTekom = CANTachoInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mCANTachoTekom != null) TeleValues.AddRange(mCANTachoTekom.GetTelemetricValues(id));
                    return nBytesRd;
                case 251:
                    mCANTachoFormula = CANTachoInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mCANTachoFormula != null) TeleValues.AddRange(mCANTachoFormula.GetTelemetricValues(id));
                    return nBytesRd;
                case 252:
                    mCANStdTekom = CANStdInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mCANStdTekom != null) TeleValues.AddRange(mCANStdTekom.GetTelemetricValues(id));
                    return nBytesRd;
                case 253:
                    mCANStdFormula = CANStdInfo.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mCANStdFormula != null) TeleValues.AddRange(mCANStdFormula.GetTelemetricValues(id));
                    return nBytesRd;
                case 254:
                    // Same pattern through EcoDriving.Parse: a null result removes the ID's entry
                    // without a replacement.
                    mECODriving = EcoDriving.Parse(buff, startIdx, out nBytesRd);
                    TeleValues.RemoveAt(TeleValues.Count - 1);
                    if (mECODriving != null) TeleValues.AddRange(mECODriving.GetTelemetricValues(id));
                    return nBytesRd;
                case 255:
                    // A new dictionary replaces any earlier one. The first byte is the block's
                    // total length, itself included, and is the returned count. Three-byte records
                    // (key, two values) start at offset 1, and a record is kept unless both values
                    // are 255. With a length of 7, records are read at offsets 1 and 4, and the
                    // loop stops at i = 7. A repeated key makes Dictionary.Add throw, and the
                    // default entry stays not available.
                    mTires = new Dictionary<byte, TireInfo>();
                    for (int i = 1; i < buff[startIdx]; i += 3)
                    {
                        if ((buff[startIdx + i + 1] < 255) || (buff[startIdx + i + 2] < 255))
                            mTires.Add(buff[startIdx + i], new TireInfo(buff[startIdx + i + 1], buff[startIdx + i + 2]));
                    }
                    return buff[startIdx];
                default:
                    // IDs without a case, such as 1 to 29, 160 to 199, 212 to 230 and 239, throw
                    // because their length is unknown. The default entry added at the start
                    // remains in TeleValues when this happens.
                    throw new Exception(string.Format("Wrong param ID [{0}]", id));
            }
        }

        /// <summary>
        /// Creates an entry keyed by (id, bitShift, bitsCount), appends it to tValues and returns
        /// it, so the caller can fill it later through SetTValue or change its Key, as case 146
        /// does. Whole-field values use a shift and count of 0, while case 146 uses nonzero ones to
        /// address parts of its two bytes.
        /// </summary>
        public static TelemetricValue AddTValue(List<TelemetricValue> tValues, ushort id, ushort bitShift, ushort bitsCount, bool isNAvalue, ETelemetricValueType valueType, long lValue, double dValue, bool bValue)
        {
            TelemetricValue tValue = new TelemetricValue
            {
                Key = new TelemetricValueInfo.IDKey(id, bitShift, bitsCount),
                ValueType = valueType,
                LValue = lValue,
                DValue = dValue,
                BValue = bValue,
                IsNAvalue = isNAvalue
            };
            // Appending at the end is what lets ParseParam's RemoveAt(Count - 1) find and drop the
            // entry it just created.
            tValues.Add(tValue);
            return tValue;
        }

        /// <summary>
        /// Overwrites all five value fields of an existing entry but never its Key. ParseParam
        /// always passes false for isNAvalue, so any entry it sets becomes available.
        /// </summary>
        public static void SetTValue(TelemetricValue tValue, bool isNAvalue, ETelemetricValueType valueType, long lValue, double dValue, bool bValue)
        {
            tValue.ValueType = valueType;
            tValue.LValue = lValue;
            tValue.DValue = dValue;
            tValue.BValue = bValue;
            tValue.IsNAvalue = isNAvalue;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Дата формирования записи
        /// </summary>
        public DateTime RTCDate { get { return mRTCDate; } }

        /// <summary>
        /// Статусные биты
        /// </summary>
        public EStatusFlags? StatusFlags { get { return mStatusFlags; } }

        /// <summary>
        /// Долгота
        /// </summary>
        public float? Longitude { get { return mLongitude; } }

        /// <summary>
        /// Широта
        /// </summary>
        public float? Latitude { get { return mLatitude; } }

        /// <summary>
        /// Высота
        /// </summary>
        public float? Altitude { get { return mAltitude; } }

        /// <summary>
        /// Направление
        /// </summary>
        public ushort? Direction { get { return mDirection; } }

        /// <summary>
        /// Пробег
        /// </summary>
        public double? Distance { get { return mDistance; } }

        /// <summary>
        /// Максимальная скорость
        /// </summary>
        public float? MaxSpeed { get { return mMaxSpeed; } }

        /// <summary>
        /// Мгновенная скорость
        /// </summary>
        public float? CurrentSpeed { get { return mCurrentSpeed; } }

        /// <summary>
        /// Число видимых спутников
        /// </summary>
        public byte? SatelitesCount { get { return mSatelitesCount; } }

        /// <summary>
        /// Уровень GSM сигнала
        /// </summary>
        public byte? GSMLevel { get { return mGSMLevel; } }

        /// <summary>
        /// Значения входов
        /// </summary>
        public bool?[] Ins { get { return mIns; } }

        /// <summary>
        /// Значения выходов
        /// </summary>
        public bool?[] Outs { get { return mOuts; } }

        /// <summary>
        /// Аналоговые входы
        /// </summary>
        public ushort?[] Analogs { get { return mAnalogs; } }

        /// <summary>
        /// Счетчики
        /// </summary>
        public uint?[] Counters { get { return mCounters; } }

        /// <summary>
        /// RFID
        /// </summary>
        public long?[] RFID { get { return mRFID; } }

        /// <summary>
        /// IDы Bluetooth датчиков
        /// </summary>
        public long?[] BlueIDs { get { return mBlueIDs; } }

        /// <summary>
        /// CAN IFO
        /// </summary>
        public long?[] Cans { get { return mCans; } }

        /// <summary>
        /// RS-232
        /// </summary>
        public bool?[] RS { get { return mRS; } }

        /// <summary>
        /// Values from Fuel probe
        /// </summary>
        public ushort?[] FuelProbeAct { get { return mFuelProbeAct; } }

        /// <summary>
        /// Values from Fuel probe
        /// </summary>
        public ushort?[] FuelProbeAvg { get { return mFuelProbeAvg; } }

        /// <summary>
        /// Values from Fuel probe
        /// </summary>
        public ushort?[] FuelProbeTemp { get { return mFuelProbeTemp; } }

        /// <summary>
        /// Values from Fuel probe
        /// </summary>
        public byte?[] FuelProbeMove { get { return mFuelProbeMove; } }

        /// <summary>
        /// Напряжение бортовой сети
        /// </summary>
        public float? PowerLevel { get { return mPowerLevel; } }

        /// <summary>
        /// Напряжение на аккумуляторе
        /// </summary>
        public float? AcuLevel { get { return mAcuLevel; } }

        /// <summary>
        /// Температура процессора
        /// </summary>
        public short? CPUTemp { get { return mCPUTemp; } }

        /// <summary>
        /// Строка с описанием ошибки времени
        /// </summary>
        public string TimeErrStr { get { return mTimeErrStr; } }

        /// <summary>
        /// Значения температур внешних датчиков
        /// </summary>
        public short?[] Temp { get { return mTemp; } }

        /// <summary>
        /// Значения температур внешних CAN датчиков
        /// </summary>
        public short?[] Temp2 { get { return mTemp2; } }

        /// <summary>
        /// Значение величины ускорения
        /// </summary>
        public ushort? Accelerometer { get { return mAccelerometer; } }

        /// <summary>
        /// Максимальное значение величины ускорения
        /// </summary>
        public ushort? AccelerometerMax { get { return mAccelerometerMax; } }

        /// <summary>
        /// Помехи GSM
        /// </summary>
        public byte? JammingGSM { get { return mJammingGSM; } }

        /// <summary>
        /// Помехи GPS
        /// </summary>
        public byte? JammingGPS { get { return mJammingGPS; } }

        /// <summary>
        /// Помехи GPS CW
        /// </summary>
        public byte? JammingGPS_CW { get { return mJammingGPS_CW; } }

        /// <summary>
        /// Горизонтальная точность
        /// </summary>
        public ushort? HDOP { get { return mHDOP; } }

        /// <summary>
        /// Кол-во посланных SMS сообщений сигнала тревоги
        /// </summary>
        public ushort? SOSsmsCounter { get { return mSOSsmsCounter; } }

        /// <summary>
        /// От последнего источника, в секундах
        /// </summary>
        public byte? WeakPosObtainTime { get { return mWeakPosObtainTime; } }

        /// <summary>
        /// От последнего предпочитаемого источника, в секундах
        /// </summary>
        public byte? GoodPosObtainTime { get { return mGoodPosObtainTime; } }

        /// <summary>
        /// RFID Tacho device's
        /// </summary>
        public long?[] TachoRFID { get { return mTachoRFID; } }

        /// <summary>
        /// Private driving enable level
        /// </summary>
        public byte? PrivateDriving { get { return mPrivateDriving; } }

        /// <summary>
        /// GSM operator code
        /// </summary>
        public int? GSMOperatorCode { get { return mGSMOperatorCode; } }

        /// <summary>
        /// ModBus RTU
        /// </summary>
        public long?[] ModBusRTU { get { return mModBusRTU; } }

        /// <summary>
        /// TPMS (Tire-pressure monitoring system, tires preasures)
        /// </summary>
        public Dictionary<byte, TireInfo> Tires { get { return mTires; } }

        /// <summary>
        /// ECO Driving
        /// </summary>
        public EcoDriving ECODriving { get { return mECODriving; } }

        /// <summary>
        /// Стандартное CAN (Formula)
        /// </summary>
        public CANStdInfo CANStdFormula { get { return mCANStdFormula; } }

        #endregion
    }
}
