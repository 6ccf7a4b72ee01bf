using System;
using System.Linq;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace EvsaTec
{
    /// <summary>
    /// Class representing VelsaNia signature.
    /// </summary>
    public sealed partial class Signature: IDisposable
    {
        private unsafe WelleVio.Signature* _sign;

        /// <summary>
        /// [ReadOnly]
        /// Signature creation date.
        /// </summary>
        public unsafe ulong Date
        {
            get
            {
                ulong retval = WelleVio_NatAux.WelleVio_Signature_getDate(
                             _sign);
                return retval;
            }
        }
        /// <summary>
        /// [ReadOnly]
        /// Certificate used to create the signature.
        /// </summary>
        public unsafe Certificate Certificate
        {
            // Each read returns a new borrowed, non-owning wrapper. Disposing it leaves the native
            // certificate alone, and it must not be used after this signature is disposed.
            get
            {
                WelleVio.Certificate* cert = WelleVio_NatAux.WelleVio_Signature_getCert(
                             _sign);
                Certificate retval = new Certificate(cert);
                return retval;
            }
        }

        /// <summary>
        /// Checks whether the signature is successfully
        /// verified and its mathematically allright.
        /// </summary>
        /// <param name = "testmode">If true, considers signatures from
        /// test certificates valid and ignores time verification.</param>
        /// <returns>True if it's, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool IsValid([MarshalAs(UnmanagedType.U1)] bool testmode)
        {
            // With testmode false, test-certificate signatures fail and time checks apply.
            bool retval = WelleVio_NatAux.WelleVio_Signature_isValid(
                             _sign, testmode);
            return retval;
        }

        /// <summary>
        /// Checks whether the signature is successfully
        /// verified and its mathematically allright.
        /// </summary>
        /// <returns>True if it's, false otherwise.</returns>
        [return: MarshalAs(UnmanagedType.U1)]
        public bool IsValid()
        {
            bool retval = IsValid(false);
            return retval;
        }

        /// <summary>
        /// Takes over the native signature pointer; its release goes through dispose and destructor
        /// declared with the rest of this partial class.
        /// </summary>
        private unsafe Signature(WelleVio.Signature* sign)
        {
            _sign = sign;
        }
        /// <summary>
        /// Dispose(true) comes from Dispose(); the other branch serves the finalizer path.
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

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }
    }
}
