/*
 * Declares a contract that signs a string and verifies a string against a signature.
 */
using System;
using System.Security.Cryptography;
using FentaTo.Log;

namespace FentaTo.Signature
{
    public interface ISignatureProvider
    {
        string Sign(String data);

        bool Verify(String data, String sign);
    }
}
