/*
 * Encrypts and decrypts strings in one or two AES layers, with text turned into UTF-16 bytes and
 * ciphertext carried as Base64. EncryptText always applies an inner layer with the class's fixed
 * key and IV. At level 2 it may wrap that Base64 result in an outer layer keyed by a SHA-256 hash
 * of a user key, which is rebuilt from two encrypted halves in the first UDEKList entry whose date
 * window covers startDate. DecryptText removes the layers in reverse order, so both sides need the
 * same level, startDate, UDEKList contents and user key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IxleVel
{
    public class ARCOSEncryptionDecryption
    {
        /// <summary>
        /// The same Base64 key and IV strings appear in EncryptionDecryption, so that class's
        /// single layer reads and writes the same ciphertext as the inner layer here.
        /// </summary>
        internal string MyKey = "+VQyeJ1UPL3nZZw/0oIasbiyrWtWVeyI2uaT/KhxL9I=";
        internal string MyIV = "BpC/pFfUTTzPTGwhi2ejLw==";

        public ARCOSEncryptionDecryption(string uKey, int Level)
        {
        }

        /// <summary>
        /// Any level other than 2 returns the inner layer alone, and a failure at any step is
        /// rethrown to the caller.
        /// </summary>
        public string EncryptText(string StrPlainText, string UKey, int levelEncryption, DateTime? startDate, DateTime? EndDate)
        {
            try
            {
                string strCipherText, Encrypted;
                SHA256 objHash = new SHA256Cng();
                byte[] Key = Convert.FromBase64String(this.MyKey);
                byte[] IV = Convert.FromBase64String(this.MyIV);
                strCipherText = Encryption(StrPlainText, Key, IV);

                // An entry matches when StartDate <= startDate <= EndDate and EndDate is not null;
                // a null startDate matches nothing, since lifted comparisons with null are false.
                // Example: an entry from 1 Jan to 31 Jan matches a startDate of 15 Jan but not one
                // of 1 Feb.
                if (levelEncryption == 2)  //Yes Encryption-Uek With USER encryption using UEK
                {
                    //Get User Password based on Start date and Delete Date
                    var userKeySData = UDEKList.FirstOrDefault(i => startDate >= i.StartDate &&
                                                        (startDate <= i.EndDate && i.EndDate != null));
                    if (userKeySData != null)
                    {
                        // Each half is stored under the inner layer alone (level 1), so it is
                        // decrypted with the fixed key and the two plaintexts are concatenated.
                        // The result replaces whatever UKey the caller passed, and a half that
                        // fails to decrypt adds nothing to it.
                        UKey = DecryptText(userKeySData.udek1, "", 1, DateTime.Now, null) + DecryptText(userKeySData.udek2, "", 1, DateTime.Now, null);
                    }

                    // With no stored or passed user key, the outer layer is skipped and the inner
                    // ciphertext is returned unchanged.
                    if (UKey != "")
                    {
                        // SHA-256 turns a user key of any length into the 32 bytes AES-256 needs.
                        // The IV hashes a constant string, so it is the same on every call.
                        Key = objHash.ComputeHash(Encoding.UTF8.GetBytes(UKey));
                        IV = objHash.ComputeHash(Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                        // Keeps the first 16 of the 32 hash bytes, the AES block and IV length.
                        Array.Resize(ref IV, 16);
                        // The outer layer encrypts the inner layer's Base64 text, which Encryption
                        // encodes again as UTF-16 bytes.
                        Encrypted = Encryption(strCipherText, Key, IV);
                    }
                    else
                    { Encrypted = strCipherText; }
                }
                else
                { Encrypted = strCipherText; }

                return Encrypted;
            }
            catch (Exception ex)
            { throw ex; }
        }

        /// <summary>
        /// Builds the encryptor from bKey and bIV directly, and pads with PKCS7. Example: "abc" is
        /// 6 UTF-16 bytes, padded to one 16-byte block, giving 24 Base64 characters.
        /// </summary>
        internal string Encryption(string StrPlainText, byte[] bKey, byte[] bIV)
        {
            using (AesCryptoServiceProvider objCrypto = new AesCryptoServiceProvider())
            {
                objCrypto.Key = bKey;
                objCrypto.IV = bIV;
                objCrypto.BlockSize = 128;
                objCrypto.Padding = PaddingMode.PKCS7;
                using (MemoryStream msEncrypt = new MemoryStream())
                {
                    using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, objCrypto.CreateEncryptor(bKey, bIV), CryptoStreamMode.Write))
                    {
                        byte[] bPlainText = Encoding.Unicode.GetBytes(StrPlainText);
                        csEncrypt.Write(bPlainText, 0, bPlainText.Length);
                        // Writes the padded final block into msEncrypt; without it, ToArray would
                        // miss the last block.
                        csEncrypt.FlushFinalBlock();

                        return Convert.ToBase64String(msEncrypt.ToArray());
                    }
                }
            }
        }

        /// <summary>
        /// Reverses EncryptText. At level 2 it finds the user key the same way and removes the
        /// outer layer, then it always removes the inner fixed-key layer. Any exception, such as
        /// bad Base64, a wrong key or a padding error, comes back as an empty string instead of a
        /// throw.
        /// </summary>
        public string DecryptText(string EncryptedText, string UKey, int levelEncryption, DateTime? startDate, DateTime? EndDate)
        {
            try
            {

                string strCipherText = "";

                SHA256 objHash = new SHA256Cng();
                if (levelEncryption == 2)
                {
                    //Get User Password based on Start date and Delete Date
                    var userKeySData = UDEKList.FirstOrDefault(i => startDate >= i.StartDate &&
                                                        (startDate <= i.EndDate && i.EndDate != null));
                    if (userKeySData != null)
                    {
                        UKey = DecryptText(userKeySData.udek1, "", 1, DateTime.Now, null) + DecryptText(userKeySData.udek2, "", 1, DateTime.Now, null);
                    }

                    if (UKey != "")
                    {
                        var Key = objHash.ComputeHash(Encoding.UTF8.GetBytes(UKey));
                        var IV = objHash.ComputeHash(Encoding.ASCII.GetBytes("SALT_PLACEHOLDER"));
                        Array.Resize(ref IV, 16);
                        strCipherText = Decryption(EncryptedText, Key, IV);
                    }
                    else
                    { strCipherText = EncryptedText; }
                }
                else
                {
                    // Other levels, and level 2 without a user key, treat the input as inner-layer
                    // ciphertext.
                    strCipherText = EncryptedText;
                }

                byte[] Key1 = Convert.FromBase64String(this.MyKey);
                byte[] IV1 = Convert.FromBase64String(this.MyIV);
                return Decryption(strCipherText, Key1, IV1);
            }
            catch (Exception)
            {
                return "";
            }
        }

        /// <summary>
        /// The provider's default CBC mode and PKCS7 padding must match Encryption for the round
        /// trip to work. The buffer is as long as the ciphertext, which covers the plaintext
        /// because padding only adds bytes. Only the intLenText bytes the read returned are decoded
        /// as UTF-16.
        /// </summary>
        private string Decryption(string EncryptedText, byte[] bKey, byte[] bIV)
        {
            AesCryptoServiceProvider dCrypto = new AesCryptoServiceProvider();
            byte[] bEncryptedText = Convert.FromBase64String(EncryptedText);
            MemoryStream objMemoryStream = new MemoryStream(bEncryptedText);
            CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, dCrypto.CreateDecryptor(bKey, bIV), CryptoStreamMode.Read);
            byte[] bPlainText = new byte[bEncryptedText.Length];
            int intLenText = objCryptoStream.Read(bPlainText, 0, bPlainText.Length);
            objMemoryStream.Close();
            objCryptoStream.Close();
            return Encoding.Unicode.GetString(bPlainText, 0, intLenText);
        }

        /// <summary>
        /// The date-windowed user key records consulted at level 2. Callers fill this list before
        /// encrypting or decrypting, and its order decides which entry wins when windows overlap.
        /// </summary>
        public List<UDEKStorage> UDEKList = new List<UDEKStorage>();
    }
}
