/*
 * Holds one user key record: two encrypted key halves and the date window in which
 * ARCOSEncryptionDecryption selects it.
 */
using System;

namespace IxleVel
{
    public class UDEKStorage
    {
        public int Id { get; set; }
        public string udek1 { get; set; }
        public string udek2 { get; set; }
        public DateTime StartDate { get; set; }
        public DateTime? EndDate { get; set; }
    }
}
