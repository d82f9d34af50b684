/*
 * Provides a lazily created singleton that writes objects as indented XML, to a string or a UTF-8
 * file, with XmlSerializer and reads them back. The shorter overloads of SerializeToXml and
 * WriteToFile pass false for the namespace and declaration options. Every write ends in the
 * private Serialize, which applies both options to one XmlWriter.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace FentaTo
{
    public class XmlSerializationSupport
    {
        private static XmlSerializationSupport InstanceValue;

        /// <summary>
        /// Being protected, the constructor can only be called through the Instance property or
        /// from a subclass.
        /// </summary>
        protected XmlSerializationSupport()
        {
        }

        public static XmlSerializationSupport Instance
        {
            get {
                // The instance is created on first access, not when the type loads.
                if (InstanceValue == null) {
                    InstanceValue = new XmlSerializationSupport();
                }

                return InstanceValue;
            }
        }

        public T DeserializeFormXml<T>(string xml)
        {
            XmlSerializer s = new XmlSerializer(typeof(T));

            using (XmlReader reader = XmlReader.Create(new StringReader(xml)))
            {
                // XmlSerializer throws InvalidOperationException when the XML does not match T.
                return (T)s.Deserialize(reader);
            }
        }

        public string SerializeToXml<T>(T obj)
        {
            return SerializeToXml(obj, false);
        }

        public string SerializeToXml<T>(T obj, 
            bool removeDefaultNamespace)
        {
            return SerializeToXml(obj, removeDefaultNamespace, false);
        }

        public string SerializeToXml<T>(T obj, 
            bool removeDefaultNamespace,
            bool omitXmlDeclaration)
        {
            // Because the XML is written through a StringWriter, the declaration names utf-16, the
            // writer's encoding, unless omitXmlDeclaration is true.
            StringBuilder xml = new StringBuilder();
            using (StringWriter writer = new StringWriter(xml))
            {
                this.Serialize(writer, obj, removeDefaultNamespace,
                    omitXmlDeclaration);
                // The XmlWriter inside Serialize is disposed before this line, so all its output
                // has already reached the builder.
                return xml.ToString();
            }
        }

        public void WriteToFile<T>(string fileName, T obj)
        {
            WriteToFile<T>(fileName, obj, false);
        }

        public void WriteToFile<T>(string fileName, T obj, 
            bool removeDefaultNamespace)
        {
            WriteToFile<T>(fileName, obj, removeDefaultNamespace, false);
        }

        public void WriteToFile<T>(string fileName, T obj, 
            bool removeDefaultNamespace, bool omitXmlDeclaration)
        {
            // Passing false for append overwrites any existing file. A StreamWriter given
            // Encoding.UTF8 writes a byte-order mark first.
            using (TextWriter writer = new StreamWriter(fileName, false,
                Encoding.UTF8))
            {
                this.Serialize(writer, obj, removeDefaultNamespace,
                    omitXmlDeclaration);
            }
        }
        
        public T LoadFromFile<T>(string fileName)
        {
            // Reading through a UTF-8 StreamReader matches the files that WriteToFile produces.
            using (StreamReader reader = new StreamReader(fileName,
                Encoding.UTF8))
            using (XmlReader xreader = XmlReader.Create(reader))
            {
                XmlSerializer s = new XmlSerializer(typeof(T));
                return (T)s.Deserialize(xreader);
            }
        }

        private void Serialize<T>(TextWriter writer, T obj, 
            bool removeDefaultNamespace, bool omitXmlDeclaration)
        {
            // Create XmlSerializer
            XmlSerializer s = new XmlSerializer(typeof(T));
            XmlWriterSettings xmlSettings = new XmlWriterSettings()
            {
                OmitXmlDeclaration = omitXmlDeclaration,
                Indent = true,
            };
            using (XmlWriter xmlWriter = XmlWriter.Create(writer, xmlSettings))
            {
                // Mapping the empty prefix to an empty namespace stops XmlSerializer from adding
                // its default xsi and xsd namespace declarations to the root element.
                if (removeDefaultNamespace)
                {
                    XmlSerializerNamespaces nsp = new XmlSerializerNamespaces();
                    nsp.Add(string.Empty, string.Empty);
                    s.Serialize(xmlWriter, obj, nsp);
                }
                else
                {
                    s.Serialize(xmlWriter, obj);
                }
            }
        }
    }
}
