using System;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphTexture
{
	/// <summary>
	/// A texture in video memory: its name, padded (power-of-two) size and the used fraction of it.
	/// </summary>
	[TUnitName("SylphTexture")]
	public abstract class TTexture
	{
		protected internal abstract string FGetName();
		protected internal abstract int FGetWidth();
		protected internal abstract int FGetHeight();
		protected internal abstract float FGetMaxS();
		protected internal abstract float FGetMaxT();

		/// <summary>
		/// Make it the current texture.
		/// </summary>
		public abstract void Bind();

		public string Name { get { return FGetName(); } }
		public int Width { get { return FGetWidth(); } }
		public int Height { get { return FGetHeight(); } }
		public float MaxS { get { return FGetMaxS(); } }
		public float MaxT { get { return FGetMaxT(); } }
	}

	[TUnitName("SylphTexture")]
	public class ESylphTexture : Exception
	{
		public ESylphTexture(string Msg) : base(Msg) { }

		public static ESylphTexture CreateFmt(string Msg, object[] Args)
		{
			return new ESylphTexture(Borland.Vcl.Units.SysUtils.Format(Msg, Args));
		}
	}
}

namespace SylphTexture.Units
{
	/// <summary>
	/// Process-wide texture cache and size helpers.
	/// </summary>
	[TUnitName("SylphTexture")]
	public sealed class SylphTexture
	{
		/// <summary>
		/// Textures are keyed by name and never removed or disposed from this cache.
		/// </summary>
		private static readonly TStringList FCache = new TStringList();

		/// <summary>
		/// The texture of a picture in the data, loaded once and kept under its name.
		/// </summary>
		public static TTexture Get(string Name)
		{
			int I = FCache.IndexOf(Name);
			if (I < 0)
				I = FCache.AddObject(Name, new TTextureInt(Name, TTextureInt.CreateFromFile_In.None));
			return FCache.get_Objects(I) as TTexture;
		}

		/// <summary>
		/// The smallest power of two not below N.
		/// </summary>
		public static int GetPOT(int N)
		{
			// Examples: GetPOT(300) is 512, GetPOT(256) is 256, and any N of 1 or less gives 1.
			int Result = 1;
			while (Result < N)
				Result = Result * 2;
			return Result;
		}

		static SylphTexture()
		{
		}
	}
}
