/*
 * Tests the layer beneath the interpreter: textures and raw files loaded from the data folder,
 * word wrapping, ordering and input in the scene list, and scroller commands. A separate window
 * test draws with OpenGL and reads pixels back, so that the image's orientation and the text
 * output can be checked. Small recorder classes stand in as scene elements and log what the scene
 * does to them.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using CsGL.OpenGL;
using Borland.Delphi;
using Borland.Vcl;
using SylphGLUtil;
using SylphScene;
using SylphTexture;
using SylphTypes;
using Xunit;
using TFont = SylphGLUtil.TFont;
using Textures = SylphTexture.Units.SylphTexture;
using Data = SylphData.Units.SylphData;

namespace SylphNet.Tests
{
	/// <summary>The drawing, data and scene layer: textures from the data folder, text wrapping, the scene list.</summary>
	public class SceneTests
	{
		[Fact]
		public void TextureFromDataIsPaddedAndCachedUnderItsName()
		{
			// The texture is padded to 32 by 16, and MaxS and MaxT give the fraction it really
			// covers. A MaxS of 20/32 (0.625) means the picture fills 20 of the 32 columns.
			TTexture T = Textures.Get("test\\redblue");
			Assert.Equal("test\\redblue", T.Name);
			Assert.Equal(32, T.Width);
			Assert.Equal(16, T.Height);
			Assert.Equal(20f / 32, T.MaxS);
			Assert.Equal(10f / 16, T.MaxT);
			// A second request for the same name returns the cached object, not a new load.
			Assert.Same(T, Textures.Get("test\\redblue"));
		}

		[Fact]
		public void MissingPictureRaisesESylphTexture()
		{
			Assert.Throws<ESylphTexture>(() => Textures.Get("test\\missing"));
		}

		[Fact]
		public void DataManagerTriesEachExtensionAndAnswersNullForMissingFiles()
		{
			// No .jpg exists, so the .png is found and opened; the streams are disposed by using.
			using (TStream S = Data.Manager.Get("test\\redblue", new[] { ".jpg", ".png" }))
				Assert.Equal(81, S.Size);
			using (TStream S = Data.Manager.Get("test\\redblue.png"))
				Assert.NotNull(S);
			// When no extension in the list matches a file, the answer is null, not an exception.
			Assert.Null(Data.Manager.Get("test\\redblue", new[] { ".jpg", ".bmp" }));
			Assert.Null(Data.Manager.Get("test\\missing.png"));
		}

		[Fact]
		public void WordWrapSplitsAtBlanksWithinWidthAndKeepsObjectsOnFirstPieces()
		{
			TFont Font = new TFont("DejaVu Sans", 16, 32, 32, true);
			object First = new object(), Second = new object();
			TStringList Lines = new TStringList();
			Lines.AddObject("aaa bbb ccc", First);
			Lines.AddObject("ddd", Second);
			Lines.Add(new string('x', 40));
			// The wrap width is exactly that of "aaa bbb", so "aaa bbb ccc" breaks after the
			// second word.
			SylphGLUtil.Units.SylphGLUtil.WordWrap(Font, Lines, Font.TextWidth("aaa bbb"));
			Assert.Equal(new[] { "aaa bbb", "ccc", "ddd" }, new[] { Lines[0], Lines[1], Lines[2] });
			// An object stays with the first piece of its line and every added piece gets null.
			// For example, "ccc" and the first piece of the x line both hold null.
			Assert.Equal(new[] { First, null, Second, null }, new[] { Lines.get_Objects(0), Lines.get_Objects(1), Lines.get_Objects(2), Lines.get_Objects(3) });
			// The 40-character line has no blank, yet it is still cut into pieces, each no wider
			// than the limit.
			for (int I = 3; I < Lines.Count; I++)
				Assert.InRange(Font.TextWidth(Lines[I]), 1, Font.TextWidth("aaa bbb"));
			// Joining the pieces after the third line gives back the original 40 characters, so
			// the cut loses or duplicates none of them.
			Assert.Equal(new string('x', 40), string.Concat(new List<string>(Lines.Text.Split(new[] { "\r\n" }, StringSplitOptions.RemoveEmptyEntries)).GetRange(3, Lines.Count - 3)));
		}

		/// <summary>
		/// A stackable element records its own Z whenever it is drawn, so the log shows the drawing
		/// order.
		/// </summary>
		private class TRecorder : ISylphStackableElement
		{
			public float Z;
			public List<float> Log;
			public float FGetZ() { return Z; }
			public void Render() { Log.Add(Z); }
		}

		/// <summary>
		/// An element with no Z that logs 1 when drawn; the test expects it after every stackable
		/// element.
		/// </summary>
		private class TPlain : ISylphElement
		{
			public List<float> Log;
			public void Render() { Log.Add(1); }
		}

		[Fact]
		public void SceneDrawsInAscendingZAndFindsElementsByMetaclass()
		{
			List<float> Log = new List<float>();
			TScene Scene = new TScene();
			Scene.Add(new TRecorder { Z = 0.7f, Log = Log });
			Scene.Add(new TPlain { Log = Log });
			Scene.Add(new TRecorder { Z = 0.2f, Log = Log });
			// Added only so it can be found by metaclass; it writes nothing to the log.
			Scene.Add(new TShape());
			Scene.Render();
			Assert.Equal(new[] { 0.2f, 0.7f, 1f }, Log.ToArray());
			Assert.True(Scene.Contains(TObjectHelper.MetaOf(typeof(TShape))));
			Assert.False(Scene.Contains(TObjectHelper.MetaOf(typeof(TImage))));
			// An image with no texture at Z 0.5 must render without throwing.
			Scene.Add(new TImage(null) { Z = 0.5f });
			Scene.Render();
			// With a null log this element's Render fails, and the scene reports the failure as an
			// ESylphScript carrying its own message.
			Scene.Add(new TRecorder { Z = 0.9f, Log = null });
			Assert.Contains("Error rendering object", Assert.Throws<SylphScript.ESylphScript>(() => Scene.Render()).Message);
		}

		/// <summary>
		/// Removes itself from the scene while handling input, to show that dispatch still reaches
		/// the element after it.
		/// </summary>
		private class TSelfRemover : ISylphStackableElement, ISylphInputHandler
		{
			public TScene Scene;
			public int Inputs;
			public float FGetZ() { return 0.5f; }
			public void Render() { }
			public void Input(TInputEvent Event, uint Parameter) { Inputs++; Scene.Remove(this); }
		}

		[Fact]
		public void InputReachesEveryHandlerWhileOneLeavesTheScene()
		{
			TScene Scene = new TScene();
			TSelfRemover First = new TSelfRemover { Scene = Scene }, Second = new TSelfRemover { Scene = Scene };
			Scene.Add(First);
			Scene.Add(Second);
			Scene.Input(TInputEvent.ieKeypress, 13);
			Assert.Equal(new[] { 1, 1 }, new[] { First.Inputs, Second.Inputs });
		}

		private class TScrollerProbe : TScroller
		{
			/// <summary>
			/// Exposes the protected FText so the test can read lines and their colour objects; the
			/// owner passed to the base is null.
			/// </summary>
			public TScrollerProbe(TFont Font) : base(null, Font) { }
			public TStringList Lines { get { return FText; } }
		}

		/// <summary>
		/// Builds a command list whose first item is the command name and whose remaining items are
		/// its arguments.
		/// </summary>
		private static TStringList Parms(params string[] Items)
		{
			TStringList Result = new TStringList();
			foreach (string S in Items) Result.Add(S);
			return Result;
		}

		[Fact]
		public void ScrollerClearEmptiesTheCreditsAndColorSetsTheColour()
		{
			TScrollerProbe Scroller = new TScrollerProbe(new TFont("DejaVu Sans", 16, 32, 32, false));
			Scroller.Command(Parms("TEXT", "Thanks for playing"));
			Scroller.Command(Parms("COLOR", "clRed"));
			Scroller.Command(Parms("TEXT", "The end"));
			// Each line stores the colour current when it was added: uint.MaxValue before COLOR,
			// and clRed's value after it.
			Assert.Equal(new object[] { uint.MaxValue, 0xFF0000FFu }, new[] { Scroller.Lines.get_Objects(0), Scroller.Lines.get_Objects(1) });
			Scroller.Command(Parms("CLEAR"));
			Assert.Equal(0, Scroller.Lines.Count);
		}
	
	}

	/// <summary>
	/// Parallelization is disabled so the window test does not run alongside other tests that use
	/// the display.
	/// </summary>
	[CollectionDefinition("SceneDisplay", DisableParallelization = true)]
	public class SceneDisplayCollection { }

	/// <summary>Drawing through a GLX context on a window (run alone: it uses the display).</summary>
	[Collection("SceneDisplay")]
	public class SceneWindowTests
	{
		/// <summary>
		/// Bound directly from libGL; it reads from the framebuffer of the context current on this
		/// thread.
		/// </summary>
		[DllImport("libGL.so.1")]
		private static extern void glReadPixels(int X, int Y, int Width, int Height, uint Format, uint Type, byte[] Pixels);

		private static byte[] Pixel(int X, int Y)
		{
			byte[] Result = new byte[4];
			// One RGBA pixel as four bytes. OpenGL counts Y from the bottom row.
			glReadPixels(X, Y, 1, 1, OpenGL.GL_RGBA, OpenGL.GL_UNSIGNED_BYTE, Result);
			return Result;
		}

		[Fact]
		public void ImageAndTextDrawInAWindowsGLContextWithTheTopRowUp()
		{
			using (Form F = new Form())
			{
				F.ClientSize = new System.Drawing.Size(1024, 768);
				F.Show();
				Application.DoEvents();
				using (GLContext Context = new GLContext(F))
				{
					OpenGL.glViewport(0, 0, 1024, 768);
					OpenGL.glMatrixMode(OpenGL.GL_PROJECTION);
					OpenGL.glLoadIdentity();
					// Maps scene coordinates -512..512 by -384..384 onto the 1024 by 768 window,
					// so scene (0, 0) lands on pixel (512, 384).
					OpenGL.glOrtho(-512, 512, -384, 384, -1000, 1000);
					OpenGL.glMatrixMode(OpenGL.GL_MODELVIEW);
					OpenGL.glLoadIdentity();
					OpenGL.glEnable(OpenGL.GL_BLEND);
					OpenGL.glBlendFunc(OpenGL.GL_SRC_ALPHA, OpenGL.GL_ONE_MINUS_SRC_ALPHA);
					OpenGL.glClearColor(0, 0, 0, 1);
					OpenGL.glClear(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_DEPTH_BUFFER_BIT);
					TImage Image = new TImage(new TTextureInt("redblue", Data.Manager.Get("test\\redblue.png"), TTextureInt.CreateFromStream_In.None));
					Image.X = -100;
					// The quad spans scene (-100, -50) to (100, 50) and is centred on the window.
					Image.Y = -50;
					Image.Width = 200;
					Image.Height = 100;
					Image.Render();
					new TFont("DejaVu Sans", 20, 32, 32, false).Draw(-400, 200, 0, "Sylph", false, 0xFF00FF00, false);
					// The pixel 30 rows above the centre is red and the one 30 rows below is blue,
					// so the picture's top row is drawn at the top.
					Assert.Equal(new byte[] { 255, 0, 0, 255 }, Pixel(512, 384 + 30));
					Assert.Equal(new byte[] { 0, 0, 255, 255 }, Pixel(512, 384 - 30));
					int Lit = 0;
					// The box covers pixels 112..211 by 584..615, which is scene (-400..-301,
					// 200..231), where the text starts.
					for (int X = 112; X < 212; X++)
						for (int Y = 584; Y < 616; Y++)
							if (Pixel(X, Y)[1] > 128) Lit++;
					// At least 50 of the 3200 pixels must be bright green, so text was drawn; at
					// most 2000, so the box is not simply filled.
					Assert.InRange(Lit, 50, 2000);
					Context.SwapBuffers();
				}
			}
		}
	}
}
