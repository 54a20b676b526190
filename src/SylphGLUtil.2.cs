using System;
using System.Reflection;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Runtime.InteropServices;

using CsGL.OpenGL;
using Borland.Delphi;
using SylphTypes;
using SylphTexture;

namespace SylphGLUtil.Units
{	
	[Serializable]
	[TUnitName("SylphGLUtil")]
	public class SylphGLUtil
	{
		static SylphGLUtil()
		{
		}
	}
}

namespace SylphGLUtil
{
	[TUnitName("SylphGLUtil")]
	public class TCylinder : object, ISylphStackableElement, ISylphElement
	{
		static TCylinder()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphGLUtil.Units.SylphGLUtil).TypeHandle);
		}

		protected internal TTexture FTexture;

		protected internal float FZ;

		protected internal TVertex[][] FVerts;

		protected internal float FRotation;

		protected internal float FX;

		protected internal float FY;

		protected internal float FAlpha;

		protected internal TBlendType FBlendType;

		public TCylinder(int Quality, float Radius, float Height, float Z, TTexture Texture)
		{
			int count = Quality + 1;
			if (count < 0)
				count = 0;
			this.FVerts = new TVertex[2][];
			this.FVerts[0] = new TVertex[count];
			this.FVerts[1] = new TVertex[count];

			this.FTexture = Texture;
			this.FAlpha = 1f;
			this.FZ = Z;
			this.FX = 0.0f;
			this.FY = 0.0f;
			for (int i = 0; i <= Quality; i++)
			{
				this.FVerts[0][i].Y = Height;
				this.FVerts[1][i].Y = -Height;
				float angle = (float)((double)(i * 360) / (double)Quality);
				this.FVerts[0][i].X = (float)(Radius * Borland.Delphi.Units.System.Sin(angle * 0.017453292519943295));
				this.FVerts[0][i].Z = (float)(Radius * Borland.Delphi.Units.System.Cos(angle * 0.017453292519943295));
				this.FVerts[1][i].X = this.FVerts[0][i].X;
				this.FVerts[1][i].Z = this.FVerts[0][i].Z;
				this.FVerts[0][i].S = (float)((double)i / (double)Quality);
				this.FVerts[1][i].S = this.FVerts[0][i].S;
				this.FVerts[0][i].T = 1f;
				this.FVerts[1][i].T = 0f;
			}

			if (this.FTexture != null)
			{
				this.FTexture.Bind();
				// GL_TEXTURE_2D, GL_TEXTURE_WRAP_S / GL_TEXTURE_WRAP_T, GL_REPEAT
				OpenGL.glTexParameteri(3553u, 10242u, 10497);
				OpenGL.glTexParameteri(3553u, 10243u, 10497);
			}
		}

		[Browsable(false)]
		public float Rotation
		{
			get
			{
				float _result = this.FRotation;
				return _result;
			}
			set
			{
				this.FRotation = value;
			}
		}

		[Browsable(false)]
		public float X
		{
			get
			{
				float _result = this.FX;
				return _result;
			}
			set
			{
				this.FX = value;
			}
		}

		[Browsable(false)]
		public float Y
		{
			get
			{
				float _result = this.FY;
				return _result;
			}
			set
			{
				this.FY = value;
			}
		}

		[Browsable(false)]
		public TTexture Texture
		{
			get
			{
				TTexture _result = this.FTexture;
				return _result;
			}
			set
			{
				this.FTexture = value;
			}
		}

		[Browsable(false)]
		public float Alpha
		{
			get
			{
				float _result = this.FAlpha;
				return _result;
			}
			set
			{
				this.FAlpha = value;
			}
		}

		[Browsable(false)]
		public TBlendType BlendType
		{
			get
			{
				TBlendType _result = this.FBlendType;
				return _result;
			}
			set
			{
				this.FBlendType = value;
			}
		}

		protected internal float FGetZ()
		{
			float _result = this.FZ;
			return _result;
		}

		float ISylphStackableElement.FGetZ()
		{
			return FGetZ();
		}

		public void Free()
		{
			TObjectHelper.Free(this);
		}

		[return: TAliasType(typeof(TClass))]
		public TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}

		[TMethodAttribute(4u)]
		public static string ClassName(MetaClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}

		[TMethodAttribute(4u)]
		public static bool ClassNameIs(MetaClass Self, [In] string Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}

		[TMethodAttribute(4u)]
		[return: TAliasType(typeof(TClass))]
		public static TClass ClassParent(MetaClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}

		[TMethodAttribute(4u)]
		public static Type ClassInfo(MetaClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}

		[TMethodAttribute(4u)]
		public static bool InheritsFrom(MetaClass Self, TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}

		[TMethodAttribute(4u)]
		public static MemberInfo MethodAddress(MetaClass Self, [In] string AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}

		[TMethodAttribute(4u)]
		public static string MethodName(MetaClass Self, MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}

		public object FieldAddress([In] string AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}

		public void Dispatch(ref object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}

		[CLSCompliant(false)]
		[ComVisible(false)]
		public class MetaClass : TClass
		{
			public MetaClass()
			{
				this.FInstanceTypeHandle = typeof(TCylinder).TypeHandle;
			}

			public static MetaClass Instance;
			static MetaClass()
			{
				Instance = new MetaClass();
				RuntimeHelpers.RunClassConstructor(typeof(TCylinder).TypeHandle);
			}

			public virtual object Create(int Quality, float Radius, float Height, float Z, TTexture Texture)
			{
				object _result = new TCylinder(Quality, Radius, Height, Z, Texture);
				return _result;
			}
		}
	}
}
