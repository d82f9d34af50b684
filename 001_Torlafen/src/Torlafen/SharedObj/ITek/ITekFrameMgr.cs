using System;
using System.Collections.Generic;
using System.Text;

namespace Torlafen.SharedObj.ITek
{
    /// <summary>
    /// Upravlja prenosom podataka sa uredjaja za merenje.
    /// </summary>
    public partial class ITekFrameMgr
    {
        private BuffManager BuffMgr;        //Bafer sa primljenim/poslatim podacima        
        private ulong SerialNr;             //Serijski broj uredjaja koji trenutno sluzi podatke
        public bool AddDiagInfo;

        public ITekFrameMgr()
        {
            BuffMgr = new BuffManager();
            SerialNr = 0;
        }

        /// <summary>
        /// Parsira primljene podatke.
        /// </summary>
        /// <param name="buff">Kolekcija primljenih bajtova</param>
        /// <param name="dataLen">Broj bajtova za parasiranje u buff kolekciji</param>
        /// <param name="frameList">Lista rezultujucih frejmova</param>
        /// <returns>Uvek 0</returns>
        public int ParseData(byte[] buff, int dataLen, out List<ITekFrame> frameList)
        {
            // New bytes are combined with whatever BuffMgr kept from the previous call, then
            // scanned for 0x24 start bytes.
            BuffMgr.SetNewData(buff, dataLen);
            frameList = new List<ITekFrame>();

            int buffLen = BuffMgr.GetLength();
            for (int i = 0; i < buffLen; i++)
            {
                if (BuffMgr.GetByte(i) == 0x24)
                {
                    // With fewer than 4 bytes from the start byte on, the length is not readable
                    // yet. The early return skips clearing the whole buffer, so only the bytes
                    // before the start byte are dropped.
                    if (i + 3 >= buffLen)
                    {
                        BuffMgr.RemoveFirstBytes(i);
                        return 0;
                    }

                    // The length is little-endian and counts the whole frame from the start byte
                    // through the CRC. A zero length is not treated as a frame, and the scan moves
                    // to the next byte.
                    int len = BuffMgr.GetByte(i + 2) + BuffMgr.GetByte(i + 3) * 256;
                    if (len != 0)
                    {
                        // Incomplete frame: as above, only the bytes before the start byte are
                        // dropped, so later data can complete it.
                        if (i + len > buffLen)
                        {
                            BuffMgr.RemoveFirstBytes(i);
                            return 0;
                        }

                        byte[] frameBuff = BuffMgr.GetBuff(i, len);
                        if (frameBuff == null)
                        {
                            //Doslo je do greske pri citanju podataka iz privremenog
                            //bafera.
                            BuffMgr.RemoveFirstBytes(i);
                            return 0;
                        }

                        ITekFrame frame = GetFrame(frameBuff);
                        frameList.Add(frame);

                        // On a CRC failure the index is not moved past the frame, so the scan
                        // resumes one byte later, and a 0x24 inside the damaged frame can start a
                        // new candidate. The failed frame is still added to frameList.
                        if (frame.Status != FrameStatus.DataCRCFail)
                        {
                            i += len - 1; //Minus 1 pri povecanju brojace na zaglavlju za po uvecanje na kraju svake iteracije
                        }
                    }
                }
            }

            // Reached only when no partial frame is pending, so nothing is carried over to the
            // next call.
            BuffMgr.RemoveFirstBytes(buffLen); //Obrisati celu kolekciju
            return 0;
        }

        /// <summary>
        /// Proveri logicku korektnost jednog frejma i parsira podatke u
        /// objekat.
        /// </summary>
        /// <param name="frameBuff">Bajtovska kolekcija bajtova koji predstavljaju frame</param>
        /// <returns>Objekat sa parasiranim frejmom.</returns>
        private ITekFrame GetFrame(byte[] frameBuff)
        {
            // A frame that fails CheckFrame is returned as it is, without Parse and without a
            // serial number assigned.
            ITekFrame tFrame = new ITekFrame();
            tFrame.SetData(frameBuff);

            if (!tFrame.CheckFrame())
            {
                return tFrame;
            }

            tFrame.Parse(AddDiagInfo);

            //Dodela serijskog broja
            if (tFrame.Status == FrameStatus.OK && tFrame.FrType == ITekFrame.FrameType.Header)
            {
                if (SerialNr > 0)
                {
                    if (SerialNr != tFrame.SerialNr)
                    {
                        tFrame.Status = FrameStatus.WrongSN;
                        tFrame.SerialNr = SerialNr;
                    }
                }

                if (SerialNr == 0)
                {
                    SerialNr = tFrame.SerialNr;
                }
            }
            else
            {
                tFrame.SerialNr = SerialNr;
            }

            return tFrame;
        }

        public ulong SerialNumber
        {
            get { return SerialNr; }
        }

        #region Firmware Update Functions

        /// <summary>
        /// Acknowledges a received header. The payload is the single byte 1, and the CRC covers
        /// bytes 0 to 4.
        /// </summary>
        public static byte[] MFAcceptHeader()
        {
            //Frejm koji se šalje uređaju kao potvrda za prijem zaglavlja
            byte[] b = new byte[6]
            {
                0x24,       //Start of frame
                0x81,       //Message ID
                0x06, 0x00, //Message length
                //Data
                1,
                //CRC - XOR of all bytes
                0    
            };

            b[5] = ITekFrame.CalcCRC(b, 0, 5);
            return b;
        }

        public static byte[] MFAcceptData(UInt32 firstFrameNR, UInt32 lastFrameNR)
        {
            //Iz 'first_frame_nr' i 'last_frame_nr' formira se potvrdna poruka i sto
            //se kao argument vraca iz procedure
            byte[] b = new byte[13]             //Potvrda primanja frejmova podataka
            {
                0x24,                           //Start of frame
                0x82,                           //Message ID
                0x0D, 0x00,                     //Message length
                //Data
                0, 0, 0, 0,                     //firstFrameNR
                0, 0, 0, 0,                     //lastFrameNR
                //CRC - XOR of all bytes
                0               
            };

            // BitConverter uses host byte order, so these counters are little-endian only on
            // little-endian hosts. The length field, by contrast, is written low byte first
            // explicitly.
            Array.Copy(BitConverter.GetBytes(firstFrameNR), 0, b, 4, 4);
            Array.Copy(BitConverter.GetBytes(lastFrameNR), 0, b, 8, 4);
            b[12] = ITekFrame.CalcCRC(b, 0, 12);
            return b;
        }

        public static byte[] MFStartFirmware(UInt16 firmVer, byte devType)
        {
            //Firmver predstavlja verziju softvera u HEX formatu DDDD gde je:
            //    DD convert_int_to_HEX( <Dec_verzija> / 10 );
            //    DD convert_int_to_HEX( <Dec_verzija> % 10 );
            //    Prim. <Dec_verzija> = 190 -> DDDD = 0x1900

            byte[] b = new byte[12]             
            {
                0x24,                           //Start of frame
                0x20,                           //Message ID
                0x0C, 0x00,                     //Message length
                //Data
                0x55, 0x50, 0x47, 0x46,         //"UPGF" (slovima - pri skidanju upgrade verzije)
                0, 0,                           //Firmver
                0,                              //Tip uređaja
                //CRC - XOR of all bytes
                0   
            };

            // Version and device type follow the 4-byte tag, with the version low byte first.
            b[8] = (byte)(firmVer & 0x00FF);
            b[9] = (byte)(firmVer >> 0x08);
            b[10] = (byte)(devType);
            b[11] = ITekFrame.CalcCRC(b, 0, 11);
            return b;
        }

        /// <summary>
        /// The frame is 7 + length bytes: header, 2-byte little-endian frame number, data slice,
        /// CRC. A length of 128 gives 135, sent as 0x87 0x00. A length above 65528 wraps msgLen.
        /// </summary>
        public static byte[] MFNextFirmPart(UInt16 frameNR, byte[] data, int offset, int length)
        {
            //Iz 'frame_nr' i bajtova koji predstavljaju firmware piše se
            //poruka i vrati kao funkcijska vrednost funkcije
            UInt16 msgLen = (UInt16)(7 + length);
            byte[] b = new byte[msgLen];            

            b[0] = 0x24;                    //Start of frame
            b[1] = 0x21;                    //Message ID
            b[2] = (byte)(msgLen & 0x00FF);   //Message length
            b[3] = (byte)(msgLen >> 0x08);
            //Data
            b[4] = (byte)(frameNR & 0x00FF);
            b[5] = (byte)(frameNR >> 0x08);
            // Copies data[offset .. offset+length-1]. The slice must lie inside data, or
            // Array.Copy throws.
            Array.Copy(data, offset, b, 6, length);
            
            //CRC - XOR of all bytes
            b[6 + length] = ITekFrame.CalcCRC(b, 0, msgLen - 1);            
            return b;
        }

        public static byte[] MFEndFirmware(UInt32 firmSize, UInt16 crc16)
        {
            //Formira se i kao argument (automatski) vraca se porukasto sto se
            //kao argument vraca iz procedure
            byte[] b = new byte[11]
            {
                0x24,                           //Start of frame
                0x22,                           //Message ID
                0x0B, 0x00,                     //Message length
                //Data                
                0, 0, 0, 0,                     //firmSize
                0, 0,                           //crc
                //CRC - XOR of all bytes
                0
            };

            // firmSize is in host byte order through BitConverter; crc16 is written low byte first
            // explicitly.
            Array.Copy(BitConverter.GetBytes(firmSize), 0, b, 4, 4);
            b[8] = (byte)(crc16 & 0x00FF);
            b[9] = (byte)(crc16 >> 0x08);
            b[10] = ITekFrame.CalcCRC(b, 0, 10);
            return b;
        }


        public static byte[] MFEndFirmwareUniversal(UInt32 uniqueCode, UInt32 firmSize, UInt16 crc16)
        {
            //Formira se i kao argument (automatski) vraca se porukasto sto se
            //kao argument vraca iz procedure
            byte[] b = new byte[15]
            {
                0x24,                           //Start of frame
                0x23,                           //Message ID
                0x0F, 0x00,                     //Message length
                //Data                
                0, 0, 0, 0,                     //uniqueCode
                0, 0, 0, 0,                     //firmSize
                0, 0,                           //crc
                //CRC - XOR of all bytes
                0
            };

            // uniqueCode is converted with BitConverterEx and firmSize with BitConverter, so the
            // two 4-byte fields need not share a byte order.
            Array.Copy(BitConverterEx.GetBytes(uniqueCode), 0, b, 4, 4);
            Array.Copy(BitConverter.GetBytes(firmSize), 0, b, 8, 4);
            b[12] = (byte)(crc16 & 0x00FF);
            b[13] = (byte)(crc16 >> 0x08);
            b[14] = ITekFrame.CalcCRC(b, 0, 14);
            return b;
        }

        /// <summary>
        /// CRC-16 with reflected polynomial 0xA001, start value 0xFFFF and no final XOR; these are
        /// the CRC-16/MODBUS parameters. An empty array returns 0xFFFF.
        /// </summary>
        public static UInt16 CalcCRC16(byte[] data)
        {
            UInt16 crc16 = 0xFFFF;
            const UInt16 cPoly = 0xA001;

            foreach (byte dataBuiffByte in data)
            {
                crc16 ^= dataBuiffByte;

                for (byte iBitCounter = 0; iBitCounter < 8; iBitCounter++)
                {
                    // Bits are shifted out low bit first, and the polynomial is XORed in when the
                    // bit shifted out was 1.
                    if ((crc16 & 0x0001) != 0)
                        crc16 = (UInt16)((crc16 >> 1) ^ cPoly);
                    else
                        crc16 >>= 1;
                }
            }

            return crc16;
        }

        #endregion //Firmware Update Functions

        #region Auto Device Configuration Functions

        public static byte[] MFGetParamSetings(int paramID)
        {
            //Prvo se iz broja paramID u ASCII formatu formira kolekcija znakova            
            byte[] paramIDChars = System.Text.Encoding.ASCII.GetBytes(paramID.ToString());

            //Formira se kolekcija bajtova sa zaglavljem frame-a
            byte[] frameBuff = new byte[5 + paramIDChars.Length];
            frameBuff[0] = 0x24;
            frameBuff[1] = 0x05;
            frameBuff[2] = (byte)(5 + paramIDChars.Length);
            // An int prints to at most 11 characters, so the length always fits in the low byte.
            frameBuff[3] = 0;

            Array.Copy(paramIDChars, 0, frameBuff, 4, paramIDChars.Length);

            //CRC - XOR of all bytes
            frameBuff[4 + paramIDChars.Length] = ITekFrame.CalcCRC(frameBuff, 0, 4 + paramIDChars.Length);

            return frameBuff;
        }

        public static byte[] MFSetParamSetings(string paramsCfg)
        {
            //Formira se kolekcija znakova sa podacima za slanje
            byte[] cfgChars = System.Text.Encoding.ASCII.GetBytes(paramsCfg);

            //Formira se kolekcija bajtova sa zaglavljem frame-a
            byte[] frameBuff = new byte[5 + cfgChars.Length];
            frameBuff[0] = 0x24;                                    //Start of frame
            frameBuff[1] = 0x04;                                    //Message ID
            // A total above 65535 overflows the 16-bit length field, while the array itself is
            // still built at full size.
            frameBuff[2] = (byte)((5 + cfgChars.Length) % 256);     //Message length
            frameBuff[3] = (byte)((5 + cfgChars.Length) / 256);

            Array.Copy(cfgChars, 0, frameBuff, 4, cfgChars.Length);

            //CRC - XOR of all bytes
            frameBuff[4 + cfgChars.Length] = ITekFrame.CalcCRC(frameBuff, 0, 4 + cfgChars.Length);

            return frameBuff;
        }

        public static byte[] MFGetPeryfParamSetings(int paramID)
        {
            //Format i kontorl sum isti kao i za MFGetParamSetings(), ali je ID poruke = 0x51            

			//Prvo se iz broja paramID u ASCII formatu formira kolekcija znakova            
            byte[] paramIDChars = System.Text.Encoding.ASCII.GetBytes(paramID.ToString());

            //Formira se kolekcija bajtova sa zaglavljem frame-a
            byte[] frameBuff = new byte[5 + paramIDChars.Length];
            frameBuff[0] = 0x24;
            frameBuff[1] = 0x51;
            frameBuff[2] = (byte)(5 + paramIDChars.Length);
            frameBuff[3] = 0;

            Array.Copy(paramIDChars, 0, frameBuff, 4, paramIDChars.Length);
            
            //CRC - XOR of all bytes
            frameBuff[4 + paramIDChars.Length] = ITekFrame.CalcCRC(frameBuff, 0, 4 + paramIDChars.Length);

            return frameBuff;
        }

        public static byte[] MFSetPeryfParamSetings(string paramsCfg)
        {
            //Formira se kolekcija znakova sa podacima za slanje
            byte[] cfgChars = System.Text.Encoding.ASCII.GetBytes(paramsCfg);

            //Formira se kolekcija bajtova sa zaglavljem frame-a
            byte[] frameBuff = new byte[5 + cfgChars.Length];
            frameBuff[0] = 0x24;                                    //Start of frame
            // Same layout and checksum as MFSetParamSetings; only the message ID differs.
            frameBuff[1] = 0x50;                                    //ID poruke = 0x50
            frameBuff[2] = (byte)((5 + cfgChars.Length) % 256);     //Message length
            frameBuff[3] = (byte)((5 + cfgChars.Length) / 256);

            Array.Copy(cfgChars, 0, frameBuff, 4, cfgChars.Length);
            
            //CRC - XOR of all bytes
            frameBuff[4 + cfgChars.Length] = ITekFrame.CalcCRC(frameBuff, 0, 4 + cfgChars.Length);

            return frameBuff;
        }

        #endregion //Auto Device Configuration Functions
    }
}
