/*
 * Base for objects that save themselves to a binary file inside a given directory, under the file
 * name passed to the constructor. Write creates the directory if needed, creates or truncates the
 * file and passes a BinaryWriter to the virtual Serialize. Read opens the file read-only and
 * passes a BinaryReader to Deserialize. Subclasses override only these two hooks to define the
 * format. On an exception, both entry points log it and return false instead of throwing.
 */
using System.IO;
using FentaTo.Log;

namespace AppsLibrary
{
    public class CObj
    {
        protected string mFileName = "";

        public CObj(string fileName)
        {
            mFileName = fileName;
        }

        public virtual void Serialize(BinaryWriter bw) { }
        public virtual void Deserialize(BinaryReader br) { }

        public virtual bool Write(string dir)
        {
            // The path is built by plain concatenation, so dir must already end with a directory
            // separator.
            Logs.Log(Logs.LogLevel.Debug, "Serialize to file - Write() to: {0}", dir + mFileName);

            FileStream fileStream = null;
            BinaryWriter binaryWriter = null;

            try
            {
                if (!Directory.Exists(dir))
                    Directory.CreateDirectory(dir);

                fileStream = new FileStream(dir + mFileName, FileMode.Create);
                binaryWriter = new BinaryWriter(fileStream);

                Serialize(binaryWriter);

				binaryWriter.Close();
                fileStream.Close();
            }
            catch (System.Exception ex)
            {
                Logs.Log(Logs.LogLevel.Error, ex);
                return false;
            }
            finally
            {
				// Repeats the close for the exception path; closing the already closed writer and
				// stream again has no effect.
				if (binaryWriter != null)
					binaryWriter.Close();
				if (fileStream != null)
					fileStream.Close();
			}
            return true;
        }

        public virtual bool Read(string dir)
        {
            if (!File.Exists(dir + mFileName))
                return false;

            Logs.Log(Logs.LogLevel.Debug, "Deserialize from file - Read() to: {0}", dir + mFileName);

            FileStream fileStream = null;
            BinaryReader binaryReader = null;

            try
            {
                fileStream = new FileStream(dir + mFileName, FileMode.Open, FileAccess.Read);
                binaryReader = new BinaryReader(fileStream);

                Deserialize(binaryReader);

				binaryReader.Close();
				fileStream.Close();
			}
            catch (System.Exception ex)
            {
                Logs.Log(Logs.LogLevel.Error, ex);
                return false;
            }
            finally
            {
				if (binaryReader != null)
					binaryReader.Close();
				if (fileStream != null)
					fileStream.Close();
			}
            return true;
        }
    }
}
