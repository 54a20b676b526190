/*
 * Tests TSylphAudio with TestOwner, an owner that only counts Pause and Proceed calls. A sound
 * played with "wait" pauses the owner once, and Render resumes it only after the WAV's length has
 * passed. Missing files and failing FMOD results raise ESylphAudio. WriteWav writes a silent PCM
 * WAV whose header sets how long the FMOD stub treats the sound as playing.
 */
using System;
using System.IO;
using System.Threading;
using Borland.Vcl;
using SylphAudio;
using SylphTypes;
using Xunit;

namespace SylphNet.Tests
{
	/// <summary>The owner the audio engine pauses and resumes: counts the calls.</summary>
	internal class TestOwner : ISylphInterpreter
	{
		public int Paused, Proceeded;
		public ISylphScene Scene { get { return null; } }
		public string this[string Name] { get { return ""; } }
		public ISylphScene FGetScene() { return null; }
		public string FGetOption(string Name) { return ""; }
		public string FGetConfig(string Name) { return ""; }
		public void Proceed() { Proceeded++; }
		public void Pause() { Paused++; }
		public void Load(string ScriptName) { }
	}

	/// <summary>TSylphAudio as SOUND and MUSIC lines drive it.</summary>
	public class AudioTests
	{
		private static string WriteWav(int Milliseconds)
		{
			string FN = Path.Combine(Path.GetTempPath(), "sylph-test-" + Milliseconds + ".wav");
			// At 8000 one-byte samples a second, 400 ms gives Size 3200 data bytes; the FMOD stub
			// reads the byte rate 8000 back and gives 3200 * 1000 / 8000 = 400 ms.
			int Rate = 8000, Size = Rate * Milliseconds / 1000;
			using (BinaryWriter W = new BinaryWriter(File.Create(FN)))
			{
				// The RIFF size counts everything after it: "WAVE", the 24-byte fmt chunk, the
				// 8-byte data chunk header, then Size data bytes.
				W.Write("RIFF".ToCharArray()); W.Write(36 + Size); W.Write("WAVEfmt ".ToCharArray());
				W.Write(16); W.Write((short)1); W.Write((short)1); W.Write(Rate); W.Write(Rate); W.Write((short)1); W.Write((short)8);
				W.Write("data".ToCharArray()); W.Write(Size); W.Write(new byte[Size]);
			}
			return FN;
		}

		/// <summary>
		/// CommaText splits the line at commas, so the quoted file name stays the first item even
		/// if its path has spaces.
		/// </summary>
		private static TStringList Parms(string Line)
		{
			TStringList Result = new TStringList();
			Result.CommaText = Line;
			return Result;
		}

		[Fact]
		public void SoundWithWaitPausesUntilTheWavHasPlayed()
		{
			TestOwner Owner = new TestOwner();
			TSylphAudio Audio = new TSylphAudio(Owner);
			string FN = WriteWav(400);
			Audio.PlaySound(FN, Parms("\"" + FN + "\", X=1, Y=0, Z=0, Volume=0.5, wait"));
			Assert.Equal(1, Owner.Paused);
			Audio.Render();
			Assert.Equal(0, Owner.Proceeded);
			// 500 ms is past the WAV's 400 ms, so the stub channel stops reporting that it plays.
			Thread.Sleep(500);
			Audio.Render();
			Audio.Render();
			Assert.Equal(1, Owner.Proceeded);
			Audio.Dispose();
		}

		[Fact]
		public void MissingFilesRaiseESylphAudio()
		{
			TSylphAudio Audio = new TSylphAudio(new TestOwner());
			Assert.Throws<ESylphAudio>(() => Audio.PlaySound("no-such-sound.wav", Parms("no-such-sound.wav")));
			Assert.Throws<ESylphAudio>(() => Audio.PlayMusic("no-such-music.mp3", Parms("no-such-music.mp3"), false));
			Assert.Throws<ESylphAudio>(() => Audio.FAssert(FMOD.RESULT.ERR_INVALID_HANDLE, "SetVolume"));  // any failure, not one code
		}
	}
}
