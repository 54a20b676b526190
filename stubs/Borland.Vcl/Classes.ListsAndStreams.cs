// Stand-in for the VCL.NET Classes unit: string lists, the object list and streams, with the Delphi
// behaviour the project's code relies on. Written from the call sites; it is not Borland's code.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Borland.Vcl
{
	/// <summary>A list of strings, each with an optional object; Name=Value items are looked up ignoring case.</summary>
	public abstract partial class TStrings
	{
		public abstract int Count { get; }
		protected abstract string Get(int Index);
		protected abstract void Put(int Index, string S);
		protected abstract object GetObject(int Index);
		protected abstract void PutObject(int Index, object AObject);
		public abstract void Insert(int Index, string S);
		public abstract void Delete(int Index);
		public abstract void Clear();

		public string this[int Index]
		{
			get { return Get(Index); }
			set { Put(Index, value); }
		}

		public string get_Strings(int Index) { return Get(Index); }
		public void set_Strings(int Index, string S) { Put(Index, S); }
		public object get_Objects(int Index) { return GetObject(Index); }
		public void set_Objects(int Index, object AObject) { PutObject(Index, AObject); }

		public virtual int Add(string S)
		{
			Insert(Count, S);
			return Count - 1;
		}

		public int AddObject(string S, object AObject)
		{
			int Result = Add(S);
			PutObject(Result, AObject);
			return Result;
		}

		public virtual int IndexOf(string S)
		{
			for (int I = 0; I < Count; I++)
				if (string.Compare(Get(I), S, StringComparison.OrdinalIgnoreCase) == 0) return I;
			return -1;
		}

		public int IndexOfName(string Name)
		{
			for (int I = 0; I < Count; I++)
			{
				string S = Get(I);
				int P = S.IndexOf('=');
				if (P >= 0 && string.Compare(S.Substring(0, P), Name, StringComparison.OrdinalIgnoreCase) == 0) return I;
			}
			return -1;
		}

		public string get_Names(int Index)
		{
			string S = Get(Index);
			int P = S.IndexOf('=');
			return P >= 0 ? S.Substring(0, P) : "";
		}

		public string get_ValueFromIndex(int Index)
		{
			string S = Get(Index);
			int P = S.IndexOf('=');
			return P >= 0 ? S.Substring(P + 1) : "";
		}

		/// <summary>The value of the first Name=Value item, "" when there is none.</summary>
		public string get_Values(string Name)
		{
			int I = IndexOfName(Name);
			return I >= 0 ? get_ValueFromIndex(I) : "";
		}

		/// <summary>Replaces the item's value or appends Name=Value; an empty value removes the item.</summary>
		public void set_Values(string Name, string Value)
		{
			int I = IndexOfName(Name);
			if (string.IsNullOrEmpty(Value))
			{
				if (I >= 0) Delete(I);
			}
			else if (I < 0) Add(Name + "=" + Value);
			else Put(I, Name + "=" + Value);
		}

		public virtual void Assign(TStrings Source)
		{
			Clear();
			for (int I = 0; I < Source.Count; I++)
				AddObject(Source[I], Source.get_Objects(I));
		}

		/// <summary>Items joined with commas; an item holding a blank, comma or quote is double-quoted.</summary>
		public string CommaText
		{
			get
			{
				if (Count == 1 && Get(0) == "") return "\"\"";
				StringBuilder Result = new StringBuilder();
				for (int I = 0; I < Count; I++)
				{
					string S = Get(I);
					bool Quote = false;
					foreach (char C in S)
						if (C <= ' ' || C == ',' || C == '"') Quote = true;
					if (I > 0) Result.Append(',');
					Result.Append(Quote ? "\"" + S.Replace("\"", "\"\"") + "\"" : S);
				}
				return Result.ToString();
			}
			set
			{
				Clear();
				string V = value ?? "";
				int P = 0;
				while (P < V.Length && V[P] <= ' ') P++;
				while (P < V.Length)
				{
					StringBuilder S = new StringBuilder();
					if (V[P] == '"')
					{
						P++;
						while (P < V.Length)
						{
							if (V[P] == '"')
							{
								if (P + 1 < V.Length && V[P + 1] == '"') P++;
								else { P++; break; }
							}
							S.Append(V[P++]);
						}
					}
					else
						while (P < V.Length && V[P] > ' ' && V[P] != ',') S.Append(V[P++]);
					Add(S.ToString());
					while (P < V.Length && V[P] <= ' ') P++;
					if (P < V.Length && V[P] == ',')
					{
						if (P + 1 == V.Length) Add("");
						do P++; while (P < V.Length && V[P] <= ' ');
					}
				}
			}
		}

		/// <summary>Every item followed by a line break; set splits at CR, LF or CRLF.</summary>
		public string Text
		{
			get
			{
				StringBuilder Result = new StringBuilder();
				for (int I = 0; I < Count; I++) Result.Append(Get(I)).Append("\r\n");
				return Result.ToString();
			}
			set
			{
				Clear();
				string V = value ?? "";
				int Start = 0;
				for (int P = 0; P < V.Length; P++)
				{
					if (V[P] != '\r' && V[P] != '\n') continue;
					Add(V.Substring(Start, P - Start));
					if (V[P] == '\r' && P + 1 < V.Length && V[P + 1] == '\n') P++;
					Start = P + 1;
				}
				if (Start < V.Length) Add(V.Substring(Start));
			}
		}

		/// <summary>Reads the text from the stream's current position to its end.</summary>
		public void LoadFromStream(TStream Stream)
		{
			MemoryStream Buffer = new MemoryStream();
			Stream.CopyTo(Buffer);
			byte[] Bytes = Buffer.ToArray();
			int Skip = Bytes.Length >= 3 && Bytes[0] == 0xEF && Bytes[1] == 0xBB && Bytes[2] == 0xBF ? 3 : 0;
			Text = new UTF8Encoding(false).GetString(Bytes, Skip, Bytes.Length - Skip);
		}

		public void SaveToStream(TStream Stream)
		{
			byte[] Bytes = new UTF8Encoding(false).GetBytes(Text);
			Stream.Write(Bytes, 0, Bytes.Length);
		}

		public void LoadFromFile(string FileName)
		{
			using (TFileStream S = new TFileStream(FileName, TFileStream.fmOpenRead)) LoadFromStream(S);
		}

		public void SaveToFile(string FileName)
		{
			using (TFileStream S = new TFileStream(FileName, TFileStream.fmCreate)) SaveToStream(S);
		}
	}

	public partial class TStringList : TStrings
	{
		private readonly List<string> FStrings = new List<string>();
		private readonly List<object> FObjects = new List<object>();
		private bool FSorted;

		public override int Count { get { return FStrings.Count; } }
		protected override string Get(int Index) { return FStrings[Index]; }
		protected override void Put(int Index, string S) { FStrings[Index] = S; }
		protected override object GetObject(int Index) { return FObjects[Index]; }
		protected override void PutObject(int Index, object AObject) { FObjects[Index] = AObject; }

		public override void Insert(int Index, string S)
		{
			FStrings.Insert(Index, S);
			FObjects.Insert(Index, null);
		}

		public override void Delete(int Index)
		{
			FStrings.RemoveAt(Index);
			FObjects.RemoveAt(Index);
		}

		public override void Clear()
		{
			FStrings.Clear();
			FObjects.Clear();
		}

		/// <summary>Appends; a sorted list inserts at the item's place.</summary>
		public override int Add(string S)
		{
			// A sorted list here inserts a duplicate after its equal items. In Delphi, a
			// TStringList's Duplicates defaults to dupIgnore, so adding a duplicate to a sorted
			// list adds nothing and returns the index of the existing item.
			if (!FSorted) return base.Add(S);
			int I = 0;
			while (I < Count && string.Compare(FStrings[I], S, StringComparison.OrdinalIgnoreCase) <= 0) I++;
			Insert(I, S);
			return I;
		}

		/// <summary>Sorts ignoring case; equal items keep their order.</summary>
		public void Sort()
		{
			// This sort is stable. Delphi's TStringList.Sort is a quicksort, so it does not
			// promise that equal items keep their order.
			int[] Order = new int[Count];
			for (int I = 0; I < Order.Length; I++) Order[I] = I;
			List<string> S = new List<string>(FStrings);
			List<object> O = new List<object>(FObjects);
			Array.Sort(Order, (A, B) => { int C = string.Compare(S[A], S[B], StringComparison.OrdinalIgnoreCase); return C != 0 ? C : A - B; });
			for (int I = 0; I < Order.Length; I++)
			{
				FStrings[I] = S[Order[I]];
				FObjects[I] = O[Order[I]];
			}
		}

		public bool Sorted
		{
			get { return FSorted; }
			set { if (value && !FSorted) Sort(); FSorted = value; }
		}
	}

	/// <summary>A list of objects. Its enumerator walks by index, so items may be removed during a foreach.</summary>
	public partial class TList : IEnumerable
	{
		private readonly List<object> FItems = new List<object>();

		public int Count { get { return FItems.Count; } }

		public object this[int Index]
		{
			get { return FItems[Index]; }
			set { FItems[Index] = value; }
		}

		public int Add(object Item)
		{
			FItems.Add(Item);
			return FItems.Count - 1;
		}

		public void Insert(int Index, object Item) { FItems.Insert(Index, Item); }

		public int IndexOf(object Item) { return FItems.IndexOf(Item); }

		public int Remove(object Item)
		{
			int Result = FItems.IndexOf(Item);
			if (Result >= 0) FItems.RemoveAt(Result);
			return Result;
		}

		public void Delete(int Index) { FItems.RemoveAt(Index); }

		public void Clear() { FItems.Clear(); }

		/// <summary>Makes this list a copy of ListA: every caller asks for laCopy.</summary>
		public void Assign(TList ListA, TListAssignOp AOperator, TList ListB)
		{
			// AOperator and ListB are ignored, so this always copies ListA. Delphi's TList.Assign
			// also combines the lists for laAnd, laOr, laXor, laSrcUnique and laDestUnique.
			FItems.Clear();
			FItems.AddRange(ListA.FItems);
		}

		/// <summary>Sorts with Compare; equal items keep their order.</summary>
		public void Sort(TListSortCompare Compare)
		{
			// This is a stable insertion sort. Delphi's TList.Sort is a quicksort and does not
			// keep equal items in order.
			for (int I = 1; I < FItems.Count; I++)
			{
				object Item = FItems[I];
				int J = I - 1;
				while (J >= 0 && Compare(FItems[J], Item) > 0)
				{
					FItems[J + 1] = FItems[J];
					J--;
				}
				FItems[J + 1] = Item;
			}
		}

		public IEnumerator GetEnumerator()
		{
			for (int I = 0; I < FItems.Count; I++)
				yield return FItems[I];
		}
	}

	/// <summary>The VCL stream: a System.IO.Stream over an inner stream, with Delphi's typed Read and Write.</summary>
	public abstract partial class TStream : Stream
	{
		protected Stream FStream;

		public override bool CanRead { get { return FStream.CanRead; } }
		public override bool CanSeek { get { return FStream.CanSeek; } }
		public override bool CanWrite { get { return FStream.CanWrite; } }
		public override long Length { get { return FStream.Length; } }
		public override long Position { get { return FStream.Position; } set { FStream.Position = value; } }
		public override void Flush() { FStream.Flush(); }
		public override int Read(byte[] Buffer, int Offset, int Count) { return FStream.Read(Buffer, Offset, Count); }
		public override long Seek(long Offset, SeekOrigin Origin) { return FStream.Seek(Offset, Origin); }
		public override void SetLength(long Value) { FStream.SetLength(Value); }
		public override void Write(byte[] Buffer, int Offset, int Count) { FStream.Write(Buffer, Offset, Count); }

		public long Size { get { return Length; } set { SetLength(value); } }

		/// <summary>Reads a 4-byte little-endian value; returns the bytes read.</summary>
		public int Read(ref uint Buffer)
		{
			byte[] B = new byte[4];
			int Result = Read(B, 0, 4);
			if (Result == 4) Buffer = BitConverter.ToUInt32(B, 0);
			return Result;
		}

		public int Write(uint Value)
		{
			Write(BitConverter.GetBytes(Value), 0, 4);
			return 4;
		}

		protected override void Dispose(bool Disposing)
		{
			if (Disposing) FStream.Dispose();
			base.Dispose(Disposing);
		}
	}

	public partial class TMemoryStream : TCustomMemoryStream
	{
		public TMemoryStream() { FStream = new MemoryStream(); }
	}

	public partial class TFileStream : TStream
	{
		public const ushort fmCreate = 0xFFFF;
		public const ushort fmOpenRead = 0;
		public const ushort fmOpenWrite = 1;

		/// <summary>fmCreate makes or overwrites the file; otherwise the low bits say read, write or both.</summary>
		public TFileStream(string FileName, ushort Mode)
		{
			string Path = FileName.Replace('\\', System.IO.Path.DirectorySeparatorChar);
			if (Mode == fmCreate)
				FStream = new FileStream(Path, FileMode.Create, FileAccess.ReadWrite, FileShare.Read);
			else
				FStream = new FileStream(Path, FileMode.Open, (Mode & 3) == fmOpenRead ? FileAccess.Read : (Mode & 3) == fmOpenWrite ? FileAccess.Write : FileAccess.ReadWrite, FileShare.ReadWrite);
		}
	}

	public static partial class ExceptionHelper
	{
		/// <summary>An exception of the class ExceptClass names, with the message Format(Msg, Args).</summary>
		public static Exception CreateFmt(Borland.Delphi.TClass ExceptClass, string Msg, object[] Args)
		{
			return (Exception)Activator.CreateInstance(ExceptClass.InstanceType(), Borland.Vcl.Units.SysUtils.Format(Msg, Args));
		}
	}
}

namespace Borland.Vcl.Units
{
	public static partial class Classes
	{
	}
}

namespace Borland.Vcl
{
	public partial class TReader
	{
	}

	public partial class TWriter
	{
	}

	public partial class TBasicAction : System.ComponentModel.Component
	{
	}

	/// <summary>The elements of the set TComponentState, by ordinal.</summary>
	public enum TComponentStateFlag : byte { csLoading, csReading, csWriting, csDestroying, csDesigning, csAncestor, csUpdating, csFixups, csFreeNotification, csInline, csDesignInstance, csNotificationSent };

	/// <summary>The elements of the set TComponentStyle, by ordinal.</summary>
	public enum TComponentStyleFlag : byte { csInheritable, csCheckPropAvail, csSubComponent, csTransient };

	/// <summary>The elements of the set TShiftState, by ordinal.</summary>
	public enum TShiftStateFlag : byte { ssShift, ssAlt, ssCtrl, ssLeft, ssRight, ssMiddle, ssDouble };

	/// <summary>The elements of the set TStringsDefined, by ordinal.</summary>
	public enum TStringsDefinedFlag : byte { sdDelimiter, sdQuoteChar, sdNameValueSeparator, sdLineBreak, sdStrictDelimiter };
}
