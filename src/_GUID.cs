/*
 * Declares a 16-byte native type, flagged UnsafeValueType, holding one private int field.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

#pragma warning disable 0169

[StructLayout(LayoutKind.Sequential, Size = 16)]
[NativeCppClass]
[UnsafeValueType]
internal struct _GUID
{
	private int data0;
}

#pragma warning restore 0169
