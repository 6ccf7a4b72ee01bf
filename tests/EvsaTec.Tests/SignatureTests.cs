/*
 * Builds signatures with one shared 1024-bit key that both signs and sits in the certificate,
 * varying only the certificate type and the signing date. The tests check loading and reading back
 * the fields. They also check how IsValid, with and without testmode, reacts to tampered content,
 * test certificates, dates outside the validity window and malformed data.
 */
using System.Security.Cryptography;
using Xunit;

namespace EvsaTec.Tests
{
    public class SignatureTests
    {
        private const ulong CertificateDate = 1700000000;
        private const uint Validity = 31536000;
        /// <summary>
        /// A single static key keeps every signature value at 128 bytes, which the byte offset in
        /// the tampering test relies on.
        /// </summary>
        private static readonly RSA Key = RSA.Create(1024);

        private static byte[] Certified(byte certificateType)
        {
            return Encoded.Certificate(Key, certificateType, 49, CertificateDate, Validity,
                                       ('E', "ann@example.org"), ('N', "Ann Example"));
        }

        private static byte[] Signed(byte certificateType, ulong date)
        {
            return Encoded.Signature(Key, Certified(certificateType), date, new byte[] { 1, 2, 3 });
        }

        [Fact]
        public void Load_ReadsSignatureAndItsCertificate()
        {
            using Signature signature = Signature.Load(Signed(1, CertificateDate + 60));

            Assert.Equal(CertificateDate + 60, signature.Date);
            using (Certificate certificate = signature.Certificate)
            {
                Assert.Equal(1, certificate.Type);
                Assert.Equal(49, certificate.CountryCode);
                Assert.Equal(1024, certificate.KeySize);
                Assert.Equal(CertificateDate, certificate.Date);
                Assert.Equal(Validity, certificate.Validity);
                Assert.False(certificate.IsTest());
                Assert.Equal("ann@example.org", certificate.GetProperty(CertificatePropertyType.Email));
                Assert.Equal("Ann Example", certificate.GetProperty(CertificatePropertyType.Name));
            }
            // Disposing the borrowed certificate leaves the signature's own one in place.
            Assert.True(signature.IsValid());
        }

        [Fact]
        public void IsValid_IsFalseWhenContentChangedAfterSigning()
        {
            byte[] data = Signed(1, CertificateDate + 60);
            // The last content byte stands before the u16 length and the 128-byte signature.
            data[data.Length - 2 - 128 - 1] ^= 1;
            using Signature signature = Signature.Load(data);

            // The hash no longer matches, so even testmode, which skips only the certificate
            // checks, gives false.
            Assert.False(signature.IsValid());
            Assert.False(signature.IsValid(true));
        }

        /// <summary>
        /// Type 0x81 sets the test bit alongside bit 0, and the second case signs one second after
        /// the validity ends. Either case fails only the certificate checks that testmode skips, so
        /// the signature itself still verifies.
        /// </summary>
        [Theory]
        [InlineData(0x81, CertificateDate + 60)]
        [InlineData(1, CertificateDate + Validity + 1)]
        public void IsValid_HoldsOnlyInTestmodeForTestCertificateOrDateOutsideValidity(byte certificateType, ulong date)
        {
            using Signature signature = Signature.Load(Signed(certificateType, date));

            Assert.False(signature.IsValid());
            Assert.True(signature.IsValid(true));
        }

        [Fact]
        public void Load_GivesNullForDataThatEndsEarlyOrHasNoRsaKey()
        {
            byte[] signature = Signed(1, CertificateDate);
            byte[] certificate = Certified(1);

            Assert.Null(Signature.Load(new byte[0]));
            // Dropping the last byte leaves the signature value shorter than its stated length.
            Assert.Null(Signature.Load(signature[..^1]));
            // A content length past the end of the data, beyond what an int holds.
            System.BitConverter.GetBytes(uint.MaxValue).CopyTo(signature, certificate.Length + 8);
            // The offset skips the certificate and its u64 date, landing on the u32 content
            // length.
            Assert.Null(Signature.Load(signature));
            Assert.Null(Certificate.Load(certificate[..^1]));
            // ECDsa.Create gives a key that is not RSA, so importing its SubjectPublicKeyInfo as
            // RSA fails.
            Assert.Null(Certificate.Load(Encoded.Certificate(ECDsa.Create(), 1, 0, CertificateDate, Validity)));
        }
    }
}
