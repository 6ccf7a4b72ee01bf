// Stand-in for the native WelleVio library, which cannot be had here. It is compiled into the
// wrappers' assembly and does the real work with System.Security.Cryptography. Each native object
// goes out as a GCHandle of the managed object that holds its state, cast to its opaque struct.
//
// Formats read by the load functions. Integers are little-endian, dates are seconds since
// 1970-01-01 UTC.
// - Certificate: u8 type (bit 0: signing certificate, bit 7: test certificate), u16 country code
//   (0: self-signed), u64 date, u32 validity in seconds, u8 property count and for each property:
//   u8 name (a CertificatePropertyType value), u16 length, that many bytes of UTF-8 text; then
//   u16 key length and the RSA public key as DER SubjectPublicKeyInfo.
// - Signature: a certificate as above, u64 date, u32 content length and the content, then u16
//   length and the RSA signature (PKCS#1 v1.5, SHA-256) of every byte before that length field.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

internal static unsafe class WelleVio_NatAux
{
    private sealed class CertificateState
    {
        public byte Type;
        public ushort CountryCode;
        public ulong Date;
        public uint Validity;
        public Dictionary<uint, string> Properties = new Dictionary<uint, string>();
        public RSA Key;
    }

    private sealed class SignatureState
    {
        public WelleVio.Certificate* Cert;
        public ulong Date;
        public byte[] Signed;
        public byte[] Value;
    }

    private static void* Out(object state)
    {
        return (void*) GCHandle.ToIntPtr(GCHandle.Alloc(state));
    }

    private static T In<T>(void* native)
    {
        return (T) GCHandle.FromIntPtr((IntPtr) native).Target;
    }

    private static void Free(void* native)
    {
        GCHandle.FromIntPtr((IntPtr) native).Free();
    }

    /// <summary>
    /// Reads count bytes, throwing EndOfStreamException when the data ends before them.
    /// </summary>
    private static byte[] ReadExactly(BinaryReader reader, long count)
    {
        if (count > reader.BaseStream.Length - reader.BaseStream.Position)
        {
            throw new EndOfStreamException();
        }
        return reader.ReadBytes((int) count);
    }

    private static CertificateState ReadCertificate(BinaryReader reader)
    {
        CertificateState retval = new CertificateState();
        retval.Type = reader.ReadByte();
        retval.CountryCode = reader.ReadUInt16();
        retval.Date = reader.ReadUInt64();
        retval.Validity = reader.ReadUInt32();
        for (int count = reader.ReadByte(); count > 0; count--)
        {
            uint name = reader.ReadByte();
            retval.Properties[name] = Encoding.UTF8.GetString(ReadExactly(reader, reader.ReadUInt16()));
        }
        retval.Key = RSA.Create();
        retval.Key.ImportSubjectPublicKeyInfo(ReadExactly(reader, reader.ReadUInt16()), out _);
        return retval;
    }

    public static uint WelleVio_getVersion()
    {
        return 1;
    }

    /// <summary>
    /// 2030-01-01 00:00 UTC.
    /// </summary>
    public static UInt64 WelleVio_getExpirationDate()
    {
        return 1893456000;
    }

    public static bool WelleVio_isOutdatedAt(UInt64 date)
    {
        return date > WelleVio_getExpirationDate();
    }

    /// <summary>
    /// A new RSA key of keyLength bits, or null when that length is refused.
    /// </summary>
    public static WelleVio.KeyPair* WelleVio_KeyPair_generate(UInt16 keyLength)
    {
        try
        {
            RSA key = RSA.Create(keyLength);
            // Generates the key now rather than at its first use.
            key.ExportParameters(false);
            return (WelleVio.KeyPair*) Out(key);
        }
        catch (CryptographicException)
        {
            return null;
        }
    }

    public static void WelleVio_KeyPair_dtor(WelleVio.KeyPair* kp)
    {
        In<RSA>(kp).Dispose();
    }

    public static void WelleVio_KeyPair_delete(WelleVio.KeyPair* kp)
    {
        Free(kp);
    }

    /// <summary>
    /// Null when the data ends early or its key is not an RSA public key.
    /// </summary>
    public static WelleVio.Certificate* WelleVio_Certificate_load(byte* data, UInt32 size)
    {
        try
        {
            BinaryReader reader = new BinaryReader(new MemoryStream(new ReadOnlySpan<byte>(data, (int) size).ToArray()));
            return (WelleVio.Certificate*) Out(ReadCertificate(reader));
        }
        catch (Exception e) when (e is EndOfStreamException || e is CryptographicException)
        {
            return null;
        }
    }

    public static byte WelleVio_Certificate_getType(WelleVio.Certificate* cert)
    {
        return In<CertificateState>(cert).Type;
    }

    public static UInt16 WelleVio_Certificate_getCountryCode(WelleVio.Certificate* cert)
    {
        return In<CertificateState>(cert).CountryCode;
    }

    public static UInt16 WelleVio_Certificate_getKeySize(WelleVio.Certificate* cert)
    {
        return (UInt16) In<CertificateState>(cert).Key.KeySize;
    }

    public static UInt64 WelleVio_Certificate_getDate(WelleVio.Certificate* cert)
    {
        return In<CertificateState>(cert).Date;
    }

    public static UInt32 WelleVio_Certificate_getValidity(WelleVio.Certificate* cert)
    {
        return In<CertificateState>(cert).Validity;
    }

    /// <summary>
    /// The property's text, or null when the certificate has none of that name.
    /// </summary>
    public static string WelleVio_Certificate_getProperty(WelleVio.Certificate* cert, UInt32 type)
    {
        In<CertificateState>(cert).Properties.TryGetValue(type, out string retval);
        return retval;
    }

    public static bool WelleVio_Certificate_isTest(WelleVio.Certificate* cert)
    {
        return (In<CertificateState>(cert).Type & 0x80) != 0;
    }

    /// <summary>
    /// Valid up to date plus validity, and from date on unless testmode.
    /// </summary>
    public static bool WelleVio_Certificate_isValidAt(WelleVio.Certificate* cert, UInt64 date, bool testmode)
    {
        CertificateState state = In<CertificateState>(cert);
        return date <= state.Date + state.Validity && (testmode || date >= state.Date);
    }

    public static void WelleVio_Certificate_dtor(WelleVio.Certificate* cert)
    {
        In<CertificateState>(cert).Key.Dispose();
    }

    public static void WelleVio_Certificate_delete(WelleVio.Certificate* cert)
    {
        Free(cert);
    }

    /// <summary>
    /// Null when the data ends early or its certificate's key is not an RSA public key.
    /// </summary>
    public static WelleVio.Signature* WelleVio_Signature_load(byte* data, UInt32 size)
    {
        try
        {
            byte[] bytes = new ReadOnlySpan<byte>(data, (int) size).ToArray();
            BinaryReader reader = new BinaryReader(new MemoryStream(bytes));
            SignatureState state = new SignatureState();
            CertificateState cert = ReadCertificate(reader);
            state.Date = reader.ReadUInt64();
            ReadExactly(reader, reader.ReadUInt32());
            state.Signed = bytes[..(int) reader.BaseStream.Position];
            state.Value = ReadExactly(reader, reader.ReadUInt16());
            state.Cert = (WelleVio.Certificate*) Out(cert);
            return (WelleVio.Signature*) Out(state);
        }
        catch (Exception e) when (e is EndOfStreamException || e is CryptographicException)
        {
            return null;
        }
    }

    public static UInt64 WelleVio_Signature_getDate(WelleVio.Signature* sign)
    {
        return In<SignatureState>(sign).Date;
    }

    /// <summary>
    /// The signature's own certificate, released with the signature.
    /// </summary>
    public static WelleVio.Certificate* WelleVio_Signature_getCert(WelleVio.Signature* sign)
    {
        return In<SignatureState>(sign).Cert;
    }

    /// <summary>
    /// The signature verifies with its certificate's key; unless testmode, the certificate is also
    /// no test certificate and is valid at the signature's date.
    /// </summary>
    public static bool WelleVio_Signature_isValid(WelleVio.Signature* sign, bool testmode)
    {
        SignatureState state = In<SignatureState>(sign);
        bool retval = In<CertificateState>(state.Cert).Key.VerifyData(state.Signed, state.Value,
                          HashAlgorithmName.SHA256, RSASignaturePadding.Pkcs1);
        if (!testmode)
        {
            retval = retval && !WelleVio_Certificate_isTest(state.Cert)
                     && WelleVio_Certificate_isValidAt(state.Cert, state.Date, false);
        }
        return retval;
    }

    public static void WelleVio_Signature_dtor(WelleVio.Signature* sign)
    {
        WelleVio.Certificate* cert = In<SignatureState>(sign).Cert;
        WelleVio_Certificate_dtor(cert);
        WelleVio_Certificate_delete(cert);
    }

    public static void WelleVio_Signature_delete(WelleVio.Signature* sign)
    {
        Free(sign);
    }
}
