/*
 * Single-layer AES string encryption with the class's fixed key and IV, plus helpers built on it.
 * EncryptText and DecryptText write and read Base64 of UTF-16 text, the same format as the inner
 * layer of ARCOSEncryptionDecryption. IsCanDecryptText probes a string with a separate decryptor.
 * The DecryptDataTable overloads run DecryptText over chosen columns of every row and can then
 * fold extra columns into the first merge column. Decryption failures come back as empty strings,
 * and the table overload returns null on any exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Security.Cryptography;
using System.Text;

namespace IxleVel
{
    public class EncryptionDecryption
    {
        /// <summary>
        /// These strings match those in ARCOSEncryptionDecryption, so text encrypted here decrypts
        /// there at level 1, and the reverse.
        /// </summary>
        internal string MyKey = "+VQyeJ1UPL3nZZw/0oIasbiyrWtWVeyI2uaT/KhxL9I=";
        internal string MyIV = "BpC/pFfUTTzPTGwhi2ejLw==";

        EncryptionDecryption_F ende_f = new EncryptionDecryption_F();

        public EncryptionDecryption(string MyKey)
        {
        }

        //FOR CONVERTING A STRING TO ARRAY OF BYTES
        private byte[] ConvertStringToBytes(string sString)
        { return new UnicodeEncoding().GetBytes(sString); }

        //FOR CONVERTING ARRAY OF BYTES TO A STRING
        private string ConvertBytesToString(byte[] bytes)
        { return new UnicodeEncoding().GetString(bytes); }

        //Args: Param1="PlainText"
        public string EncryptText(string StrPlainText)
        {
            try
            {
                byte[] Key = Convert.FromBase64String(this.MyKey);
                byte[] IV = Convert.FromBase64String(this.MyIV);
                using (AesCryptoServiceProvider objCrypto = new AesCryptoServiceProvider())
                {
                    objCrypto.Key = Key;
                    objCrypto.IV = IV;
                    objCrypto.BlockSize = 128;
                    objCrypto.Padding = PaddingMode.PKCS7;
                    using (MemoryStream msEncrypt = new MemoryStream())
                    {
                        // The encryptor is built from the Key and IV locals directly. The mode is
                        // the provider's default, CBC, so the output depends on both values.
                        using (CryptoStream csEncrypt = new CryptoStream(msEncrypt, objCrypto.CreateEncryptor(Key, IV), CryptoStreamMode.Write))
                        {
                            byte[] bPlainText = Encoding.Unicode.GetBytes(StrPlainText);
                            csEncrypt.Write(bPlainText, 0, bPlainText.Length);
                            // Flushing writes the padded last block before the memory stream is
                            // read, so every output is a multiple of 16 bytes.
                            csEncrypt.FlushFinalBlock();

                            return Convert.ToBase64String(msEncrypt.ToArray());
                        }
                    }
                }
            }
            catch (Exception ex)
            { throw ex; }
        }

        //Args: Param1="EncryptedText"
        public string DecryptText(string EncryptedText)
        {
            String strPlainText = "";
            try
            {
                byte[] Key = Convert.FromBase64String(this.MyKey);
                byte[] IV = Convert.FromBase64String(this.MyIV);
                AesCryptoServiceProvider dCrypto = new AesCryptoServiceProvider();
                byte[] bEncryptedText = Convert.FromBase64String(EncryptedText);
                MemoryStream objMemoryStream = new MemoryStream(bEncryptedText);
                CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, dCrypto.CreateDecryptor(Key, IV), CryptoStreamMode.Read);
                byte[] bPlainText = new byte[bEncryptedText.Length];
                // A buffer as long as the ciphertext is enough, because PKCS7 padding makes the
                // ciphertext longer than the plaintext. Only the intLenText bytes read are
                // decoded.
                int intLenText = objCryptoStream.Read(bPlainText, 0, bPlainText.Length);
                objMemoryStream.Close();
                objCryptoStream.Close();
                strPlainText = Encoding.Unicode.GetString(bPlainText, 0, intLenText);
            }
            catch
            { strPlainText = ""; }
            return strPlainText;
        }

        //FOR CONVERTING A KEY STRING TO ARRAY OF BYTES

        private byte[] ConvertKeyToBytes(string strKey)
        { return System.Text.Encoding.UTF8.GetBytes(strKey); }

        /// <summary>
        /// Returns the opposite of what a decrypt attempt achieved. It returns false when Base64
        /// parsing and decryption with the local key and IV below finish without an exception, and
        /// true when any step throws, including bad Base64 or a padding error.
        /// </summary>
        public bool IsCanDecryptText(string EncryptedText)
        {
            try
            {
                byte[] Key = new byte[32];   // 32 byte all-zero key
                byte[] IV = new byte[16];    // 16 byte all-zero IV

                AesCryptoServiceProvider dCrypto = new AesCryptoServiceProvider();
                byte[] bEncryptedText = Convert.FromBase64String(EncryptedText);
                MemoryStream objMemoryStream = new MemoryStream(bEncryptedText);
                CryptoStream objCryptoStream = new CryptoStream(objMemoryStream, dCrypto.CreateDecryptor(Key, IV), CryptoStreamMode.Read);
                byte[] bPlainText = new byte[bEncryptedText.Length];
                objCryptoStream.Read(bPlainText, 0, bPlainText.Length);
                objMemoryStream.Close();
                objCryptoStream.Close();
                return false;
            }
            catch
            { return true; }
        }

        //Description	: Decrypts entire data table	
        //Arguments		: DataTable to be decrypted, Column Names, merge yes/not, merge Column Names
        //Return Value	:	Decrypted DataTable
        public DataTable DecryptDataTable(DataTable pDataTable, List<string> columnNames, bool merge, List<string> mergeColumnNames)
        {
            // Copies each list into an array of the same size for the array overload. A null list
            // throws here, outside that overload's try block, so the exception reaches the caller.
            string[] ColumnNamesArray = new string[columnNames.Count];
            for (int i = 0; i <= (columnNames.Count - 1); i++)
            {
                ColumnNamesArray[i] = columnNames[i].ToString();
            }

            string[] mergeColumnNamesArray = new string[mergeColumnNames.Count];
            for (int j = 0; j <= (mergeColumnNames.Count - 1); j++)
            {
                mergeColumnNamesArray[j] = mergeColumnNames[j].ToString();
            }

            return DecryptDataTable(pDataTable, ColumnNamesArray, merge, mergeColumnNamesArray);
        }

        //Description	: Decrypts entire data table	- ARCOS
        //Arguments		: DataTable to be decrypted, Column Names, merge yes/not, merge Column Names
        //Return Value	:	Decrypted DataTable
        public DataTable DecryptDataTable(DataTable pDataTable, String[] columnNames, bool merge, String[] mergeColumnNames)
        {
            try
            {
                // Replaces every listed column in every row in place with DecryptText of its
                // string form; values that fail to decrypt become empty strings. A missing column,
                // or one that rejects strings, ends in the catch with null returned, and rows
                // changed before it stay changed.
                for (int i = 0; i <= (pDataTable.Rows.Count - 1); i++)
                {
                    for (int j = 0; j <= (columnNames.Length - 1); j++)
                    {
                        pDataTable.Rows[i][columnNames[j]] = DecryptText(pDataTable.Rows[i][columnNames[j]].ToString());
                    }
                }

                if (merge)
                {
                    // This runs after decryption, so the merged parts are plaintext. Example:
                    // merge columns Item and Code holding "Pump" and "P7" give Item = "Pump (P7)",
                    // and each further column adds another parenthesised group. An empty merge
                    // array throws at index 0 and ends in the catch.
                    for (int j = 0; j <= (pDataTable.Rows.Count - 1); j++)
                    {
                        string strNewValue = pDataTable.Rows[j][mergeColumnNames[0]].ToString();
                        for (int i = 1; i <= (mergeColumnNames.Length - 1); i++)
                        {
                            strNewValue = strNewValue + " (" + pDataTable.Rows[j][mergeColumnNames[i]].ToString() + ")";
                        }
                        pDataTable.Rows[j][mergeColumnNames[0]] = strNewValue;
                    }
                }

                return pDataTable;
            }
            catch
            { return null; }
        }
    }
}
