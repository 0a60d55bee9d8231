/*
 * Encrypts text with AES-256 in CBC mode under two keys derived once in the static constructor.
 * The IV is the first 16 bytes of an HMAC-SHA256 of the plaintext and is stored in front of the
 * ciphertext. DecryptText recomputes that HMAC over the recovered text and compares it with the
 * stored IV, so any change is detected.
 */
using System;
using System.Security.Cryptography;
using System.Text;

namespace Welnenix.Platform
{
    /// <summary>
    /// Reversible text cipher for values kept at rest (connection files, passwords): AES-256-CBC
    /// with a synthetic IV (HMAC of the text), so one text always gives the same single Base64 line.
    /// </summary>
    public static class Encryption
    {
        private static readonly byte[] s_Key, s_MacKey;

        static Encryption()
        {
            // PBKDF2 with fixed inputs and 10000 iterations derives the same keys in every
            // process. Successive GetBytes calls return different bytes: the first 32 form the AES
            // key, the next 32 the HMAC key.
            using (var kdf = new Rfc2898DeriveBytes("Welnenix.Platform.Encryption", Encoding.ASCII.GetBytes("WelnenixSalt2017"), 10000))
            {
                s_Key = kdf.GetBytes(32);
                s_MacKey = kdf.GetBytes(32);
            }
        }

        public static string EncryptText(string text)
        {
            // null passes through unchanged.
            if (text == null)
                return null;
            byte[] plain = Encoding.UTF8.GetBytes(text);
            byte[] iv = new byte[16];
            using (var mac = new HMACSHA256(s_MacKey))
                Array.Copy(mac.ComputeHash(plain), iv, 16);
            using (var aes = Aes.Create())
            using (var enc = aes.CreateEncryptor(s_Key, iv))
            {
                // Aes.Create defaults to CBC with PKCS7 padding: a 5-byte text gives one 16-byte
                // block, 32 bytes with the IV, 44 Base64 characters.
                byte[] cipher = enc.TransformFinalBlock(plain, 0, plain.Length);
                byte[] all = new byte[16 + cipher.Length];
                Array.Copy(iv, all, 16);
                Array.Copy(cipher, 0, all, 16, cipher.Length);
                return Convert.ToBase64String(all);
            }
        }

        /// <summary>Throws FormatException or CryptographicException for text that EncryptText did not make.</summary>
        public static string DecryptText(string text)
        {
            if (text == null)
                return null;
            byte[] all = Convert.FromBase64String(text.Trim());
            // Requires the 16-byte IV plus at least one whole block.
            if (all.Length < 32 || all.Length % 16 != 0)
                throw new FormatException("Not an encrypted text");
            byte[] iv = new byte[16];
            Array.Copy(all, iv, 16);
            using (var aes = Aes.Create())
            using (var dec = aes.CreateDecryptor(s_Key, iv))
            {
                // A wrong key or damaged data usually fails here with a padding
                // CryptographicException before the HMAC check.
                byte[] plain = dec.TransformFinalBlock(all, 16, all.Length - 16);
                using (var mac = new HMACSHA256(s_MacKey))
                {
                    byte[] check = mac.ComputeHash(plain);
                    // Only the first 16 HMAC bytes are stored, so only those are compared.
                    for (int i = 0; i < 16; i++)
                        if (check[i] != iv[i])
                            throw new CryptographicException("Encrypted text was altered");
                }
                return Encoding.UTF8.GetString(plain);
            }
        }
    }
}
