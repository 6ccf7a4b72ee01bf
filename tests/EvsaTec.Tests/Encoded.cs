/*
 * BinaryWriter writes integers little-endian, so the library's load functions can read these
 * arrays back field by field in the same order.
 */
using System.IO;
using System.Security.Cryptography;
using System.Text;

namespace EvsaTec.Tests
{
    /// <summary>
    /// Writes certificates and signatures in the formats that the native library reads.
    /// </summary>
    internal static class Encoded
    {
        public static byte[] Certificate(AsymmetricAlgorithm key, byte type, ushort countryCode, ulong date, uint validity,
                                         params (char name, string text)[] properties)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(type);
            writer.Write(countryCode);
            writer.Write(date);
            writer.Write(validity);
            // The count and each name take one byte each, and the casts keep only the low byte, so
            // the name 'N' is written as 0x4E.
            writer.Write((byte) properties.Length);
            foreach ((char name, string text) in properties)
            {
                byte[] utf8 = Encoding.UTF8.GetBytes(text);
                writer.Write((byte) name);
                writer.Write((ushort) utf8.Length);
                writer.Write(utf8);
            }
            // Any AsymmetricAlgorithm is accepted here, which lets a test write an ECDsa key that
            // the RSA import then rejects.
            byte[] publicKey = key.ExportSubjectPublicKeyInfo();
            writer.Write((ushort) publicKey.Length);
            writer.Write(publicKey);
            return stream.ToArray();
        }

        public static byte[] Signature(RSA key, byte[] certificate, ulong date, byte[] content)
        {
            MemoryStream stream = new MemoryStream();
            BinaryWriter writer = new BinaryWriter(stream);
            writer.Write(certificate);
            writer.Write(date);
            writer.Write((uint) content.Length);
            writer.Write(content);
            // The signature covers everything written so far: the certificate, the date, the
            // content length and the content. These are the same bytes the loader verifies, which
            // end before the signature length field.
            byte[] value = key.SignData(stream.ToArray(), HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
            writer.Write((ushort) value.Length);
            writer.Write(value);
            return stream.ToArray();
        }
    }
}
