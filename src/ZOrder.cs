/*
 * Static wrappers over user32 window functions that move a form up or down the z-order while
 * leaving its position, size and activation unchanged.
 */
using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace obroRex
{
	public class ZOrder
	{
		public static uint SWP_NOSIZE=0x01;
		public static uint SWP_NOMOVE=0x02;
		public static uint SWP_NOZORDER=0x04;
		public static uint SWP_SHOWWINDOW=0x0040;
		public static uint SWP_NOACTIVATE=0x0010;
		public static uint SWP_NOOWNERZORDER=0x0200;
		public static uint SW_SHOWNOACTIVATE=4;
		public static uint SW_SHOW=5;
		/// <summary>
		/// These are special insert-after values for SetWindowPos: the top or bottom of the
		/// z-order, or into or out of the always-on-top band.
		/// </summary>
		public static int HWND_TOP =0;
		public static int HWND_BOTTOM =1;
		public static int HWND_TOPMOST =-1;
		public static int HWND_NOTOPMOST =-2;

		[DllImport("user32.dll")]
		public static extern int GetForegroundWindow();
		[DllImport("user32.dll")]
		public static extern int GetTopWindow(int hWnd);
		[DllImport("user32.dll")]
		public static extern int SetForegroundWindow(int hwnd);
		[DllImport("user32.dll")]
		public static extern bool ShowWindow(IntPtr hWnd, int nCmdShow);
		[DllImport("user32.dll")]
		public static extern bool SetWindowPos(int hWnd, int hWndInsertAfter, int X, int Y, int cx, int cy, uint uFlags);

		public static IntPtr GetTopForm(IntPtr hwnd)
		{
			// Returns the handle of the child window at the top of hwnd's z-order, or zero when it
			// has none.
			return (IntPtr)GetTopWindow((int)hwnd);
		}

		public static void SetZOrderNoTopMost(Form form)
		{
			// NOTOPMOST takes the form out of the always-on-top band, and the flags make
			// SetWindowPos ignore the zero position and size arguments.
			SetWindowPos((int)form.Handle,HWND_NOTOPMOST, 0,0,0,0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
		}

		public static void SetZOrderTopMost(Form form)
		{
			SetWindowPos((int)form.Handle, HWND_TOPMOST, 0,0,0,0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
		}

		public static void SetZOrderTop(Form form)
		{
			SetWindowPos((int)form.Handle, HWND_TOP, 0,0,0,0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
		}

		public static void SetZOrderBottom(Form form)
		{
			SetWindowPos((int)form.Handle, HWND_BOTTOM, 0,0,0,0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
		}

		public static void SetZOrder(Form form, Form insertAfter)
		{
			IntPtr h_wnd = insertAfter.Handle;
			// The form is placed directly behind insertAfter.
			SetWindowPos((int)form.Handle, (int) h_wnd ,0,0,0,0, SWP_NOMOVE | SWP_NOSIZE | SWP_NOACTIVATE);
		}

	}
}
