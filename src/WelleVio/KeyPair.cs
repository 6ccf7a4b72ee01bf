/*
 * Declares the 16-byte native key pair type that EvsaTec.KeyPair holds by pointer and frees.
 */
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WelleVio
{
	#pragma warning disable 0169

	[StructLayout(LayoutKind.Sequential, Size = 16)]
	[NativeCppClass]
	internal struct KeyPair
	{
		private long data0;
	}

	#pragma warning restore 0169
}
