/*
 * Holds one connection's XOR stream key and the RSA key pair used to pass that key between the two
 * ends. The end holding the private key calls CreateRSAKeys and publishes RsaPublicKey. The other
 * end sets RsaPublicKey, calls CreateSimmetricKey and sends EncryptedKey, and the first end then
 * calls DecryptKey, so both hold the same 32 bytes. Encode and Decode change data only once
 * IsActive is set. A static queue of up to ten pregenerated RSA pairs lets CreateRSAKeys skip key
 * generation.
 */
using FentaTo.Log;
using System.Collections.Generic;
using System.Security.Cryptography;

namespace FentaTo.Communication
{
    public class EncoderDecoder
    {
        /// <summary>
        /// These are the positions in SimetricKey for each direction, kept apart so outgoing and
        /// incoming streams advance independently. Both ends must pass the same bytes through in
        /// the same order, or the positions drift apart.
        /// </summary>
        int DecodeKeyIndex = 0;
        int EncodeKeyIndex = 0;


        bool IsActive = false;
        /// <summary>
        /// When set, the first Decode call switches IsActive on. Because IsActive is shared, this
        /// also turns on Encode from then on.
        /// </summary>
        bool EnableOnDec = false;

        RSAParameters RsaParamsWithPriv;
        string RsaParamsPublicOnly = null;

        byte[] SimetricKey;


        public void Enable()
        {
            IsActive = true;
        }

        public void EnableOnDecode()
        {
            EnableOnDec = true;
        }

        public void Encode(byte[] buff, int offset, int count)
        {
            if (!IsActive)
                return;

            for (int i = 0; i < count; i++)
            {
                // The key is reused cyclically. With a 32-byte key, encoding 40 bytes uses
                // positions 0 to 31 and then 0 to 7, and the next call starts at 8.
                if (EncodeKeyIndex >= SimetricKey.Length)
                    EncodeKeyIndex = 0;

                buff[offset + i] = (byte)(buff[offset + i] ^ SimetricKey[EncodeKeyIndex]);

                EncodeKeyIndex++;
            }
        }

        public void Decode(byte[] buff, int offset, int count)
        {
            if (EnableOnDec)
                IsActive = true;

            if (!IsActive)
                return;

            for (int i = 0; i < count; i++)
            {
                if (DecodeKeyIndex >= SimetricKey.Length)
                    DecodeKeyIndex = 0;

                // XOR is its own inverse, so Decode restores exactly what Encode produced at the
                // same key position.
                buff[offset + i] = (byte)(buff[offset + i] ^ SimetricKey[DecodeKeyIndex]);

                DecodeKeyIndex++;
            }
        }

        public void CreateRSAKeys()
        {
            GetRSAKeys(out RsaParamsWithPriv, out RsaParamsPublicOnly);
        }

        public void CreateSimmetricKey()
        {
            RijndaelManaged rijndael = new RijndaelManaged();
            // A 256-bit key gives SimetricKey 32 bytes, which sets the cycle length in Encode and
            // Decode.
            rijndael.KeySize = 256;
            rijndael.GenerateKey();

            SimetricKey = rijndael.Key;
        }

        public byte[] EncryptedKey()
        {
            RSACryptoServiceProvider RSAcsp = new RSACryptoServiceProvider();
            RSAcsp.FromXmlString(RsaParamsPublicOnly);

            // Passing false selects PKCS#1 v1.5 padding; DecryptKey uses the same setting, so the
            // two match.
            return RSAcsp.Encrypt(SimetricKey, false);
        }

        public void DecryptKey(byte[] cryptedKey)
        {
            RSACryptoServiceProvider RSAcsp = new RSACryptoServiceProvider();
            RSAcsp.ImportParameters(RsaParamsWithPriv);

            SimetricKey = RSAcsp.Decrypt(cryptedKey, false);
        }

        public string RsaPublicKey
        {
            get { return RsaParamsPublicOnly; }
            set { RsaParamsPublicOnly = value; }
        }

        public static void MakeRSAKeys()
        {
            lock (RSAKeysLocker)
            {
                // This caps the pool at ten pairs; further calls return without generating a key.
                if (RSAKeys.Count >= 10)
                    return;

                CretedRSAKeys NewRSAKeys = new CretedRSAKeys();

                RSACryptoServiceProvider RSAcsp = new RSACryptoServiceProvider();
                NewRSAKeys.RsaParamsWithPriv = RSAcsp.ExportParameters(includePrivateParameters: true);
                NewRSAKeys.RsaParamsPublicOnly = RSAcsp.ToXmlString(includePrivateParameters: false);

                RSAKeys.Enqueue(NewRSAKeys);
            }
        }

        public static void GetRSAKeys(out RSAParameters rsaParamsWithPriv, out string rsaParamsPublicOnly)
        {
            lock(RSAKeysLocker)
            {
                if (RSAKeys.Count > 0)
                {
                    CretedRSAKeys finished = RSAKeys.Dequeue();

                    rsaParamsWithPriv = finished.RsaParamsWithPriv;
                    rsaParamsPublicOnly = finished.RsaParamsPublicOnly;

                    return;
                }
            }

            // With the pool empty, a fresh pair is generated outside the lock, so other callers
            // wait only for the queue access and not for key generation.
            RSACryptoServiceProvider RSAcsp = new RSACryptoServiceProvider();
            rsaParamsWithPriv = RSAcsp.ExportParameters(includePrivateParameters: true);
            rsaParamsPublicOnly = RSAcsp.ToXmlString(includePrivateParameters: false);
        }

        static Queue<CretedRSAKeys> RSAKeys = new Queue<CretedRSAKeys>();
        static object RSAKeysLocker = new object();
        class CretedRSAKeys
        {
            public RSAParameters RsaParamsWithPriv;
            public string RsaParamsPublicOnly;
        }
    }
}
