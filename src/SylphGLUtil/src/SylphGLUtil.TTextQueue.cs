namespace SylphGLUtil
{
    using Borland.Delphi;
    using Borland.Vcl;
    using SylphTypes;

    [TUnitName("SylphGLUtil")]
    public class TTextQueue : ISylphElement
    {
        protected internal TFont FFont;
        protected internal TList FQueue;
        public TTextQueue(TFont Font)
        {
            FFont = Font;
            FQueue = new TList();
        }
        public void Queue(string S, float X, float Y, float Z = 0f, uint Colour = 0xFFFFFFFF, bool Shadow = false)
        {
            TQueuedText RES;
            RES.X = X;
            RES.Y = Y;
            RES.Z = Z;
            RES.S = S;
            RES.Colour = Colour;
            RES.Shadow = Shadow;
            FQueue.Add((object) RES);
        }
        public void Clear()
        {
            FQueue.Clear();
        }
        public void Render()
        {
            FFont.FBeginDraw();
            for (int n = 0; n < FQueue.Count; n++)
            {
                TQueuedText i = (TQueuedText) FQueue[n];
                FFont.Draw(i.X, i.Y, i.Z, i.S, true, i.Colour, i.Shadow);
            }
            FFont.FEndDraw();
        }
    }

    internal struct TQueuedText
    {
        public float X;
        public float Y;
        public float Z;
        public string S;
        public uint Colour;
        public bool Shadow;
    }
}
