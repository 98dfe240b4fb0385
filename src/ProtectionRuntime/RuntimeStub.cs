/*
 * Holds an isInitialized flag and three empty methods: Initialize, the instance constructor and
 * the static constructor. Each method is marked NoInlining, so calls to it stay real calls.
 */
using System.Runtime.CompilerServices;

namespace ProtectionRuntime
{
	internal class RuntimeStub
	{
		private static bool isInitialized;

		[MethodImpl(MethodImplOptions.NoInlining)]
		internal static void Initialize()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		public RuntimeStub()
		{
		}

		[MethodImpl(MethodImplOptions.NoInlining)]
		static RuntimeStub()
		{
		}
	}
}
