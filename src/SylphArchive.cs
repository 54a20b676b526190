using System.IO;
using System.Runtime.CompilerServices;
using System.Security.Cryptography;
using System.Text;
using Borland.Delphi;
using Borland.Vcl;

namespace SylphArchive.Units
{
	/// <summary>
	/// Unit-wide routines of SylphArchive: the cipher that saved games and the persist file go through.
	/// </summary>
	[TUnitName("SylphArchive")]
	public sealed class SylphArchive
	{
		internal static readonly byte[] SALT;

		static SylphArchive()
		{
			SALT = Encoding.ASCII.GetBytes("SylphArchive");
			RuntimeHelpers.RunClassConstructor(typeof(global::Borland.Vcl.Units.Classes).TypeHandle);
		}

		/// <summary>
		/// The built-in key.
		/// </summary>
		public static string PWD()
		{
			return "Sylph-Hikari-Sachiko";
		}

		/// <summary>
		/// Encrypts (or decrypts) Source from its current position to its end, writing to Dest: Rijndael with
		/// key and vector derived from Password.
		/// </summary>
		public static void DoCrypt(TStream Source, TStream Dest, string Password, bool Encrypt)
		{
			// The salt and the 1000 iterations are part of the stored format. Changing either
			// makes files written before unreadable.
			using (Rfc2898DeriveBytes Key = new Rfc2898DeriveBytes(Password, SALT, 1000))
			using (Rijndael Cipher = Rijndael.Create())
			{
				// The key and then the IV come from one derived byte stream. This order must stay,
				// or old files no longer decrypt.
				Cipher.Key = Key.GetBytes(32);
				Cipher.IV = Key.GetBytes(16);
				using (ICryptoTransform Transform = Encrypt ? Cipher.CreateEncryptor() : Cipher.CreateDecryptor())
				using (MemoryStream Data = new MemoryStream())
				{
					Source.CopyTo(Data);
					// GetBuffer can be longer than the data, so only Length bytes are passed in.
					byte[] Result = Transform.TransformFinalBlock(Data.GetBuffer(), 0, (int)Data.Length);
					Dest.Write(Result, 0, Result.Length);
				}
			}
		}
	}
}
