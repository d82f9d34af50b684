/*
 * Writes a licence file whose signature is 128 random bytes and checks that verification with the
 * shipped public key refuses it, both from a file and from an XML string. A refused licence leaves
 * the object's fields empty. The loaders that skip verification throw instead of loading.
 */
using System;
using System.IO;
using ElteRo;
using Xunit;

namespace Torlafen.Tests
{
    public class LicenseTests
    {
        [Fact]
        public void LicenseKey_LoadAndVeryfi_WithShippedPublicKey_RefusesMadeUpLicence()
        {
            // A fixed seed makes the made-up signature the same on every run.
            var rnd = new Random(3);
            byte[] sign = new byte[128];
            rnd.NextBytes(sign);
            string xml = "<?xml version=\"1.0\" encoding=\"utf-8\"?><License><Data><Login>jan</Login><Psswd>x</Psswd>"
                + "<DataBaseName>fleet</DataBaseName><ClientID>7</ClientID><LicenceID>L-1</LicenceID>"
                + "<ExpirationTime>2099-01-01</ExpirationTime><Modules>Service</Modules></Data>"
                + "<Sign>" + Convert.ToBase64String(sign) + "</Sign></License>";

            // The temp directory, with the licence file, is removed when the block ends.
            using (var dir = new TempDir())
            {
                string file = dir.File("licence.xml");
                File.WriteAllText(file, xml);

                var lic = new LicenseKey();
                Assert.False(lic.LoadAndVeryfi(file, Torlafen.PublicKey.PublicKey.PubKey));
                Assert.False(lic.IsVeryfied);
                // Nothing of the licence is taken over when the check fails.
                Assert.True(string.IsNullOrEmpty(lic.Login));
                Assert.True(string.IsNullOrEmpty(lic.FileName));
                Assert.Equal(default(DateTime), lic.ExpirationTime);

                // The XML-string route refuses the same content.
                Assert.False(new LicenseKey().LoadXMLAndVeryfi(xml, Torlafen.PublicKey.PublicKey.PubKey));
                // The plain loaders that skip the check are blocked.
                Assert.Throws<Exception>(() => new LicenseKey().LoadFromFile(file));
                Assert.Throws<Exception>(() => new LicenseKey().LoadXML(xml));
            }
        }
    }
}
