using System;
using System.ComponentModel;
using SylphTypes;
using SylphGLUtil;
using SylphAI;
using Borland.Delphi;

namespace SylphBattle
{
    /// <summary>
    /// A combatant: its picture in the battle scene, its stats, its shield and the AI that picks its actions
    /// when it fights on the computer's side.
    /// </summary>
    [TUnitName("SylphBattle")]
    public class TBattleCharacter : ISylphStackableElement, ISylphElement
    {
        protected internal string FName;
        protected internal SylphGLUtil.TImage FImage;
        protected internal int FMaxSP;
        protected internal int FMaxHP;
        protected internal int FCurrentHP;
        protected internal int FLevelForce;
        protected internal int FLevelElec;
        protected internal int FLevelGrav;
        protected internal int FStdAttack;
        protected internal int FStdDefence;
        protected internal int FDefence;
        protected internal float FShieldPower;
        protected internal int FShieldElement;
        protected internal bool FShowHitShield;
        protected internal SylphGLUtil.TDisc FShieldDisc;
        protected internal string FAttackSound;
        protected internal string FAttackGraphic;
        protected internal TSylphAI FAI;

        // Shield colours by element ($AABBGGRR): EM yellow, Force orange, Gravity violet.
        internal static readonly uint[] SHIELD_COLOURS = new uint[] { 0xA000FFFFu, 0xA00080FFu, 0xA0FF4080u };

        public TBattleCharacter()
            : base()
        {
            FName = "";
            FAttackSound = "";
            FAttackGraphic = "";
        }

        /// <summary>
        /// Start of a turn: the defence a Defend raised falls back to the character's own.
        /// </summary>
        public void Reset()
        {
            FDefence = FStdDefence;
        }

        /// <summary>
        /// Where the head is: a little below the top of the picture, at its middle (pictures of side 2 have a
        /// negative width).
        /// </summary>
        public TVertex CalcHead()
        {
            TVertex Result = CalcMid();
            Result.Y = (float)(FImage.Y + FImage.Height * 0.85);
            return Result;
        }

        /// <summary>
        /// The middle of the picture, at the character's depth.
        /// </summary>
        public TVertex CalcMid()
        {
            TVertex Result = new TVertex();
            Result.X = (float)(FImage.X + FImage.Width / 2);
            Result.Y = (float)(FImage.Y + FImage.Height / 2);
            Result.Z = FImage.Z;
            return Result;
        }

        /// <summary>
        /// Reads the AI data named Name (character name and battle template).
        /// </summary>
        public void LoadAI(string Name)
        {
            FAI = new TSylphAI(Name);
        }

        public void Render()
        {
            FImage.Render();
            if (FShowHitShield)
            {
                TVertex Mid = CalcMid();
                if (FShieldDisc == null)
                {
                    FShieldDisc = new SylphGLUtil.TDisc(24, (float)(Math.Abs(FImage.Width) * 0.6), (float)(FImage.Z + 0.01), null);
                }
                FShieldDisc.X = Mid.X;
                FShieldDisc.Y = Mid.Y;
                FShieldDisc.CenterColour = SHIELD_COLOURS[FShieldElement] & 0x30FFFFFFu;
                FShieldDisc.Colour = SHIELD_COLOURS[FShieldElement];
                FShieldDisc.Render();
            }
        }

        protected internal float FGetZ()
        {
            float Result = FImage.Z;
            return Result;
        }

        float ISylphStackableElement.FGetZ()
        {
            return this.FGetZ();
        }

        [Browsable(false)]
        public string Name
        {
            get { return FName; }
            set { FName = value; }
        }

        [Browsable(false)]
        public SylphGLUtil.TImage Image
        {
            get { return FImage; }
            set { FImage = value; }
        }

        [Browsable(false)]
        public int MaxSP
        {
            get { return FMaxSP; }
            set { FMaxSP = value; }
        }

        [Browsable(false)]
        public int MaxHP
        {
            get { return FMaxHP; }
            set { FMaxHP = value; }
        }

        [Browsable(false)]
        public int CurrentHP
        {
            get { return FCurrentHP; }
            set { FCurrentHP = value; }
        }

        [Browsable(false)]
        public int LevelForce
        {
            get { return FLevelForce; }
            set { FLevelForce = value; }
        }

        [Browsable(false)]
        public int LevelElec
        {
            get { return FLevelElec; }
            set { FLevelElec = value; }
        }

        [Browsable(false)]
        public int LevelGrav
        {
            get { return FLevelGrav; }
            set { FLevelGrav = value; }
        }

        [Browsable(false)]
        public int StdAttack
        {
            get { return FStdAttack; }
            set { FStdAttack = value; }
        }

        [Browsable(false)]
        public int StdDefence
        {
            get { return FStdDefence; }
            set { FStdDefence = value; }
        }

        [Browsable(false)]
        public bool ShowHitShield
        {
            set { FShowHitShield = value; }
        }

        [Browsable(false)]
        public string AttackSound
        {
            get { return FAttackSound; }
            set { FAttackSound = value; }
        }

        [Browsable(false)]
        public string AttackGraphic
        {
            get { return FAttackGraphic; }
            set { FAttackGraphic = value; }
        }
    }
}
