/*
 * Log stream that writes to a file named from a prefix, the current date and an extension, and
 * moves to a new file when the day changes. Both WriteMessage (text lines) and Write (raw bytes)
 * open the file lazily in append mode. Before closing the previous file they raise CutStream to
 * the registered handlers, and they raise NewStream when the newly opened file is empty. Every
 * write is flushed at once. Any exception drops both stream references, so the next call tries to
 * open the file again.
 */
using System;
using System.IO;

namespace Torlafen.Log
{
	public class AutoCutFileStream : ILogStream
	{
		/// <summary>
		/// Time of the last file switch, not of every write; only its DayOfYear is used, to decide
		/// when to cut.
		/// </summary>
		private DateTime mLastWriteTime;
		private string PrefixName;
		private string Extension;
		private string AllName;

		private FileStream FStream;
		private StreamWriter WStream;
		private event	MsgDelegate MsgEvent;

		public AutoCutFileStream(string prefixName, string extension) 
		{
			mLastWriteTime = DateTime.MinValue;
			PrefixName = prefixName;
			Extension = extension;
			AllName = PrefixName + "_0000.00.00." + Extension;
		}
//__________________________________________________________________________________________________
		public void WriteMessage(ref string message)
		{
			string s;
			try
			{
				// A null WStream forces the first open whatever the date. After that only
				// DayOfYear is compared, so a write on day 63 after one on day 62 switches files.
				if(( WStream == null) || (DateTime.Now.DayOfYear != mLastWriteTime.DayOfYear ))
				{
					// The name is the prefix, an underscore, the date as yyyy.MM.dd, a dot and the
					// extension. A directory part in the prefix is created by CheckDirectory.
					s = PrefixName + "_" + DateTime.Now.ToString("yyyy.MM.dd") + "." + Extension;
					// Updated before the events are raised. A handler that calls WriteMessage back
					// then finds the day matching and WStream set, so it writes to the old file on
					// CutStream or the new one on NewStream instead of starting another switch.
					mLastWriteTime = DateTime.Now;
					if(FStream != null)
					{
						// Raised while the old file is still open, so handlers can write closing
						// content into it.
						if(MsgEvent != null) MsgEvent(this, MsgType.CutStream);
						FStream.Close();
					}
					CheckDirectory(s);
					FStream = new FileStream(s, FileMode.Append, FileAccess.Write,FileShare.Read);
					WStream = new StreamWriter(FStream);
					// NewStream fires only for an empty file, so reopening an existing file on the
					// same day appends without a second header.
					if(MsgEvent != null)
						if(FStream.Length == 0) MsgEvent(this, MsgType.NewStream);
				}
				WStream.WriteLine(message);
				WStream.Flush();
			}
			catch 
			{ WStream = null; FStream = null;
			}
		}
//__________________________________________________________________________________________________
		public long Write(byte[] buff, int offset, int count)
		{
			string s;
			long prevPos;
			// Any failure, including opening the file, is swallowed. The catch clears both
			// references, and the method returns -1.
			try
			{
				// Uses the same day switch as WriteMessage, but checks FStream because these bytes
				// go straight to FStream.
				if(( FStream == null) || (DateTime.Now.DayOfYear != mLastWriteTime.DayOfYear ))
				{
					s = PrefixName + "_" + DateTime.Now.ToString("yyyy.MM.dd") + "." + Extension; 
					mLastWriteTime = DateTime.Now;
					if(FStream != null)
					{
						if(MsgEvent != null) MsgEvent(this, MsgType.CutStream);
						FStream.Close();
					}
					CheckDirectory(s);
					FStream = new FileStream(s,FileMode.Append, FileAccess.Write);
					WStream = new StreamWriter(FStream);
					if(MsgEvent != null)
						if(FStream.Length == 0) MsgEvent(this, MsgType.NewStream);
				}
				// The position before writing is the offset of these bytes in the file, and it is
				// what the method returns.
				prevPos = FStream.Position;
				FStream.Write(buff, offset, count);
				FStream.Flush();
				return prevPos;
			}
			catch 
			{ WStream = null; FStream = null;}
			return -1;
		}
//__________________________________________________________________________________________________
		public void AddMsgDelegate(MsgDelegate msgFunction)
		{
			MsgEvent += msgFunction;
		}
//__________________________________________________________________________________________________
		public void Close()
		{
			// WStream is only dropped, since every write already flushed it; closing FStream
			// releases the file, and a later write reopens it.
			if(WStream != null)
			{
				WStream = null;
			}
			if(FStream != null) 
			{
				FStream.Close();
				FStream = null;
			}
		}
//__________________________________________________________________________________________________
		public void Dispose()
		{	
			// Performs the same release as Close.
			if(WStream != null)
			{
				WStream = null;
			}
			if(FStream != null) 
			{
				FStream.Close();
				FStream = null;
			}
		}
//________________________________________________________________________
		private void CheckDirectory(string fileName)
		{
			/* siatuacja gdy nie podano ścieżki to funkcja zwraca wynik ""*/
			string s = Path.GetDirectoryName(fileName);
			/* sprawdz, czy podano ścieżkę */
			if(s.Length == 0) return;
			// CreateDirectory builds every missing level of the path.
			if(!Directory.Exists(s))
			{
				Directory.CreateDirectory(s);
			}
		}
//__________________________________________________________________________________________________
		public DateTime LastWriteTime { get { return mLastWriteTime; } }
	}
}
