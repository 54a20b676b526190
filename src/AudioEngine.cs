/*
 * Plays looping background music and 3D sound effects through FMOD, with timed volume fades and
 * persistence of the current music file. Each played sound and its channel go into two lists, and
 * they are released on a later PlaySound once the channel has stopped. Faders live in a child list
 * driven by the audio object's Render. Render must run each frame to update FMOD, advance fades
 * and resume the owner after a sound played with wait ends.
 */
using System;
using Borland.Vcl;
using FMOD;
using SylphTypes;

namespace SylphAudio
{
    [Borland.Delphi.TUnitName("SylphAudio")]
    public class TSylphAudio : ISylphElement, ISylphPersistant, IDisposable
    {
        protected internal FMOD.System FSys;
        protected internal Sound FMusic;
        protected internal string FMusicFile;
        protected internal Channel FMChannel;
        protected internal TList FSounds;
        protected internal TList FChannels;
        /// <summary>
        /// Channel of a sound played with wait; Render calls Proceed and clears this field once the
        /// channel stops.
        /// </summary>
        protected internal Channel FWaitSound;
        protected internal ISylphInterpreter FOwner;
        protected internal TList FChildren;
        protected internal bool Disposed_;

        /// <summary>
        /// Turns any FMOD result other than OK into an ESylphAudio carrying the call name and
        /// numeric error code.
        /// </summary>
        protected internal void FAssert(FMOD.RESULT R, string Msg)
        {
            if (R != FMOD.RESULT.OK)
            {
                throw ESylphAudio.CreateFmt(ESylphAudio.ESylphAudioClass.Instance, "FMOD call %s failed; error %d", new object [] { Msg, (int) R });
            }
        }

        public TSylphAudio(ISylphInterpreter Owner)
        {
            if (Factory.System_Create(ref FSys) != FMOD.RESULT.OK)
            {
                throw new System.Exception("Could not initialise FMOD");
            }
            FAssert(FSys.init(32, 0, IntPtr.Zero), "Init");
            FSounds = new TList();
            FChannels = new TList();
            FChildren = new TList();
            FMusicFile = "";
            FOwner = Owner;
        }

        public virtual void Dispose()
        {
            if (!Disposed_)
            {
                StopMusic(true);
                FSys.release();
                Disposed_ = true;
            }
        }

        public void PlayMusic(string FN, TStrings Parms, bool Instant = false)
        {
            // Asking for the file already playing does nothing; null and empty names are treated
            // alike.
            if ((FN ?? "") != (FMusicFile ?? ""))
            {
                StopMusic(Instant);
                FAssert(FSys.createStream(FN, ((FMOD.MODE._3D | FMOD.MODE.LOOP_NORMAL) | FMOD.MODE.HARDWARE), ref FMusic), "CreateStream " + FN);
                FAssert(FSys.playSound(FMOD.CHANNELINDEX.FREE, FMusic, false, ref FMChannel), "PlaySound");
                FMusicFile = FN;
                // An explicit Volume parameter wins and an instant start uses 0.7. Otherwise the
                // channel starts silent and a 3000 ms fader raises it to 0.7. Parms is
                // dereferenced, so it must not be null.
                if (!string.IsNullOrEmpty(Parms.get_Values("Volume")))
                {
                    FAssert(FMChannel.setVolume((float) SylphTypes.Units.SylphTypes.SToF(Parms.get_Values("Volume"))), "SetVolume");
                }
                else if (Instant)
                {
                    FAssert(FMChannel.setVolume(0.7f), "SetVolume");
                }
                else
                {
                    FAssert(FMChannel.setVolume(0), "SetVolume");
                    FChildren.Add(new TSylphFader(this, FMChannel, false, 3000));
                }
            }
        }

        public void StopMusic(bool Instant = false)
        {
            if (FMChannel != null)
            {
                if (Instant)
                {
                    FMChannel.stop();
                    FMusic.release();
                }
                else
                {
                    // A non-instant stop leaves the old channel fading out over 1000 ms while the
                    // fields below are cleared, so new music can start alongside it.
                    FChildren.Add(new TSylphFader(this, FMChannel, true, 1000));
                    // released with the sounds once the fade has stopped it
                    FSounds.Add(FMusic);
                    FChannels.Add(FMChannel);
                }
            }
            FMChannel = null;
            FMusic = null;
            FMusicFile = "";
        }

        public void PlaySound(string FN, TStrings Parms)
        {
            int I;
            FMOD.Sound S = null;
            FMOD.Channel C = null;
            FMOD.VECTOR D, V;
            bool B = false;
            I = FChannels.Count - 1;

            D = default(FMOD.VECTOR);
            V = default(FMOD.VECTOR);
            if (I >= 0)
            {
                do
                {
                    if ( (((Channel) FChannels[I]).isPlaying(ref B) == FMOD.RESULT.ERR_INVALID_HANDLE) || !B)
                    {
                        ((Sound) FSounds[I]).release();
                        FSounds.Delete(I);
                        FChannels.Delete(I);
                    }
                    --I;
                }
                while (!(I == -1));
            }
            FAssert(FSys.createSound(FN, (FMOD.MODE._3D | FMOD.MODE.HARDWARE), ref S), "CreateSound");
            // The sound starts paused so position and volume apply before it is heard.
            FAssert(FSys.playSound(FMOD.CHANNELINDEX.FREE, S, true, ref C), "PlaySound");
            // Position is set only when X is given, but Y and Z are then read too; velocity is
            // zero.
            if (!string.IsNullOrEmpty(Parms.get_Values("X")))
            {
                D.x = (float) SylphTypes.Units.SylphTypes.SToF(Parms.get_Values("X"));
                D.y = (float) SylphTypes.Units.SylphTypes.SToF(Parms.get_Values("Y"));
                D.z = (float) SylphTypes.Units.SylphTypes.SToF(Parms.get_Values("Z"));
                V.x = 0;
                V.y = 0;
                V.z = 0;
                FAssert(C.set3DAttributes(ref D, ref V), "Set3DAttributes");
            }
            if (!string.IsNullOrEmpty(Parms.get_Values("Volume")))
            {
                FAssert(C.setVolume((float) SylphTypes.Units.SylphTypes.SToF(Parms.get_Values("Volume"))), "SetVolume");
            }
            FAssert(C.setPaused(false), "SetPaused");
            FSounds.Add(S);
            FChannels.Add(C);
            // wait must appear as a whole entry of Parms.
            if (Parms.IndexOf("wait") >= 0)
            {
                FOwner.Pause();
                FWaitSound = C;
            }
        }

        public string SaveData()
        {
            string Result;
            // Only the music file name is persisted; sound effects and volumes are not.
            Result = FMusicFile;
            return Result;
        }

        public void LoadData(string Data)
        {
            if (!string.IsNullOrEmpty(Data))
            {
                // Restored music gets the 3000 ms fade-in, because Parms is empty and Instant is
                // false.
                PlayMusic(Data, new TStringList(), false);
            }
        }

        public void Render()
        {
            int I, Stop;
            TList L;
            bool B = false;
            FAssert(FSys.update(), "Update");
            if (FWaitSound != null)
            {
                if ( (FWaitSound.isPlaying(ref B) == FMOD.RESULT.ERR_INVALID_HANDLE) || !B)
                {
                    FOwner.Proceed();
                    FWaitSound = null;
                }
            }
            // Children are iterated over a copy because a fader removes itself from FChildren
            // inside its own Render.
            L = new TList();
            L.Assign(FChildren, TListAssignOp.laCopy, null);
            for (I = 0, Stop = L.Count - 1; I <= Stop; ++I)
            {
                ((ISylphElement) L[I]).Render();
            }
        }
    }

    [Borland.Delphi.TUnitName("SylphAudio")]
    public class TSylphFader : ISylphElement
    {
        protected internal Channel FChannel;
        protected internal int FStarted;
        protected internal int FDuration;
        protected internal bool FFadeOut;
        protected internal TSylphAudio FAudio;

        public TSylphFader(TSylphAudio Audio, FMOD.Channel Chan, bool FadeOut, int Duration = 2000)
        {
            FAudio = Audio;
            FChannel = Chan;
            FDuration = Duration;
            FStarted = 0;
            FFadeOut = FadeOut;
        }

        public void Render()
        {
            float d;
            if (FStarted == 0)
            {
                FStarted = (int) SylphSys.Units.SylphSys.SSys.CurrentTime();
            }
            else
            {
                // d is the elapsed fraction of the duration; for example, 1500 ms of a 3000 ms
                // fade-in gives d = 0.5 and volume 0.35.
                d = (float) ((double) SylphSys.Units.SylphSys.SSys.TimeSince((uint) FStarted) / (double) FDuration);
                // Past the end, d is clamped to 1 and the fader unregisters itself, but it still
                // sets the final volume this frame.
                if (d > 1)
                {
                    d = 1;
                    FAudio.FChildren.Remove(this);
                }
                if (FFadeOut)
                {
                    // A fade-out inverts d, so at the end d reaches 0, which stops the channel and
                    // sets volume 0.
                    d = (float) (1 - d);
                    if (d <= 0)
                    {
                        FChannel.stop();
                    }
                }
                FChannel.setVolume((float) (d * 0.7));
            }
        }
    }
} // SylphAudio
