// Stands in for the phone's local parameter store (the app preferences a phone keeps): one
// "name=value" line per parameter in a file.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AppsLibrary.Cache;

namespace PhoneHost
{
    public class PhoneParamStore
    {
        readonly string FileName;
        readonly Dictionary<string, string> Values = new Dictionary<string, string>();

        /// <summary>
        /// fileName null keeps the parameters in memory only.
        /// </summary>
        public PhoneParamStore(string fileName)
        {
            FileName = fileName;
            if (FileName != null && File.Exists(FileName))
                foreach (string line in File.ReadAllLines(FileName))
                {
                    int i = line.IndexOf('=');
                    if (i > 0)
                        Values[line.Substring(0, i)] = line.Substring(i + 1);
                }
        }

        public void Store(string paramName, CacheMgr.ELocalParamOeration paramOperation, ref string value)
        {
            lock (Values)
            {
                if (paramOperation == CacheMgr.ELocalParamOeration.Read)
                {
                    if (Values.TryGetValue(paramName, out string v))
                        value = v;
                    return;
                }
                Values[paramName] = value;
                if (FileName != null)
                    File.WriteAllLines(FileName, Values.Select(p => p.Key + "=" + p.Value));
            }
        }

        public string this[string name]
        {
            get { lock (Values) return Values.TryGetValue(name, out string v) ? v : null; }
            set { lock (Values) Values[name] = value; }
        }
    }
}
