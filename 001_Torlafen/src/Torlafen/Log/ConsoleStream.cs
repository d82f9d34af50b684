/*
 * Log stream that prints text messages to the console unchanged and raw bytes as space-separated
 * two-digit hex values. It raises no stream events, so a log's new-stream header or start bytes
 * never reach it.
 */
using System;

namespace Torlafen.Log
{
	public class ConsoleStream : ILogStream
	{
		public ConsoleStream() { }
//__________________________________________________________________________________________________
		public void WriteMessage(ref string message)
		{ Console.Write(message);	}
//__________________________________________________________________________________________________
		public long Write(byte[] buff, int offset, int count)
		{
			// Prints bytes offset through offset+count-1; bytes 0x0A and 0xFF print as "0A FF ".
			for(int i = offset; i < offset + count; i++)
				Console.Write("{0:X2} ", buff[i] );
			// There is no file position, so the return value is always 0.
			return 0;
		}
//__________________________________________________________________________________________________
		public void AddMsgDelegate(MsgDelegate msgFunction)
		{
		}
//__________________________________________________________________________________________________
		public void Close()
		{		}
//__________________________________________________________________________________________________
		public void Dispose()
		{		}
//__________________________________________________________________________________________________
	}
}
