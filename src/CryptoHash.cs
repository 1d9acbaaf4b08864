/*
 * Turns a string into a hash string of the algorithm chosen by CryptoHashType. GetCryptoHash
 * dispatches MD5, SHA1 and the three SHA-2 sizes to GetHashValue, which encodes with
 * Encoding.Default and returns lowercase hex. SHA1Unicode hashes UTF-16 bytes to hex, and
 * SHA1Base64 hashes ASCII bytes to Base64, so the three SHA-1 variants give different strings for
 * the same input.
 */
using System;
using System.Text;
using System.Security.Cryptography;
namespace IxleVel
{
    /// <summary>
    /// Description	:	Cryptographic Hash - Class
    /// </summary>

    public class CryptoHash
    {
        public CryptoHash()
        {

        }
        /// <summary>
        /// None, and any value not listed, falls to the default branch, which returns a fixed
        /// message string instead of throwing, so callers must compare against that text.
        /// </summary>
        public string GetCryptoHash(string pValue, string pSalt, CryptoHashType pCryptoHashType)
        {
            switch (pCryptoHashType)
            {
                case CryptoHashType.MD5:
                    return GetHashValue(pValue, pCryptoHashType);
                case CryptoHashType.SHA1:
                    return GetHashValue(pValue, pCryptoHashType);
                case CryptoHashType.SHA1Unicode:
                    return GetSHA1Unicode(pValue);
                case CryptoHashType.SHA1Base64:
                    return GetSHA1Base64(pValue);
                case CryptoHashType.SHA256:
                    return GetHashValue(pValue, pCryptoHashType);
                case CryptoHashType.SHA384:
                    return GetHashValue(pValue, pCryptoHashType);
                case CryptoHashType.SHA512:
                    return GetHashValue(pValue, pCryptoHashType);
                default:
                    return "Invalid Hash Type";
            }
        }

        private string GetHashValue(string pValue, CryptoHashType pCryptoHashType)
        {
            // Encoding.Default is the system code page on .NET Framework and UTF-8 on .NET Core,
            // so non-ASCII input can hash differently between runtimes.
            byte[] bValue = System.Text.Encoding.Default.GetBytes(pValue);
            byte[] bHashValue = null;
            switch (pCryptoHashType)
            {
                case CryptoHashType.MD5:
                    bHashValue = System.Security.Cryptography.MD5.Create().ComputeHash(bValue);
                    break;
                case CryptoHashType.SHA1:
                    bHashValue = System.Security.Cryptography.SHA1.Create().ComputeHash(bValue);
                    break;
                case CryptoHashType.SHA256:
                    bHashValue = System.Security.Cryptography.SHA256.Create().ComputeHash(bValue);
                    break;
                case CryptoHashType.SHA384:
                    bHashValue = System.Security.Cryptography.SHA384.Create().ComputeHash(bValue);
                    break;
                case CryptoHashType.SHA512:
                    bHashValue = System.Security.Cryptography.SHA512.Create().ComputeHash(bValue);
                    break;
            }
            StringBuilder bHashString = new StringBuilder();
            // Because of the null check, a type missing from the switch above yields an empty
            // string rather than an exception.
            for (int i = 0; bHashValue != null && i < bHashValue.Length; i++)
            {
                // Format x2 writes each byte as two lowercase hex digits, so MD5 gives 32
                // characters, SHA-256 gives 64 and SHA-512 gives 128.
                bHashString.AppendFormat("{0:x2}", bHashValue[i]);
            }
            return bHashString.ToString();
        }

        private string GetSHA1Unicode(string pValue)
        {
            //Get Byte Array For Unicode Encoding
            Byte[] bValue = new UnicodeEncoding().GetBytes(pValue);

            //Create The SHA1Managed Object
            SHA1Managed objSHA1 = new SHA1Managed();

            //Declare The Variable To Hold The Hashed Value
            string bHashedValue = "";

            //Iterate Over The Hashed Value And Add It To The Hashed Value Variable
            foreach (byte pByte in objSHA1.ComputeHash(bValue))
            {
                // SHA-1's 20 bytes become 40 hex characters; the input bytes are UTF-16, so "a"
                // hashes as the two bytes 61 00.
                bHashedValue += String.Format("{0:x2}", pByte);
            }

            //Return The Hashed Value
            return bHashedValue;
        }

        /// <summary>
        /// ASCII encoding maps characters above 127 to '?', so different non-ASCII inputs can hash
        /// alike. The 20-byte digest becomes 28 Base64 characters.
        /// </summary>
        private string GetSHA1Base64(string pValue)
        {
            //Create The SHA1 Crypto Provider
            SHA1CryptoServiceProvider objSHA1 = new SHA1CryptoServiceProvider();

            //Compute The SHA1 Hash
            byte[] bytResult = objSHA1.ComputeHash(Encoding.ASCII.GetBytes(pValue));

            //Return The Hashed Value
            return Convert.ToBase64String(bytResult);
        }
    }

    /// <summary>
    /// Three SHA-2 sizes numbered from zero; their numbers differ from the matching CryptoHashType
    /// values.
    /// </summary>
    public enum SELLERIXHashAlg
    {
        Enc_SHA256 = 0x00,
        Enc_SHA384 = 0x01,
        Enc_SHA512 = 0x02
    }


    /// <summary>
    /// Values are explicit, so stored numbers keep their meaning only while these assignments stay.
    /// None, the default of an unset field, reaches GetCryptoHash's default branch.
    /// </summary>
    public enum CryptoHashType
    {
        None = 0,
        MD5 = 1,
        SHA1 = 2,
        SHA1Unicode = 3,
        SHA1Base64 = 4,
        SHA256 = 5,
        SHA384 = 6,
        SHA512 = 7
    }
}
