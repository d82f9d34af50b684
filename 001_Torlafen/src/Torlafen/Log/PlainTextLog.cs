/*
 * Log that formats entries as plain text, with an optional padded level name in front and an
 * optional delimiter line after, and passes them to the log's streams through WriteToAll. Each
 * overload filters by mCurrLevel, then builds its text in one shared StringBuilder while holding a
 * lock on that builder. Exceptions are written either as a multi-line block with date, message,
 * target method and stack trace, or, with FullException off, on a single line. When UTFFormat is
 * set, a new empty stream first receives the three UTFFlag bytes.
 */
using System;

namespace Torlafen.Log
{
	public class PlainTextLog : BaseLog
	{
		/// <summary>
		/// Empty by default, which leaves out the delimiter line.
		/// </summary>
		private string mMessageDelimeter;
		private System.Text.StringBuilder mBuilder;
		private bool mJoinLogLevel;
		private bool mIsUTFFormat;
		/// <summary>
		/// Static, so all instances share it; it is written as raw bytes through ILogStream.Write.
		/// </summary>
		private static byte[] UTFFlag = { 0xEF, 0xBB, 0xBF };
		private bool mFullException;
//__________________________________________________________________________________________________
		public PlainTextLog() : base()
		{
			mMessageDelimeter = "";
			mBuilder = new System.Text.StringBuilder(1024);
			mJoinLogLevel = false;
			mIsUTFFormat = false;
			mFullException = true;
		}
//__________________________________________________________________________________________________
		public override bool Log(LogLevel level, string message)
		{
			// Every overload of this class returns false for a filtered level.
			if( level < mCurrLevel) return false;
			if( message.Length == 0 ) return false;
			string s = "";
			// Locks the builder itself, so calls on this log run one at a time while it is filled
			// and while WriteToAll runs in the finally block.
			lock( mBuilder)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					if(mJoinLogLevel)
					{
						// Pads the level name left-aligned to 12 characters before the colon: a
						// 5-letter name gets 7 spaces, then the time follows.
						mBuilder.AppendFormat( "{0,-12:G}:", level.ToString());
					}
					mBuilder.Append( DateTime.Now.ToString(mTimeFormat) );
					mBuilder.Append( " " );
					mBuilder.AppendFormat("{0}\r\n", message);
					// The delimiter goes on its own line after each entry, for example a row of
					// dashes.
					if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					s = mBuilder.ToString();
				}
				catch 
				{ return false; }
				finally { WriteToAll(ref s); }
			}
			return true;
		}
//__________________________________________________________________________________________________
		public override bool Log(LogLevel level, string message, Byte[] buff)
		{
			if( level < mCurrLevel) return false;
			if( message.Length == 0 ) return false;
			string s = "";
			lock( mBuilder)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					if(mJoinLogLevel)
					{
						mBuilder.AppendFormat( "{0,-12:G}:", level.ToString());
					}
					mBuilder.Append( DateTime.Now.ToString(mTimeFormat) );
					mBuilder.Append( " " );
					mBuilder.AppendFormat("{0}\r\n", message);
					// Each byte follows as two hex digits and a space.
					mBuilder.AppendFormat("HEX: ");
                    foreach (Byte oneByte in buff) mBuilder.AppendFormat("{0:X2} ", oneByte);
					if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					s = mBuilder.ToString();
				}
				catch 
				{ return false; }
				finally { WriteToAll(ref s); }
			}
			return true;
		}
//__________________________________________________________________________________________________
		public override bool Log(LogLevel level, string msgFormat, params Object[] args)
		{	
			if( level < mCurrLevel) return false;
			if( (msgFormat.Length == 0) || (args.Length == 0) ) return false;
			string s = "";
			lock( mBuilder)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					if(mJoinLogLevel)
					{
						mBuilder.AppendFormat( "{0,-12:G}:", level.ToString());
					}
					mBuilder.Append( DateTime.Now.ToString(mTimeFormat) );
					mBuilder.Append( " " );
					// String.Format runs inside the try, so a format that does not match its
					// arguments returns false.
					s = String.Format( msgFormat, args );
					mBuilder.AppendFormat("{0}\r\n", s);
					if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					s = mBuilder.ToString();
				}
				catch 
				{ return false;}
				finally { WriteToAll(ref s); }
			}
			return true;
		}
//__________________________________________________________________________________________________
		public override bool Log(LogLevel level, Exception exp)
		{
			if( level < mCurrLevel) return false;
			if(exp == null) return false;
			string s = null;
			lock( mBuilder)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					// FullException is true by default and selects the multi-line block.
					if(mFullException)
					{
						if(mJoinLogLevel)
						{
							// In the block, the padded level name stands on its own line.
							mBuilder.AppendFormat( "{0,-12:G}\r\n", level.ToString());
						}
						mBuilder.AppendFormat("Date     : {0}\r\n", DateTime.Now.ToString(mTimeFormat));	
						mBuilder.AppendFormat("Exception: {0}\r\n",exp.Message);
						// The Source line shows TargetSite, the method that threw, not
						// Exception.Source.
						mBuilder.AppendFormat("Source   : {0}\r\n",exp.TargetSite.ToString());
						mBuilder.AppendFormat("Trace    :\r\n{0}\r\n",exp.StackTrace);
						if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					}
					else
					{
						// Short form: one line with the level, the time and the exception message.
						if(mJoinLogLevel)
							mBuilder.AppendFormat( "{0,-12:G}: ", level.ToString());
						mBuilder.Append( DateTime.Now.ToString(mTimeFormat) );
						mBuilder.Append( " " );
						mBuilder.AppendFormat("Exception - {0}", exp.Message);
						if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					}
					s = mBuilder.ToString();
				}
				catch 
				{ return false; }
				finally { WriteToAll(ref s); }
			}
			return true;
		}
//__________________________________________________________________________________________________
		public override bool Log(LogLevel level, Exception exp, string message)
		{
			if( level < mCurrLevel) return false;
			if(exp == null) return false;
			string s = null;
			lock( mBuilder)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					if(mFullException)
					{
						if(mJoinLogLevel)
						{
							mBuilder.AppendFormat( "{0,-12:G}\r\n", level.ToString());
						}
						mBuilder.AppendFormat("Date     : {0}\r\n", DateTime.Now.ToString(mTimeFormat));	
						mBuilder.AppendFormat("Exception: {0}\r\n",exp.Message);
						mBuilder.AppendFormat("Source   : {0}\r\n",exp.TargetSite.ToString());
						mBuilder.AppendFormat("Trace    :\r\n{0}\r\n",exp.StackTrace);
						// In the full form, the caller's message comes after the trace.
						mBuilder.AppendFormat("Message  : {0}\r\n",message );
						if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					}
					else
					{
						if(mJoinLogLevel)
							mBuilder.AppendFormat( "{0,-12:G}: ", level.ToString());
						mBuilder.Append( DateTime.Now.ToString(mTimeFormat) );
						mBuilder.Append( " " );
						// The short form puts the exception message and the caller's message on
						// the same line.
						mBuilder.AppendFormat("Exception - {0}, Msg: {1}", exp.Message, message);
						if(mMessageDelimeter.Length > 0) mBuilder.AppendFormat("{0}\r\n", mMessageDelimeter);
					}
					s = mBuilder.ToString();
				}
				catch 
				{ return false; }
				finally { WriteToAll(ref s); }
			}
			return true;
		}
//__________________________________________________________________________________________________
		protected override void OnStreamMsg(ILogStream sender, MsgType msg)
		{
			// Only NewStream is acted on; CutStream is ignored, as plain text needs no closing
			// content.
			if(msg == MsgType.NewStream) OnNewStream(sender);
		}
//__________________________________________________________________________________________________
		private void OnNewStream(ILogStream stream)
		{
			// The flag bytes go only to a stream that reports itself new and empty, so appending
			// to an existing file does not repeat them.
			if(mIsUTFFormat) stream.Write(UTFFlag, 0,UTFFlag.Length);
		}
//__________________________________________________________________________________________________
		public string MessageDelimeter { get { return mMessageDelimeter; } set { mMessageDelimeter = value; } }
		public bool JoinLogLevel { get { return mJoinLogLevel; } set { mJoinLogLevel = value; } }
		/// <summary>
		/// Takes effect only for streams that are opened empty after it is set.
		/// </summary>
		public bool UTFFormat { get { return mIsUTFFormat; } set { mIsUTFFormat = value; } }
		public bool FullException { get { return mFullException; } set { mFullException = value; } }
//__________________________________________________________________________________________________
	}
}
