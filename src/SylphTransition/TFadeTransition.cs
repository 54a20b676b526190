/*
 * Draws a single-colour quad over the 1024 by 768 area. Its alpha is interpolated from FAlphaFrom
 * to FAlphaTo by the base class's FProgress, and subclasses set the two alphas.
 */
using System.Drawing;
using System.Windows.Forms;
using Borland.Vcl;
using Borland.Delphi.Units;
using Borland.Delphi;
using SylphTypes;
using SylphTypes.Units;
using SylphScene;
using SylphScene.Units;
using SylphScript;
using SylphScript.Units;
using SylphTransition;
using SylphTransition.Units;
using SylphSys;
using SylphSys.Units;
using SylphBattle;
using SylphBattle.Units;
using CsGL.OpenGL;

namespace SylphTransition 
{
    /// <summary>
    /// TFadeTransition
    /// </summary>
    [TUnitName("SylphTransition")]
    public class TFadeTransition : TSylphTransition
    {
        protected internal uint FColour;
        protected internal int FAlphaFrom;
        protected internal int FAlphaTo;

        public TFadeTransition(ISylphInterpreter Owner, TStringList Parms) : base(Owner, Parms)
        {
            // Colour is parsed with VCL StringToColor. Without it, the overlay is black.
            if (!string.IsNullOrEmpty(Parms.get_Values("Colour")))
            {
                FColour = (uint)Borland.Vcl.Units.Graphics.StringToColor(Parms.get_Values("Colour"));
            }
            else
            {
                FColour = 0x0;
            }
        }

        public override void Render()
        {
            base.Render();
            // Texturing is switched off for the plain quad and switched back on after it.
            OpenGL.glDisable(OpenGL.GL_TEXTURE_2D);
            // Alpha goes in the top byte and the colour in the low 24 bits, e.g. halfway from 0 to
            // 255 rounds 127.5 to 128.
            SylphGLUtil.Units.SylphGLUtil.SetColour((uint)System.Math.Round(FAlphaFrom + (FAlphaTo - FAlphaFrom) * FProgress) << 24 | (FColour & 0xFFFFFF));
            OpenGL.glBegin(OpenGL.GL_QUADS);
            OpenGL.glVertex3f(-512, -384, FGetZ());
            OpenGL.glVertex3f(512, -384, FGetZ());
            OpenGL.glVertex3f(512, 384, FGetZ());
            OpenGL.glVertex3f(-512, 384, FGetZ());
            OpenGL.glEnd();
            OpenGL.glEnable(OpenGL.GL_TEXTURE_2D);
        }
    }
}
