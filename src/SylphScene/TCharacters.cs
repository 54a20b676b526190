/*
 * Tracks which characters are on stage and drives their images in the owner's scene. FActive holds
 * one "Name=Emotion" entry per shown character, with its TTransableImage as that entry's object.
 * Show replaces any existing copy of the character, builds and places a new image, and adds it to
 * both the scene and FActive. Hide takes matching entries out, with or without an outgoing
 * transition, and reports the slot they held. SaveData and LoadData round-trip name, emotion and
 * slot through comma text, rebuilding via Show, and RenderSpecial redraws the active images as
 * silhouettes or in a forced colour.
 */
using System;
using SylphTypes;
using Borland.Vcl;
using SylphGLUtil;
using SylphTexture;
using static SylphTypes.Units.SylphTypes;
using Borland.Delphi;
using Borland.Delphi.Units;

namespace SylphScene
{
	[Borland.Delphi.TUnitName("SylphScene")]
	public class TCharacters : ISylphPersistant
	{
		/// <summary>
		/// Supplies configuration values by key and the scene that images are added to and removed
		/// from.
		/// </summary>
		protected internal ISylphInterpreter FOwner;
		/// <summary>
		/// Entries of the form "Name=Emotion", each carrying its image in the object slot; Hide
		/// matches names case-insensitively.
		/// </summary>
		protected internal TStringList FActive;
		public TCharacters(ISylphInterpreter Owner)
		{
			FOwner = Owner;
			FActive = new TStringList();
		}
		public void Show(string Character, TStrings Parms)
		{
			int J = 0;
			int I = 0;
			string EmotionName = "";
			for (J = 0; J <= (Parms.Count - 1); J++)
			{
				// A parameter wrapped in parentheses, such as "(happy)", names the emotion; if
				// several appear the last one wins, and none means "default".
				if (!string.IsNullOrEmpty(Parms[J]) && Parms[J][0] == '(' && Parms[J][Parms[J].Length - 1] == ')')
				{
					EmotionName = Parms[J].Substring(1, Parms[J].Length - 2);
				}
			}
			if (EmotionName == "")
			{
				EmotionName = "default";
			}
			{
				var TPL = new TStringList();
				// Removing an existing copy with no transition lets the new emotion replace it in
				// place; TPos receives the old slot, or -1 if there was none.
				TPL.Add("transition=none");
				int Hidden = Hide(Character, TPL, out int TPos);
				// An explicit position=N wins; a missing or non-numeric value keeps TPos.
				TPos = Borland.Vcl.Units.SysUtils.StrToIntDef(Parms.get_Values("position"), TPos);
				var Ch = new TTransableImage(new TSilhouettableTexture("char\\" + Character + "-" + EmotionName, 0));
				Ch.Y = -384.0f;
				Ch.Z = 0.5f;
				// A per-call Res overrides the owner's Character-res, which itself defaults to
				// 1024.
				float ChRes = (float)SToFDef(FOwner["Character-res"], 1024.0);
				ChRes = (float)SToFDef(Parms.get_Values("Res"), ChRes);
				// Display size scales by 1024/ChRes: a texture 1024 wide with MaxS 0.75 and ChRes
				// 2048 gives 1024 × 0.75 × 0.5 = 384 units.
				Ch.Width = (float)((double)Ch.Texture.Width * (double)Ch.Texture.MaxS * 1024.0 / ChRes);
				Ch.Height = (float)((double)Ch.Texture.Height * (double)Ch.Texture.MaxT * 1024.0 / ChRes);
				if (TPos >= 0)
				{
					// Slot N sits at X = -500 + 250N, so slot 0 → -500, slot 2 → 0 and slot 3 →
					// 250.
					Ch.X = (float)(-500 + (250) * TPos);
				}
				else
				{
					// With no slot, the first of the four POSITIONS not held by any active image
					// is taken; if all are taken, the loop ends on POSITIONS[3].
					for (int Posit = 0; Posit <= 3; Posit++)
					{
						Ch.X = (float)(SceneConstants.POSITIONS[Posit]);
						bool UseThis = true;
						for (I = 0; I <= (FActive.Count - 1); I++)
						{
							if ((FActive.get_Objects(I) as SylphGLUtil.TImage).X == Ch.X)
							{
								UseThis = false;
							}
						}
						if (UseThis)
						{
							break;
						}
					}
				}
				// Replacing a copy forces an instant appearance, overriding any requested
				// transition.
				if (Hidden > 0)
				{
					Parms.set_Values("transition", "none");
				}
				// With no transition given, the owner's Character-transition-in is used;
				// Transition runs only if a transition entry remains in Parms.
				if (Parms.get_Values("transition") == "")
				{
					Parms.set_Values("transition", FOwner["Character-transition-in"]);
				}
				if (Parms.IndexOfName("transition") >= 0)
				{
					Ch.Transition(FOwner, Parms, false);
				}
				FOwner.Scene.Add(Ch);
				// From here on, Emotion, Hide and SaveData find the character under its name.
				FActive.AddObject(Character + "=" + EmotionName, Ch);
			}
		}
		public int Hide(string Character, TStrings Parms)
		{
			int Result = 0;
			Result = Hide(Character, Parms, out int TPos);
			return Result;
		}
		public int Hide(string Character, TStrings Parms, out int Position)
		{
			int Result = 0;
			Position = -1;
			// Walking backwards keeps Delete from skipping entries; every case-insensitive match
			// is removed and counted.
			for (int I = FActive.Count - 1; I >= 0; I--)
			{
				if (Borland.Vcl.Units.SysUtils.CompareText(Character, FActive.get_Names(I)) == 0)
				{
					// An empty transition is filled into the caller's Parms from
					// Character-transition-out, and that value stays there for later calls with
					// the same Parms. A non-empty transition plays the outgoing effect; otherwise
					// the image leaves the scene at once.
					if (Parms.get_Values("transition") == "")
					{
						Parms.set_Values("transition", FOwner["Character-transition-out"]);
					}
					if (Parms.get_Values("transition") != "")
					{
						(FActive.get_Objects(I) as TTransableImage).Transition(FOwner, Parms, true);
					}
					else
					{
						FOwner.Scene.Remove((FActive.get_Objects(I) as ISylphStackableElement));
					}
					// Slot is recovered by inverting Show's formula: X = 250 gives (250+500)/250 =
					// 3. With several matches, Position keeps the last one visited, which is the
					// lowest index.
					Position = (int)((long)Math.Truncate((FActive.get_Objects(I) as TTransableImage).X + 500.0) / 250);
					FActive.Delete(I);
					++Result;
				}
			}
			return Result;
		}
		/// <summary>
		/// Each Hide removes at least entry 0, so the loop ends; the shared Parms keep the
		/// transition chosen on the first call.
		/// </summary>
		public void HideAll(TStrings Parms)
		{
			while (FActive.Count > 0)
			{
				Hide(FActive.get_Names(0), Parms);
			}
		}
		public string SaveData()
		{
			int I = 0;
			string S = "";
			TStringList TSl = new TStringList();
			// Keys are written as CharCount, Char0Name, Char0Emotion, Char0Slot and so on; the
			// slot uses the same X-to-slot formula as Hide.
			TSl.set_Values("CharCount", Convert.ToString(FActive.Count));
			for (I = 0; I <= (FActive.Count - 1); I++)
			{
				TSl.set_Values(Borland.Vcl.Units.SysUtils.Format("Char%dName", new object[] { I }), FActive.get_Names(I));
				TSl.set_Values(Borland.Vcl.Units.SysUtils.Format("Char%dEmotion", new object[] { I }), FActive.get_ValueFromIndex(I));
				long TPos = (long)Math.Truncate(((FActive.get_Objects(I) as SylphGLUtil.TImage).X + 500.0) / 250.0);
				S = Convert.ToString(TPos);
				TSl.set_Values(Borland.Vcl.Units.SysUtils.Format("Char%dSlot", new object[] { I }), S);
			}
			string Result = TSl.CommaText;
			return Result;
		}
		public void LoadData(string Data)
		{
			// Characters already on stage leave with the owner's default outgoing transition
			// before the saved ones appear.
			HideAll(new TStringList());
			TStringList TSp = null;
			TStringList TSl = new TStringList();
			TSl.CommaText = Data;
			// CharCount must parse as an integer. Each saved character is replayed through Show
			// with its slot, its emotion in parentheses and no transition.
			for (int I = 0; I <= (Borland.Vcl.Units.SysUtils.StrToInt(TSl.get_Values("CharCount")) - 1); I++)
			{
				TSp = new TStringList();
				TSp.Add("position=" + TSl.get_Values(Borland.Vcl.Units.SysUtils.Format("Char%dSlot", new object[] { I })));
				TSp.Add("(" + TSl.get_Values(Borland.Vcl.Units.SysUtils.Format("Char%dEmotion", new object[] { I })) + ")");
				TSp.Add("transition=none");
				Show(TSl.get_Values(Borland.Vcl.Units.SysUtils.Format("Char%dName", new object[] { I })), TSp);
			}
		}
		public string Emotion(string Character)
		{
			// Returns the emotion part of the character's entry.
			string Result = FActive.get_Values(Character);
			return Result;
		}
		/// <summary>
		/// Silhouette takes precedence over ForceColour; with neither set (ForceColour 0) nothing
		/// is drawn. A ForceZ of -1.0 keeps each image's own Z.
		/// </summary>
		public void RenderSpecial(bool Silhouette, uint ForceColour, float ForceZ)
		{
			TTransableImage Img = null;
			int I = 0;
			for (I = 0; I <= (FActive.Count - 1); I++)
			{
				Img = FActive.get_Objects(I) as TTransableImage;
				if (Silhouette)
				{
					// The finally clears the silhouette flag even if Render throws.
					try
					{
						(Img.Texture as TSilhouettableTexture).DoSilhouette = true;
						Img.Render();
					}
					finally
					{
						(Img.Texture as TSilhouettableTexture).DoSilhouette = false;
					}
				}
				else if (ForceColour != 0)
				{
					uint OldCol = 0;
					float OldZ = 0;
					// Colour, and Z when forced, are saved here and restored in finally, so the
					// image keeps its own values afterwards.
					try
					{
						OldCol = Img.Colour;
						OldZ = Img.Z;
						if (ForceZ != -1.0)
						{
							Img.Z = ForceZ;
						}
						Img.Colour = ForceColour;
						Img.Render();
					}
					finally
					{
						Img.Colour = OldCol;
						if (ForceZ != -1.0)
						{
							Img.Z = OldZ;
						}
					}
				}
			}
		}
		[System.Runtime.InteropServices.ComVisibleAttribute(false), System.CLSCompliantAttribute(false)]
		public class TCharactersClass : Borland.Delphi.TClass
		{
			/// <summary>
			/// Shared metaclass object; CreateInstance builds a TCharacters for the given owner.
			/// </summary>
			public static TCharactersClass Instance = new TCharactersClass();
			public TCharactersClass()
			{
				FInstanceTypeHandle = typeof(TCharacters).TypeHandle;
			}
			static TCharactersClass()
			{
				System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(TCharacters).TypeHandle);
			}
			public virtual object CreateInstance(ISylphInterpreter Owner)
			{
				return new TCharacters(Owner);
			}
		}
		
		public void Free()
		{
			TObjectHelper.Free(this);
		}
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public Borland.Delphi.TClass ClassType()
		{
			return TObjectHelper.ClassType(this);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.String ClassName(TCharactersClass Self)
		{
			return TObjectHelper.ClassName(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Boolean ClassNameIs(TCharactersClass Self, [System.Runtime.InteropServices.In] System.String Name)
		{
			return TObjectHelper.ClassNameIs(Self, Name);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		[return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
		public static Borland.Delphi.TClass ClassParent(TCharactersClass Self)
		{
			return TObjectHelper.ClassParent(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Type ClassInfo(TCharactersClass Self)
		{
			return TObjectHelper.ClassInfo(Self);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Boolean InheritsFrom(TCharactersClass Self, Borland.Delphi.TClass AClass)
		{
			return TObjectHelper.InheritsFrom(Self, AClass);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.Reflection.MemberInfo MethodAddress(TCharactersClass Self, [System.Runtime.InteropServices.In] System.String AName)
		{
			return TObjectHelper.MethodAddress(Self, AName);
		}
		[Borland.Delphi.TMethodAttribute(4)]
		public static System.String MethodName(TCharactersClass Self, System.Reflection.MemberInfo ACode)
		{
			return TObjectHelper.MethodName(Self, ACode);
		}
		public System.Object FieldAddress([System.Runtime.InteropServices.In] System.String AName)
		{
			return TObjectHelper.FieldAddress(this, AName);
		}
		public void Dispatch(ref System.Object Message)
		{
			TObjectHelper.Dispatch(this, ref Message);
		}
		/// <summary>
		/// Forces the SylphScene unit's class constructor to run before TCharacters is used.
		/// </summary>
		static TCharacters()
		{
			System.Runtime.CompilerServices.RuntimeHelpers.RunClassConstructor(typeof(SylphScene.Units.SylphScene).TypeHandle);
		}
	}
}
