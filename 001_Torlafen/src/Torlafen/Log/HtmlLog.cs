/*
 * Log that formats each entry as HTML table rows and hands the finished text to the log's streams
 * through WriteToAll. Each Log overload filters by mCurrLevel, builds its rows in one shared
 * StringBuilder under Locker, turns CRLF line breaks into <br>, and uses the level name as each
 * row's class. Stream events complete the document. A new empty stream gets the html head, a
 * style.css link, the charset meta tag and an opening table, and a stream about to be cut gets the
 * closing tags.
 */
using System;

namespace Torlafen.Log
{
	public class HtmlLog : BaseLog
	{
		/// <summary>
		/// Reused for every entry and cleared at the start of each call, only while Locker is held.
		/// </summary>
		private System.Text.StringBuilder mBuilder;
		private string mCharset;
//__________________________________________________________________________________________________
		public HtmlLog () : base()
		{
			mBuilder = new System.Text.StringBuilder(1024);
			// Default charset for the meta tag of each new file; a change through Charset affects
			// only headers written afterwards.
			mCharset = "iso-8859-2";
		}
//__________________________________________________________________________________________________
		public override bool Log(LogLevel level, string message)
		{
			// Entries below the current level are skipped but still return true. An empty message
			// returns false and writes nothing.
			if( level < mCurrLevel) return true;
			if( message.Length == 0 ) return false;
			string s = "";
			lock( Locker)
			{
				// WriteToAll sits in finally, so it runs whether or not building succeeded, with s
				// as last assigned.
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					// The row class is the level name, so the stylesheet can style rows per level.
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">{0}</td>", DateTime.Now.ToString(mTimeFormat) );
					// CRLF becomes <br> so a multi-line message stays in one cell.
					s = message.Replace("\r\n", "<br>");
					mBuilder.AppendFormat("<td>{0}</td></tr>\r\n", s);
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
			// In this overload, a filtered call returns false.
			if( level < mCurrLevel) return false;
			if( message.Length == 0 ) return false;
			string s = "";
			lock( Locker)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">{0}</td>", DateTime.Now.ToString(mTimeFormat) );
					s = message.Replace("\r\n", "<br>");
					mBuilder.AppendFormat("<td>{0}</td></tr>\r\n", s);
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					// A second row with HEX in the time column lists the buffer as two-digit hex
					// values, such as "01 A0 ".
					mBuilder.AppendFormat("<td align=\"right\">HEX</td><td>");
					foreach (Byte oneByte in buff) mBuilder.AppendFormat("{0:X2} ", oneByte);
					mBuilder.AppendFormat("</td></tr>\r\n");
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
			// Returns true when filtered, and false for an empty format or no arguments.
			if( level < mCurrLevel) return true;
			if( (msgFormat.Length == 0) || (args.Length == 0) ) return false;
			string s = "";
			lock( Locker)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">{0}</td>", DateTime.Now.ToString(mTimeFormat) );
					// Formatting runs inside the try, so a format that does not match its
					// arguments makes the call return false.
					s = String.Format( msgFormat, args );
					s = s.Replace("\r\n", "<br>");
					mBuilder.AppendFormat("<td>{0}</td></tr>\r\n", s);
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
			// Filtered calls and null exceptions return false.
			if( level < mCurrLevel) return false;
			if(exp == null) return false;
			string s = "";
			lock( Locker)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">{0}</td>", DateTime.Now.ToString(mTimeFormat) );
					// Writes three rows: the exception message with the time, its Source, and its
					// stack trace with CRLF turned into <br>.
					mBuilder.AppendFormat("<td>{0}</td></tr>\r\n", exp.Message );
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">Source</td><td>{0}</td></tr>\r\n",exp.Source.ToString());
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					s = exp.StackTrace.Replace("\r\n", "<br>");
					mBuilder.AppendFormat("<td align=\"right\" valign=\"top\">Trace</td><td>{0}</td></tr>\r\n",s);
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
			string s = "";
			lock( Locker)
			{
				try
				{
					mBuilder.Remove(0, mBuilder.Length);
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">{0}</td>", DateTime.Now.ToString(mTimeFormat) );
					mBuilder.AppendFormat("<td>{0}</td></tr>\r\n", exp.Message );
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					mBuilder.AppendFormat("<td align=\"right\">Source</td><td>{0}</td></tr>\r\n",exp.Source.ToString());
					mBuilder.AppendFormat( "<tr class=\"{0}\">", level.ToString());
					s = exp.StackTrace.Replace("\r\n", "<br>");
					mBuilder.AppendFormat("<td align=\"right\" valign=\"top\">Trace</td><td>{0}</td></tr>\r\n",s);

					// A fourth row, placed after the trace, carries the caller's message.
					mBuilder.AppendFormat("<tr class=\"{0}\">", level.ToString());
					s = message.Replace("\r\n", "<br>");
					mBuilder.AppendFormat("<td align=\"right\" valign=\"top\">Message</td><td>{0}</td></tr>\r\n",s );
					s = mBuilder.ToString();
				}
				catch 
				{ return false; }
				finally { WriteToAll(ref s); }
			}
			return true;
		}
//__________________________________________________________________________________________________
		public AutoCutFileStream AddACFileStream(string namePrefWithPath)
		{
			// Passes html as the file extension to the other overload.
			return AddACFileStream(namePrefWithPath,"html");
		}
//__________________________________________________________________________________________________
		protected override void OnStreamMsg(ILogStream sender, MsgType msg)
		{
			// Only NewStream and CutStream are handled; other messages are ignored.
			switch(msg)
			{
				case MsgType.NewStream: OnNewStream(sender); break;
				case MsgType.CutStream: OnCutStream(sender); break;
			}
		}
//__________________________________________________________________________________________________
		private void OnNewStream(ILogStream stream)
		{
			string s;
			// The stylesheet link is relative, so the page resolves style.css next to the log
			// file.
			s = "<html><head>\r\n<link rel=\"Stylesheet\" type=\"text/css\" href=\"style.css\"/>\r\n";
			s += "<meta http-equiv=\"Content-Type\" content=\"text/html; charset=" + mCharset + "\" />\r\n";
			s +=  "</head><body><table>\r\n";
			stream.WriteMessage(ref s);
		}
//__________________________________________________________________________________________________
		private void OnCutStream(ILogStream stream)
		{
			string s;
			// Ends the table and page before a daily file is closed.
			s = "</table></body></html>";
			stream.WriteMessage(ref s);
		}
//__________________________________________________________________________________________________
		public string Charset { get { return mCharset; } set { mCharset = value; } }
	}
}
