/*
 * Declares an empty public class with no members.
 */
namespace IxleVel
{
    public class EncryptionDecryption_F
    {
    }
}
