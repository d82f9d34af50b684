using System.Xml;
using Xunit;

namespace FentaTo.Tests
{
    public class XmlHelperTests
    {
        [Fact]
        public void PutValueUnderContextNodeIsReadBackFromTheDocument()
        {
            XmlHelper hlp = new XmlHelper(new XmlDocument());
            hlp.Node = hlp.CreateNodes("Cfg");
            hlp.PutValue("/A/B", 5);
            hlp.PutValue("/On", true);

            XmlDocument doc = new XmlDocument();
            doc.LoadXml(hlp.OwnerDoc.InnerXml);
            XmlHelper read = new XmlHelper(doc);
            Assert.Equal(5, read.GetInt("Cfg/A/B", 0));
            Assert.True(read.GetBool("Cfg/On", false));
            Assert.Equal("x", read.GetString("Cfg/Missing", "x"));
        }
    }
}
