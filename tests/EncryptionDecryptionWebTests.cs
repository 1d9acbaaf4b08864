/*
 * Tests EncryptionDecryption_Web with text, byte arrays and files. Separate instances built from
 * the same password must decrypt each other's output. The file test uses three temporary files and
 * deletes them in a finally block. A missing input file must raise FileNotFoundException.
 */
using System.IO;
using System.Text;
using IxleVel;
using Xunit;

namespace IxleVel.Tests
{
    public class EncryptionDecryptionWebTests
    {
        [Fact]
        public void Text_RoundTripsWithPassword_AndWrongPasswordGivesEmpty()
        {
            string cipher = new EncryptionDecryption_Web("pa55 word").Encrypt("Quarterly report");

            Assert.NotEqual("Quarterly report", cipher);
            Assert.Equal("Quarterly report", new EncryptionDecryption_Web("pa55 word").Decrypt(cipher));
            // A wrong password makes Decrypt return an empty string rather than throw.
            Assert.Equal("", new EncryptionDecryption_Web("wrong").Decrypt(cipher));
        }

        [Fact]
        public void Bytes_RoundTripWithDefaultPassword()
        {
            byte[] clear = Encoding.UTF8.GetBytes("Quarterly report");
            // The parameterless constructor uses a default password, so two separate instances can
            // decrypt each other's output.
            byte[] cipher = new EncryptionDecryption_Web().Encrypt(clear);

            Assert.NotEqual(clear, cipher);
            Assert.Equal(clear, new EncryptionDecryption_Web().Decrypt(cipher));
        }

        [Fact]
        public void File_RoundTripsThroughTemporaryFiles()
        {
            // GetTempFileName creates each file empty, so the encrypt and decrypt calls overwrite
            // existing files.
            string plain = Path.GetTempFileName(), cipher = Path.GetTempFileName(), back = Path.GetTempFileName();
            try
            {
                byte[] content = new byte[10000];
                // Seed 1 makes the 10000 random bytes the same on every run.
                new System.Random(1).NextBytes(content);
                File.WriteAllBytes(plain, content);

                // The two-string overload treats its arguments as input and output paths, not as
                // text.
                new EncryptionDecryption_Web("pa55 word").Encrypt(plain, cipher);
                new EncryptionDecryption_Web("pa55 word").Decrypt(cipher, back);

                Assert.NotEqual(content, File.ReadAllBytes(cipher));
                Assert.Equal(content, File.ReadAllBytes(back));
            }
            finally
            {
                // Runs even when an assertion fails, so no temporary file is left behind.
                File.Delete(plain);
                File.Delete(cipher);
                File.Delete(back);
            }
        }

        [Fact]
        public void File_MissingInputThrows()
        {
            // Random names in the temp folder are never created, so this path does not exist.
            string missing = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            string output = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());

            Assert.Throws<FileNotFoundException>(() => new EncryptionDecryption_Web().Encrypt(missing, output));
        }
    }
}
