/*
 * Encrypts and decrypts strings with Triple DES. The key and IV come from SHA-1 hashes resized to
 * the algorithm's sizes. Text is converted as UTF-16 bytes, and ciphertext is carried as Base64.
 * Instances reuse one provider. The static helpers build a new Cipher on each call, so a string
 * only decrypts with the password it was encrypted with. The file also declares the licence
 * operation enum.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace QuariLix.Licence
{
    public class Cipher
    {
        TripleDESCryptoServiceProvider tripleDes = new TripleDESCryptoServiceProvider();

        private byte[] truncateHash(string password, int length)
        {
            SHA1CryptoServiceProvider sha1 = new SHA1CryptoServiceProvider();

            //Hash the key.
            byte[] passwordBytes = System.Text.Encoding.Unicode.GetBytes(password);
            byte[] passwordHash = sha1.ComputeHash(passwordBytes);

            //Truncate or pad the hash.
            System.Array.Resize(ref passwordHash, length);
            return passwordHash;
        }

        public Cipher(string password)
        {
            tripleDes.Key = truncateHash(password, tripleDes.KeySize / 8);
            tripleDes.IV = truncateHash("", tripleDes.BlockSize / 8);
        }

        public string EncryptString(string plainText)
        {
            byte[] plainTextBytes = System.Text.Encoding.Unicode.GetBytes(plainText);
            MemoryStream ms = new MemoryStream();
            CryptoStream encStream = new CryptoStream(ms, tripleDes.CreateEncryptor(), CryptoStreamMode.Write);
            encStream.Write(plainTextBytes, 0, plainTextBytes.Length);
            // Writes the padded final block. Without this step, the last partial block never
            // reaches the stream.
            encStream.FlushFinalBlock();

            return System.Convert.ToBase64String(ms.ToArray());
        }

        public string DecryptString(string encryptedText)
        {
            byte[] encryptedBytes = System.Convert.FromBase64String(encryptedText);
            MemoryStream ms = new MemoryStream();
            CryptoStream decStream = new CryptoStream(ms, tripleDes.CreateDecryptor(), CryptoStreamMode.Write);
            decStream.Write(encryptedBytes, 0, encryptedBytes.Length);
            // Strips the padding. A wrong password or damaged input usually throws a
            // CryptographicException here.
            decStream.FlushFinalBlock();

            return System.Text.Encoding.Unicode.GetString(ms.ToArray());
        }

        public static string EncryptString(string password, string plainText)
        {
            var cipher = new Cipher(password);
            return cipher.EncryptString(plainText);
        }

        public static string DecryptString(string password, string encryptedText)
        {
            var cipher = new Cipher(password);
            return cipher.DecryptString(encryptedText);
        }
    }

    public enum LicenceKeyOperation
    {
        Create,
        Release,
        NotApplicable
    }
}
