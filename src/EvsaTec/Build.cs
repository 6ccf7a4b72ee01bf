/*
 * Reports build metadata from the native library. Each method forwards straight to a
 * WelleVio_NatAux function and returns its result, and only the version is cast, to ushort.
 */
using System.Runtime.InteropServices;

namespace EvsaTec
{
    public static class Build
    {
        public static ushort getVersion()
        {
            ushort retval = (ushort) WelleVio_NatAux.WelleVio_getVersion();
            return retval;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public static bool isOutdatedAt(ulong date)
        {
            bool retval = WelleVio_NatAux.WelleVio_isOutdatedAt(date);
            return retval;
        }

        public static ulong getExpirationDate()
        {
            ulong retval = WelleVio_NatAux.WelleVio_getExpirationDate();
            return retval;
        }
    }
}
