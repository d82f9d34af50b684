/*
 * Wraps an XmlDocument so settings can be read and written by path under a root element name. Each
 * lookup prepends mRootName to the caller's xPath, so with root "Config" the path "/Net/Port"
 * selects "Config/Net/Port". Documents come from a file, a stream or a string. When a node is
 * missing or its text won't convert, the typed getters either throw, return null or fall back to a
 * default. PutValue creates any missing elements on the path and marks the document modified, and
 * Save writes it back to the last stored path. A failed file or stream load resets the document to
 * an empty root, so writing can still go on.
 */
using System;
using System.Text;
using System.Xml;
using System.IO;
using System.Globalization;
using GAlr = ElteRo.GlobalConfiguration;

namespace ElteRo
{
    public class XMLDocSupport
    {
        /// <summary>
        /// Created in both constructors; loads and InitDocument replace its content, not the
        /// object.
        /// </summary>
        protected XmlDocument mXmlDoc;
        /// <summary>
        /// Prefix for every path. After the parameterless constructor it stays null until LoadXML
        /// sets it, and because concatenating null yields an empty string, paths are then used
        /// exactly as given, from the document node.
        /// </summary>
        protected string mRootName;
        /// <summary>
        /// Set before each file load and by each save, and empty after a stream load; Save writes
        /// to it.
        /// </summary>
        protected string mDocumentPath;
        protected bool mIsLoaded;
        /// <summary>
        /// Set by PutValue; cleared by successful loads and by saves.
        /// </summary>
        private bool mIsModified;

        #region ----------- Constructors -----------
        public XMLDocSupport(string rootName)
        {
            mXmlDoc = new XmlDocument();
            // With no resolver, external DTDs and entities referenced by a loaded document are not
            // fetched.
            mXmlDoc.XmlResolver = null;
            mRootName = rootName;
        }

        public XMLDocSupport()
        {
            mXmlDoc = new XmlDocument();
            mXmlDoc.XmlResolver = null;
        }
        #endregion


        #region ---------- File operation ---------
        public virtual bool LoadFromFile(string fileName)
        {
            try
            {
                // Stored before the load, so it remains even when loading fails, and a later Save
                // writes to this path.
                mDocumentPath = fileName;
                mXmlDoc.Load(mDocumentPath);

                mIsLoaded = true;
                mIsModified = false;

                return true;
            }
            catch (Exception ex)
            {
                // On failure the document is reset to an empty root element, so later reads return
                // null or defaults and PutValue can still build nodes and save. With no root name
                // the document is only emptied: reads return null and PutValue throws.
                ResetDocument();

                mIsLoaded = false;

                // The error is logged and reported to the caller only through the false return.
                FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Error, ex);
                return false;
            }
        }

        public virtual bool LoadFromStream(Stream stream)
        {
            try
            {
                // A stream has no path, so saving afterwards needs SaveToFile with an explicit
                // name.
                mDocumentPath = "";
                mXmlDoc.Load(stream);

                mIsLoaded = true;
                mIsModified = false;
                return true;
            }
            catch (Exception ex)
            {
                ResetDocument();

                mIsLoaded = false;
                FentaTo.Log.Logs.Log(FentaTo.Log.Logs.LogLevel.Error, ex);

                return false;
            }
        }

        public virtual void LoadXML(string xml)
        {
            // Unlike the file and stream loads, parse errors propagate to the caller here, and
            // mDocumentPath is left as it was.
            mXmlDoc.LoadXml(xml);
            if (string.IsNullOrEmpty(mRootName))
            {
                // Only when no root name was given: the document element is taken as the root.
                mRootName = mXmlDoc.DocumentElement.Name;
            }
            mIsLoaded = true;
            mIsModified = false;

        }

        /// <summary>
        /// An empty root element, or an empty document when no root name is set.
        /// </summary>
        private void ResetDocument()
        {
            if (string.IsNullOrEmpty(mRootName))
                mXmlDoc.RemoveAll();
            else
                InitDocument();
        }

        public void InitDocument()
        {
            // Replaces all content with a declaration and an empty root, e.g. root "Config" gives
            // <Config></Config>.
            mXmlDoc.LoadXml(string.Format("<?xml version=\"1.0\" encoding=\"utf-8\"?>\n<{0}></{0}>", mRootName));
        }

        public void Save()
        {
            // Writes to mDocumentPath as last set by a load or a save.
            SaveToFile(mDocumentPath);
        }

        public void SaveToFile(string fileName)
        {
            mXmlDoc.Save(fileName);

            // Path and modified flag are updated only after the write returns without throwing.
            mDocumentPath = fileName;
            mIsModified = false;
        }

        public void SaveToFile(string fileName, Encoding enc)
        {
            // The writer encodes output with enc; path and flag are then updated as in the other
            // overload.
            XmlTextWriter writer = new XmlTextWriter(fileName, enc);
            mXmlDoc.WriteTo(writer);
            writer.Close();

            mDocumentPath = fileName;
            mIsModified = false;
        }
        #endregion

        #region --------------- Paths ---------------
        public XmlNodeList SelectNodes(string xPath)
        {
            // xPath is appended with no separator, so it must start with "/" to name something
            // below the root.
            return mXmlDoc.SelectNodes(mRootName + xPath);
        }

        public XmlNode SelectSingleNode(string xPath)
        {
            return mXmlDoc.SelectSingleNode(mRootName + xPath);
        }

        public XmlNode CreateNode(string xPath)
        {
            // Builds any missing elements along the path and returns the deepest one.
            return CreateMissingNode(mRootName + xPath);
        }


        public XmlNode CreateNode(XmlNode parent, XmlNodeType type, string name)
        {
            // The new node has no namespace, and because mXmlDoc creates it, parent must belong to
            // this document.
            XmlNode node = mXmlDoc.CreateNode(type, name, null);
            parent.AppendChild(node);
            return node;
        }

        public XmlNode CreateNode(XmlNode parent, XmlNodeType type, string name, string value)
        {
            XmlNode node = mXmlDoc.CreateNode(type, name, null);
            node.InnerText = value;
            parent.AppendChild(node);
            return node;
        }

        public XmlNode CreateCDATASection(XmlNode parent, string value)
        {
            XmlNode node = mXmlDoc.CreateCDataSection(value);
            parent.AppendChild(node);
            return node;
        }

        public XmlAttribute CreateAttribute(string xPath, string attrName, string value)
        {
            // Unlike PutValue, this does not create a missing node: the call throws instead.
            XmlNode node = mXmlDoc.SelectSingleNode(mRootName + xPath);
            if (node == null)
                throw new Exception(string.Format("XmlPath: {0} not found", xPath));
            XmlAttribute at = mXmlDoc.CreateAttribute(attrName);
            at.Value = value;
            node.Attributes.Append(at);
            return at;
        }

        public XmlAttribute CreateAttribute(XmlNode node, string attrName, string value)
        {
            if (node == null) throw new ArgumentNullException("node");

            XmlAttribute at = mXmlDoc.CreateAttribute(attrName);
            at.Value = value;
            node.Attributes.Append(at);
            return at;
        }
        #endregion



        #region -------------- Value ----------------
        public string GetString(string xPath)
        {
            // An element that exists but is empty returns "", not an exception.
            string v = GetValue(xPath);
            if (v != null)
                return v;

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }

        public int GetInt(string xPath)
        {
            string v = GetValue(xPath);
            // Only a missing node throws the not-found exception; empty or non-numeric text makes
            // Convert throw FormatException.
            if (v != null)
                return Convert.ToInt32(v);

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }


        public int? GetNullableInt(string xPath)
        {
            String v = GetValue(xPath);
            // A missing node or empty text gives null, but text that isn't a number still throws.
            if (!String.IsNullOrEmpty(v))
                return Convert.ToInt32(v);

            return null;
        }

        public long GetLong(string xPath)
        {
            string v = GetValue(xPath);
            if (v != null)
                return Convert.ToInt64(v);

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }

        public short GetShort(string xPath)
        {
            string v = GetValue(xPath);
            if (v != null)
                return Convert.ToInt16(v);

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }

        public bool GetBool(string xPath)
        {
            string v = GetValue(xPath);
            // Convert.ToBoolean accepts "True" or "False" in any letter case, which is what
            // PutValue(bool) writes.
            if (v != null)
                return Convert.ToBoolean(v);

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }

        public bool? GetNullableBool(string xPath)
        {
            String v = GetValue(xPath);
            if (!String.IsNullOrEmpty(v))
                return Convert.ToBoolean(v);

            return null;
        }

        public double GetDouble(string xPath)
        {
            string v = GetValue(xPath);
            // Decimal comma expected: "1,5" reads as 1.5. PutValue(double) writes with the same
            // culture.
            if (v != null)
                return Convert.ToDouble(v, new CultureInfo("pl-PL"));

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }

        public DateTime GetDateTime(string xPath)
        {
            // Parsed with en-US so the tt patterns match AM and PM. The text must match one
            // pattern exactly: year-first with dashes or dots, day-first with dashes or dots, or
            // US month/day/year.
            string[] DateTimeFormats ={ "yyyy-MM-dd HH:mm:ss", "yy-MM-dd HH:mm:ss", "dd-MM-yyyy HH:mm:ss", "dd-MM-yy HH:mm:ss",       
                                         "yyyy-MM-dd"        , "yy-MM-dd"        , "dd-MM-yyyy"        , "dd-MM-yy",
                                         "yyyy.MM.dd HH:mm:ss", "yy.MM.dd HH:mm:ss", "dd.MM.yyyy HH:mm:ss", "dd.MM.yy HH:mm:ss",       
                                         "yyyy.MM.dd"        , "yy.MM.dd"        , "dd.MM.yyyy"        , "dd.MM.yy", 
                                         "M/d/yyyy h:mm:ss tt","M/d/yyyy h:mm tt" , "MM/dd/yyyy hh:mm:ss","M/d/yyyy h:mm:ss", "M/d/yyyy hh:mm tt","M/d/yyyy hh tt",
                                         "M/d/yyyy h:mm","M/d/yyyy h:mm", "MM/dd/yyyy hh:mm","M/dd/yyyy hh:mm"};

            string resultDateStr = GetValue(xPath);
            if (resultDateStr != null)
            {
                DateTime resultDate = new DateTime();
                // A value that is present but unparseable throws a parse error, distinct from the
                // not-found error below.
                if(!DateTime.TryParseExact(resultDateStr, DateTimeFormats, CultureInfo.CreateSpecificCulture("en-US"), DateTimeStyles.None, out resultDate))
                    throw new Exception(string.Format("XmlPath: {0} Parse string to DateTime error.", xPath));

                return resultDate;
            }   

            throw new Exception(string.Format("XmlPath: {0} not found", xPath));
        }


        public int GetValue(string xPath, int defaultValue)
        {
            string strValue = GetValue(xPath);
            try
            {
                // Missing, empty or unconvertible text all yield defaultValue because conversion
                // exceptions are swallowed, so "abc" returns the default.
                if (!string.IsNullOrEmpty(strValue))
                    return Convert.ToInt32(strValue);
                else
                    return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public long GetValue(string xPath, long defaultValue)
        {
            string strValue = GetValue(xPath);
            try
            {
                if (!string.IsNullOrEmpty(strValue))
                    return Convert.ToInt64(strValue);
                else
                    return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public bool GetValue(string xPath, bool defaultValue)
        {
            string strValue = GetValue(xPath);
            try
            {
                if (!string.IsNullOrEmpty(strValue))
                    return Convert.ToBoolean(strValue);
                else
                    return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public double GetValue(string xPath, double defaultValue)
        {
            string strValue = GetValue(xPath);
            try
            {
                // Reads a decimal comma as GetDouble does, e.g. "2,5" gives 2.5.
                if (!string.IsNullOrEmpty(strValue))
                    return Convert.ToDouble(strValue, new CultureInfo("pl-PL"));
                else
                    return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public DateTime GetValue(string xPath, DateTime defaultValue)
        {
            string strValue = GetValue(xPath);
            try
            {
                // Uses the current culture through Convert.ToDateTime, not GetDateTime's pattern
                // list.
                if (!string.IsNullOrEmpty(strValue))
                    return Convert.ToDateTime(strValue);
                else
                    return defaultValue;
            }
            catch (Exception)
            {
                return defaultValue;
            }
        }

        public string GetValue(string xPath, string defaultValue)
        {
            string v = GetValue(xPath);
            // Only a missing node gives defaultValue; an empty element returns "", unlike the
            // typed overloads, which treat empty text as missing.
            if (v != null)
                return v;

            return defaultValue;
        }

        public string GetValue(string xPath)
        {
            // Base of all reads: InnerText joins the text of all descendants, and null tells the
            // callers above that the node is missing.
            XmlNode node = mXmlDoc.SelectSingleNode(mRootName + xPath);
            if (node != null)
                return node.InnerText;

            return null;
        }


        public void PutValue(string xPath, int value)
        {
            PutValue(xPath, Convert.ToString(value));
        }

        public void PutValue(string xPath, long value)
        {
            PutValue(xPath, Convert.ToString(value));
        }

        public void PutValue(string xPath, bool value)
        {
            // Writes "True" or "False", which GetBool and GetValue(bool) read back.
            PutValue(xPath, Convert.ToString(value));
        }

        public void PutValue(string xPath, double value)
        {
            PutValue(xPath, Convert.ToString(value, new CultureInfo("pl-PL")));
        }

        public void PutValue(string xPath, DateTime value)
        {
            // Formatted in the current culture, whereas PutValuePL below uses pl-PL.
            PutValue(xPath, Convert.ToString(value));
        }

        public void PutValuePL(string xPath, DateTime value)
        {
            PutValue(xPath, Convert.ToString(value, new CultureInfo("pl-PL")));
        }


        public void PutValue(string xPath, string value)
        {
            // When several nodes match, only the first is written.
            XmlNode node = mXmlDoc.SelectSingleNode(mRootName + xPath);
            if (node == null)
                node = CreateMissingNode(mRootName + xPath);

            // Replaces any child content, and marks the document modified even when the text is
            // unchanged.
            node.InnerText = value;
            mIsModified = true;
        }
        #endregion

        #region ---------- Attributes ----------
        public int GetAttributeInt(string xPath, string attrName)
        {
            // Throws when either the node or the attribute is missing.
            string v = GetAttributeValue(xPath, attrName);
            if (v != null)
                return Convert.ToInt32(v);

            throw new Exception(string.Format("Attribute {0} for XmlPath {1} not found", attrName, xPath));
        }

        public string GetAttributeValue(string xPath, string attrName)
        {
            XmlNode node = mXmlDoc.SelectSingleNode(mRootName + xPath);
            if (node == null)
                return null;

            // Returns null when the node or the attribute is absent, so callers can tell absence
            // from an empty value.
            XmlAttribute attr = node.Attributes[attrName];
            if (attr == null)
                return null;

            return attr.InnerText;
        }
        #endregion


        #region -------- Protected and Private methods --------
        protected XmlNode CreateMissingNode(string xPath)
        {
            // Worked example with root "Config", the path "Config/A/B" and only Config present:
            // "Config" is found and becomes the current node, "Config/A" is missing so A is
            // appended to it, then B is appended under the new A and returned.
            string[] parts = xPath.Split('/');
            string xPathToCurrent = "";

            // Starts at the root element; each found or new segment then becomes the parent of the
            // next.
            XmlNode node = mXmlDoc.SelectSingleNode(mRootName);

            foreach (string pathElement in parts)
            {
                xPathToCurrent += pathElement;
                // Paths are evaluated from the document node, so the first segment has to be the
                // document element's name.
                if (mXmlDoc.SelectSingleNode(xPathToCurrent) == null)
                {
                    // pathElement must be a plain element name with no predicates or attributes.
                    node.AppendChild(mXmlDoc.CreateElement(pathElement));
                }
                // Re-selecting picks up the element just appended, or the first existing match.
                node = mXmlDoc.SelectSingleNode(xPathToCurrent);
                xPathToCurrent += "/";
            }

            return node;
        }
        #endregion

        #region ------------- Properties -------------
        public bool IsLoaded { get { return mIsLoaded; } }

        public bool IsModified { get { return mIsModified; } protected set { mIsModified = value; } }

        public string DocumentText
        {
            get
            {
                if (mIsLoaded)
                {
                    // Full markup, including any XML declaration, returned whether or not a load
                    // succeeded.
                    return mXmlDoc.OuterXml;
                }
                else if (mXmlDoc != null)
                {
                    return mXmlDoc.OuterXml;
                }
                return "";
            }
        }

        public string DocumentRootXML
        {
            get
            {
                if (mXmlDoc != null)
                {
                    // Only the root element's markup, without the declaration; empty when the root
                    // is missing.
                    XmlNode node = mXmlDoc.SelectSingleNode(mRootName);
                    if (node != null)
                        return node.OuterXml;

                    return "";
                }
                else
                    return "";
            }
        }

        public string DocumentPath { get { return mDocumentPath; } }

        /// <summary>
        /// The live document: edits made through it do not set IsModified.
        /// </summary>
        public XmlDocument XMLDocument { get { return mXmlDoc; } }
        #endregion
    }
}
