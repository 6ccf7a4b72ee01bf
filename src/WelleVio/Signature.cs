/*
 * Declares the 104-byte native signature type that EvsaTec.Signature holds by pointer. It also
 * declares two nested native types, Content (16 bytes) and ContentEdit (32 bytes), which are
 * public but marked not CLS-compliant.
 */
using System;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

namespace WelleVio
{
	#pragma warning disable 0169

	[StructLayout(LayoutKind.Sequential, Size = 104)]
	[NativeCppClass]
	internal struct Signature
	{
		private long data0;

		[StructLayout(LayoutKind.Sequential, Size = 16)]
		[CLSCompliant(false)]
		[NativeCppClass]
		public struct Content
		{
			private long data0;
		}

		[StructLayout(LayoutKind.Sequential, Size = 32)]
		[CLSCompliant(false)]
		[NativeCppClass]
		public struct ContentEdit
		{
			private long data0;
		}
	}

	#pragma warning restore 0169
}
