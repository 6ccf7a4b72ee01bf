/*
 * Wraps a natively allocated RSA key pair in a disposable managed object. Generate is the only way
 * to get one, because the constructor is private, and it returns null when native generation gives
 * no pointer. Explicit Dispose and the finalizer both free the native object by running its
 * destructor and then deleting it, after which the pointer is cleared.
 */
using System;
using System.Runtime.InteropServices;
using System.Runtime.ExceptionServices;

namespace EvsaTec
{
    /// <summary>
    /// Class representing RSA key pair.
    /// </summary>
    public sealed class KeyPair: IDisposable
    {
        private unsafe WelleVio.KeyPair* _kp;

        /// <summary>
        /// Generates new key pair using system entropy.
        /// </summary>
        /// <param name = "keyLength">Length of the key to be generated.</param>
        /// <returns>A new instance of KeyPair class or null
        /// if unsuccessfull.</returns>
        public static unsafe KeyPair Generate(ushort keyLength)
        {
            KeyPair retval = null;
            WelleVio.KeyPair* kp = WelleVio_NatAux.WelleVio_KeyPair_generate(keyLength);
            if (kp != null)
            {
                retval = new KeyPair(kp);
            }
            return retval;
        }

        private unsafe void destructor()
        {
            if (_kp != null)
            {
                // The destructor must run before delete frees the memory. Setting _kp to null
                // afterwards makes a repeated Dispose a no-op instead of a second free.
                WelleVio_NatAux.WelleVio_KeyPair_dtor(_kp);
                WelleVio_NatAux.WelleVio_KeyPair_delete(_kp);
            }
            _kp = null;
        }
        private unsafe void dispose()
        {
            if (_kp != null)
            {
                WelleVio_NatAux.WelleVio_KeyPair_dtor(_kp);
                WelleVio_NatAux.WelleVio_KeyPair_delete(_kp);
            }
            _kp = null;
        }
        private unsafe KeyPair(WelleVio.KeyPair* kp)
        {
            _kp = kp;
        }

        ~KeyPair()
        {
            Dispose(false);
        }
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
            // The native memory is already released, so finalization is suppressed to skip a
            // redundant pass.
            GC.SuppressFinalize(this);
        }
    }
}
