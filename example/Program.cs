/*
 * Reads the clock once as Unix seconds and uses that single value for the library's outdated check
 * and for every certificate's validity check. It prints the library version and expiry, then
 * generates a 2048-bit key pair and discards it. For each path in args it reads all bytes, tries
 * them first as a signature and, only if that fails, as a certificate, and prints the fields and
 * properties of whichever one loads.
 */
using System;
using System.IO;

namespace EvsaTec.Example
{
    /// <summary>
    /// Prints what the native library tells of itself, then what each file given holds.
    /// </summary>
    public static class Program
    {
        private static string Date(ulong date)
        {
            // The "u" format prints the instant in UTC in sortable form, so the output does not
            // depend on the local time zone.
            return DateTimeOffset.FromUnixTimeSeconds((long) date).ToString("u");
        }

        private static void Print(Certificate certificate, ulong now)
        {
            Console.WriteLine($"  certificate: Type 0x{certificate.Type:x2}, CountryCode {certificate.CountryCode}, "
                              + $"KeySize {certificate.KeySize}, Date {Date(certificate.Date)}, "
                              + $"Validity {certificate.Validity} s, IsTest {certificate.IsTest()}, "
                              + $"IsValidAt(now) {certificate.IsValidAt(now)}");
            // Enum.GetValues lists every defined property type, and a property the certificate
            // lacks prints as (none) because GetProperty gives null for it.
            foreach (CertificatePropertyType type in Enum.GetValues<CertificatePropertyType>())
            {
                Console.WriteLine($"  {type}: {certificate.GetProperty(type) ?? "(none)"}");
            }
        }

        public static void Main(string[] args)
        {
            ulong now = (ulong) DateTimeOffset.UtcNow.ToUnixTimeSeconds();
            Console.WriteLine($"WelleVio version {Build.getVersion()}, expires {Date(Build.getExpirationDate())}, "
                              + $"outdated now: {Build.isOutdatedAt(now)}");
            using (KeyPair keyPair = KeyPair.Generate(2048))
            {
                Console.WriteLine(keyPair != null ? "2048-bit key pair generated" : "2048-bit key pair refused");
            }
            foreach (string file in args)
            {
                byte[] data = File.ReadAllBytes(file);
                using Signature signature = Signature.Load(data);
                using Certificate certificate = signature == null ? Certificate.Load(data) : null;
                if (signature != null)
                {
                    Console.WriteLine($"{file}: signature, Date {Date(signature.Date)}, "
                                      + $"IsValid() {signature.IsValid()}, IsValid(true) {signature.IsValid(true)}");
                    Print(signature.Certificate, now);
                }
                else if (certificate != null)
                {
                    Console.WriteLine($"{file}: certificate");
                    Print(certificate, now);
                }
                else
                {
                    Console.WriteLine($"{file}: neither a signature nor a certificate");
                }
            }
        }
    }
}
