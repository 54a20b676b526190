/*
 * Produces a bloom glow over the scene. Every sixteenth Render call draws the sky and characters
 * into a 32x32 area and copies that area into a small texture. The constructor adds a helper
 * element to the scene. The helper's Render calls FFinalRender, which writes a full-screen
 * depth-only quad, redraws the characters, and then stretches the small texture over the 1024x768
 * area with additive blending. The two elements share FTex, FChars and FGen through the owner's
 * fields.
 */
using Borland.Delphi;
using Borland.Vcl;
using Borland.Vcl.Units;
using CsGL.OpenGL;
using SylphGLUtil;
using SylphScene;
using SylphScene.Units;
using SylphTexture;
using SylphTypes;
using TImage = SylphGLUtil.TImage;

namespace SylphEffects
{
    [TUnitName("SylphEffects")]
    public class TSylphBloom : ISylphStackableElement, ISylphElement
    {
        protected internal TImage FSky;

        protected internal TTexture FTex;

        protected internal TCharacters FChars;

        protected internal TImage FGen;

        protected internal ISylphElement FHelper;

        protected internal int FFrame;

        protected internal float FGetZ()
        {
            return -999f;
        }

        float ISylphStackableElement.FGetZ()
        {
            return FGetZ();
        }

        protected internal void FFudgeDepth(int Pass)
        {
        }

        protected internal void FFinalRender()
        {
            // The matching pop in finally restores colour and depth state, so the mask, depth and
            // blend changes below do not carry over to later elements, even if a draw throws.
            OpenGL.glPushAttrib(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_DEPTH_BUFFER_BIT);
            try
            {
                // DrawRect disables texturing and masks off colour writes, so the quad at Z 0.69
                // changes depth only. That is why texturing is enabled again next and the colour
                // mask is reset afterwards.
                DrawRect(0.69f);
                OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
                OpenGL.glEnable(3008u);
                OpenGL.glAlphaFunc(518u, 0.05f);
                FChars.RenderSpecial(true, 0u, 0.61f);
                OpenGL.glColorMask(1, 1, 1, 1);
                OpenGL.glDisable(3008u);
                OpenGL.glDepthFunc(OpenGL.GL_LEQUAL);
                OpenGL.glBlendFunc(OpenGL.GL_ONE, OpenGL.GL_ONE);
                // With the colour at uint.MaxValue and both blend factors set to one, the texture
                // is added onto the framebuffer instead of replacing it.
                FGen.Colour = uint.MaxValue;
                FGen.Z = 0.63f;
                FGen.Render();
            }
            finally
            {
                OpenGL.glPopAttrib();
            }
        }

        public TSylphBloom(ISylphScene Scene, TTexture Sky, TCharacters Chars)
            : base()
        {
            FFrame = 0;
            FSky = new TImage(Sky);
            FSky.Width = 1024f;
            FSky.Height = 768f;
            FSky.Colour = 4284506208u;
            FSky.X = -512f;
            FSky.Y = -384f;
            FSky.Z = 0f;
            FChars = Chars;
            // The black 32x32 bitmap only gives the texture its size and format. The first Render,
            // at frame 0, overwrites it with a capture.
            TBitmap tBitmap = new TBitmap();
            tBitmap.Width = 32;
            tBitmap.Height = 32;
            tBitmap.PixelFormat = TPixelFormat.pf24bit;
            tBitmap.Canvas.Brush.Color = TColor.clBlack;
            tBitmap.Canvas.FillRect(Borland.Vcl.Units.Types.Rect(0, 0, 32, 32));
            FTex = new TTextureInt("bloom-effect", tBitmap, TTextureInt.CreateFromBitmap_In.xbNoFilter);
            FGen = new TImage(FTex);
            FGen.X = -512f;
            FGen.Y = 384f;
            FGen.Z = 0.61f;
            FGen.Width = 1024f;
            // A negative height starting from Y 384 places this image mirrored vertically relative
            // to FSky, which starts at -384 with a positive height.
            FGen.Height = -768f;
            TBloomHelper tBloomHelper = new TBloomHelper();
            tBloomHelper.FOwner = this;
            FHelper = tBloomHelper;
            // The helper is the element that triggers FFinalRender, so constructing the bloom is
            // enough to enable the final pass.
            Scene.Add(tBloomHelper);
        }

        public void Render()
        {
            // The capture runs on frames 0, 16, 32 and so on. Between captures the glow can lag up
            // to fifteen frames behind the scene.
            if (FFrame % 16 == 0)
            {
                OpenGL.glPushAttrib(2048u);
                try
                {
                    // Drawing only into the bottom-left 32x32 pixels lets glCopyTexImage2D copy
                    // exactly that region into FTex.
                    OpenGL.glViewport(0, 0, 32, 32);
                    OpenGL.glClearColor(0f, 0f, 0f, 0f);
                    OpenGL.glClear(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_DEPTH_BUFFER_BIT);
                    FSky.Z = 0f;
                    FSky.Render();
                    FChars.RenderSpecial(true, 0u, -1f);
                    OpenGL.glFlush();
                    FTex.Bind();
                    OpenGL.glCopyTexImage2D(OpenGL.GL_TEXTURE_2D, 0, OpenGL.GL_RGB, 0, 0, 32, 32, 0);
                }
                finally
                {
                    // Clearing again removes the small capture drawing from the framebuffer before
                    // the real frame is drawn.
                    OpenGL.glClear(OpenGL.GL_COLOR_BUFFER_BIT | OpenGL.GL_DEPTH_BUFFER_BIT);
                    OpenGL.glPopAttrib();
                }
            }
            FFrame++;
        }

        private static void DrawRect(float ZValue)
        {
            OpenGL.glDepthFunc(519u);
            OpenGL.glColorMask(0, 0, 0, 0);
            OpenGL.glDisable(OpenGL.GL_TEXTURE_2D);
            OpenGL.glColor4f(0f, 0f, 0f, 1f);
            OpenGL.glBegin(OpenGL.GL_QUADS);
            OpenGL.glVertex3f(-512f, -384f, ZValue);
            OpenGL.glVertex3f(512f, -384f, ZValue);
            OpenGL.glVertex3f(512f, 384f, ZValue);
            OpenGL.glVertex3f(-512f, 384f, ZValue);
            OpenGL.glEnd();
        }
    }
    [TUnitName("SylphEffects")]
    public class TBloomHelper : ISylphStackableElement, ISylphElement
    {
        protected internal TSylphBloom FOwner;

        protected internal float FGetZ()
        {
            return 0.61f;
        }

        float ISylphStackableElement.FGetZ()
        {
            return FGetZ();
        }

        public void Render()
        {
            FOwner.FFinalRender();
        }
    }
}
