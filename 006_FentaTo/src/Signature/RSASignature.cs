/*
 * Signs and verifies UTF-8 text with RSA over a SHA-512 hash, using one fixed set of RSA
 * parameters given at construction. Each call imports those parameters into a fresh provider. Sign
 * therefore needs the private key parts, while Verify needs only the public ones. Signatures are
 * passed around as Base64 text.
 */
using System;
using System.Text;
using System.Security;
using System.Security.Cryptography;

namespace FentaTo.Signature
{
    public class RSASignature : ISignatureProvider
    {
        readonly RSAParameters Parameters;

        public RSASignature(RSAParameters rsaParams)
        {
            this.Parameters = rsaParams;    
        }

        public string Sign(string datatoSign)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(this.Parameters);
                byte[] data = Encoding.UTF8.GetBytes(datatoSign);

                //Create a signature for HashValue and return it.
                byte[] signedData = rsa.SignData(data, 
                    CryptoConfig.MapNameToOID("SHA512"));

                return Convert.ToBase64String(signedData);
            }
        }

        public bool Verify(string signedData, string sign)
        {
            using (RSACryptoServiceProvider rsa = new RSACryptoServiceProvider())
            {
                rsa.ImportParameters(this.Parameters);
                byte[] data = Encoding.UTF8.GetBytes(signedData);
                // A sign string that is not valid Base64 throws FormatException here instead of
                // returning false.
                byte[] signature = Convert.FromBase64String(sign);
                return rsa.VerifyData(data, 
                    CryptoConfig.MapNameToOID("SHA512"), signature);
            }
        }
    }
}
