using System;
using System.Collections.Generic;
using System.Text;
using System.Timers;

namespace Torlafen.SharedObj.Stepp
{
  /// <summary>
  /// Manages frames
  /// </summary>
  public class SteppFrameMgr
  {
    #region Data

    /// <summary>
    /// Holds the bytes left unprocessed by earlier calls, so a frame split across reads can be
    /// completed by the next call's data.
    /// </summary>
    private byte[] DataBuff;
    private int DataLen;
    /// <summary>
    /// References the caller's buffer only for the duration of one ParseData call; GetByte and
    /// GetBuff treat DataBuff followed by this buffer as one continuous stream.
    /// </summary>
    private byte[] NewDataBuff;
    private int NewDataLen;
    /// <summary>
    /// Stays 0 until a "$DeviceName=" message is parsed; data frames are only collected once it is
    /// nonzero.
    /// </summary>
    ulong SerialNr;

    #endregion

    /// <summary>
    /// Constructor
    /// </summary>
    public SteppFrameMgr()
    {
      this.DataBuff = new byte[8192];
      this.DataLen = 0;
      this.NewDataBuff = null;
      this.NewDataLen = 0;
      this.SerialNr = 0;
    }

    #region Parse data

    /// <summary>
    /// Parse tide incomming data
    /// </summary>
    /// <param name="buff">Data</param>
    /// <param name="dataLen">Data length</param>
    /// <param name="frameList">List of frames</param>
    public bool ParseData(byte[] buff, int dataLen, out List<SteppFrame> frameList)
    {
      bool isAllOk = true;

      //Set new data avalibale
      this.SetNewData(buff, dataLen);

      //Find #TDD
      frameList = new List<SteppFrame>();
      int len = this.GetLength();   //Include current buffer
      // Stops one byte early because each check also reads the byte at i + 1.
      for (int i = 0; i < len - 1; i++)
      {
        if (this.SerialNr == 0)
        {
          // A "$" followed by a digit marks a data frame, which cannot be handled before the
          // device ID is known.
          if (this.GetByte(i) == '$' && this.GetByte(i + 1) >= '0' && this.GetByte(i + 1) <= '9'
            )
            return false; //Start transmit frames, but ID not found in $DeviceName message
          if (this.GetByte(i) == (byte)'$' && this.GetByte(i + 1) == (byte)'D')
          {
            // Needs 24 bytes; if fewer are available, everything from the "$D" onward is kept for
            // the next call.
            byte[] buffStr = this.GetBuff(i, 24);
            if (buffStr == null)
            {
              this.RemoveFirstBytes(i); //Leave fragment
              return isAllOk;
            }
            string strString = System.Text.Encoding.ASCII.GetString(buffStr);
            if (strString.IndexOf("$DeviceName=") >= 0)
            {
              // Drops the first 20 of the 24 characters and parses only the remaining 4 as the
              // serial number.
              strString = strString.Remove(0, 20);
              if (!UInt64.TryParse(strString, out this.SerialNr))
              {
                System.Diagnostics.Debug.WriteLine("Bad ID");
                this.SerialNr = 0;
                return false;
              }
            }
          }
        }
        else
        {
          if (this.GetByte(i) == '$' && this.GetByte(i + 1) >= '0' && this.GetByte(i + 1) <= '9')
          {
            //Wait for end of frame
            int j = i + 52;
            for (; j < len; j++)
              if (this.GetByte(j) == '\n')
                break;
            if (j >= len)
            {
              this.RemoveFirstBytes(i); //Leave fragment
              return isAllOk;
            }
            // Copies from the "$" through the newline inclusive, e.g. i = 10 and j = 70 gives a
            // 61-byte frame.
            byte[] frameBuff = this.GetBuff(i, j - i + 1);
            SteppFrame frame = GetFrame(frameBuff, ref isAllOk);
            frameList.Add(frame);
            // Continues the scan after the newline, because the loop's i++ moves to j + 1.
            i = j;
          }
        }
      }

      //Remove processed bytes. Leave possible frame start
      this.RemoveFirstBytes(len - 1);
      return isAllOk;
    }

    /// <summary>
    /// Returns the frame even when parsing fails; a non-OK status only clears the shared result
    /// flag.
    /// </summary>
    private SteppFrame GetFrame(byte[] frameBuff, ref bool allOk)
    {
      SteppFrame frame = new SteppFrame(this.SerialNr);
      frame.SetData(frameBuff);
      frame.Parse();
      if (frame.Status != FrameStatus.OK)
        allOk = false;
      return frame;
    }

    private void SetNewData(byte[] buff, int dataLen)
    {
      this.NewDataBuff = buff;
      this.NewDataLen = dataLen;
    }

    private byte GetByte(int index)
    {
      if (index < this.DataLen)
        return this.DataBuff[index];
      // Indexes past the stored bytes map into the new data, offset by DataLen.
      return this.NewDataBuff[index - this.DataLen];
    }

    private byte[] GetBuff(int startIndex, int length)
    {
      // Returns null when the range runs past the combined data, which callers treat as an
      // incomplete fragment.
      if (startIndex + length > this.DataLen + this.NewDataLen)
        return null;
      byte[] buff = new byte[length];
      if (startIndex < this.DataLen)
      {
        if (this.DataLen - startIndex >= length)
          Array.Copy(this.DataBuff, startIndex, buff, 0, length);
        else
        {
          Array.Copy(this.DataBuff, startIndex, buff, 0, this.DataLen - startIndex);
          Array.Copy(this.NewDataBuff, 0, buff, this.DataLen - startIndex, length - (this.DataLen - startIndex));
        }
      }
      else
        Array.Copy(this.NewDataBuff, startIndex - this.DataLen, buff, 0, length);
      return buff;
    }

    private int GetLength()
    {
      return this.DataLen + this.NewDataLen;
    }

    private void RemoveFirstBytes(int count)
    {
      // When the cut lies inside the new data, the stored bytes are discarded and only the tail of
      // the new data is kept.
      if (count > this.DataLen)
      {
        Array.Copy(this.NewDataBuff, count - this.DataLen, this.DataBuff, 0, this.NewDataLen - (count - this.DataLen));
        this.DataLen = this.NewDataLen - (count - this.DataLen);
      }
      else
      {
        Array.Copy(this.DataBuff, count, this.DataBuff, 0, this.DataLen - count);
        this.DataLen = this.DataLen - count;

        Array.Copy(this.NewDataBuff, 0, this.DataBuff, this.DataLen, this.NewDataLen);
        this.DataLen = this.DataLen + this.NewDataLen;
      }
      // Clears the new-data reference so later reads see only the compacted DataBuff.
      this.NewDataLen = 0;
      this.NewDataBuff = null;
    }

    public ulong SerialNumber { get { return this.SerialNr; } }

    #endregion
  }
}
