/*
 * Defines the main application settings as public get/set properties that XmlSerializer maps to
 * XML. Each property becomes an element of the same name, nested settings objects become child
 * elements, and the two collections are written as repeated Item elements. Settings are read from
 * an XML string or a UTF-8 file and written to a string or a UTF-8 file. Both readers first check
 * with CanDeserialize that the root element fits, and throw otherwise. The nested connection
 * classes only carry values, and each implements a matching interface.
 */
using ElteRo.GlobalConfiguration.Connections;
using Torlafen.Utils.GlobalConfiguration.Connections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Serialization;

namespace Torlafen
{
    namespace Utils
    {
        namespace GlobalConfiguration
        {
            /// <summary>
            /// XmlSerializer creates instances through the implicit public parameterless
            /// constructor.
            /// </summary>
            public class MainConfiguration
            {
                public ServerConfiguration Server { get; set; }
                public MapsConfiguration Maps { get; set; }
                public WebAPIConfiguration WebAPI { get; set; }
                public UpdateServerConfiguration UpdateServer { get; set; }
                public UpdateHttpServerConfiguration UpdateServerHttp { get; set; }
                public SMTPConfiguration SMTP { get; set; }
                public string ICEMsgServerAddress { get; set; }
                /// <summary>
                /// Serialized as a FormAccess element holding one Item element per string.
                /// </summary>
                [XmlArrayItemAttribute("Item")]
                public string[] FormAccess { get; set; }
                public string NotifyMainRecipient { get; set; }
                public string ContactPage { get; set; }
                public UpdateProtocol Protocol { get; set; }

                /// <summary>
                /// The root must be MainConfiguration, the serializer's default root name for this
                /// type; any other root throws instead of returning an empty object.
                /// </summary>
                public static MainConfiguration DeserializeFormXml(string xml)
                {
                    XmlSerializer s = new XmlSerializer(typeof(MainConfiguration));
                    using (var reader = XmlReader.Create(new StringReader(xml)))
                        if (s.CanDeserialize(reader))
                            return s.Deserialize(reader) as MainConfiguration;
                        else
                            throw new System.Exception("Fail to deserialize configuration");
                }

                public string SerializeToXml()
                {
                    // StringWriter reports UTF-16, so the declaration in the returned text says
                    // utf-16 even though the result is an ordinary string.
                    var sb = new StringBuilder();
                    using (var sw = new StringWriter(sb))
                    {
                        var s = new XmlSerializer(typeof(MainConfiguration));
                        s.Serialize(sw, this);
                        return sb.ToString();
                    }
                }

                public void WriteToFile(string fileName)
                {
                    // Overwrites any existing file, and Encoding.UTF8 writes a byte-order mark
                    // first.
                    using (var tw = new StreamWriter(fileName, false, Encoding.UTF8))
                    {
                        var s = new XmlSerializer(typeof(MainConfiguration));
                        s.Serialize(tw, this);
                    }
                }

                public static MainConfiguration LoadFromFile(string fileName)
                {
                    XmlSerializer s = new XmlSerializer(typeof(MainConfiguration));
                    // CloseInput makes disposing the XmlReader close the StreamReader and its file
                    // as well.
                    using (var reader = XmlReader.Create(new StreamReader(fileName, Encoding.UTF8), new XmlReaderSettings { CloseInput = true }))
                        if (s.CanDeserialize(reader))
                            return s.Deserialize(reader) as MainConfiguration;
                        else
                            throw new System.Exception("Fail to deserialize configuration");
                }
            }
        }

        namespace GlobalConfiguration
        {
            namespace Connections
            {
                public class UpdateHttpServerConfiguration : IUpdateHttpServerConfiguration
                {
                    public string Address { get; set; }
                }

                public class WebAPIConfiguration : IWebAPIConfiguration
                {
                    public string MainAddress { get; set; }
                    public string AdditionalAddress { get; set; }
                }

                /// <summary>
                /// AlternativeMapServers is written as Item elements like FormAccess, and the
                /// nullable members stay null when their elements are absent.
                /// </summary>
                public class MapsConfiguration : IMapsConfiguration
                {
                    public string MapCenterAddress { get; set; }
                    public int MapCenterPort { get; set; }
                    public string AlternativeMapQueryFormat { get; set; }
                    [XmlArrayItemAttribute("Item")]
                    public List<string> AlternativeMapServers { get; set; }
                    public System.DateTime? AlternativeMapVersion { get; set; }
                    public int? AlternativeMapTileInCacheDaysLife { get; set; }
                }

                /// <summary>
                /// Elements missing from the XML leave these at their defaults, 0 and false.
                /// </summary>
                public class ServerConfiguration : IServerConfiguration
                {
                    public int Port { get; set; }
                    public bool UsingSSL { get; set; }
                    public int DiagPort { get; set; }
                    public int MMCPort { get; set; }
                }

                public class SMTPConfiguration : ISMTPConfiguration
                {
                    public string Address { get; set; }
                    public string Login { get; set; }
                    public string Password { get; set; }
                    public int Port { get; set; }
                    public int ReservePort { get; set; }
                    public string ReplyAddress { get; set; }
                }

                public class UpdateServerConfiguration : IUpdateServerConfiguration
                {
                    public string Address { get; set; }
                    public string Login { get; set; }
                    public string Password { get; set; }
                }
            }
        }
    }
}
