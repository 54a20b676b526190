using CsGL.OpenGL;
using Borland.Vcl;
using System.Runtime.InteropServices;

namespace SylphTexture
{
    [Borland.Delphi.TUnitName("SylphTexture")]
    public class TTextureInt : TTexture, System.IDisposable
    {
        /// <summary>
        /// OpenGL texture name, created by FInit through glGenTextures and released once by
        /// Dispose.
        /// </summary>
        protected internal uint FTexture;
        protected internal int FHeight;
        protected internal int FWidth;
        protected internal string FName;
        /// <summary>
        /// Texture environment mode that Bind applies. FInit sets it to GL_MODULATE.
        /// </summary>
        protected internal uint FEnvironment;
        /// <summary>
        /// Fractions of the padded texture width and height that the source image fills, for use as
        /// the upper texture coordinates.
        /// </summary>
        protected internal float FMaxS;
        protected internal float FMaxT;
        /// <summary>
        /// Last mode passed to glTexEnvi, shared by every instance. It lets Bind skip redundant
        /// calls. If other code changes the env mode directly, this cache goes stale and Bind may
        /// leave the wrong mode in place.
        /// </summary>
        protected internal static uint CurrentEnvironment;
        protected internal bool Disposed_;
        protected internal bool FNoFilter;
        /// <summary>
        /// Every constructor chains to the parameterless one, which calls this, so a GL name exists
        /// before any loading starts.
        /// </summary>
        protected internal virtual void FInit()
        {
            OpenGL.glGenTextures(1, out FTexture);
            FEnvironment = OpenGL.GL_MODULATE;
        }
        public void Dispose()
        {
            // The flag makes repeated Dispose calls harmless, including the call made by the
            // loaders just before they throw.
            if (!Disposed_)
                OpenGL.glDeleteTextures(1, ref FTexture);
            Disposed_ = true;
        }
        protected internal virtual unsafe void FUpload(byte[] Data, uint SrcFmt, uint DestFmt)
        {
            Data = (byte[])Data.Clone();
            // Binding must come first, because glTexParameteri and the upload below act on the
            // currently bound texture.
            Bind();
            // A mipmap minification filter needs every mip level to be present. The single-level
            // glTexImage2D path therefore uses plain GL_LINEAR, so the texture stays complete.
            OpenGL.glTexParameteri(OpenGL.GL_TEXTURE_2D, OpenGL.GL_TEXTURE_MIN_FILTER, (int)(FNoFilter ? OpenGL.GL_LINEAR : OpenGL.GL_LINEAR_MIPMAP_LINEAR));
            OpenGL.glTexParameteri(OpenGL.GL_TEXTURE_2D, OpenGL.GL_TEXTURE_MAG_FILTER, (int)OpenGL.GL_LINEAR);
            OpenGL.glTexParameteri(OpenGL.GL_TEXTURE_2D, OpenGL.GL_TEXTURE_WRAP_S, (int)OpenGL.GL_CLAMP);
            OpenGL.glTexParameteri(OpenGL.GL_TEXTURE_2D, OpenGL.GL_TEXTURE_WRAP_T, (int)OpenGL.GL_CLAMP);
            // The array is pinned so the garbage collector cannot move it while native code reads
            // from the raw pointer. It is freed in finally even if the upload throws.
            GCHandle Pin = GCHandle.Alloc(Data, GCHandleType.Pinned);
            try
            {
                if (FNoFilter)
                    OpenGL.glTexImage2D(OpenGL.GL_TEXTURE_2D, 0, (int)DestFmt, FWidth, FHeight, 0, SrcFmt, OpenGL.GL_UNSIGNED_BYTE, Pin.AddrOfPinnedObject().ToPointer());
                else
                    GLU.gluBuild2DMipmaps(OpenGL.GL_TEXTURE_2D, (int)DestFmt, FWidth, FHeight, SrcFmt, OpenGL.GL_UNSIGNED_BYTE, Pin.AddrOfPinnedObject().ToPointer());
            }
            finally
            {
                Pin.Free();
            }
        }
        protected internal void FLoadFromBMP(TBitmap BMP)
        {
            int I, H;
            uint DestFmt, SrcFmt;
            nint Row;
            byte[] Data = default;
            // H is the number of bytes per pixel. The source formats are BGR-ordered because
            // bitmap pixel memory stores blue first.
            switch (BMP.PixelFormat)
            {
                case TPixelFormat.pf24bit:
                    SrcFmt = OpenGL.GL_BGR_EXT;
                    DestFmt = OpenGL.GL_RGB;
                    H = 3;
                    break;
                case TPixelFormat.pf32bit:
                    SrcFmt = OpenGL.GL_BGRA_EXT;
                    DestFmt = OpenGL.GL_RGBA;
                    H = 4;
                    break;
                // The GL name is released before throwing, since the half-built object will not be
                // returned to a caller.
                default: Dispose(); throw ESylphTexture.CreateFmt("Unsupported texture format %s", new object[] { BMP.PixelFormat.ToString() });
            }
            FWidth = Units.SylphTexture.GetPOT(BMP.Width);
            FHeight = Units.SylphTexture.GetPOT(BMP.Height);
            // For example, if GetPOT returns 256 for a width of 200, FMaxS = 200 / 256 = 0.78125.
            FMaxS = (float)((double)BMP.Width / FWidth);
            FMaxT = (float)((double)BMP.Height / FHeight);
            // The buffer covers the full padded size. Only the image's own bytes are filled in, so
            // the padding on the right and bottom stays zero.
            Data = new byte[System.Math.Max(0, FWidth * FHeight * H)];
            System.Array.Clear(Data, 0, Data.Length);
            {
                I = 0;
                {
                    int stop = BMP.Height - 1;
                    if (I <= stop)
                        do
                        {
                            Row = BMP[I];
                            // Each source row lands at the start of a padded row, I * FWidth * H
                            // bytes in, and only Width * H bytes are copied.
                            Marshal.Copy(Row, Data, I * FWidth * H, BMP.Width * H);
                        }
                        while (I++ != stop);
                }
            }
            FUpload(Data, SrcFmt, DestFmt);
        }
        protected internal void FLoadFromNETBMP(System.Drawing.Bitmap BMP)
        {
            int I;
            System.Drawing.Imaging.BitmapData Data;
            int BPP;
            uint DestFmt, SrcFmt;
            nint Scan;
            nint Row;
            byte[] ARGB = default;
            // Format32bppArgb stores its bytes as B, G, R, A in memory, which matches GL_BGRA_EXT.
            switch (BMP.PixelFormat)
            {
                case System.Drawing.Imaging.PixelFormat.Format24bppRgb:
                    SrcFmt = OpenGL.GL_BGR_EXT;
                    DestFmt = OpenGL.GL_RGB;
                    BPP = 3;
                    break;
                case System.Drawing.Imaging.PixelFormat.Format32bppArgb:
                    SrcFmt = OpenGL.GL_BGRA_EXT;
                    DestFmt = OpenGL.GL_RGBA;
                    BPP = 4;
                    break;
                default: Dispose(); throw ESylphTexture.CreateFmt("Unsupported texture format %s", new object[] { BMP.PixelFormat.ToString() });
            }
            FWidth = Units.SylphTexture.GetPOT(BMP.Width);
            FHeight = Units.SylphTexture.GetPOT(BMP.Height);
            FMaxS = (float)((double)BMP.Width / FWidth);
            FMaxT = (float)((double)BMP.Height / FHeight);
            ARGB = new byte[System.Math.Max(0, FWidth * FHeight * BPP)];
            System.Array.Clear(ARGB, 0, ARGB.Length);
            // The bits are locked read-only in the bitmap's own format, so no conversion happens
            // before the copy.
            Data = BMP.LockBits(new System.Drawing.Rectangle(0, 0, BMP.Width, BMP.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, BMP.PixelFormat);
            {
                I = 0;
                {
                    int stop = BMP.Height - 1;
                    if (I <= stop)
                        do
                        {
                            Scan = Data.Scan0;
                            // Rows are addressed through Stride rather than Width * BPP, because
                            // GDI+ rows can carry trailing padding. Only Width * BPP bytes of each
                            // row are copied.
                            Row = new System.IntPtr(((System.IntPtr)Scan).ToInt64() + (long)Data.Stride * I);
                            Marshal.Copy(Row, ARGB, I * FWidth * BPP, BMP.Width * BPP);
                        }
                        while (I++ != stop);
                }
            }
            // The bits are unlocked only after every row has been copied into ARGB.
            BMP.UnlockBits(Data);
            FUpload(ARGB, SrcFmt, DestFmt);
        }
        protected internal void FLoadFromStream(TStream S)
        {
            System.Drawing.Bitmap BMP;
            // The message uses the Name property, so constructors set FName before calling this
            // method.
            if (S == default)
                throw ESylphTexture.CreateFmt("Could not load texture \"%s\", no data; file may be missing?", new object[] { Name });
            // The stream is decoded through System.Drawing. The temporary Bitmap is disposed
            // whether or not the load succeeds.
            BMP = new System.Drawing.Bitmap((System.IO.Stream)S);
            try
            {
                FLoadFromNETBMP(BMP);
            }
            finally
            {
                BMP.Dispose();
            }
        }
        protected internal override string FGetName() { return FName; }
        protected internal override int FGetWidth() { return FWidth; }
        protected internal override int FGetHeight() { return FHeight; }
        protected internal override float FGetMaxS() { return FMaxS; }
        protected internal override float FGetMaxT() { return FMaxT; }
        public TTextureInt() : base()
        {
            FInit();
        }
        [Borland.Delphi.TIdentifier("CreateFromFile")]
        public TTextureInt(string FN, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.DefaultParameterValue(CreateFromFile_In.None)] CreateFromFile_In _in) : this()
        {
            FName = FN;
            // FName is assigned first, so the error message names the file if the manager lookup
            // yields no stream.
            FLoadFromStream(SylphData.Units.SylphData.Manager.Get(FN, SylphTypes.Units.SylphTypes.GRAPHICS_EXTS));
        }

        /// <summary>
        /// Single-value marker enums like this one only tell the constructor overloads apart.
        /// Callers can omit them because of the default of None.
        /// </summary>
        public enum CreateFromFile_In : byte
        {
            None = 0
        }

        [Borland.Delphi.TIdentifier("CreateFromStream")]
        public TTextureInt(string Name, TStream S, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.DefaultParameterValue(CreateFromStream_In.None)] CreateFromStream_In _in) : this()
        {
            // The null check happens before FName is set, so the message uses the Name parameter.
            if (S == default)
                throw ESylphTexture.CreateFmt("Cannot create texture \"%s\": no data found (missing file?)", new object[] { Name });
            FName = Name;
            FLoadFromStream(S);
        }

        public enum CreateFromStream_In : byte
        {
            None = 0
        }

        [Borland.Delphi.TIdentifier("CreateFromBitmap")]
        public TTextureInt(string Name, TBitmap BMP, [System.Runtime.InteropServices.In, System.Runtime.InteropServices.DefaultParameterValue(CreateFromBitmap_In.None)] CreateFromBitmap_In _in) : this()
        {
            // FNoFilter must be set before loading, because FUpload reads it to choose between a
            // single level and full mipmaps.
            FNoFilter = _in == CreateFromBitmap_In.xbNoFilter;
            FLoadFromBMP(BMP);
            FName = Name;
        }

        /// <summary>
        /// xbNoFilter uploads only level 0 with linear filtering. None builds mipmaps.
        /// </summary>
        public enum CreateFromBitmap_In : byte
        {
            None = 0, xbNoFilter = 1
        }

        public override void Bind()
        {
            {
                // The comparison works because GL_MODULATE is nonzero and the static starts at 0.
                // The first Bind in the process therefore always sets the mode.
                if (CurrentEnvironment != FEnvironment)
                {
                    OpenGL.glTexEnvi(OpenGL.GL_TEXTURE_ENV, OpenGL.GL_TEXTURE_ENV_MODE, (int)FEnvironment);
                    CurrentEnvironment = FEnvironment;
                }
                OpenGL.glBindTexture(OpenGL.GL_TEXTURE_2D, FTexture);
            }
        }
    }
}

namespace Borland.Delphi
{
    /// <summary>
    /// Records a name for a constructor or method, as used on the TTextureInt constructors above.
    /// </summary>
    [System.AttributeUsage(System.AttributeTargets.Constructor | System.AttributeTargets.Method), TUnitName("Borland.Delphi.System")]
    public class TIdentifierAttribute : System.Attribute
    {
        private string FName;
        public TIdentifierAttribute(string Name)
        {
            FName = Name;
        }
        /// <summary>
        /// Hidden from design-time property browsers. The name is read-only after construction.
        /// </summary>
        [System.ComponentModel.Browsable(false)]
        public string Name { get { return FName; } }
    }
}
