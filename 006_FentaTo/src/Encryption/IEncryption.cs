/*
 * Declares paired encrypt and decrypt operations for strings and for byte arrays.
 */
using System.Security.Cryptography;
using FentaTo.Log;

namespace FentaTo.Encryption
{
    public interface IEncryption
    {
        string Encrypt(string decrypted);

        string Decrypt(string encrypted);

        byte[] Encrypt(byte[] buffer);

        byte[] Decrypt(byte[] buffer);
    }
}
