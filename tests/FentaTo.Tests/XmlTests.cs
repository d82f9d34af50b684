/*
 * Tests the XML serialization helper and the localizer. A plain class with settable properties
 * goes to an XML string and to a file, and both come back equal. The file form is written without
 * a declaration or namespaces. The localizer tests write a small app.lng into a fresh folder,
 * initialize from it, look labels up by key and switch languages. They subscribe to the static
 * change event and remove the handler in finally, so other tests do not trigger it.
 */
using System;
using System.IO;
using System.Text;
using Xunit;

namespace FentaTo.Tests
{
    public class Route
    {
        public string Name { get; set; }
        public int Km { get; set; }
        public string[] Stops { get; set; }
    }

    public class XmlTests
    {
        [Fact]
        public void ObjectGoesToXmlStringAndFileAndBack()
        {
            var xs = XmlSerializationSupport.Instance;
            // Non-ASCII letters in Name and Stops check that text survives both round trips
            // unchanged.
            var route = new Route { Name = "Łódź – Kraków", Km = 270, Stops = new[] { "Piotrków", "Częstochowa" } };

            string xml = xs.SerializeToXml(route);
            Route fromString = xs.DeserializeFormXml<Route>(xml);
            string file = Path.Combine(Wait.NewTempDir(), "route.xml");
            // The two true flags are expected to leave out the XML declaration and the namespace
            // attributes, as the asserts on the file text check.
            xs.WriteToFile(file, route, true, true);
            Route fromFile = xs.LoadFromFile<Route>(file);

            Assert.StartsWith("<?xml", xml);
            Assert.Contains("xmlns:xsi", xml);
            string fileText = File.ReadAllText(file);
            Assert.DoesNotContain("<?xml", fileText);
            Assert.DoesNotContain("xmlns:", fileText);
            foreach (Route r in new[] { fromString, fromFile })
            {
                Assert.Equal(route.Name, r.Name);
                Assert.Equal(270, r.Km);
                Assert.Equal(route.Stops, r.Stops);
            }
            Directory.Delete(Path.GetDirectoryName(file), true);
        }

        [Fact]
        public void XmlOfAnotherTypeIsRefused()
        {
            // XML whose root element does not match Route is refused with
            // InvalidOperationException.
            Assert.Throws<InvalidOperationException>(() =>
                XmlSerializationSupport.Instance.DeserializeFormXml<Route>("<Vehicle><Name>x</Name></Vehicle>"));
        }

        static string WriteLng(string body)
        {
            string dir = Wait.NewTempDir();
            // The file is written as UTF-8 with a matching declaration, so the non-ASCII label
            // text reads back correctly.
            File.WriteAllText(Path.Combine(dir, "app.lng"), "<?xml version=\"1.0\" encoding=\"utf-8\"?><localizer>" + body + "</localizer>", Encoding.UTF8);
            return dir;
        }

        [Fact]
        public void LocalizerLooksUpLabelsAndChangesLanguage()
        {
            string dir = WriteLng(
                "<language name=\"Polski\"><module name=\"Main\"><label id=\"Hello\">Cześć</label></module></language>" +
                "<language name=\"English\"><module name=\"Main\"><label id=\"Hello\">Hello</label>" +
                "<label id=\"Two\">one\\r\\ntwo</label></module></language>");
            int raised = 0;
            Localizer.LanguageChangeDelegate onChange = () => raised++;
            Localizer.LanguageChangeEvent += onChange;
            try
            {
                // After this call, English, the second language in the file, is expected to be
                // current.
                Assert.True(Localizer.Initialize(dir, true));
                Assert.Equal("English", Localizer.CurrentLanguage);
                Assert.Equal("Hello", Localizer.LC["Main.Hello"]);
                // The backslash sequences written in the label text come back as a real CR LF.
                Assert.Equal("one\r\ntwo", Localizer.LC["Main.Two"]);
                // An unknown key gives the key in square brackets instead of throwing.
                Assert.Equal("[Main.Bye]", Localizer.LC["Main.Bye"]);

                Assert.True(Localizer.ChangeLanguage("Polski"));

                // Changing the language raises the event exactly once.
                Assert.Equal(1, raised);
                Assert.Equal("Polski", Localizer.CurrentLanguage);
                Assert.Equal("Cześć", Localizer.LC["Main.Hello"]);
            }
            finally
            {
                Localizer.LanguageChangeEvent -= onChange;
                GC.KeepAlive(onChange);
                Directory.Delete(dir, true);
            }
        }

        [Fact]
        public void LocalizerRejectsUnknownLanguagesAndBadFiles()
        {
            // Two labels share the id A, and a lookup of A must give the first one's text.
            string dir = WriteLng("<language name=\"English\"><module name=\"M\"><label id=\"A\">a</label><label id=\"A\">b</label></module></language>");
            string bad = Wait.NewTempDir();
            File.WriteAllText(Path.Combine(bad, "app.lng"), "<translations/>");
            string empty = Wait.NewTempDir();
            int raised = 0;
            Localizer.LanguageChangeDelegate onChange = () => raised++;
            Localizer.LanguageChangeEvent += onChange;
            try
            {
                Assert.True(Localizer.Initialize(dir, false));
                Assert.Equal("a", Localizer.LC["A"]);
                // An unknown language is refused without raising the event or changing the current
                // language.
                Assert.False(Localizer.ChangeLanguage("Klingon"));
                Assert.Equal(0, raised);
                Assert.Equal("English", Localizer.CurrentLanguage);

                // A file with another root element, or a folder with no .lng file, makes
                // Initialize return false.
                Assert.False(Localizer.Initialize(bad, false));
                Assert.False(Localizer.Initialize(empty, false));
            }
            finally
            {
                Localizer.LanguageChangeEvent -= onChange;
                GC.KeepAlive(onChange);
                Directory.Delete(dir, true);
                Directory.Delete(bad, true);
                Directory.Delete(empty, true);
            }
        }
    }
}
