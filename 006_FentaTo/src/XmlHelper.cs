/*
 * Reads and writes values in an XmlDocument by path, relative to Node or to the document. The
 * setters build any missing elements through CreateNodes and write invariant text. The getters
 * return the given default only when the node is missing; text that is present is parsed and may
 * throw.
 */
using System.Globalization;
using System.Xml;

namespace FentaTo
{
    /// <summary>
    /// XPath helper over an XmlDocument. Paths are relative to Node (the document while Node is
    /// null), a leading '/' included; "" is Node itself.
    /// </summary>
    public class XmlHelper
    {
        public XmlHelper(XmlDocument doc)
        {
            OwnerDoc = doc;
        }

        public XmlDocument OwnerDoc { get; private set; }

        public XmlNode Node { get; set; }

        /// <summary>
        /// Setting Node moves every lookup to that node, and setting it back to null returns to the
        /// document.
        /// </summary>
        XmlNode Context { get { return Node ?? OwnerDoc; } }

        public XmlNode SelectSingleNode(string path)
        {
            path = path.TrimStart('/');
            // Leading slashes are removed, so "/a" and "a" both search below Context, and "/"
            // becomes "" and returns Context itself.
            return path.Length == 0 ? Context : Context.SelectSingleNode(path);
        }

        public XmlNodeList SelectNodes(string path)
        {
            return Context.SelectNodes(path.TrimStart('/'));
        }

        public string GetAttrValue(string path, string attr)
        {
            // Returns null when the node, its attributes or the attribute itself is missing.
            XmlAttribute a = SelectSingleNode(path)?.Attributes?[attr];
            return a?.Value;
        }

        /// <summary>Returns the node at the path, creating the missing elements on the way.</summary>
        public XmlNode CreateNodes(string path)
        {
            XmlNode node = Context;
            // Each name selects the existing child or appends a new element. For example, "/a/b"
            // with no a creates <a> and then <b> inside it.
            foreach (string name in path.Trim('/').Split('/'))
                node = node.SelectSingleNode(name) ?? node.AppendChild(OwnerDoc.CreateElement(name));
            return node;
        }

        public void PutValue(string path, string value)
        {
            CreateNodes(path).InnerText = value;
        }

        public void PutValue(string path, int value)
        {
            // The invariant culture keeps the text readable by GetInt on any machine.
            PutValue(path, value.ToString(CultureInfo.InvariantCulture));
        }

        public void PutValue(string path, bool value)
        {
            // bool.ToString gives "True" or "False", which GetBool's bool.Parse reads back.
            PutValue(path, value.ToString());
        }

        public string GetString(string path, string def)
        {
            XmlNode node = SelectSingleNode(path);
            return node == null ? def : node.InnerText;
        }

        public int GetInt(string path, int def)
        {
            XmlNode node = SelectSingleNode(path);
            // A node that exists but holds non-numeric text throws from int.Parse instead of
            // returning def.
            return node == null ? def : int.Parse(node.InnerText, CultureInfo.InvariantCulture);
        }

        public bool GetBool(string path, bool def)
        {
            XmlNode node = SelectSingleNode(path);
            return node == null ? def : bool.Parse(node.InnerText);
        }
    }
}
