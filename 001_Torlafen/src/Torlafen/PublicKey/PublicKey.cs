/*
 * Supplies a fixed RSA public key built from inline exponent and modulus bytes. The key is created
 * on the first read of PubKey and kept in the nullable field, so later reads return the stored
 * value.
 */
using System.Security.Cryptography;

namespace Torlafen.PublicKey
{
    public static class PublicKey
    {
        static RSAParameters? mPubKey;
        public static RSAParameters PubKey
        {
            get
            {
                if (mPubKey.HasValue)
                    return mPubKey.Value;

                RSAParameters key = new RSAParameters();
                key.Exponent = new byte[]
                {
                    0x01,
                    0x00,
                    0x01
                };

                key.Modulus = new byte[]
                {
                    0x00 // RSA_PUBLIC_KEY_MODULUS placeholder
                };
                mPubKey = key;
                return key;
            }
        }
    }
}
