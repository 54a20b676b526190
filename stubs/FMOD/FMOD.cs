// Stand-in for the FMOD audio engine (namespace FMOD) as src/AudioEngine.cs calls it. No sound reaches a
// device: a sound is the file it was made from (opened to check it is there, its length read from a WAV
// header, other files last no time), a channel keeps volume, pause and 3D position and plays on the
// system clock until the sound's length has passed (for ever when looping). Written from the call sites;
// it is not FMOD's code.
using System;
using System.Diagnostics;
using System.IO;

namespace FMOD
{
	/// <summary>Call results: OK, the file that cannot be opened, the channel that no longer plays.</summary>
	public enum RESULT
	{
		OK = 0,
		ERR_FILE_NOTFOUND = 22,
		ERR_INVALID_HANDLE = 32
	}

	[Flags]
	public enum MODE : uint
	{
		LOOP_NORMAL = 2,
		_3D = 16,
		HARDWARE = 32
	}

	[Flags]
	public enum INITFLAGS : uint
	{
		NORMAL = 0
	}

	public enum CHANNELINDEX
	{
		FREE = -1
	}

	public struct VECTOR
	{
		public float x;
		public float y;
		public float z;
	}

	public static class Factory
	{
		public static RESULT System_Create(ref System system)
		{
			system = new System();
			return RESULT.OK;
		}
	}

	public class System
	{
		internal static readonly Stopwatch Clock = Stopwatch.StartNew();
		public RESULT init(int maxchannels, INITFLAGS flags, IntPtr extradriverdata)
		{
			return RESULT.OK;
		}

		public RESULT createStream(string name, MODE mode, ref Sound sound)
		{
			return createSound(name, mode, ref sound);
		}

		/// <summary>Opens the file; a WAV's length is its data bytes over its bytes per second.</summary>
		public RESULT createSound(string name, MODE mode, ref Sound sound)
		{
			string Path = (name ?? "").Replace('\\', global::System.IO.Path.DirectorySeparatorChar);
			if (!File.Exists(Path))
				return RESULT.ERR_FILE_NOTFOUND;
			sound = new Sound(Path, mode, WavLength(Path));
			return RESULT.OK;
		}

		private static long WavLength(string Path)
		{
			using (BinaryReader R = new BinaryReader(File.OpenRead(Path)))
			{
				if (R.BaseStream.Length < 12 || new string(R.ReadChars(4)) != "RIFF")
					return 0;
				R.ReadInt32();
				if (new string(R.ReadChars(4)) != "WAVE")
					return 0;
				long BytesPerSecond = 0;
				while (R.BaseStream.Length - R.BaseStream.Position >= 8)
				{
					string Chunk = new string(R.ReadChars(4));
					long Size = R.ReadUInt32();
					long Next = R.BaseStream.Position + Size + (Size & 1);
					if (Chunk == "fmt " && Size >= 12)
					{
						R.ReadInt32();
						R.ReadInt32();
						BytesPerSecond = R.ReadInt32();
					}
					else if (Chunk == "data")
						return BytesPerSecond > 0 ? Size * 1000 / BytesPerSecond : 0;
					R.BaseStream.Position = Next;
				}
				return 0;
			}
		}

		public RESULT playSound(CHANNELINDEX channelid, Sound sound, bool paused, ref Channel channel)
		{
			if (sound == null)
				return RESULT.ERR_INVALID_HANDLE;
			channel = new Channel(sound, paused);
			return RESULT.OK;
		}

		public RESULT update()
		{
			return RESULT.OK;
		}

		public RESULT release()
		{
			return RESULT.OK;
		}
	}

	public class Sound
	{
		protected internal string FFileName;
		protected internal MODE FMode;
		protected internal long FLength;

		internal Sound(string FileName, MODE Mode, long Length)
		{
			FFileName = FileName;
			FMode = Mode;
			FLength = Length;
		}

		public RESULT release()
		{
			return RESULT.OK;
		}
	}

	public class Channel
	{
		protected internal Sound FSound;
		protected internal float FVolume = 1;
		protected internal bool FPaused;
		protected internal bool FStopped;
		protected internal VECTOR FPosition;
		protected internal VECTOR FVelocity;
		protected internal long FPlayed;
		protected internal long FResumed;

		internal Channel(Sound Sound, bool Paused)
		{
			FSound = Sound;
			FPaused = Paused;
			FResumed = System.Clock.ElapsedMilliseconds;
		}

		/// <summary>Milliseconds played so far: paused time does not count.</summary>
		protected internal long FElapsed()
		{
			return FPlayed + (FPaused ? 0 : System.Clock.ElapsedMilliseconds - FResumed);
		}

		public RESULT isPlaying(ref bool isplaying)
		{
			isplaying = !FStopped && ((FSound.FMode & MODE.LOOP_NORMAL) != 0 || FElapsed() < FSound.FLength);
			return isplaying ? RESULT.OK : RESULT.ERR_INVALID_HANDLE;
		}

		public RESULT setPaused(bool paused)
		{
			FPlayed = FElapsed();
			FResumed = System.Clock.ElapsedMilliseconds;
			FPaused = paused;
			return RESULT.OK;
		}

		public RESULT setVolume(float volume)
		{
			FVolume = Math.Max(0, Math.Min(1, volume));
			return FStopped ? RESULT.ERR_INVALID_HANDLE : RESULT.OK;
		}

		public RESULT set3DAttributes(ref VECTOR pos, ref VECTOR vel)
		{
			FPosition = pos;
			FVelocity = vel;
			return RESULT.OK;
		}

		public RESULT stop()
		{
			FStopped = true;
			return RESULT.OK;
		}
	}
}
