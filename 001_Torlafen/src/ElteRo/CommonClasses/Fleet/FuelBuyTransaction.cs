/*
 * Stores one fuel purchase together with its raw transaction XML in Details. TransactionData
 * parses that XML lazily into a Transakcja on first read and caches the result. Match searches the
 * text of the top-level child elements for a substring.
 */
using System;
using System.Linq;
using System.Xml;
using ElteRo.CommonClasses.Orlen;

namespace ElteRo.CommonClasses.Fleet
{
    public class FuelBuyTransaction
    {
        public long IdTransaction { get; set; }
        public DateTime Time { get; set; }
        public int? IdMeasureObject { get; set; }
        public string Details { get; set; }

        private ITransactionData TransactionDataValue;
        public ITransactionData TransactionData
        {
            get
            {
                // Parses only once: after a value is cached, later changes to Details are not
                // reflected, and empty Details yields null.
                if (TransactionDataValue == null && !String.IsNullOrEmpty( Details ))
                {
                    FentaTo.XmlSerializationSupport serializer = FentaTo.XmlSerializationSupport.Instance;
                    TransactionDataValue = serializer.DeserializeFormXml<Transakcja>( Details ); 
                }

                return TransactionDataValue;
            }
        }

        public bool Match( string findText )
        {
            if (String.IsNullOrEmpty( Details ))
                return false;

            try
            {
                XmlDocument doc = new XmlDocument();
                doc.XmlResolver = null;
                doc.LoadXml( Details );

                // Only direct children of the document's first node are checked, though each
                // InnerText includes all of its nested text.
                foreach (XmlNode elem in doc.FirstChild.ChildNodes)
                {
                    // The element text is lowercased but findText is not, so only lowercase search
                    // text can match; any parse failure below counts as no match.
                    if (!String.IsNullOrEmpty( elem.InnerText ) && elem.InnerText.ToLower().Contains( findText ))
                        return true;
                }

                return false;
            }
            catch
            {
                return false;
            }
        }
    }
}
