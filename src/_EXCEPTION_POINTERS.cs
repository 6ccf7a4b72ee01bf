/*
 * Declares a 16-byte native value type with a single private, unused field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
internal struct _EXCEPTION_POINTERS
{
	private long data0;
}

#pragma warning restore 0169
