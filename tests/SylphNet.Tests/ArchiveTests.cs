using System.IO;
using System.Text;
using Borland.Vcl;
using Xunit;
using Archive = SylphArchive.Units.SylphArchive;

namespace SylphNet.Tests
{
	/// <summary>The cipher of saved games: a header, then DoCrypt from the stream's position.</summary>
	public class ArchiveTests
	{
		private static byte[] Bytes(TStream S)
		{
			MemoryStream Result = new MemoryStream();
			S.Position = 0;
			S.CopyTo(Result);
			return Result.ToArray();
		}

		[Fact]
		public void EncryptThenDecryptAfterAHeaderGivesTheBytesBack()
		{
			byte[] Plain = Encoding.ASCII.GetBytes("Variables=\"Day=3\",Script=start.txt\r\n");
			TMemoryStream Source = new TMemoryStream();
			Source.Write(0xDEADBEEFu);
			Source.Write(Plain, 0, Plain.Length);
			Source.Position = 4;
			TMemoryStream Saved = new TMemoryStream();
			Saved.Write(0xF1CE0185u);
			Archive.DoCrypt(Source, Saved, Archive.PWD(), true);
			Assert.DoesNotContain("Day=3", Encoding.ASCII.GetString(Bytes(Saved)));

			uint Header = 0;
			Saved.Position = 0;
			Saved.Read(ref Header);
			TMemoryStream Back = new TMemoryStream();
			Archive.DoCrypt(Saved, Back, Archive.PWD(), false);
			Assert.Equal(Plain, Bytes(Back));
		}
	}
}
