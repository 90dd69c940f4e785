/*
 * Encrypts and decrypts strings with a password, producing and taking Base64 text. Encode derives
 * a 32-byte key from the password with PBKDF2 (Rfc2898DeriveBytes) over a fresh random 32-byte
 * salt. It then encrypts the UTF-8 bytes with Rijndael in CBC mode with PKCS7 padding under a
 * fresh random 32-byte IV and emits salt, IV and ciphertext joined together. Decode splits that
 * same layout apart and repeats the key derivation, so it needs the same password and constants as
 * Encode.
 */
using UnityEngine;
using System;
using System.IO;
using System.Text;

using ProjectUtils;
using System.Security.Cryptography;
using System.Linq;

public class Encoder : IEncoderSave
{
    /// <summary>
    /// Used for both key length and block length: 256 bits, so the key, salt and IV are each
    /// Keysize / 8 = 32 bytes.
    /// </summary>
    private const int Keysize = 256;
    // 1000
    private const int DerivationIterations = 1000;

        public Encoder()
        {
        }


        public  string Encode(string input, string password)
        {
            // A fresh salt and IV on each call make two encodings of the same text differ.
            var saltStringBytes = Generate256BitsOfRandomEntropy();
            var ivStringBytes = Generate256BitsOfRandomEntropy();
            var plainTextBytes = Encoding.UTF8.GetBytes(input);
            var key = new Rfc2898DeriveBytes(password, saltStringBytes, DerivationIterations);
            var keyBytes = key.GetBytes(Keysize / 8);
            using (var symmetricKey = new RijndaelManaged())
            {
                // This is a 256-bit block, not the 128-bit AES block, which is why the IV is 32
                // bytes.
                symmetricKey.BlockSize = Keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;
                using (var encryptor = symmetricKey.CreateEncryptor(keyBytes, ivStringBytes))
                {
                    using (var memoryStream = new MemoryStream())
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                        {
                            cryptoStream.Write(plainTextBytes, 0, plainTextBytes.Length);
                            cryptoStream.FlushFinalBlock();
                            // Output layout: bytes 0 to 31 are the salt, 32 to 63 the IV, then the
                            // ciphertext. A 10-byte input pads to one 32-byte block, giving 96
                            // bytes and 128 Base64 characters.
                            var CipherTextBytes = saltStringBytes;
                            CipherTextBytes= CipherTextBytes.Concat(ivStringBytes).ToArray();
                            CipherTextBytes= CipherTextBytes.Concat(memoryStream.ToArray()).ToArray();
                            memoryStream.Close();
                            cryptoStream.Close();
                            return Convert.ToBase64String(CipherTextBytes);
                        }
                    }
                }
            }
        }


        public  string Decode(string input, string password)
        {
            // Input that is not valid Base64 makes FromBase64String throw a FormatException.
            var inputBytes = Convert.FromBase64String(input);
            var saltStringBytes = inputBytes.Take(Keysize / 8).ToArray();
            var ivStringBytes = inputBytes.Skip(Keysize / 8).Take(Keysize / 8).ToArray();
            // Everything after the first 64 bytes is ciphertext.
            var cipherTextBytes = inputBytes.Skip((Keysize / 8) * 2).Take(inputBytes.Length - ((Keysize / 8) * 2)).ToArray();
            var key = new Rfc2898DeriveBytes(password, saltStringBytes, DerivationIterations);
            var keyBytes = key.GetBytes(Keysize / 8);
            using (var symmetricKey = new RijndaelManaged())
            {
                symmetricKey.BlockSize = Keysize;
                symmetricKey.Mode = CipherMode.CBC;
                symmetricKey.Padding = PaddingMode.PKCS7;
                using (var decryptor = symmetricKey.CreateDecryptor(keyBytes, ivStringBytes))
                {
                    using (var memoryStream = new MemoryStream(cipherTextBytes))
                    {
                        using (var cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                        {
                            // The buffer is sized to the ciphertext because the unpadded plaintext
                            // is never longer; decryptedByteCount trims the decoded string.
                            var plainTextBytes = new byte[cipherTextBytes.Length];
                            var decryptedByteCount = cryptoStream.Read(plainTextBytes, 0, plainTextBytes.Length);
                            memoryStream.Close();
                            cryptoStream.Close();

                            return Encoding.UTF8.GetString(plainTextBytes, 0, decryptedByteCount);
                        }
                    }
                }
            }
        }



        private static byte[] Generate256BitsOfRandomEntropy()
        {
            var randomBytes = new byte[32];
            using (var rngCsp = new RNGCryptoServiceProvider())
            {
                rngCsp.GetBytes(randomBytes);
            }
            return randomBytes;
        }
}
