/*
 * An xUnit theory checks GetCryptoHash for every CryptoHashType against fixed digests of one
 * string, with an empty second argument.
 */
using IxleVel;
using Xunit;

namespace IxleVel.Tests
{
    /// <summary>
    /// The SHA1Base64 row is the SHA1 digest's bytes in Base64 rather than lowercase hex. The None
    /// row expects a message string instead of a thrown exception.
    /// </summary>
    public class CryptoHashTests
    {
        // Digests of "Quarterly report" computed outside the library (Python hashlib)
        [Theory]
        [InlineData(CryptoHashType.MD5, "b878f09b440039d0fb8cb3f05ceb405f")]
        [InlineData(CryptoHashType.SHA1, "bc278401728e9b10ce8a13565bb6af510765a9dc")]
        [InlineData(CryptoHashType.SHA1Unicode, "d374d46e5e4c0f53a82a847bd7feda44c97527ba")]
        [InlineData(CryptoHashType.SHA1Base64, "vCeEAXKOmxDOihNWW7avUQdlqdw=")]
        [InlineData(CryptoHashType.SHA256, "a6c06336a71f7d255df7bddf4942ec1817cbcee447d1e18af39f7a88e0b37996")]
        [InlineData(CryptoHashType.SHA384, "b397e3d1826f30be11481a511d58c216f4b78f76fafc453a4d17c54350e6d792badd09adcf7ad8724c66ace959113fea")]
        [InlineData(CryptoHashType.SHA512, "ee68b50644c2ee9f88c7caf90645e15a6fe43d965a78885ee95fde93e8fc5d3d954caa6cd047e505409031f439c356ebe77d1b714e3160663d64887030d4573f")]
        [InlineData(CryptoHashType.None, "Invalid Hash Type")]
        public void GetCryptoHash_GivesDigestOfEachType(CryptoHashType type, string expected)
        {
            // A new CryptoHash is built for each row, so no state carries between cases.
            Assert.Equal(expected, new CryptoHash().GetCryptoHash("Quarterly report", "", type));
        }
    }
}
