/*
 * Tests EncryptionDecryption built from an empty string. The cases cover a text round trip, input
 * that is not Base64, and how IsCanDecryptText answers. They also cover both DecryptDataTable
 * overloads, with and without merging one column into another.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text;
using IxleVel;
using Xunit;

namespace IxleVel.Tests
{
    public class EncryptionDecryptionTests
    {
        [Fact]
        public void Text_LongerThanOneBlock_RoundTrips()
        {
            var ende = new EncryptionDecryption("");
            // The text is long enough to span more than one cipher block.
            string text = "Quarterly report for the third quarter";
            string cipher = ende.EncryptText(text);

            Assert.NotEqual(text, cipher);
            Assert.Equal(text, ende.DecryptText(cipher));
        }

        [Fact]
        public void DecryptText_NotBase64_GivesEmpty()
        {
            // Input that is not Base64 gives an empty string instead of throwing.
            Assert.Equal("", new EncryptionDecryption("").DecryptText("not base64!"));
        }

        [Fact]
        public void IsCanDecryptText_AsWritten()
        {
            var ende = new EncryptionDecryption("");
            // The ciphertext comes from the web class with a separately supplied key and IV, not
            // from this instance.
            byte[] zeroKeyCipher = new EncryptionDecryption_Web().Encrypt(Encoding.Unicode.GetBytes("Quarterly report"), new byte[32], new byte[16]);

            // The test pins the current answers: true for text that is not Base64, false for
            // Base64 from another key.
            Assert.True(ende.IsCanDecryptText("plain text!"));
            Assert.False(ende.IsCanDecryptText(Convert.ToBase64String(zeroKeyCipher)));
        }

        /// <summary>
        /// Builds a one-row table with each column holding this instance's ciphertext.
        /// </summary>
        private static DataTable EncryptedTable(EncryptionDecryption ende)
        {
            var table = new DataTable();
            table.Columns.Add("Name");
            table.Columns.Add("Code");
            table.Rows.Add(ende.EncryptText("Alice"), ende.EncryptText("A1"));
            return table;
        }

        [Fact]
        public void DecryptDataTable_ListFormMerges()
        {
            var ende = new EncryptionDecryption("");
            var columns = new List<string> { "Name", "Code" };

            // The list overload with merge on appends Code in parentheses to Name, as in "Alice
            // (A1)", and leaves Code decrypted on its own.
            DataTable table = ende.DecryptDataTable(EncryptedTable(ende), columns, true, columns);

            Assert.Equal("Alice (A1)", table.Rows[0]["Name"]);
            Assert.Equal("A1", table.Rows[0]["Code"]);
        }

        [Fact]
        public void DecryptDataTable_ArrayFormWithoutMerge()
        {
            var ende = new EncryptionDecryption("");

            // The array overload with merge off and an empty merge list decrypts each column in
            // place.
            DataTable table = ende.DecryptDataTable(EncryptedTable(ende), new[] { "Name", "Code" }, false, new string[0]);

            Assert.Equal("Alice", table.Rows[0]["Name"]);
            Assert.Equal("A1", table.Rows[0]["Code"]);
        }
    }
}
