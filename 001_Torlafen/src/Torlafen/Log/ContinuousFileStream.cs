/*
 * Log stream that appends text lines and raw bytes to one fixed file and never switches files. The
 * file is opened lazily on the first write, and its directory is created if missing. Handlers
 * added through AddMsgDelegate get NewStream when the opened file is empty, and each write is
 * flushed at once. Any exception clears the stream references so the next write reopens the file,
 * and Close or Dispose release it.
 */
using System;
using System.IO;

namespace Torlafen.Log
{
	public class ContinuousFileStream : ILogStream
	{
		private String mFileName;

		private FileStream FStream;
		private StreamWriter WStream;
		private event MsgDelegate MsgEvent;

		public ContinuousFileStream(string nameWithPath) 
		{ mFileName = nameWithPath; }
//__________________________________________________________________________________________________
		public void WriteMessage(ref string message)
		{
			try
			{
				// Reopens when either reference is null, as after a failure or after Close.
				if(( WStream == null) || (FStream == null) )
				{
					CheckDirectory(mFileName);
					FStream = new FileStream(mFileName, FileMode.Append, FileAccess.Write);
					WStream = new StreamWriter(FStream);
					// Only an empty file gets NewStream, so appending to an existing log adds no
					// second header.
					if(MsgEvent != null)
						if(FStream.Length == 0) MsgEvent(this, MsgType.NewStream);
				}
				WStream.WriteLine(message);
				WStream.Flush();
			}
			catch 
			{ FStream = null; WStream = null; }
		}
//__________________________________________________________________________________________________
		public long Write(byte[] buff, int offset, int count)
		{
			try
			{
				// Checks only FStream, since the bytes are written straight to it.
				if(FStream == null)
				{
					CheckDirectory(mFileName);
					FStream = new FileStream(mFileName, FileMode.Append, FileAccess.Write);
					WStream = new StreamWriter(FStream);
					if(MsgEvent != null)
						if(FStream.Length == 0) MsgEvent(this, MsgType.NewStream);
				}
				// Returns the offset at which the bytes were written, or -1 after a failure.
				long prevPos = FStream.Position;
				FStream.Write(buff, offset, count);
				FStream.Flush();
				return prevPos;
			}
			catch 
			{ FStream = null; WStream = null; }
			return -1;
		}
//__________________________________________________________________________________________________
		public void AddMsgDelegate(MsgDelegate msgFunction) { MsgEvent += msgFunction; }
//__________________________________________________________________________________________________
		public void Close()
		{
			// WStream needs no close of its own: every WriteMessage flushed it, and FStream.Close
			// frees the file.
			if(WStream != null) { WStream = null;}
			if(FStream != null) { FStream.Close();	FStream = null; }
		}
//__________________________________________________________________________________________________
		public void Dispose()
		{	
			if(WStream != null) { WStream = null;}
			if(FStream != null) { FStream.Close();	FStream = null; }
		}
//__________________________________________________________________________________________________
		private void CheckDirectory(string fileName)
		{
			string s = Path.GetDirectoryName(fileName);
			// An empty directory part means a bare file name in the working directory, so nothing
			// is created.
			if(s.Length == 0) return;
			if(!Directory.Exists(s))
			{	Directory.CreateDirectory(s); }
		}
//__________________________________________________________________________________________________
	}
}
