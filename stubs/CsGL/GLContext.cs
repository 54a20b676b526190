// Stand-in for CsGL's window GL context: a GLX context (RGBA, double-buffered, 16-bit depth) made current
// on a WinForms control's X window under Mono, and the buffer swap. The display and screen are those of
// Mono's X11 driver (static fields DisplayHandle and ScreenNo of System.Windows.Forms.XplatUIX11).
// Written from the GLX API; it is not CsGL's code.
using System;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace CsGL.OpenGL
{
	public class GLContext : IDisposable
	{
		private const string LIB = "libGL.so.1";
		private const int GLX_RGBA = 4, GLX_DOUBLEBUFFER = 5, GLX_DEPTH_SIZE = 12;

		[DllImport(LIB)] private static extern IntPtr glXChooseVisual(IntPtr dpy, int screen, int[] attribList);
		[DllImport(LIB)] private static extern IntPtr glXCreateContext(IntPtr dpy, IntPtr vis, IntPtr shareList, int direct);
		[DllImport(LIB)] private static extern int glXMakeCurrent(IntPtr dpy, IntPtr drawable, IntPtr ctx);
		[DllImport(LIB)] private static extern void glXSwapBuffers(IntPtr dpy, IntPtr drawable);
		[DllImport(LIB)] private static extern void glXDestroyContext(IntPtr dpy, IntPtr ctx);

		private readonly IntPtr FDisplay;
		private readonly IntPtr FWindow;
		private IntPtr FContext;

		/// <summary>Makes a context for Control's window and makes it current.</summary>
		public GLContext(Control Control)
		{
			Type X11 = typeof(Control).Assembly.GetType("System.Windows.Forms.XplatUIX11", true);
			const BindingFlags Flags = BindingFlags.Static | BindingFlags.NonPublic | BindingFlags.Public;
			FDisplay = (IntPtr)X11.GetField("DisplayHandle", Flags).GetValue(null);
			int Screen = (int)X11.GetField("ScreenNo", Flags).GetValue(null);
			FWindow = Control.Handle;
			IntPtr Visual = glXChooseVisual(FDisplay, Screen, new int[] { GLX_RGBA, GLX_DOUBLEBUFFER, GLX_DEPTH_SIZE, 16, 0 });
			if (Visual == IntPtr.Zero)
				throw new InvalidOperationException("No GLX visual with RGBA, double buffer and depth");
			FContext = glXCreateContext(FDisplay, Visual, IntPtr.Zero, 1);
			if (FContext == IntPtr.Zero)
				throw new InvalidOperationException("Could not create a GLX context");
			MakeCurrent();
		}

		public void MakeCurrent()
		{
			glXMakeCurrent(FDisplay, FWindow, FContext);
		}

		public void SwapBuffers()
		{
			glXSwapBuffers(FDisplay, FWindow);
		}

		public void Dispose()
		{
			if (FContext == IntPtr.Zero) return;
			glXMakeCurrent(FDisplay, IntPtr.Zero, IntPtr.Zero);
			glXDestroyContext(FDisplay, FContext);
			FContext = IntPtr.Zero;
		}
	}
}
