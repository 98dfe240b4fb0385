/*
 * Declares a P/Invoke binding to user32 GetFocus, which returns a window handle.
 */
using System;
using System.Runtime.InteropServices;

namespace zSpace.Core.Interop
{
	public static class Win32
	{
		[DllImport("user32.dll", EntryPoint = "GetFocus")]
		public static extern IntPtr GetFocus();
	}
}
