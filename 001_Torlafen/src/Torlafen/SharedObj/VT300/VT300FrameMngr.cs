/*
 * Turns byte chunks from one client endpoint into VT300Frame objects. A VT300PacketBuffer is kept
 * between ParseData calls, so a packet split across chunks is finished on a later call. Each
 * completed packet becomes a frame that is checked and parsed, then added to the caller's list
 * even if it fails. The first parsed UnitID becomes the serial number, and a frame with a
 * different UnitID makes the result false.
 */
using System;
using System.Collections.Generic;

namespace Torlafen.SharedObj.VT300
{
    public class VT300FrameMngr
    {
        System.Net.IPEndPoint mClientIP;
        VT300PacketBuffer mPacket;
        UInt64 SerialNr;

        public VT300FrameMngr(System.Net.IPEndPoint clientIP)
        {
            mClientIP = clientIP;
            mPacket = null;
            SerialNr = 0;
        }


        public bool ParseData(List<VT300Frame> lst, byte[] buff, int dataLen)
        {
            bool ret = true;
            int fromPos = 0;

            do
            {
                if (mPacket == null)
                {
                    mPacket = new VT300PacketBuffer();
                }

                // A bad header drops the partial packet and returns false at once, ignoring the
                // rest of the chunk, while frames already added stay in lst.
                if (!mPacket.SplitData(buff, dataLen, ref fromPos))
                {
                    mPacket = null;
                    return false;
                }

                if (!mPacket.Completed)
                {
                    // The unfinished packet stays in mPacket so the next call continues filling
                    // it.
                    break;
                }

                VT300Frame frm = NewFrame(mPacket.Buffer);

                if (frm.CheckFrame())
                {
                    if (frm.Parse())
                    {
                        if (SerialNr > 0 && SerialNr != frm.UnitID)
                        {
                            ret = false;
                        }

                        if (SerialNr == 0)
                        {
                            SerialNr = frm.UnitID;
                        }
                    }
                    else
                    {
                        ret = false;
                    }
                }
                else
                {
                    ret = false;
                }

                lst.Add(frm);
                mPacket = null;
            } while (fromPos != dataLen);

            return ret;
        }


        private VT300Frame NewFrame(byte[] buff)
        {
            VT300Frame vf = new VT300Frame();
            vf.SetData(buff, buff.Length, mClientIP);
            return vf;
        }

        public UInt64 SerialNumber
        {
            get
            {
                return SerialNr;
            }
        }
    }
}
