/*
 * Once per process, finds this process's top-level window and re-applies its own position and size
 * through SetWindowPos, which raises the window and shows it. Awake checks the static StarNum
 * gate. GetProcessWnd walks the top-level windows with EnumWindows and the WindowSearch callback.
 * The handle it finds goes to GetWindowRect and then to SetWindowPos.
 */
using System;

using System.Runtime.InteropServices;

using System.Diagnostics;
using UnityEngine;
using UnityEngine.UI;

public class ZhiDing : MonoBehaviour
{
    public Rect screenPosition;
    /// <summary>
    /// This is static, so the gate survives scene reloads and new instances, and only the first
    /// Awake that sees 0 touches the window.
    /// </summary>
    public static int StarNum;

    /// <summary>
    /// The field order matches the Win32 RECT, and the default sequential layout of a C# struct
    /// keeps that order when the struct is passed by ref to GetWindowRect.
    /// </summary>
    private struct RECT
    {
        public int left;
        public int top;
        public int right;
        public int bottom;
    }

    [DllImport("user32.dll", EntryPoint = "SetWindowPos")]
    private static extern bool SetWindowPos(IntPtr hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

    [DllImport("user32.dll", EntryPoint = "EnumWindows", SetLastError = true)]
    public static extern bool EnumWindows(WNDENUMPROC lpEnumFunc, uint lParam);

    public delegate bool WNDENUMPROC(IntPtr hwnd, uint lParam);

    [DllImport("user32.dll", EntryPoint = "GetParent", SetLastError = true)]

    public static extern IntPtr GetParent(IntPtr hWnd);

    [DllImport("user32.dll", EntryPoint = "GetWindowThreadProcessId")]

    public static extern uint GetWindowThreadProcessId(IntPtr hWnd, ref uint lpdwProcessId);

    [DllImport("kernel32.dll", EntryPoint = "SetLastError")]

    public static extern void SetLastError(uint dwErrCode);

    private void Awake()
    {
        if (StarNum == 0)
        {
            RECT windowRect = default(RECT);
            windowRect.right = 0;
            windowRect.left = 0;
            windowRect.bottom = 0;
            windowRect.top = 0;
            IntPtr processWnd = GetProcessWnd();
            GetWindowRect(processWnd, ref windowRect);
            // The size comes from the edge coordinates: left 100 and right 900 give a width of
            // 800, so the window keeps its current size.
            float width = windowRect.right - windowRect.left;
            float height = windowRect.bottom - windowRect.top;
            // Insert-after 0 is HWND_TOP and flag 64 is SWP_SHOWWINDOW, so the window goes to the
            // top of the Z order and is shown at its unchanged rectangle.
            SetWindowPos(processWnd, 0, windowRect.left, windowRect.top, (int) width, (int)height, 64u);
            StarNum = 1;
        }
    }

    public static IntPtr GetProcessWnd()
    {
        ZhiDing.WindowSearch search = new ZhiDing.WindowSearch();
        search.ptrWnd = IntPtr.Zero;
        uint dwProcessId = (uint)Process.GetCurrentProcess().Id;
        // lParam carries the process id to the callback. EnumWindows returns false both when the
        // callback stops it and when it fails. The callback clears the last error before it stops,
        // so a zero error code here means a match was found.
        if (!ZhiDing.EnumWindows(new ZhiDing.WNDENUMPROC(search.IsProcessWindow), dwProcessId))
        {
            if (Marshal.GetLastWin32Error() == 0)
            {
                return search.ptrWnd;
            }
        }
        return IntPtr.Zero;
    }

    [DllImport("user32.dll", EntryPoint = "GetWindowRect")]
    private static extern bool GetWindowRect(IntPtr hWnd, ref RECT lpRect);

    private sealed class WindowSearch
    {
        public IntPtr ptrWnd;

        public WindowSearch()
        {
        }

        /// <summary>
        /// Returning false stops the enumeration at the first parentless window owned by the
        /// process. With no match every call returns true, EnumWindows returns true, and
        /// GetProcessWnd yields IntPtr.Zero.
        /// </summary>
        internal bool IsProcessWindow(IntPtr hwnd, uint lParam)
        {
            uint processId = 0u;
            if (GetParent(hwnd) == IntPtr.Zero)
            {
                GetWindowThreadProcessId(hwnd, ref processId);
                if (processId == lParam)
                {
                    ptrWnd = hwnd;
                    SetLastError(0u);
                    return false;
                }
            }
            return true;
        }
    }
}
