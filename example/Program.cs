/*
 * Runs a console demo that takes a text and a password, prints the text's SHA256 hash, then
 * round-trips it through three ciphers and prints each ciphertext beside its decryption. The ARCOS
 * and web ciphers use the password, while EncryptionDecryption is built from an empty string. Each
 * round trip depends on decrypting with the same instance and the same arguments used for
 * encryption.
 */
using System;
using IxleVel;

namespace IxleVel.Example
{
    class Program
    {
        //Args: Param1="Text", Param2="Password"
        static void Main(string[] args)
        {
            // Anything other than exactly two arguments prints usage and exits before any hashing
            // or encryption runs.
            if (args.Length != 2)
            {
                Console.WriteLine("Usage: Example <text> <password>");
                return;
            }
            string text = args[0], password = args[1];

            Console.WriteLine("SHA256: " + new CryptoHash().GetCryptoHash(text, "", CryptoHashType.SHA256));

            var ende = new EncryptionDecryption("");
            string endeCipher = ende.EncryptText(text);
            Console.WriteLine("EncryptionDecryption: " + endeCipher + " -> " + ende.DecryptText(endeCipher));

            var arcos = new ARCOSEncryptionDecryption(password, 2);
            // The decrypt call below repeats the password, 2, DateTime.Now and null, so it mirrors
            // this call.
            string arcosCipher = arcos.EncryptText(text, password, 2, DateTime.Now, null);
            Console.WriteLine("ARCOSEncryptionDecryption: " + arcosCipher + " -> " + arcos.DecryptText(arcosCipher, password, 2, DateTime.Now, null));

            var web = new EncryptionDecryption_Web(password);
            string webCipher = web.Encrypt(text);
            Console.WriteLine("EncryptionDecryption_Web: " + webCipher + " -> " + web.Decrypt(webCipher));
        }
    }
}
