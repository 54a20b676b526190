/*
 * Runs a battle screen between two sides of characters. The constructor builds the scene, attaches
 * audio, prepares a pointer image and loads spell data. Init then adds the boxes and background,
 * lays out both sides and pushes a battle manager. Processes form a stack in FProcess where only
 * the top one is active: Process pushes and activates, Render draws the scene, runs the top
 * process and pops it once it reports completion, and Input forwards events to it. SetVariables
 * exports the outcome and each character's HP.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Runtime.InteropServices;
using Borland.Delphi;
using Borland.Delphi.Units;
using Borland.Vcl;
using SylphAudio;
using SylphBattle;
using SylphBattleType;
using SylphGLUtil;
using SylphScene;
using SylphTexture;
using SylphTypes;

namespace SylphBattle {
    
    #region type TSylphBattle
    [Borland.Delphi.TUnitName("SylphBattle")]
    public class TSylphBattle : SylphTypes.ISylphElement, SylphTypes.ISylphInputHandler {
        
        /// <summary>
        /// Everything the battle draws is added here, including the audio object and each
        /// character; Render draws it on each call before running the active process.
        /// </summary>
        protected internal SylphScene.TScene FScene;
        
        protected internal SylphTypes.ISylphInterpreter FOwner;
        
        /// <summary>
        /// Two slots: index 0 is laid out from the left with Facing 1, index 1 from the right with
        /// Facing -1; both stay null until Init fills them.
        /// </summary>
        protected internal TBattleSide[] FSides;
        
        /// <summary>
        /// Stack of ISylphBattleProcess objects; the last entry is the active one that gets Process
        /// calls and input, while those beneath stay deactivated until exposed again.
        /// </summary>
        protected internal Borland.Vcl.TList FProcess;
        
        protected internal SylphGLUtil.TFont FFont;
        
        protected internal SylphGLUtil.TImage FCursor;
        
        /// <summary>
        /// Loaded once in the constructor; GetSpell finds a group by element and then a spell by
        /// index.
        /// </summary>
        protected internal SylphBattleType.TSylphSpellList FSpellList;
        
        protected internal int FResult;
        
        protected internal float FPercentage;
        
        protected internal int FMode;
        
        protected internal SylphAudio.TSylphAudio FAudio;

        /// <summary>
        /// Class reference for TSylphBattle: the static constructor creates the one shared
        /// Instance, and Create builds a battle from the same three arguments the constructor
        /// takes.
        /// </summary>
        [System.Runtime.InteropServices.ComVisibleAttribute(false)]
        [System.CLSCompliantAttribute(false)]
        public class Meta: Borland.Delphi.TClass {
            
            public static TSylphBattle.Meta Instance;
            
            public Meta() {
                FInstanceTypeHandle = typeof(TSylphBattle).TypeHandle;
            }
            static Meta() {
                Instance = new TSylphBattle.Meta();
            }
            
            // MARK: constructor Create
            public virtual System.Object Create(SylphTypes.ISylphInterpreter Owner, SylphAudio.TSylphAudio Audio, SylphGLUtil.TFont Font) {
                return new TSylphBattle(Owner, Audio, Font);
            }
        }
        
        // MARK: method SpellCost
        protected internal int SpellCost(TBattleCharacter Character, int Element, int Spell) {
            // Interpolates linearly from SPLow at element level 1 to SPHigh at level 10. With
            // SPLow 2 and SPHigh 20, level 4 gives 2 + 18*3/9 = 8; levels outside 1..10 continue
            // the line, so level 0 gives 0. An element with no spell group leaves the cost at 0.
            int Result;
            SylphBattleType.TSylphSpell S;
            int Level;
            Result = 0;
            S = GetSpell(Element, Spell);
            if (S != null) {
                Level = SylphBattle.Units.SylphBattle.GetElement(Character, Element);
                // The difference times (Level - 1) is an integer, but dividing by 9d keeps the
                // fraction until Round.
                Result = System.Convert.ToInt32(Borland.Delphi.Units.System.Round(S.SPLow + (S.SPHigh - S.SPLow) * (Level - 1) / 9d));
            }
            return Result;
        }
        
        // MARK: method GetSpell
        protected internal SylphBattleType.TSylphSpell GetSpell(int Element, int Spell) {
            // Null when the list has no group for the element; otherwise Spell indexes that
            // group's Spells array directly, so it must lie in 0..Spells.Length-1.
            SylphBattleType.TSylphSpell Result;
            SylphBattleType.TSylphSpells S;
            Result = null;
            S = FSpellList.GetElement((SylphBattleType.TSylphSpellElement)Element);
            if (S != null) {
                Result = S.Spells[Spell];
            }
            return Result;
        }
        
        // MARK: constructor Create
        public TSylphBattle(SylphTypes.ISylphInterpreter Owner, SylphAudio.TSylphAudio Audio, SylphGLUtil.TFont Font):
                base() {
            FSides = new TBattleSide[2];
            FScene = new SylphScene.TScene();
            FAudio = Audio;
            FScene.Add(FAudio);
            FOwner = Owner;
            FProcess = new Borland.Vcl.TList();
            FFont = Font;
            FCursor = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("battle\\pointer"));
            // 9999 lies far outside the -512..512 width that Init's background covers, keeping the
            // pointer out of view until its X is changed.
            FCursor.X = 9999;
            // Size is the texture's pixel size scaled by MaxS and MaxT, the same sizing
            // SetBattlePositions gives character images.
            FCursor.Width = System.Convert.ToSingle((((System.Double) (FCursor.Texture.Width)) * FCursor.Texture.MaxS));
            FCursor.Height = System.Convert.ToSingle((((System.Double) (FCursor.Texture.Height)) * FCursor.Texture.MaxT));
            // 0.92 is the highest Z among the battle's images: boxes use 0.6, characters 0.3 down
            // to 0.2, background 0.1.
            FCursor.Z = 0.92f;
            FSpellList = SylphBattleType.Units.SylphBattleType.Load("battle\\spells.xml");
        }
        
        // MARK: method Init
        public void Init(string Background, TBattleSide Side1, TBattleSide Side2) {
            SylphGLUtil.TImage TextBox;
            SylphGLUtil.TImage BattleBox;
            SylphGLUtil.TBackground BackPic;
            TextBox = null;
            BattleBox = null;
            BackPic = null;
            // Assigning the Result property clears any outcome left from an earlier battle.
            Result = 0;
            TextBox = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("misc\\textbox"));
            TextBox.X = -512;
            TextBox.Z = 0.6f;
            TextBox.Width = 1024;
            TextBox.Height = 225;
            // The box is 225 high at Y = 380 - 225 = 155, so Y + Height lands exactly at 380.
            TextBox.Y = System.Convert.ToSingle((((System.Double) (380)) - TextBox.Height));
            FScene.Add(TextBox);
            BattleBox = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("misc\\battle-statsbox"));
            BattleBox.X = -240;
            BattleBox.Z = 0.6f;
            BattleBox.Width = 500;
            BattleBox.Height = 170;
            BattleBox.Y = -380;
            FScene.Add(BattleBox);
            // Background is the texture back\<Background>, sized 1024 by 768 from (-512, -384), so
            // it is centred on the origin.
            BackPic = new SylphGLUtil.TBackground(SylphTexture.Units.SylphTexture.Get("back\\" + Background));
            BackPic.Width = 1024;
            BackPic.Height = 768;
            BackPic.X = -512;
            BackPic.Y = -384;
            BackPic.Z = 0.1f;
            FScene.Add(BackPic);
            // Both slots must be set here; SetVariables dereferences them, so it can only run
            // after Init.
            FSides[0] = Side1;
            FSides[1] = Side2;
            // Side1 starts from X -500 with Facing 1 and Side2 from X 500 with Facing -1, so the
            // slot offsets move each side toward the centre from its own edge.
            SetBattlePositions(this, Side1, -500, 1);
            SetBattlePositions(this, Side2, 500, -1);
            // Pushing the manager activates it on the scene; from here Render drives the battle.
            Process(new TBattleManager(this));
        }
        
        // MARK: method Test
        public void Test() {
            TBattleSide S1;
            TBattleSide S2;
            
            // Builds two sample sides of two characters each, gives every character setup's stats
            // and its own battle texture, then starts a battle on the battle-sports-field
            // background.
            S1 = new TBattleSide();
            S2 = new TBattleSide();
            SetupFrame h = new SetupFrame();
            h.Chr = new TBattleCharacter();
            setup(ref h);
            h.Chr.FName = "Sachiko";
            h.Chr.FImage = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("battle\\sachiko-battle"));
            S1.Add(h.Chr);
            h.Chr = new TBattleCharacter();
            setup(ref h);
            h.Chr.FName = "Hikari";
            h.Chr.FImage = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("battle\\hikari-battle"));
            S1.Add(h.Chr);

            h.Chr = new TBattleCharacter();
            setup(ref h);
            h.Chr.FName = "Miyako";
            h.Chr.FImage = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("battle\\miyako-battle"));
            S2.Add(h.Chr);
            h.Chr = new TBattleCharacter();
            setup(ref h);
            h.Chr.FName = "Chikako";
            h.Chr.FImage = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("battle\\chikako-battle"));
            S2.Add(h.Chr);
            Init("battle-sports-field", S1, S2);
        }

        /// <summary>
        /// Fixed sample stats: 100 of 100 HP, FMaxSP 25, each element level 2, attack and defence
        /// 5; at level 2 a spell with SPLow 2 and SPHigh 20 costs 4.
        /// </summary>
        private static void setup([In] ref SetupFrame h) {
            h.Chr.FMaxSP = 25;
            h.Chr.FMaxHP = 100;
            h.Chr.FCurrentHP = 100;
            h.Chr.FLevelForce = 2;
            h.Chr.FLevelElec = 2;
            h.Chr.FLevelGrav = 2;
            h.Chr.FStdAttack = 5;
            h.Chr.FStdDefence = 5;
        }

        // MARK: method SetBattlePositions
        private static void SetBattlePositions([In] TSylphBattle Self, TBattleSide S, float X, int Facing) {        
            int I;
            for (I = 0; I <= ((S.FChars != null ? S.FChars.Length : 0) - 1); I++) {
                // Facing -1 makes the width negative, which is why the X line below takes its
                // absolute value.
                S.FChars[I].FImage.Width = System.Convert.ToSingle((((((System.Double) (S.FChars[I].FImage.Texture.Width)) * S.FChars[I].FImage.Texture.MaxS)) * Facing));
                S.FChars[I].FImage.Height = System.Convert.ToSingle((((System.Double) (S.FChars[I].FImage.Texture.Height)) * S.FChars[I].FImage.Texture.MaxT));
                S.FChars[I].FImage.X = System.Convert.ToSingle((X + (((BattleConstants.X_COORD[I] + 150) - (((System.Double) (System.Math.Abs(S.FChars[I].FImage.Width))) / 2)) * Facing)));
                S.FChars[I].FImage.Y = System.Convert.ToSingle((-380 + BattleConstants.Y_COORD[I]));
                S.FChars[I].FImage.Z = System.Convert.ToSingle(((double) 0.3 - (((double) 0.05) * I)));
                // Scaling comes after X is set, so the centring term uses the unscaled width.
                S.FChars[I].FImage.Width = System.Convert.ToSingle(((S.FChars[I].FImage.Width) * (BattleConstants.SCALING[I])));
                S.FChars[I].FImage.Height = System.Convert.ToSingle(((S.FChars[I].FImage.Height) * (BattleConstants.SCALING[I])));
                Self.FScene.Add(S.FChars[I]);
            }
        }
        
        // MARK: properties
        [System.ComponentModel.BrowsableAttribute(false)]
        public SylphScene.TScene Scene {
            get {
                return FScene;
            }
        }
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public SylphGLUtil.TFont Font {
            get {
                return FFont;
            }
        }
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public int Result {
            get {
                return FResult;
            }
            set {
                FResult = value;
            }
        }
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public int Mode {
            get {
                return FMode;
            }
            set {
                FMode = value;
            }
        }
        
        [System.ComponentModel.BrowsableAttribute(false)]
        public float Percentage {
            get {
                return FPercentage;
            }
            set {
                FPercentage = value;
            }
        }
        
        // MARK: method SetVariables
        public void SetVariables(Borland.Vcl.TStrings Vars) {
            // Writes name=value pairs: Result, Percentage formatted by FToS, then <Name>_CurrentHP
            // for every character on both sides. Setting Values for a name already present
            // replaces it, so two characters sharing a Name leave only the later one's HP.
            TBattleCharacter C;
            int I;
            int J;
            Vars.set_Values("Result", System.Convert.ToString(Result));
            Vars.set_Values("Percentage", SylphTypes.Units.SylphTypes.FToS(Percentage));
            for (J = 0; J <= 1; J++) {
                for (I = 0; I <= ((FSides[J].FChars != null ? FSides[J].FChars.Length : 0) - 1); I++) {
                    C = FSides[J].FChars[I];
                    Vars.set_Values((C.Name + "_CurrentHP"), System.Convert.ToString(C.CurrentHP));
                }
            }
        }
        
        // MARK: method Process
        public void Process(ISylphBattleProcess P) {
            // The current top is deactivated before P is pushed, so only the newest process is
            // ever active.
            if (FProcess.Count > 0) {
                ((ISylphBattleProcess) (FProcess[FProcess.Count - 1])).Deactivate(FScene);
            }
            FProcess.Add(P);
            P.Activate(FScene);
        }
        
        // MARK: method Render
        public void Render() {
            ISylphBattleProcess PBP;
            bool Result;
            try {
                // Scene drawing comes first; any failure is rewrapped as ESylphBattle carrying the
                // original exception's class name and message.
                FScene.Render();
            } catch (System.Exception E) {
                throw ESylphBattle.CreateFmt(ESylphBattle.ESylphBattleClass.Instance, "Battle error rendering scene; %s:%s", new object[] {Borland.Delphi.TObjectHelper.ClassName(Borland.Delphi.TObjectHelper.ClassType(E)), E.Message});
            }
            try {
                // Only the top process runs on each call; a false return means it has finished and
                // is removed.
                if (FProcess.Count > 0) {
                    PBP = (ISylphBattleProcess) FProcess[FProcess.Count - 1];
                    try {
                        Result = PBP.Process();
                    } catch (System.Exception E1) {
                        throw ESylphBattle.CreateFmt(ESylphBattle.ESylphBattleClass.Instance, "Battle render processing stack element %s; %s:%s", new object[] {Borland.Delphi.TObjectHelper.ClassName(Borland.Delphi.TObjectHelper.ClassType(PBP)), Borland.Delphi.TObjectHelper.ClassName(Borland.Delphi.TObjectHelper.ClassType(E1)), E1.Message});
                    }
                    if (!Result) {
                        // If the process pushed another one while running, it is no longer on top
                        // and is removed from beneath without touching activation, since the newer
                        // one is already active. Otherwise it is deactivated, popped, and the
                        // exposed process is activated again.
                        if ((FProcess.Count > 0) && (FProcess[FProcess.Count - 1] == PBP)) {
                            PBP.Deactivate(FScene);
                            FProcess.Remove(PBP);
                            if (FProcess.Count > 0) {
                                ((ISylphBattleProcess) (FProcess[FProcess.Count - 1])).Activate(FScene);
                            }
                        }
                        else {
                            FProcess.Remove(PBP);
                        }
                    }
                }
            } catch (ESylphBattle) {
                throw;
            } catch (System.Exception E2) {
                throw ESylphBattle.CreateFmt(ESylphBattle.ESylphBattleClass.Instance, "Battle error processing scene; %s:%s", new object[] {Borland.Delphi.TObjectHelper.ClassName(Borland.Delphi.TObjectHelper.ClassType(E2)), E2.Message});
            }
        }
        
        // MARK: method Input
        public void Input(SylphTypes.TInputEvent Event, uint Parameter) {
            // Events reach only the top process, and only if it also implements
            // ISylphInputHandler; otherwise they are dropped.
            if ((FProcess.Count > 0) && FProcess[FProcess.Count - 1] is SylphTypes.ISylphInputHandler) {
                ((SylphTypes.ISylphInputHandler) (FProcess[FProcess.Count - 1])).Input(Event, Parameter);
            }
        }
        
        // MARK: method Free
        public void Free() {
            // Free and the members below forward to TObjectHelper for Delphi object behaviour; the
            // static ones take the class reference as Self and act on the class rather than an
            // instance.
            Borland.Delphi.TObjectHelper.Free(this);
        }
        
        // MARK: method ClassType
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public Borland.Delphi.TClass ClassType() {
            return Borland.Delphi.TObjectHelper.ClassType(this);
        }
        
        // MARK: method ClassName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string ClassName([In] TSylphBattle.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassName(Self);
        }
        
        // MARK: method ClassNameIs
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool ClassNameIs([In] TSylphBattle.Meta Self, [In] string Name) {
            return Borland.Delphi.TObjectHelper.ClassNameIs(Self, Name);
        }
        
        // MARK: method ClassParent
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        [return: Borland.Delphi.TAliasType(typeof(Borland.Delphi.TClass))]
        public static Borland.Delphi.TClass ClassParent([In] TSylphBattle.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassParent(Self);
        }
        
        // MARK: method ClassInfo
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Type ClassInfo([In] TSylphBattle.Meta Self) {
            return Borland.Delphi.TObjectHelper.ClassInfo(Self);
        }
        
        // MARK: method InheritsFrom
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static bool InheritsFrom([In] TSylphBattle.Meta Self, Borland.Delphi.TClass AClass) {
            return Borland.Delphi.TObjectHelper.InheritsFrom(Self, AClass);
        }
        
        // MARK: method MethodAddress
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static System.Reflection.MemberInfo MethodAddress([In] TSylphBattle.Meta Self, [In] string AName) {
            return Borland.Delphi.TObjectHelper.MethodAddress(Self, AName);
        }
        
        // MARK: method MethodName
        [Borland.Delphi.TMethod((System.UInt16) (4))]
        public static string MethodName([In] TSylphBattle.Meta Self, System.Reflection.MemberInfo ACode) {
            return Borland.Delphi.TObjectHelper.MethodName(Self, ACode);
        }
        
        // MARK: method FieldAddress
        public object FieldAddress([In] string AName) {
            return Borland.Delphi.TObjectHelper.FieldAddress(this, AName);
        }
        
        // MARK: method Dispatch
        public void Dispatch(ref System.Object Message) {
            Borland.Delphi.TObjectHelper.Dispatch(this, ref Message);
        }
    }
    #endregion
}
