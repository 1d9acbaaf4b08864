/*
 * Password-based AES encryption for byte arrays, strings and files. Each overload without a key
 * builds a PasswordDeriveBytes from Password and a fixed salt. It takes 32 bytes for the key and
 * then 16 for the IV from that same generator, so the order of the two GetBytes calls decides both
 * values and must match between encrypt and decrypt. The byte-array overloads that take Key and IV
 * do the work for the string and byte overloads. Those return null or an empty string on failure,
 * while the file overloads rethrow.
 */
using System;
using System.Linq;
using System.Text;
using System.Security.Cryptography;
using System.IO;

namespace IxleVel
{
    public class EncryptionDecryption_Web
    {
        /// <summary>
        /// Used only as PasswordDeriveBytes input; the parameterless constructor keeps this
        /// default, so both sides must construct with the same password.
        /// </summary>
        private string Password = "PASSWORD_PLACEHOLDER";
        public EncryptionDecryption_Web()
        { }

        public EncryptionDecryption_Web(string Password)
        { this.Password = Password; }

        /// <summary>
        /// Aes.Create defaults to CBC with PKCS7 padding. Closing the CryptoStream writes the final
        /// padded block into msEncrypt, which is why ToArray comes after Close;
        /// MemoryStream.ToArray still works on a closed stream.
        /// </summary>
        public byte[] Encrypt(byte[] clearData, byte[] Key, byte[] IV)
        {
            try
            {
                MemoryStream msEncrypt = new MemoryStream();

                Aes alg = Aes.Create();
                alg.Key = Key;
                alg.IV = IV;

                CryptoStream csEncrypt = new CryptoStream(msEncrypt, alg.CreateEncryptor(), CryptoStreamMode.Write);

                csEncrypt.Write(clearData, 0, clearData.Length);
                csEncrypt.Close();

                return msEncrypt.ToArray();
            }
            catch
            { return null; }
        }

        public string Encrypt(string clearText)
        {
            try
            {
                byte[] clearBytes = Encoding.Unicode.GetBytes(clearText);
                var passwordDeriveBytes = new PasswordDeriveBytes(this.Password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                // The key is requested before the IV; swapping the calls would derive different
                // values. If the inner Encrypt returns null, ToBase64String throws into the catch
                // and the result is an empty string.
                byte[] encryptedData = Encrypt(clearBytes, passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
                return Convert.ToBase64String(encryptedData);
            }
            catch
            { return ""; }
        }

        public byte[] Encrypt(byte[] clearData)
        {

            try
            {
                var passwordDeriveBytes = new PasswordDeriveBytes(this.Password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                return Encrypt(clearData, passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
            }
            catch
            { return null; }
        }

        public void Encrypt(string fileIn, string fileOut)
        {
            try
            {
                using (FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
                using (FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write))
                {
                    var passwordDeriveBytes = new PasswordDeriveBytes(this.Password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                    Aes alg = Aes.Create();
                    alg.Key = passwordDeriveBytes.GetBytes(32);
                    alg.IV = passwordDeriveBytes.GetBytes(16);

                    CryptoStream csEncrypt = new CryptoStream(fsOut, alg.CreateEncryptor(), CryptoStreamMode.Write);

                    // Reads 4096 bytes at a time until Read returns 0; that last Write passes zero
                    // bytes and writes nothing.
                    int bufferLen = 4096;

                    byte[] buffer = new byte[bufferLen];
                    int bytesRead;
                    do
                    {
                        bytesRead = fsIn.Read(buffer, 0, bufferLen);
                        csEncrypt.Write(buffer, 0, bytesRead);
                    }
                    while (bytesRead != 0);

                    // Closing the CryptoStream writes the final padded block and also closes
                    // fsOut, which the using statement then disposes again.
                    csEncrypt.Close();
                    fsIn.Close();
                }
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Feeds cipherData through the decryptor into ms. Close strips the padding from the last
        /// block and throws on a wrong key or damaged data, which the catch turns into null.
        /// </summary>
        public byte[] Decrypt(byte[] cipherData, byte[] Key, byte[] IV)
        {
            try
            {
                MemoryStream ms = new MemoryStream();

                Aes alg = Aes.Create();

                alg.Key = Key;
                alg.IV = IV;

                CryptoStream cs = new CryptoStream(ms, alg.CreateDecryptor(), CryptoStreamMode.Write);

                cs.Write(cipherData, 0, cipherData.Length);

                cs.Close();

                return ms.ToArray();
            }
            catch
            { return null; }
        }

        public string Decrypt(string cipherText)
        {
            try
            {
                byte[] cipherBytes = Convert.FromBase64String(cipherText);
                var passwordDeriveBytes = new PasswordDeriveBytes(this.Password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                byte[] decryptedData = Decrypt(cipherBytes, passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
                // A null from the inner Decrypt makes GetString throw, so a wrong password or bad
                // Base64 comes back as an empty string.
                return Encoding.Unicode.GetString(decryptedData);
            }
            catch
            { return ""; }
        }

        public byte[] Decrypt(byte[] cipherData)
        {

            try
            {
                var passwordDeriveBytes = new PasswordDeriveBytes(this.Password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                return Decrypt(cipherData, passwordDeriveBytes.GetBytes(32), passwordDeriveBytes.GetBytes(16));
            }
            catch
            { return null; }
        }

        /// <summary>
        /// Mirrors the file Encrypt with the same derivation order and buffer loop, but a decryptor
        /// writes plaintext to fsOut. A padding failure at Close is rethrown.
        /// </summary>
        public void Decrypt(string fileIn, string fileOut)
        {
            try
            {
                using (FileStream fsIn = new FileStream(fileIn, FileMode.Open, FileAccess.Read))
                using (FileStream fsOut = new FileStream(fileOut, FileMode.Create, FileAccess.Write))
                {
                    var passwordDeriveBytes = new PasswordDeriveBytes(this.Password, Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                    Aes alg = Aes.Create();
                    alg.Key = passwordDeriveBytes.GetBytes(32);
                    alg.IV = passwordDeriveBytes.GetBytes(16);

                    CryptoStream csDecrypt = new CryptoStream(fsOut, alg.CreateDecryptor(), CryptoStreamMode.Write);


                    int bufferLen = 4096;

                    byte[] buffer = new byte[bufferLen];
                    int bytesRead;
                    do
                    {
                        bytesRead = fsIn.Read(buffer, 0, bufferLen);
                        csDecrypt.Write(buffer, 0, bytesRead);
                    }
                    while (bytesRead != 0);

                    csDecrypt.Close();
                    fsIn.Close();
                }
            }
            catch (Exception ex)
            { throw ex; }
        }

    }
}
