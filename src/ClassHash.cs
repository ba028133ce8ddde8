/*
 * Hashes text for the machine id and the activation request: the SHA-256 of the text's UTF-8
 * bytes, written as a hex string.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace TorpedoUltimate
{
    public class ClassHash
    {
        public string Hash(string Input)
        {
            return Convert.ToHexString(SHA256.HashData(Encoding.UTF8.GetBytes(Input)));
        }
    }
}
