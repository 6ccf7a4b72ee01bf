/*
 * Declares the 72-byte native certificate type, which EvsaTec.Certificate reaches only through a
 * pointer.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WelleVio
{
	#pragma warning disable 0169

	[StructLayout(LayoutKind.Sequential, Size = 72)]
	[NativeCppClass]
	internal struct Certificate
	{
		private long data0;
	}

	#pragma warning restore 0169
}
