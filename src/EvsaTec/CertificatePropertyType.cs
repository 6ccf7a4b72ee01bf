using System;

namespace EvsaTec
{
    /// <summary>
    /// Specifying the variant of certificate
    /// property to retrieve.
    /// </summary>
    [Flags]
    public enum CertificatePropertyType : uint
    {
        /// <summary>
        /// Specifies the email address in the
        /// certificate (only first one).
        /// </summary>
        Email = 69u,

        /// <summary>
        /// Specifies the name in the
        /// certificate.
        /// </summary>
        Name = 78u,

        /// <summary>
        /// Specifies the address in the
        /// certificate.
        /// </summary>
        Address = 65u
    }
}
