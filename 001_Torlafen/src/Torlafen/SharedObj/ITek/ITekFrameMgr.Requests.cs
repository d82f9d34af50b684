using System;

namespace Torlafen.SharedObj.ITek
{
    public partial class ITekFrameMgr
    {        
        /// <summary>
        /// Formira poruku sa zadatim ID-jem i jedinstvenim kodom uredjaja.
        /// </summary>
        /// <param name="type">ID poruke</param>
        /// <param name="uniqueCode">Jedinstveni kod uredjaja</param>
        /// <returns>Kolekcija bajtova.</returns>
        public static byte[] MFOrder(byte type, UInt32 uniqueCode)
        {
            // Fixed 9-byte frame: 4-byte header, 4-byte payload and 1 CRC byte, so the length is
            // the constant 9 with a zero high byte.
            byte[] frameBuff = new byte[9];
            frameBuff[0] = 0x24;                                    //Start of frame
            frameBuff[1] = type;                                    //Message ID
            frameBuff[2] = 9;                                       //Message length
            frameBuff[3] = 0;

            //Payload - jedinstveni kod, najvisi bajt prvi
            frameBuff[4] = (byte)((uniqueCode >> 24) & 0xFF);
            frameBuff[5] = (byte)((uniqueCode >> 16) & 0xFF);
            frameBuff[6] = (byte)((uniqueCode >> 8) & 0xFF);
            frameBuff[7] = (byte)(uniqueCode & 0xFF);

            //CRC - XOR of all bytes
            frameBuff[8] = ITekFrame.CalcCRC(frameBuff, 0, 8);

            return frameBuff;
        }

        /// <summary>
        /// Formira se poruka kojom se od uredjaja stize podatke za merno mesto.        
        /// </summary>
        /// <param name="data">Dodatni podaci za formiranje poruke zahteva</param>
        /// <returns>Kolekcija bajtova.</returns>
        public static byte[] MFTachoRequest(byte[] data)
        {
            // The length counts header, payload and CRC: 3 data bytes give 8, sent as 0x08 0x00. A
            // data.Length above 65530 wraps the UInt16 and breaks the frame.
            UInt16 msgLen = (UInt16)(5 + data.Length);
            byte[] b = new byte[msgLen];
            
            b[0] = 0x24;                    //Start of frame
            b[1] = 0x40;                    //Message ID            
            b[2] = (byte)(msgLen & 0x00FF);   //Message length
            b[3] = (byte)(msgLen >> 0x08);

            Array.Copy(data, 0, b, 4, data.Length);
         
            //CRC - XOR of all bytes
            b[msgLen - 1] = ITekFrame.CalcCRC(b, 0, msgLen - 1);
            return b;
        }        

        /// <summary>
        /// Vraca frame za slanje. Upotreba: Get actual parameters states.
        /// </summary>
        /// <param name="paramIDs">ID-jevi parametara</param>
        /// <returns>Kolekcija bajtova.</returns>
        public static byte[] GetActualParametersStateRequest(byte[] paramIDs)
		{
            // The length field holds only 16 bits, so paramIDs must stay under 65531 bytes. The
            // CRC covers every byte before its own slot.
            byte[] frameBuff = new byte[5 + paramIDs.Length];
            frameBuff[0] = 0x24;                                    //Start of frame
            frameBuff[1] = 0x03;                                    //Message ID
            frameBuff[2] = (byte)((5 + paramIDs.Length) % 256);     //Message length
            frameBuff[3] = (byte)((5 + paramIDs.Length) / 256);

            Array.Copy(paramIDs, 0, frameBuff, 4, paramIDs.Length);

            //CRC - XOR of all bytes
            frameBuff[4 + paramIDs.Length] = ITekFrame.CalcCRC(frameBuff, 0, 4 + paramIDs.Length);
            return frameBuff;
		}

        public static byte[] MFBOutputsSet(byte outIndex, bool stateToSet)
        {
            //Formira se kolekcija bajtova sa zaglavljem + 2 bajta paylod-a + 1 bajt za CRC
            byte[] frameBuff = new byte[7];
            frameBuff[0] = 0x24;                                    //Start of frame
            frameBuff[1] = 0x07;                                    //Message ID
            frameBuff[2] = 7;                     //Message length
            frameBuff[3] = 0;

            // Byte 4 selects the output; byte 5 is 1 to set it and 0 to clear it.
            frameBuff[4] = outIndex;
            //Payload            
            frameBuff[5] = (byte)(stateToSet ? 1 : 0);

            //CRC - XOR of all bytes
            frameBuff[6] = ITekFrame.CalcCRC(frameBuff, 0, 6);

            return frameBuff;
        }
    }
}
