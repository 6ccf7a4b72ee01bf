using System;

namespace EvsaTec
{
    public sealed partial class Signature
    {
        /// <summary>
        /// Loads a signature from its encoded form.
        /// </summary>
        /// <param name = "data">Encoded signature.</param>
        /// <returns>A new instance of Signature class or null
        /// if unsuccessfull.</returns>
        public static unsafe Signature Load(byte[] data)
        {
            Signature retval = null;
            fixed (byte* pdata = data)
            {
                WelleVio.Signature* sign = WelleVio_NatAux.WelleVio_Signature_load(pdata, (UInt32) data.Length);
                if (sign != null)
                {
                    retval = new Signature(sign);
                }
            }
            return retval;
        }

        /// <summary>
        /// Runs dtor, which also releases the signature's certificate, and then delete on the
        /// native signature. Nulling the pointer makes disposing twice harmless.
        /// </summary>
        private unsafe void destructor()
        {
            if (_sign != null)
            {
                WelleVio_NatAux.WelleVio_Signature_dtor(_sign);
                WelleVio_NatAux.WelleVio_Signature_delete(_sign);
            }
            _sign = null;
        }
        private unsafe void dispose()
        {
            if (_sign != null)
            {
                WelleVio_NatAux.WelleVio_Signature_dtor(_sign);
                WelleVio_NatAux.WelleVio_Signature_delete(_sign);
            }
            _sign = null;
        }

        ~Signature()
        {
            Dispose(false);
        }
    }
}
