// Stand-in for the CsGL OpenGL binding (namespace CsGL.OpenGL, classes OpenGL, GL, GLU): the gl*/glu*
// functions and GL_* constants the project calls, imported from Mesa (libGL.so.1, libGLU.so.1) with the
// argument types the call sites pass. Without a current context the calls do nothing. Written from the
// project's call sites and the OpenGL headers; it is not CsGL's code.
using System.Runtime.InteropServices;

namespace CsGL.OpenGL
{
	public unsafe class OpenGL
	{
		private const string LIB = "libGL.so.1";

		public const uint GL_QUADS = 0x0007;
		public const uint GL_QUAD_STRIP = 0x0008;
		public const uint GL_TRIANGLE_FAN = 0x0006;
		public const uint GL_TEXTURE_2D = 0x0DE1;
		public const uint GL_DEPTH_TEST = 0x0B71;
		public const uint GL_BLEND = 0x0BE2;
		public const uint GL_LEQUAL = 0x0203;
		public const uint GL_ZERO = 0;
		public const uint GL_ONE = 1;
		public const uint GL_SRC_ALPHA = 0x0302;
		public const uint GL_ONE_MINUS_SRC_ALPHA = 0x0303;
		public const uint GL_DST_COLOR = 0x0306;
		public const uint GL_COLOR_BUFFER_BIT = 0x4000;
		public const uint GL_DEPTH_BUFFER_BIT = 0x0100;
		public const uint GL_ENABLE_BIT = 0x2000;
		public const uint GL_PROJECTION = 0x1701;
		public const uint GL_MODELVIEW = 0x1700;
		public const uint GL_TEXTURE_MIN_FILTER = 0x2801;
		public const uint GL_TEXTURE_MAG_FILTER = 0x2800;
		public const uint GL_TEXTURE_WRAP_S = 0x2802;
		public const uint GL_TEXTURE_WRAP_T = 0x2803;
		public const uint GL_LINEAR_MIPMAP_LINEAR = 0x2703;
		public const uint GL_LINEAR = 0x2601;
		public const uint GL_CLAMP = 0x2900;
		public const uint GL_UNSIGNED_BYTE = 0x1401;
		public const uint GL_BGR_EXT = 0x80E0;
		public const uint GL_BGRA_EXT = 0x80E1;
		public const uint GL_RGB = 0x1907;
		public const uint GL_RGBA = 0x1908;
		public const uint GL_TEXTURE_ENV = 0x2300;
		public const uint GL_TEXTURE_ENV_MODE = 0x2200;
		public const uint GL_MODULATE = 0x2100;

		[DllImport(LIB)] public static extern void glPushAttrib(uint mask);
		[DllImport(LIB)] public static extern void glPopAttrib();
		[DllImport(LIB)] public static extern void glEnable(uint cap);
		[DllImport(LIB)] public static extern void glDisable(uint cap);
		[DllImport(LIB)] public static extern void glAlphaFunc(uint func, float reference);
		[DllImport(LIB)] public static extern void glColorMask(byte red, byte green, byte blue, byte alpha);
		[DllImport(LIB)] public static extern void glDepthFunc(uint func);
		[DllImport(LIB)] public static extern void glBlendFunc(uint sfactor, uint dfactor);
		[DllImport(LIB)] public static extern void glViewport(int x, int y, int width, int height);
		[DllImport(LIB)] public static extern void glScissor(int x, int y, int width, int height);
		[DllImport(LIB)] public static extern void glClearColor(float red, float green, float blue, float alpha);
		[DllImport(LIB)] public static extern void glClear(uint mask);
		[DllImport(LIB)] public static extern void glFlush();
		[DllImport(LIB)] public static extern void glColor3f(float red, float green, float blue);
		[DllImport(LIB)] public static extern void glColor4f(float red, float green, float blue, float alpha);
		[DllImport(LIB)] public static extern void glColor4ub(byte red, byte green, byte blue, byte alpha);
		[DllImport(LIB)] public static extern void glBegin(uint mode);
		[DllImport(LIB)] public static extern void glEnd();
		[DllImport(LIB)] public static extern void glVertex3f(float x, float y, float z);
		[DllImport(LIB)] public static extern void glTexCoord2f(float s, float t);
		[DllImport(LIB)] public static extern void glMatrixMode(uint mode);
		[DllImport(LIB)] public static extern void glLoadIdentity();
		[DllImport(LIB)] public static extern void glOrtho(double left, double right, double bottom, double top, double zNear, double zFar);
		[DllImport(LIB)] public static extern void glPushMatrix();
		[DllImport(LIB)] public static extern void glPopMatrix();
		[DllImport(LIB)] public static extern void glTranslatef(float x, float y, float z);
		[DllImport(LIB)] public static extern void glRotatef(float angle, float x, float y, float z);
		[DllImport(LIB)] public static extern void glGenTextures(int n, out uint textures);
		[DllImport(LIB)] public static extern void glDeleteTextures(int n, ref uint textures);
		[DllImport(LIB)] public static extern void glBindTexture(uint target, uint texture);
		[DllImport(LIB)] public static extern void glTexParameteri(uint target, uint pname, int param);
		[DllImport(LIB)] public static extern void glTexEnvi(uint target, uint pname, int param);
		[DllImport(LIB)] public static extern void glPixelTransferf(uint pname, float param);
		[DllImport(LIB)] public static extern void glTexImage2D(uint target, int level, int internalformat, int width, int height, int border, uint format, uint type, void* pixels);
		[DllImport(LIB)] public static extern void glCopyTexImage2D(uint target, int level, uint internalformat, int x, int y, int width, int height, int border);
		[DllImport(LIB)] public static extern byte* glGetString(uint name);
	}

	public class GL
	{
		[DllImport("libGL.so.1")] public static extern void glTexEnvfv(uint target, uint pname, float[] parameters);
	}

	public unsafe class GLU
	{
		private const int GLU_INVALID_OPERATION = 100904;

		[DllImport("libGLU.so.1", EntryPoint = "gluBuild2DMipmaps")] private static extern int Build2DMipmaps(uint target, int components, int width, int height, uint format, uint type, void* data);
		[DllImport("libGL.so.1")] private static extern System.IntPtr glXGetCurrentContext();

		/// <summary>GLU reads the current context's version first, so with no context it does nothing.</summary>
		public static int gluBuild2DMipmaps(uint target, int components, int width, int height, uint format, uint type, void* data)
		{
			if (glXGetCurrentContext() == System.IntPtr.Zero) return GLU_INVALID_OPERATION;
			return Build2DMipmaps(target, components, width, height, format, type, data);
		}
	}
}
