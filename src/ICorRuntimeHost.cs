/*
 * Declares an 8-byte native value type whose only field is private and never read.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 8)]
[NativeCppClass]
internal struct ICorRuntimeHost
{
	private long data0;
}

#pragma warning restore 0169
