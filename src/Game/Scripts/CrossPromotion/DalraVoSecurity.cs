/*
 * Turns a string into base64 cipher text and back with a shared secret. Encryption writes the IV
 * into the memory stream before the CryptoStream appends the encrypted bytes. Decryption splits
 * that same layout apart again, so the two methods only work as a pair with the same secret.
 */
using System;
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace DalraVo.Security
{
    // AES (CBC, PKCS7) with the secret's UTF-8 bytes as the key (32 characters: AES-256).
    // Cipher text is base64 of a random 16-byte IV followed by the encrypted bytes.
    public static class DalraVoSecurity
    {
        public static string EncryptStringAES(string text, string secret)
        {
            using (Aes aes = Aes.Create())
            {
                // Setting Key throws unless the secret's UTF-8 bytes number 16, 24 or 32; a
                // non-ASCII character takes more than one byte.
                aes.Key = Encoding.UTF8.GetBytes(secret);
                // A fresh IV on each call means the same text and secret give a different result
                // every time.
                aes.GenerateIV();
                using (MemoryStream output = new MemoryStream())
                {
                    output.Write(aes.IV, 0, aes.IV.Length);
                    using (ICryptoTransform encryptor = aes.CreateEncryptor())
                    using (CryptoStream crypto = new CryptoStream(output, encryptor, CryptoStreamMode.Write))
                    {
                        byte[] plain = Encoding.UTF8.GetBytes(text);
                        crypto.Write(plain, 0, plain.Length);
                    }
                    // The CryptoStream's using block has closed by here, which flushes the final
                    // padded block; reading the stream inside it would miss that block.
                    return Convert.ToBase64String(output.ToArray());
                }
            }
        }

        public static string DecryptStringAES(string cipherText, string secret)
        {
            byte[] cipher = Convert.FromBase64String(cipherText);
            using (Aes aes = Aes.Create())
            {
                aes.Key = Encoding.UTF8.GetBytes(secret);
                // AES's block size is 128 bits, so the first 16 bytes of the decoded data are
                // taken as the IV.
                int ivLength = aes.BlockSize / 8;
                byte[] iv = new byte[ivLength];
                Array.Copy(cipher, iv, ivLength);
                aes.IV = iv;
                using (ICryptoTransform decryptor = aes.CreateDecryptor())
                {
                    // A wrong secret or altered data usually fails the padding check and throws
                    // CryptographicException; data shorter than 16 bytes already fails in
                    // Array.Copy.
                    byte[] plain = decryptor.TransformFinalBlock(cipher, ivLength, cipher.Length - ivLength);
                    return Encoding.UTF8.GetString(plain);
                }
            }
        }
    }
}
