/*
 * Loads a certificate with one property and checks its validity window: the end date, Date +
 * Validity, still counts; a second before Date counts only in testmode; a second after the end
 * fails even in testmode. It also checks that a missing property gives null and that disposing
 * twice is harmless.
 */
using System.Security.Cryptography;
using Xunit;

namespace EvsaTec.Tests
{
    public class CertificateTests
    {
        private const ulong Date = 1700000000;
        private const uint Validity = 31536000;

        [Fact]
        public void Load_GivesOwnedCertificateValidOnlyWithinItsValidity()
        {
            using RSA key = RSA.Create(1024);
            Certificate certificate = Certificate.Load(Encoded.Certificate(key, 1, 0, Date, Validity, ('N', "Ann Example")));

            Assert.True(certificate.IsValidAt(Date + Validity));
            Assert.False(certificate.IsValidAt(Date - 1));
            Assert.True(certificate.IsValidAt(Date - 1, true));
            Assert.False(certificate.IsValidAt(Date + Validity + 1, true));
            Assert.Null(certificate.GetProperty(CertificatePropertyType.Address));
            certificate.Dispose();
            certificate.Dispose();
        }
    }
}
