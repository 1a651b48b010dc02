/*
 * Wraps AES in CBC mode with PKCS7 padding around string data: one method turns text into cipher
 * bytes and the other turns those bytes back into text. Both need the same key and IV, and neither
 * creates or stores them; the caller supplies both.
 */
using System;
using System.IO;
using System.Security.Cryptography;

namespace CalraRa.Helpers
{
    public static class AesActions
    {
        public static byte[] EncryptStringToBytes_Aes(string plainText, byte[] Key, byte[] IV)
        {
            // Empty text is rejected as well as null, both with ArgumentNullException.
            if (plainText == null || plainText.Length <= 0)
                throw new ArgumentNullException("plainText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("IV");
            byte[] encrypted;
            using (AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
            {
                aesCryptoServiceProvider.Key = Key;
                aesCryptoServiceProvider.IV = IV;
                aesCryptoServiceProvider.Mode = CipherMode.CBC;
                aesCryptoServiceProvider.Padding = PaddingMode.PKCS7;
                ICryptoTransform encryptor = aesCryptoServiceProvider.CreateEncryptor(aesCryptoServiceProvider.Key, aesCryptoServiceProvider.IV);
                using (MemoryStream memoryStream = new MemoryStream())
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, encryptor, CryptoStreamMode.Write))
                    {
                        // Disposing the writer closes the CryptoStream, which writes the final
                        // padded block; the bytes are read from the memory stream only after that,
                        // since reading earlier would miss the last block.
                        using (StreamWriter streamWriter = new StreamWriter(cryptoStream))
                            streamWriter.Write(plainText);
                        // PKCS7 always pads, so 5 bytes of UTF-8 text give 16 cipher bytes and
                        // exactly 16 bytes give 32.
                        encrypted = memoryStream.ToArray();
                    }
                }
            }
            return encrypted;
        }

        /// <summary>
        /// Reverses EncryptStringToBytes_Aes; a wrong key or IV, or damaged input, normally
        /// surfaces as a CryptographicException from the padding check while reading.
        /// </summary>
        public static string DecryptStringFromBytes_Aes(byte[] cipherText, byte[] Key, byte[] IV)
        {
            if (cipherText == null || cipherText.Length == 0)
                throw new ArgumentNullException("cipherText");
            if (Key == null || Key.Length == 0)
                throw new ArgumentNullException("Key");
            if (IV == null || IV.Length == 0)
                throw new ArgumentNullException("IV");
            string plainText = null;
            using (AesCryptoServiceProvider aesCryptoServiceProvider = new AesCryptoServiceProvider())
            {
                aesCryptoServiceProvider.Key = Key;
                aesCryptoServiceProvider.IV = IV;
                aesCryptoServiceProvider.Mode = CipherMode.CBC;
                aesCryptoServiceProvider.Padding = PaddingMode.PKCS7;
                ICryptoTransform decryptor = aesCryptoServiceProvider.CreateDecryptor(aesCryptoServiceProvider.Key, aesCryptoServiceProvider.IV);
                using (MemoryStream memoryStream = new MemoryStream(cipherText))
                {
                    using (CryptoStream cryptoStream = new CryptoStream(memoryStream, decryptor, CryptoStreamMode.Read))
                    {
                        // Reads the whole decrypted stream as text in one call.
                        using (StreamReader streamReader = new StreamReader(cryptoStream))
                            plainText = streamReader.ReadToEnd();
                    }
                }
            }
            return plainText;
        }
    }
}
