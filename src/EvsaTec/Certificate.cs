using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace EvsaTec
{
    /// <summary>
    /// Class representing VelsaNia certificate.
    /// </summary>
    public sealed class Certificate: IDisposable
    {
        /// <summary>
        /// True only when this wrapper owns the native certificate and must free it. Certificates
        /// obtained from a signature are borrowed, so disposing them frees nothing.
        /// </summary>
        bool _managed;
        private unsafe WelleVio.Certificate* _cert;

        /// <summary>
        /// [ReadOnly]
        /// Specifies certificate type encoded as byte where LSB is signing certificate bit and
        /// MSB is test certificate bit.
        /// </summary>
        public unsafe byte Type
        {
            get
            {
                byte retval = WelleVio_NatAux.WelleVio_Certificate_getType(
                             _cert);
                return retval;
            }
        }
        /// <summary>
        /// [ReadOnly]
        /// Specifies country code or 0 if certificate is self-signed.
        /// </summary>
        public unsafe ushort CountryCode
        {
            get
            {
                ushort retval = WelleVio_NatAux.WelleVio_Certificate_getCountryCode(
                             _cert);
                return retval;
            }
        }
        /// <summary>
        /// [ReadOnly]
        /// Specifies key size.
        /// </summary>
        public unsafe ushort KeySize
        {
            get
            {
                ushort retval = WelleVio_NatAux.WelleVio_Certificate_getKeySize(
                             _cert);
                return retval;
            }
        }
        /// <summary>
        /// [ReadOnly]
        /// Specifies creation date.
        /// </summary>
        public unsafe ulong Date
        {
            get
            {
                ulong retval = WelleVio_NatAux.WelleVio_Certificate_getDate(
                             _cert);
                return retval;
            }
        }
        /// <summary>
        /// [ReadOnly]
        /// Specifies certificate validity duration.
        /// </summary>
        public unsafe uint Validity
        {
            get
            {
                uint retval = WelleVio_NatAux.WelleVio_Certificate_getValidity(
                             _cert);
                return retval;
            }
        }

        /// <summary>
        /// Checks whether the certificate is for testing purposes.
        /// </summary>
        /// <returns>True if it is, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsTest()
        {
            bool retval = WelleVio_NatAux.WelleVio_Certificate_isTest(
                             _cert);
            return retval;
        }

        /// <summary>
        /// Checks whether the certificate is valid at specified date.
        /// </summary>
        /// <param name = "date">Date to check validity at.</param>
        /// <param name = "testmode">Consider certificate valid if it's going to be valid in future
        /// from [date].</param>
        /// <returns>True if it is, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValidAt(ulong date,
                                     [MarshalAs(UnmanagedType.U1)] bool testmode)
        {
            bool retval = WelleVio_NatAux.WelleVio_Certificate_isValidAt(
                             _cert, date, testmode);
            return retval;
        }

        /// <summary>
        /// Checks whether the certificate is valid at specified date.
        /// </summary>
        /// <param name = "date">Date to check validity at.</param>
        /// <returns>True if it is, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValidAt(ulong date)
        {
            bool retval = WelleVio_NatAux.WelleVio_Certificate_isValidAt(
                             _cert, date, false);
            return retval;
        }

        /// <summary>
        /// Loads a certificate from its encoded form; the returned wrapper owns it.
        /// </summary>
        /// <param name = "data">Encoded certificate.</param>
        /// <returns>A new instance of Certificate class or null
        /// if unsuccessfull.</returns>
        public static unsafe Certificate Load(byte[] data)
        {
            Certificate retval = null;
            fixed (byte* pdata = data)
            {
                WelleVio.Certificate* cert = WelleVio_NatAux.WelleVio_Certificate_load(pdata, (UInt32) data.Length);
                if (cert != null)
                {
                    retval = new Certificate(cert, true);
                }
            }
            return retval;
        }

        /// <summary>
        /// Retrieves a property of the certificate.
        /// </summary>
        /// <param name = "type">Variant of the property to retrieve.</param>
        /// <returns>The property's text or null if the certificate has none.</returns>
        public unsafe string GetProperty(CertificatePropertyType type)
        {
            string retval = WelleVio_NatAux.WelleVio_Certificate_getProperty(
                             _cert, (UInt32) type);
            return retval;
        }

        /// <summary>
        /// Finalizer-path cleanup. It frees only an owned certificate, running dtor before delete.
        /// Clearing the pointer makes a repeated call do nothing.
        /// </summary>
        private unsafe void destructor()
        {
            if (_managed)
            {
                if (_cert != null)
                {
                    WelleVio_NatAux.WelleVio_Certificate_dtor(_cert);
                    WelleVio_NatAux.WelleVio_Certificate_delete(_cert);
                }
                _cert = null;
            }
        }

        /// <summary>
        /// Borrowed wrapper: the native object belongs to its creator (for example a Signature), so
        /// it must not outlive that owner.
        /// </summary>
        internal unsafe Certificate(WelleVio.Certificate* cert)
        {
            _managed = false;
            _cert = cert;
        }

        /// <summary>
        /// Owning wrapper. The owned argument is ignored; choosing this overload is what marks
        /// ownership.
        /// </summary>
        private unsafe Certificate(WelleVio.Certificate* cert, bool owned)
        {
            _managed = true;
            _cert = cert;
        }

        ~Certificate()
        {
            Dispose(false);
        }
        private unsafe void dispose()
        {
            if (_managed)
            {
                if (_cert != null)
                {
                    WelleVio_NatAux.WelleVio_Certificate_dtor(_cert);
                    WelleVio_NatAux.WelleVio_Certificate_delete(_cert);
                }
                _cert = null;
            }
        }
        /// <summary>
        /// With this attribute, corrupted-state exceptions raised by native cleanup can reach this
        /// method instead of bypassing it.
        /// </summary>
        [HandleProcessCorruptedStateExceptions]
        protected void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                dispose();
            }
            else
            {
                destructor();
            }
        }

        /// <summary>
        /// Suppressing finalization after explicit disposal keeps native memory from being freed
        /// twice.
        /// </summary>
        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
