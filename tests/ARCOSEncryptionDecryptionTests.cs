/*
 * Two xUnit facts test ARCOSEncryptionDecryption at level 2. One checks a user-key round trip. The
 * other checks that a stored UDEK entry is chosen by whether its date range covers the start date.
 */
using System;
using IxleVel;
using Xunit;

namespace IxleVel.Tests
{
    public class ARCOSEncryptionDecryptionTests
    {
        [Fact]
        public void Level2_RoundTripsWithUserKey_AndWrongKeyGivesEmpty()
        {
            var arcos = new ARCOSEncryptionDecryption("", 2);
            string cipher = arcos.EncryptText("Quarterly report", "pa55 word", 2, DateTime.Now, null);

            // The level-1 ciphertext made with no key must differ from the level-2 one made with a
            // key.
            Assert.NotEqual(arcos.EncryptText("Quarterly report", "", 1, DateTime.Now, null), cipher);
            Assert.Equal("Quarterly report", arcos.DecryptText(cipher, "pa55 word", 2, DateTime.Now, null));
            // A wrong key yields an empty string instead of an exception.
            Assert.Equal("", arcos.DecryptText(cipher, "wrong", 2, DateTime.Now, null));
        }

        [Fact]
        public void Level2_UsesTheUDEKWhoseDatesCoverTheStartDate()
        {
            var arcos = new ARCOSEncryptionDecryption("", 2);
            // The entry's two halves are level-1 ciphertexts, and its range covers all of 2026.
            arcos.UDEKList.Add(new UDEKStorage
            {
                Id = 1,
                udek1 = arcos.EncryptText("first half", "", 1, DateTime.Now, null),
                udek2 = arcos.EncryptText("second half", "", 1, DateTime.Now, null),
                StartDate = new DateTime(2026, 1, 1),
                EndDate = new DateTime(2026, 12, 31)
            });

            string cipher = arcos.EncryptText("Quarterly report", "ignored", 2, new DateTime(2026, 6, 1), null);

            // The date 2027-06-01 is outside the range, yet the joined plaintext halves work as
            // the key, so the entry's key is udek1 and udek2 decrypted and joined.
            Assert.Equal("Quarterly report", arcos.DecryptText(cipher, "first halfsecond half", 2, new DateTime(2027, 6, 1), null));
            // With a date inside the range, the stored entry's key replaces the passed "ignored"
            // key.
            Assert.Equal("Quarterly report", arcos.DecryptText(cipher, "ignored", 2, new DateTime(2026, 6, 1), null));
        }
    }
}
