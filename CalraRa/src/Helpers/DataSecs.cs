/*
 * Encrypts and decrypts strings with a password: each call runs the password through PBKDF2 with a
 * fixed salt and iteration count, takes an AES key and IV from it and hands them to AesActions,
 * exchanging cipher text as Base64. Because the derivation is fixed, the same password always
 * gives the same key and IV, so DecryptString can undo EncryptString. Both return an empty string
 * on any exception. Helpers convert between plain strings and SecureString.
 */
using System;
using System.Runtime.InteropServices;
using System.Security;
using System.Security.Cryptography;

namespace CalraRa.Helpers
{
    public static class DataSecs
    {
        private static readonly byte[] salt = new byte[8]
        {
            0,
            0,
            0,
            0,
            0,
            0,
            0,
            0
        };
        /// <summary>
        /// Number of PBKDF2 rounds; changing it, or the salt, changes the derived key and IV, so
        /// text encrypted before can no longer be decrypted.
        /// </summary>
        private const int iterations = 1001;

        public static string EncryptString(string text, SecureString encryptionPassword)
        {
            string encrypted = string.Empty;
            try
            {
                byte[] buffer = null;
                using (AesCryptoServiceProvider cryptoServiceProvider = new AesCryptoServiceProvider())
                {
                    cryptoServiceProvider.BlockSize = 128;
                    cryptoServiceProvider.KeySize = 256;
                    Rfc2898DeriveBytes rfC2898DeriveBytes = new Rfc2898DeriveBytes(DataSecs.ToInsecureString(encryptionPassword), DataSecs.salt, iterations);
                    // 256 / 8 = 32 key bytes are taken first and 128 / 8 = 16 IV bytes next from
                    // the same derived stream; DecryptString must take them in the same order to
                    // get the same pair.
                    cryptoServiceProvider.Key = rfC2898DeriveBytes.GetBytes(cryptoServiceProvider.KeySize / 8);
                    cryptoServiceProvider.IV = rfC2898DeriveBytes.GetBytes(cryptoServiceProvider.BlockSize / 8);
                    cryptoServiceProvider.Mode = CipherMode.CBC;
                    cryptoServiceProvider.Padding = PaddingMode.PKCS7;
                    buffer = AesActions.EncryptStringToBytes_Aes(text, cryptoServiceProvider.Key, cryptoServiceProvider.IV);
                }
                // The result is Base64, so it can be stored or sent as plain text.
                encrypted = buffer == null ? string.Empty : Convert.ToBase64String(buffer);
            }
            catch (Exception ex)
            {
                // Any failure, such as empty text, leaves the result as an empty string.
                string message = ex.Message;
            }
            return encrypted;
        }

        public static string DecryptString(string text, SecureString encryptionPassword)
        {
            string decrypted = string.Empty;
            try
            {
                // Input that is not valid Base64 throws here and ends as an empty result.
                byte[] cipherText = Convert.FromBase64String(text);
                using (AesCryptoServiceProvider cryptoServiceProvider = new AesCryptoServiceProvider())
                {
                    cryptoServiceProvider.BlockSize = 128;
                    cryptoServiceProvider.KeySize = 256;
                    Rfc2898DeriveBytes rfC2898DeriveBytes = new Rfc2898DeriveBytes(DataSecs.ToInsecureString(encryptionPassword), DataSecs.salt, iterations);
                    cryptoServiceProvider.Key = rfC2898DeriveBytes.GetBytes(cryptoServiceProvider.KeySize / 8);
                    cryptoServiceProvider.IV = rfC2898DeriveBytes.GetBytes(cryptoServiceProvider.BlockSize / 8);
                    decrypted = AesActions.DecryptStringFromBytes_Aes(cipherText, cryptoServiceProvider.Key, cryptoServiceProvider.IV);
                }
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
            // Failures and null both come back as an empty string, so callers cannot tell a failed
            // decryption from empty plain text.
            return decrypted ?? "";
        }

        /// <summary>
        /// Copies each character into a SecureString and locks it read-only; the input must not be
        /// null.
        /// </summary>
        public static SecureString ToSecureString(string input)
        {
            SecureString secureString = new SecureString();
            foreach (char ch in input)
                secureString.AppendChar(ch);
            secureString.MakeReadOnly();
            return secureString;
        }

        public static string ToInsecureString(SecureString input)
        {
            string plainText = string.Empty;
            // Copies the secret into an unmanaged BSTR; the finally block zeroes and frees that
            // copy even when the conversion throws.
            IntPtr ptr = Marshal.SecureStringToBSTR(input);
            try
            {
                plainText = Marshal.PtrToStringBSTR(ptr);
            }
            catch (Exception ex)
            {
                string message = ex.Message;
            }
            finally
            {
                Marshal.ZeroFreeBSTR(ptr);
            }
            return plainText;
        }
    }
}
