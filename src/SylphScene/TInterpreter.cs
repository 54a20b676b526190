/*
 * Runs a line-based scene script that drives a visual-novel style scene. Load reads a script,
 * normalises its line breaks, and has FPreprocess rewrite directives, IF/ENDIF blocks and CALL
 * lines into flat IF…GOTO/RETURN lines with generated labels. Render calls FExecute each frame
 * while FScriptActive is set; it walks FScript from FScriptPos and dispatches commands to the
 * background, characters, sprites, audio, battle and scene objects. Variables live in name=value
 * string lists, and CALL keeps a stack of "script=label" entries. Each jump stores a snapshot with
 * the target label as ScriptPoint; SaveGame encrypts that snapshot and LoadGame restores it by
 * reloading the script at that label.
 */
using System;
using System.ComponentModel;
using System.Runtime.CompilerServices;

using Borland.Delphi;
using Borland.Delphi.Units;

using Borland.Vcl;
using Borland.Vcl.Units;
using SylphAI;
using SylphArchive;
using SylphAudio;
using SylphBattle;
using SylphData;
using SylphEffects;
using SylphGLUtil;
using SylphScript;
using SylphTexture;
using SylphTransition;
using SylphTypes;

using CsGL.OpenGL;

using DelphiSystem = Borland.Delphi.Units.System;

namespace SylphScene
{
	[TUnitName("SylphScene")]
	public class TInterpreter : ISylphInputHandler, ISylphInterpreter, IDisposable
	{
		/// <summary>
		/// File modes passed to TFileStream: reading for loads, fmCreate for SaveGame and
		/// SavePersistant, which write a fresh file.
		/// </summary>
		private const ushort fmOpenRead = 0;
		private const ushort fmCreate = 0xFFFF;

		/// <summary>
		/// Rewrites a freshly loaded script in place in three passes. The first pass expands
		/// directives and the second turns blocks and calls into labels and jumps. The third
		/// inserts blank lines before image commands, so pending speech is flushed to a waiter
		/// before the picture changes. Load runs it on every load, so the generated labels come out
		/// the same when a caller script is reloaded after a CALL returns.
		/// </summary>
		[TMethodAttribute(4u)]
		protected internal static void FPreprocess(TInterpreterClass Self, TStrings Script, String ScriptName)
		{
			int line = 0;
			int next = 0;
			int last = 0;
			int callIndex = 0;
			int labelIndex = 0;
			int depth = 0;
			String scriptKey = "";
			String text = "";
			float chance = 0;
			String name = "";
			String prerequisite = "";
			// Key used in the ONCE_ONLY flag variable: backslashes become underscores and the name
			// is lower-cased, e.g. "Ch1\Intro.txt" gives "ch1_intro.txt".
			name = SysUtils.StringReplace(ScriptName, "\\", "_", TReplaceFlags.rfReplaceAll);
			scriptKey = !String.IsNullOrEmpty(name) ? name.ToLower() : "";
			labelIndex = 0;
			for (line = 0; line <= Script.Count - 1; ++line)
			{
				// ONCE ONLY
				if (SysUtils.CompareText(SysUtils.Trim(Script[line]), "#ONCE_ONLY") == 0)
				{
					// The directive line becomes the early-exit guard, and the inserted line after
					// it sets the flag; the next iteration visits the inserted line, which matches
					// no directive.
					Script[line] = SysUtils.Format("if __%s_executed = -1 return", new object[] { scriptKey });
					Script.Insert(line + 1, SysUtils.Format("set __%s_executed = -1", new object[] { scriptKey }));
				}
				// CHANCE
				if (SysUtils.CompareText(Copy(SysUtils.Trim(Script[line]), 1, 7), "#CHANCE") == 0)
				{
					// Text after "#CHANCE " (from position 9). For "#CHANCE 25%", text is "25%",
					// which becomes 0.25; "#CHANCE 0.3" is taken as 0.3 directly.
					text = Copy(SysUtils.Trim(Script[line]), 9, Script[line] == null ? 0 : Script[line].Length);
					if (String.IsNullOrEmpty(text))
						throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Bad preprocessor directive %s", new object[] { Script[line] });
					if (text[text.Length - 1] == '%')
						chance = (float)(SylphTypes.Units.SylphTypes.SToF(Copy(text, 1, text.Length - 1)) / 100);
					else
						chance = (float)SylphTypes.Units.SylphTypes.SToF(text);
					// The rewritten line is a #REQUIRE line, so the REQUIRE check below handles it
					// in this same iteration.
					Script[line] = SysUtils.Format("#REQUIRE (Random - Day/100) < %s", new object[] { SylphTypes.Units.SylphTypes.FToS(chance) });
				}
				// REQUIRE
				if (SysUtils.CompareText(Copy(SysUtils.Trim(Script[line]), 1, 8), "#REQUIRE") == 0)
				{
					// The guard goes to the top of the script, which shifts the directive to
					// line+1, where it is deleted. The count is unchanged and Script[line] now
					// holds an already-visited line, so no unvisited line is skipped.
					Script.Insert(0, "if !(" + Copy(SysUtils.Trim(Script[line]), 9, Script[line] == null ? 0 : Script[line].Length) + ") and (Debug<>1) return");
					Script.Delete(line + 1);
				}
				// PREQUISITE
				if (SysUtils.CompareText(Copy(SysUtils.Trim(Script[line]), 1, 11), "#PREQUISITE") == 0)
				{
					// The prerequisite name is normalised the same way as ScriptName, and the
					// generated guard returns when that variable is 0, unless Debug is 1.
					prerequisite = SysUtils.StringReplace(Copy(SysUtils.Trim(Script[line]), 12, Script[line] == null ? 0 : Script[line].Length), "\\", "_", TReplaceFlags.rfReplaceAll);
					prerequisite = !String.IsNullOrEmpty(prerequisite) ? prerequisite.ToLower() : "";
					Script.Insert(0, "if (" + prerequisite + " = 0) and (Debug<>1) return");
					Script.Delete(line + 1);
				}
			}
			// The second pass turns each "IF cond THEN" … "ENDIF" into a negated conditional GOTO
			// to an auto label that replaces the matching ENDIF. Nested IFs are counted by depth.
			// Inner blocks are still IF…THEN lines when the loop reaches them, so they are
			// rewritten later. An IF with no matching ENDIF is left as it is.
			for (line = 0; line <= Script.Count - 1; ++line)
			{
				// IF branch
				if (IsIfLine(Script[line]))
				{
					depth = 1;
					last = Script.Count - 1;
					for (next = line + 1; next <= last; ++next)
					{
						if (IsIfLine(Script[next]))
						{
							depth = depth + 1;
						}
						else if (IsEndIfLine(Script[next]))
						{
							depth = depth - 1;
							if (depth == 0)
							{
								Script[next] = ":__@Auto" + Convert.ToString(labelIndex);
								Script[line] = SysUtils.Trim(Script[line]);
								// For "IF x > 1 THEN" (length 13), Copy from 3 with count 6 keeps
								// " x > 1", giving "IF !( x > 1) GOTO __@Auto0".
								Script[line] = "IF !(" + Copy(Script[line], 3, (Script[line] == null ? 0 : Script[line].Length) - 7) + ") GOTO __@Auto" + Convert.ToString(labelIndex);
								labelIndex = labelIndex + 1;
								break;
							}
						}
					}
				}
				// CALL
				else if (IsCallLine(Script[line], ref text))
				{
					// Picks the first unused suffix, so two "CALL intro" lines get labels
					// __@CallINTRO0 and __@CallINTRO1.
					callIndex = 0;
					text = !String.IsNullOrEmpty(text) ? text.ToUpper() : "";
					while (Script.IndexOf(":__@Call" + text + SysUtils.IntToStr(callIndex)) >= 0)
						callIndex = callIndex + 1;
					text = "__@Call" + text + Convert.ToString(callIndex);
					// "CALL name" becomes "CALL name RETURN label", and the label is placed on the
					// next line. FExecute pushes that label on FStack and jumps back to it after
					// the called script ends.
					Script[line] = Script[line] + " RETURN " + text;
					Script.Insert(line + 1, ":" + text);
				}
			}
			// Walks backwards so each insertion only shifts lines that have already been checked.
			// A SHOW, HIDE or LOCATION on the first line also gets a blank line before it.
			for (line = Script.Count - 1; line >= 0; --line)
				if (NeedsBlankLineBefore(Script[line]))
					if ((line == 0) || !String.IsNullOrEmpty(SysUtils.Trim(Script[line - 1])))
						Script.Insert(line, "");
			Script.Add("//EOF");
		}

		protected internal void FProceed()
		{
			FScriptActive = true;
		}

		protected internal void FExecute()
		{
			// Reused scratch values; parameters is refilled for every line.
			int number = 0;
			double value = 0;
			TStringList parameters = new TStringList();
			String line = "";
			String command = "";
			String rest = "";
			String name = "";
			String message = "";
			try
			{
				// Runs until the script ends or a command pauses it (SLEEP, BATTLE, a blank line
				// with pending text). SCENE returns early after loading the next script.
				while (FScriptPos < FScript.Count && FScriptActive)
				{
					line = SysUtils.Trim(FScript[FScriptPos]);
					if (Pos(" ", line) > 0)
					{
						// The command is the first space-separated word; rest is everything after
						// that space.
						command = Copy(line, 1, Pos(" ", line) - 1);
						rest = Copy(line, Pos(" ", line) + 1, line == null ? 0 : line.Length);
					}
					else
					{
						command = line;
						rest = "";
					}
					command = ExpandStringVariables(this, command);
					// PERSIST arguments are left unexpanded, so "$name" still names the variable
					// to import or export.
					if (SysUtils.CompareText(command, "PERSIST") != 0)
					{
						if (SysUtils.CompareText(command, "SET") == 0 && !String.IsNullOrEmpty(rest))
						{
							// The first character of a SET argument is kept as it is, so in "SET
							// $hero = $other" the target stays "$hero" while "$other" is replaced
							// by its value. For SET, line itself is not expanded.
							rest = String.Format("{0}{1}", rest[0], ExpandStringVariables(this, Copy(rest, 2, rest.Length)));
						}
						else
						{
							rest = ExpandStringVariables(this, rest);
							line = ExpandStringVariables(this, line);
						}
					}
					// CommaText splits on commas and spaces and keeps quoted groups together, so
					// "SHOW alice X=100" gives ["alice", "X=100"] and get_Values("X") reads "100".
					parameters.CommaText = rest;
					// The position advances before dispatch, so GOTO, CALL and SCENE can overwrite
					// it, and SLEEP resumes on the next line.
					FScriptPos = FScriptPos + 1;
					// A blank line hands pending speech and choices to a waiter and pauses the
					// script. If any choices are pending, a choice waiter is used. The lists are
					// cleared after the waiter is built.
					if (String.IsNullOrEmpty(line))
					{
						if ((FTexts.Count > 0) || (FChoices.Count > 0))
						{
							FScriptActive = false;
							TInputWaiter waiter;
							if (FChoices.Count > 0)
								waiter = new TChoiceWaiter(this, FTexts, FChoices);
							else
								waiter = new TInputWaiter(this, FTexts, null);
							FScene.Add(waiter);
							FTexts.Clear();
							FChoices.Clear();
						}
					}
					else if (Copy(line, 1, 2) != "//" && line[0] != ':')
					{
						// SPEECH LINE
						if (command[command.Length - 1] == ':')
						{
							// "ALICE: Hello" is stored as `ALICE: "Hello"`; NONE: lines keep their
							// text unquoted.
							if (SysUtils.CompareText(command, "NONE:") == 0)
							{
								FTexts.Add(SysUtils.Format("%s %s", new object[] { command, rest }));
							}
							else
							{
								FTexts.Add(SysUtils.Format("%s \"%s\"", new object[] { command, rest }));
							}
						}
						// CHOICE
						else if (line[0] == '*')
						{
							// "*Go left" adds the choice "Go left".
							FChoices.Add(Copy(line, 2, line.Length));
						}
						// SHOW IMAGE
						else if (SysUtils.CompareText(command, "SHOW") == 0)
						{
							if (parameters.Count < 1)
								throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Bad SHOW command: %s", new object[] { line });
							FChars.Show(parameters[0], parameters);
						}
						// HIDE IMAGE
						else if (SysUtils.CompareText(command, "HIDE") == 0)
						{
							if (parameters.Count == 0)
								throw new ESylphScript("No parameter to HIDE command");
							if (SysUtils.CompareText(parameters[0], "ALL") == 0)
								FChars.HideAll(parameters);
							else
								FChars.Hide(parameters[0], parameters);
						}
						// BACKGROUND
						else if (SysUtils.CompareText(command, "LOCATION") == 0)
						{
							if (SysUtils.CompareText(rest, "NONE") == 0)
								FBack.Texture = null;
							else
							{
								FBack.Texture = SylphTexture.Units.SylphTexture.Get("back\\" + parameters[0]);
								// Resolution comes from the Background-res option (default 1024)
								// and can be overridden by a Res= parameter. A 2048-pixel texture
								// with MaxS 1 and Res 2048 gets width 2048*1*1024/2048 = 1024.
								// Height keeps the texture's visible aspect ratio.
								value = SylphTypes.Units.SylphTypes.SToFDef(FOptions.get_Values("Background-res"), 1024);
								value = SylphTypes.Units.SylphTypes.SToFDef(parameters.get_Values("Res"), value);
								FBack.Width = (float)(((double)FBack.Texture.Width * (double)FBack.Texture.MaxS * 1024) / value);
								FBack.Height = (float)(FBack.Width * ((double)FBack.Texture.Height * (double)FBack.Texture.MaxT / ((double)FBack.Texture.Width * (double)FBack.Texture.MaxS)));
								// X and Y default to 0 and are shifted by -512/-384, the same
								// origin the constructor gives the full 1024x768 background.
								FBack.X = (float)(SylphTypes.Units.SylphTypes.SToFDef(parameters.get_Values("X"), 0) - 512);
								FBack.Y = (float)(SylphTypes.Units.SylphTypes.SToFDef(parameters.get_Values("Y"), 0) - 384);
							}
						}
						// SCROLL BACKGROUND
						else if (SysUtils.CompareText(command, "SCROLL") == 0)
						{
							// X and Y are required numbers; Z defaults to the background's current
							// Z and speed defaults to 200. The scroll waits unless a "nowait"
							// parameter is present.
							FScene.Add(new TBackgroundScroller(this, FBack, SylphTypes.Units.SylphTypes.SToF(parameters.get_Values("X")), SylphTypes.Units.SylphTypes.SToF(parameters.get_Values("Y")), SylphTypes.Units.SylphTypes.SToFDef(parameters.get_Values("Z"), FBack.Z), SylphTypes.Units.SylphTypes.SToFDef(parameters.get_Values("speed"), 200), parameters.IndexOf("nowait") < 0));
						}
						// SCENE CHANGE
						else if (SysUtils.CompareText(command, "SCENE") == 0)
						{
							// Load resets the position and sets FScriptActive, so the new script
							// starts on the next Render; returning here also skips the stack check
							// for this frame.
							Load(rest);
							return;
						}
						// SLEEP
						else if (SysUtils.CompareText(command, "SLEEP") == 0)
						{
							FScene.Add(new TSleepWaiter(this, SysUtils.StrToInt(rest)));
							FScriptActive = false;
							return;
						}
						// SET: Set/Declare variables
						else if (SysUtils.CompareText(command, "SET") == 0)
						{
							// The text is split at the first '='. Without '=', Pos gives 0, name
							// becomes empty and the line is rejected.
							name = SysUtils.Trim(Copy(rest, 1, Pos("=", rest) - 1));
							rest = SysUtils.Trim(Copy(rest, Pos("=", rest) + 1, rest == null ? 0 : rest.Length));
							if (String.IsNullOrEmpty(name))
								throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Expression \"%s\" badly formed", new object[] { line });
							// SET: String
							if (name[0] == '$')
								FVariablesS.set_Values(Copy(name, 2, name.Length), rest);
							// SET: Numeric
							else
							{
								// A leading '%' is optional for numeric names; the value is
								// evaluated against FVariables and stored as text.
								if (name[0] == '%')
								{
									name = Copy(name, 2, name.Length);
								}
								if (String.IsNullOrEmpty(rest))
									throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Expression \"%s\" badly formed", new object[] { line });
								value = SylphScript.Units.SylphScript.EvaluateRP(SylphScript.Units.SylphScript.InfixToRP(rest, FVariables));
								FVariables.set_Values(name, SylphTypes.Units.SylphTypes.FToS(value));
							}
						}
						// GOTO
						else if (SysUtils.CompareText(command, "GOTO") == 0)
						{
							JumpTo(this, rest);
						}
						// COND
						else if (SysUtils.CompareText(command, "IF") == 0)
						{
							// Accepted forms are "IF expr GOTO label" and "IF expr RETURN". For
							// ["!(x>1)", "GOTO", "L"], the GOTO token is removed and every token
							// but the last is joined into "!(x>1) ". A non-zero result takes the
							// branch.
							if (parameters.Count < 2)
								throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Conditional \"%s\" badly formed", new object[] { line });
							name = parameters[parameters.Count - 1];
							if (SysUtils.CompareText(name, "RETURN") != 0)
							{
								if (SysUtils.CompareText(parameters[parameters.Count - 2], "GOTO") != 0)
									throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Conditional \"%s\" badly formed", new object[] { line });
								parameters.Delete(parameters.Count - 2);
							}
							rest = "";
							for (number = 0; number <= parameters.Count - 2; number++)
								rest = rest + parameters[number] + " ";
							value = SylphScript.Units.SylphScript.EvaluateRP(SylphScript.Units.SylphScript.InfixToRP(rest, FVariables));
							if (value != 0)
							{
								if (SysUtils.CompareText(name, "RETURN") == 0)
									FScriptPos = FScript.Count;
								else
									JumpTo(this, parameters[parameters.Count - 1]);
							}
						}
						// TRANSITION
						else if (SysUtils.CompareText(command, "TRANSITION") == 0)
						{
							if (parameters.Count > 0)
								FScene.Add(SylphTransition.Units.SylphTransition.GetTransition(parameters[0], this, parameters));
						}
						// MUSIC
						else if (SysUtils.CompareText(command, "MUSIC") == 0)
						{
							if (parameters.Count > 0)
								if (SysUtils.CompareText(rest, "none") == 0)
									FAudio.StopMusic(false);
								else
								{
									FAudio.PlayMusic(parameters[0], parameters, false);
								}
						}
						// SOUND
						else if (SysUtils.CompareText(command, "SOUND") == 0)
						{
							if (parameters.Count > 0)
								FAudio.PlaySound(parameters[0], parameters);
						}
						// SPRITE
						else if (SysUtils.CompareText(command, "SPRITE") == 0)
						{
							FSprites.Command(parameters);
						}
						// CALL
						else if (SysUtils.CompareText(command, "CALL") == 0)
						{
							if (SysUtils.CompareText(parameters[1], "RETURN") != 0)
								throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Bad call line: %s", new object[] { line });
							FStack.Add(FScriptName + "=" + parameters[2]);
							Load(parameters[0]);
						}
						// RET
						else if (SysUtils.CompareText(command, "RETURN") == 0)
						{
							FScriptPos = FScript.Count;
						}
						// OPTION
						else if (SysUtils.CompareText(command, "OPTION") == 0)
						{
							if (parameters.Count > 1)
								FOptions.set_Values(parameters[0], parameters[1]);
						}
						// BATTLE
						else if (SysUtils.CompareText(command, "BATTLE") == 0)
						{
							// Parameters: scene, side 1, side 2, mode, and an optional template. A
							// side can list several names in one quoted, comma-separated token.
							switch (parameters.Count)
							{
								case 4:
								case 5:
									break;
								default:
									throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Bad battle line \"%s\": incorrect parameters", new object[] { line });
							}
							// Mode is a positive literal or, failing that, the rounded value of
							// the variable with that name.
							number = SysUtils.StrToIntDef(parameters[3], 0);
							if (number <= 0)
								number = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(FVariables.get_Values(parameters[3])));
							if (parameters.Count > 4)
								name = parameters[4];
							else
								name = "";
							FDoBattle(parameters[0], parameters[1], parameters[2], name, number);
							// Pausing stops the script; Render resumes it once the battle reports
							// a non-zero Result.
							Pause();
						}
						// BACKCOLOUR
						else if (SysUtils.CompareText(command, "BACKCOLOUR") == 0)
						{
							// Accepts a colour identifier known to Graphics.IdentToColor, or
							// otherwise the name of a numeric variable holding the colour (0 if
							// missing).
							if (Graphics.IdentToColor(rest, ref number))
								FSetBackColour((uint)number);
							else
								FSetBackColour((uint)(long)System.Math.Round(SylphTypes.Units.SylphTypes.SToFDef(FVariables.get_Values(rest), 0)));
						}
						// PERSIST
						else if (SysUtils.CompareText(command, "PERSIST") == 0)
						{
							// PERSIST IMPORT/EXPORT copies one variable between the session lists
							// and the persistent lists; a '$' prefix selects the string lists.
							if (parameters.Count != 2)
								throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Bad persist command: %s", new object[] { line });
							// PERSIST: IMPORT
							if (SysUtils.CompareText(parameters[0], "IMPORT") == 0)
							{
								if (parameters[1][0] == '$')
									FVariablesS.set_Values(Copy(parameters[1], 2, parameters[1].Length), FPersistS.get_Values(Copy(parameters[1], 2, parameters[1].Length)));
								else
									FVariables.set_Values(parameters[1], FPersist.get_Values(parameters[1]));
							}
							// PERSIST: EXPORT
							else if (SysUtils.CompareText(parameters[0], "EXPORT") == 0)
							{
								if (parameters[1][0] == '$')
									FPersistS.set_Values(Copy(parameters[1], 2, parameters[1].Length), FVariablesS.get_Values(Copy(parameters[1], 2, parameters[1].Length)));
								else
									FPersist.set_Values(parameters[1], FVariables.get_Values(parameters[1]));
							}
						}
						// SPECIAL
						else if (SysUtils.CompareText(command, "SPECIAL") == 0)
						{
							if (SysUtils.CompareText(parameters[0], "BLOOM") == 0)
								FScene.Add(new TSylphBloom(FScene, SylphTexture.Units.SylphTexture.Get("back\\" + parameters[1]), FChars));
						}
						// SCROLLER
						else if (SysUtils.CompareText(command, "SCROLLER") == 0)
						{
							FScroll.Command(parameters);
						}
					}
				}
				// STACK
				if ((FStack.Count > 0) && (FScriptPos >= FScript.Count))
				{
					Load(FStack.get_Names(FStack.Count - 1));
					name = FStack.get_ValueFromIndex(FStack.Count - 1);
					FStack.Delete(FStack.Count - 1);
					JumpTo(this, name);
				}
				if (!FScriptActive)
					FUpdateStatus();
			}
			catch (System.Exception error)
			{
				// FScriptPos has already been advanced, so for a failing command it equals the
				// 1-based number of that line in the preprocessed script. The preprocessed script
				// plus the message is written to dump.txt in the current folder.
				message = SysUtils.Format("EXCEPTION %s:%s at line %d", new object[3] { error.GetType().Name, error.Message, FScriptPos });
				FScript.Add("//" + message);
				FScript.SaveToFile("dump.txt");
				throw new ESylphScript(message);
			}
		}

		/// <summary>
		/// Clear removes ScriptPoint as well, so callers (JumpTo, LoadGame) set it again right
		/// after taking a snapshot.
		/// </summary>
		protected internal void FTakeSnapshot()
		{
			FSnapshot.Clear();
			FSnapshot.set_Values("Variables", FVariables.CommaText);
			FSnapshot.set_Values("VariablesS", FVariablesS.CommaText);
			FSnapshot.set_Values("Background", FBack.SaveData());
			FSnapshot.set_Values("Characters", FChars.SaveData());
			FSnapshot.set_Values("Sprites", FSprites.SaveData());
			FSnapshot.set_Values("Audio", FAudio.SaveData());
			FSnapshot.set_Values("Script", FScriptName);
			FSnapshot.set_Values("Stack", FStack.CommaText);
			FSnapshot.set_Values("Texts", FTexts.CommaText);
			FSnapshot.set_Values("Choices", FChoices.CommaText);
			FSnapshot.set_Values("BackColour", Convert.ToString((long)FBackColour));
		}

		/// <summary>
		/// Builds the fixed overlay elements: the background, audio, the text box image, the status
		/// bar and the scroller. It runs from the constructor and again from LoadGame after
		/// FScene.Clear. The text box image sits 40 units below FShade and 0.05 in front of it.
		/// </summary>
		protected internal void FRegisterElements()
		{
			FScene.Add(FBack);
			FScene.Add(FAudio);
			FShade = new SylphGLUtil.TShape();
			FShade.X = -500;
			FShade.Y = 120;
			FShade.Z = 0.6f;
			FShade.Width = 1000;
			FShade.Height = 200;
			FShade.Colour = 0xC0505050;
			FImageShade = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("misc\\textbox"));
			FImageShade.X = -512;
			FImageShade.Y = (float)(FShade.Y + 40);
			FImageShade.Z = (float)(FShade.Z + 0.05);
			FImageShade.Width = 1024;
			FImageShade.Height = (float)(FShade.Height + 25);
			FScene.Add(FImageShade);
			SylphGLUtil.TImage statusImage = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("misc\\status"));
			statusImage.Width = 712;
			statusImage.Height = 45;
			FStatus = new SylphGLUtil.TStatusBar(-356, -380, 0.6f, statusImage, FFont);
			FStatus.Text = "Day: 1";
			FScene.Add(FStatus);
			FScroll = new TScroller(this, FWhiteFont);
			FScene.Add(FScroll);
		}

		protected internal void FUpdateStatus()
		{
			// Day 0 or less, or a missing value, blanks the status bar.
			int day = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToFDef(FVariables.get_Values("Day"), 0));
			if (day <= 0)
			{
				FStatus.Text = "";
			}
			else
			{
				String dayName = "";
				String status = "";
				String location = "";
				if (FBack.Texture != null)
					location = SysUtils.ExtractFileName(FBack.Texture.Name);
				else
					location = "";
				// The background file name is looked up in the Mapping.txt list; a name that is
				// not listed gives an empty location.
				location = FLocations.get_Values(location);
				// Weekday index wraps every seven days: day 1 uses entry 0, day 8 uses entry 0
				// again.
				dayName = SylphSceneConsts.ENG_DAY[(day - 1) % 7];
				status = SysUtils.Format("Day: %d  (%s)      %s", new object[3] { day, dayName, location });
				FStatus.Text = status;
			}
		}

		protected internal void FSetBackColour(uint Value)
		{
			FBackColour = Value;
			// Bytes are read low to high as red, green, blue and alpha. For example, 0xFF000080
			// gives red 128/255 ≈ 0.5, green 0, blue 0 and alpha 1.
			OpenGL.glClearColor((float)((double)((FBackColour >> 0) & 0xFF) / 255), (float)((double)((FBackColour >> 8) & 0xFF) / 255), (float)((double)((FBackColour >> 16) & 0xFF) / 255), (float)((double)((FBackColour >> 24) & 0xFF) / 255));
		}

		/// <summary>
		/// Each side string is a comma-separated list of names; empty entries are skipped. Mode is
		/// set before Init, and Render polls FBattle until it reports a result.
		/// </summary>
		protected internal void FDoBattle(String AScene, String Side1, String Side2, String Template, int AMode)
		{
			int index = 0;
			TStringList names = new TStringList();
			TBattleSide side1 = new TBattleSide();
			TBattleSide side2 = new TBattleSide();
			names.CommaText = Side1;
			for (index = 0; index <= names.Count - 1; ++index)
				if (!String.IsNullOrEmpty(names[index]))
					side1.Add(LoadBattleCharacter(this, names[index], Template));
			names.CommaText = Side2;
			for (index = 0; index <= names.Count - 1; ++index)
				if (!String.IsNullOrEmpty(names[index]))
					side2.Add(LoadBattleCharacter(this, names[index], Template));
			FBattle = new TSylphBattle(this, FAudio, FWhiteFont);
			(FBattle as TSylphBattle).Mode = AMode;
			(FBattle as TSylphBattle).Init(AScene, side1, side2);
		}

		/// <summary>
		/// The explicit interface members forward to the protected getters below.
		/// </summary>
		SylphTypes.ISylphScene ISylphInterpreter.Scene
		{
			get
			{
				return this.FGetScene();
			}
		}

		String ISylphInterpreter.this[String Name]
		{
			get
			{
				return this.FGetOption(Name);
			}
		}

		SylphTypes.ISylphScene ISylphInterpreter.FGetScene()
		{
			return this.FGetScene();
		}

		protected internal SylphTypes.ISylphScene FGetScene()
		{
			return FScene;
		}

		String ISylphInterpreter.FGetOption(String Name)
		{
			return this.FGetOption(Name);
		}

		protected internal string FGetOption(String Name)
		{
			return FOptions.get_Values(Name);
		}

		String ISylphInterpreter.FGetConfig(String Name)
		{
			return FGetConfig(Name);
		}

		protected internal string FGetConfig(String Name)
		{
			return FConfig.get_Values(Name);
		}

		/// <summary>
		/// FFont must be set before FRegisterElements runs, which is why registration comes last.
		/// "config" and "persist" are read from the current folder if present; Mapping.txt comes
		/// from the data manager.
		/// </summary>
		public TInterpreter(SylphGLUtil.TFont Font)
		{
			FWhiteFont = new SylphGLUtil.TFont("Verdana", 24, 30, 30, false, 32);
			FScene = new TScene();
			FAudio = new TSylphAudio(this);
			FChars = new TCharacters(this);
			FSprites = new TSprites(this);
			FOptions = new TStringList();
			FTexts = new TStringList();
			FChoices = new TStringList();
			FConfig = new TStringList();
			if (SysUtils.FileExists("config"))
				FConfig.LoadFromFile("config");
			FLocations = new TStringList();
			TStream mapping = SylphData.Units.SylphData.Manager.Get("back\\Mapping.txt");
			FLocations.LoadFromStream(mapping);
			mapping.Free();
			FBack = new SylphGLUtil.TBackground(null);
			FBack.X = -512;
			FBack.Y = -384;
			FBack.Width = 1024;
			FBack.Height = 768;
			FScript = new TStringList();
			FScriptPos = 0;
			FScriptName = "";
			FScriptActive = false;
			FVariables = new TStringList();
			FVariablesS = new TStringList();
			FPersist = new TStringList();
			FPersistS = new TStringList();
			FFont = Font;
			FSnapshot = new TStringList();
			FStack = new TStringList();
			if (SysUtils.FileExists("persist"))
			{
				TMemoryStream decrypted = new TMemoryStream();
				// The persist file is decrypted into memory; only its Variables and VariablesS
				// entries are used.
				TFileStream persistFile = new TFileStream("persist", fmOpenRead);
				try
				{
					SylphArchive.Units.SylphArchive.DoCrypt(persistFile, decrypted, SylphArchive.Units.SylphArchive.PWD(), false);
				}
				finally
				{
					persistFile.Free();
				}
				decrypted.Position = 0;
				TStringList persisted = new TStringList();
				persisted.LoadFromStream(decrypted);
				FPersist.CommaText = persisted.get_Values("Variables");
				FPersistS.CommaText = persisted.get_Values("VariablesS");
			}
			FRegisterElements();
		}

		/// <summary>
		/// Only the audio object is released here, and the flag makes repeated calls do nothing.
		/// </summary>
		public virtual void Dispose()
		{
			if (!Disposed_)
			{
				FAudio.Free();
				Disposed_ = true;
			}
		}

		public void Render()
		{
			SylphSys.Units.SylphSys.SSys.Tick();
			// While a battle is running it is drawn instead of the scene. Once its Result is
			// non-zero, its variables are copied back into FVariables, the battle is dropped and
			// the script resumes, so the scene is drawn in the same frame.
			if (FBattle != null)
			{
				FBattle.Render();
				if ((FBattle as TSylphBattle).Result != 0)
				{
					(FBattle as TSylphBattle).SetVariables(FVariables);
					FBattle = null;
					Proceed();
				}
			}
			if (FBattle == null)
			{
				// The text box and status bar show only when there is a background or an input
				// waiter is in the scene.
				FShade.Visible = FBack.Texture != null || FScene.Contains(TInputWaiter.TInputWaiterClass.Instance);
				FImageShade.Visible = FShade.Visible;
				FStatus.Visible = FShade.Visible;
				FScene.Render();
				// Resets the current folder to the executable's folder before script commands run,
				// so relative paths such as dump.txt resolve there.
				DelphiSystem.ChDir(SysUtils.ExtractFilePath(DelphiSystem.ParamStr(0)));
				if (FScriptActive)
					FExecute();
			}
		}

		public void Proceed()
		{
			FProceed();
		}

		public void Pause()
		{
			FScriptActive = false;
		}

		public void Load(String ScriptName)
		{
			// A name without an extension gets ".txt". The lookup tries "script\" + name first,
			// then the current script's folder: with FScriptName "ch1\start.txt", Load("next")
			// tries script\next.txt, then script\ch1\next.txt.
			if (String.IsNullOrEmpty(SysUtils.ExtractFileExt(ScriptName)))
				ScriptName = SysUtils.ChangeFileExt(ScriptName, ".txt");
			TStream stream = SylphData.Units.SylphData.Manager.Get("script\\" + ScriptName);
			if (stream == null)
			{
				ScriptName = SysUtils.ExtractFilePath(FScriptName) + ScriptName;
				stream = SylphData.Units.SylphData.Manager.Get("script\\" + ScriptName);
			}
			if (stream == null)
				throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Script %s not found", new object[] { ScriptName });
			FScript.LoadFromStream(stream);
			NormalizeLineBreaks(this);
			stream.Free();
			FPreprocess(TObjectHelper.ClassType(this) as TInterpreterClass, FScript, ScriptName);
			FScriptActive = true;
			FScriptPos = 0;
			// The resolved name is stored after preprocessing, so later relative loads chain from
			// it.
			FScriptName = ScriptName;
		}

		/// <summary>
		/// An empty Source resets to a blank game: no script is loaded and the snapshot is retaken
		/// from the emptied state.
		/// </summary>
		public void LoadGame(String Source)
		{
			int line = 0;
			TFileStream file = null;
			TMemoryStream decrypted = null;
			String scriptPoint = "";
			uint header = 0;
			DelphiSystem.ChDir(SysUtils.ExtractFilePath(DelphiSystem.ParamStr(0)));
			if (!String.IsNullOrEmpty(Source))
			{
				file = new TFileStream(Source, fmOpenRead);
				try
				{
					// Files starting with the BIN_SAVE marker are decrypted after it; anything
					// else is rewound and read as a plain name=value list.
					file.Read(ref header);
					if (header == SylphScene.Units.SylphScene.BIN_SAVE)
					{
						decrypted = new TMemoryStream();
						SylphArchive.Units.SylphArchive.DoCrypt(file, decrypted, SylphArchive.Units.SylphArchive.PWD(), false);
						decrypted.Position = 0;
						FSnapshot.LoadFromStream(decrypted);
					}
					else
					{
						file.Position = 0L;
						FSnapshot.LoadFromStream(file);
					}
				}
				finally
				{
					file.Free();
				}
			}
			else
			{
				FSnapshot.Clear();
			}
			FScene.Clear();
			FAudio.StopMusic(false);
			FRegisterElements();
			// State is restored before Load, which leaves the variables, stack and pending texts
			// untouched and only replaces the script.
			FVariables.CommaText = FSnapshot.get_Values("Variables");
			FVariablesS.CommaText = FSnapshot.get_Values("VariablesS");
			FBack.LoadData(FSnapshot.get_Values("Background"));
			FChars.LoadData(FSnapshot.get_Values("Characters"));
			FSprites.LoadData(FSnapshot.get_Values("Sprites"));
			FAudio.LoadData(FSnapshot.get_Values("Audio"));
			FStack.CommaText = FSnapshot.get_Values("Stack");
			FTexts.CommaText = FSnapshot.get_Values("Texts");
			FChoices.CommaText = FSnapshot.get_Values("Choices");
			FSetBackColour((uint)(long)SylphTypes.Units.SylphTypes.SToFDef(FSnapshot.get_Values("BackColour"), 0));
			if (!String.IsNullOrEmpty(Source))
			{
				Load(FSnapshot.get_Values("Script"));
				scriptPoint = FSnapshot.get_Values("ScriptPoint");
				// The saved label must appear exactly (trimmed, case-sensitive) as ":label", or
				// loading fails.
				for (line = 0; line <= FScript.Count - 1; ++line)
				{
					if (SysUtils.Trim(FScript[line]) == ":" + scriptPoint)
					{
						FScriptPos = line;
						break;
					}
					if (line == (FScript.Count - 1))
						throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Cannot load game: script point %s:%s not found", new object[] { FScriptName, scriptPoint });
				}
				// The snapshot is retaken so that saving right away reproduces this state, and
				// ScriptPoint is restored because FTakeSnapshot cleared it.
				FTakeSnapshot();
				FSnapshot.set_Values("ScriptPoint", scriptPoint);
			}
			else
				FTakeSnapshot();
		}

		/// <summary>
		/// Writes the last snapshot, taken at the most recent jump or load, not the live state. A
		/// saved game therefore resumes at the last label reached.
		/// </summary>
		public void SaveGame(String Target)
		{
			DelphiSystem.ChDir(SysUtils.ExtractFilePath(DelphiSystem.ParamStr(0)));
			TMemoryStream snapshot = new TMemoryStream();
			FSnapshot.SaveToStream(snapshot);
			snapshot.Position = 0;
			TFileStream file = new TFileStream(Target, fmCreate);
			file.Write(SylphScene.Units.SylphScene.BIN_SAVE);
			SylphArchive.Units.SylphArchive.DoCrypt(snapshot, file, SylphArchive.Units.SylphArchive.PWD(), true);
			file.Free();
			snapshot.Free();
		}

		/// <summary>
		/// Writes the persistent variables encrypted to "persist", then the config list as plain
		/// text to "config".
		/// </summary>
		public void SavePersistant()
		{
			TStringList persisted = new TStringList();
			persisted.set_Values("Variables", FPersist.CommaText);
			persisted.set_Values("VariablesS", FPersistS.CommaText);
			TMemoryStream plain = new TMemoryStream();
			persisted.SaveToStream(plain);
			plain.Position = 0;
			TFileStream persistFile = new TFileStream("persist", fmCreate);
			SylphArchive.Units.SylphArchive.DoCrypt(plain, persistFile, SylphArchive.Units.SylphArchive.PWD(), true);
			persistFile.Free();
			FConfig.SaveToFile("config");
		}

		/// <summary>
		/// Input goes to the battle while one is running, otherwise to the scene.
		/// </summary>
		public void Input(TInputEvent Event, uint Parameter)
		{
			if (FBattle != null)
				(FBattle as ISylphInputHandler).Input(Event, Parameter);
			else
				FScene.Input(Event, Parameter);
		}

		[Browsable(false)]
		public TStrings Variables
		{
			get
			{
				return FVariables;
			}
		}

		[Browsable(false)]
		public TStrings Options
		{
			get
			{
				return FOptions;
			}
		}

		[Browsable(false)]
		public TStrings Config
		{
			get
			{
				return FConfig;
			}
		}

		[Browsable(false)]
		public SylphGLUtil.TFont Font
		{
			get
			{
				return FFont;
			}
		}

		protected internal TScene FScene;
		protected internal TCharacters FChars;
		protected internal TSprites FSprites;
		protected internal SylphGLUtil.TBackground FBack;
		protected internal TSylphAudio FAudio;
		protected internal TStrings FScript;
		/// <summary>
		/// Index of the next line FExecute will read.
		/// </summary>
		protected internal int FScriptPos;
		protected internal bool FScriptActive;
		/// <summary>
		/// Numeric variables as name=value text; FVariablesS holds string variables without their
		/// '$' prefix.
		/// </summary>
		protected internal TStrings FVariables;
		protected internal TStrings FVariablesS;
		protected internal TStrings FPersist;
		protected internal TStrings FPersistS;
		/// <summary>
		/// Speech lines and choices collected until the next blank script line hands them to a
		/// waiter.
		/// </summary>
		protected internal TStrings FTexts;
		protected internal TStrings FChoices;
		protected internal TStrings FConfig;
		protected internal SylphGLUtil.TFont FWhiteFont;
		protected internal SylphGLUtil.TFont FFont;
		protected internal TStrings FSnapshot;
		protected internal String FScriptName;
		/// <summary>
		/// Return entries pushed by CALL, each "callerScript=returnLabel"; the last entry is popped
		/// first.
		/// </summary>
		protected internal TStrings FStack;
		protected internal TStrings FOptions;
		protected internal SylphGLUtil.TShape FShade;
		protected internal SylphGLUtil.TImage FImageShade;
		protected internal uint FBackColour;
		/// <summary>
		/// Non-null only while a battle is running.
		/// </summary>
		protected internal SylphTypes.ISylphElement FBattle;
		protected internal SylphGLUtil.TStatusBar FStatus;
		protected internal TStrings FLocations;
		protected internal TScroller FScroll;
		protected internal bool Disposed_;

		[CLSCompliant(false)]
		[System.Runtime.InteropServices.ComVisible(false)]
		public class TInterpreterClass : TClass
		{
			public static TInterpreterClass Instance = new TInterpreterClass();

			public TInterpreterClass()
			{
				FInstanceTypeHandle = typeof(TInterpreter).TypeHandle;
			}

			static TInterpreterClass()
			{
				RuntimeHelpers.RunClassConstructor(typeof(TInterpreter).TypeHandle);
			}

			public virtual object CreateInstance(SylphGLUtil.TFont Font)
			{
				return new TInterpreter(Font);
			}
		}

		/// <summary>
		/// Runs the SylphScene unit's static constructor first, so its static state is set up
		/// before this class is used.
		/// </summary>
		static TInterpreter()
		{
			RuntimeHelpers.RunClassConstructor(typeof(SylphScene.Units.SylphScene).TypeHandle);
		}

		/// <summary>
		/// 1-based substring that clamps instead of throwing: Copy("abc", 2, 10) gives "bc", an
		/// Index below 1 counts as 1, and an Index past the end gives "".
		/// </summary>
		private static String Copy(String S, int Index, int Count)
		{
			int length = S == null ? 0 : S.Length;
			if (Index < 1)
				Index = 1;
			if (Count <= 0 || Index > length)
				return "";
			if (Count > length - Index + 1)
				Count = length - Index + 1;
			return S.Substring(Index - 1, Count);
		}

		/// <summary>
		/// 1-based ordinal search; 0 means not found or an empty argument.
		/// </summary>
		private static int Pos(String SubStr, String S)
		{
			if (String.IsNullOrEmpty(S) || String.IsNullOrEmpty(SubStr))
				return 0;
			return S.IndexOf(SubStr, StringComparison.Ordinal) + 1;
		}

		/// <summary>
		/// Tests C against a 256-bit set stored in bytes: byte C&gt;&gt;3, bit C&amp;7. Characters
		/// at 256 or above never match.
		/// </summary>
		private static bool CharInSet(byte[] CharSet, char C)
		{
			return C < 256 && (CharSet[C >> 3] & (1 << (C & 7))) != 0;
		}

		/// <summary>
		/// Stats come from numeric variables named Name_SP, Name_HP and so on, and the attack sound
		/// and graphic from string variables. HP starts full, the AI key is Name + Template, and
		/// the image is "battle\Name-default".
		/// </summary>
		private static TBattleCharacter LoadBattleCharacter(TInterpreter Self, String Name, String Template)
		{
			TBattleCharacter result = new TBattleCharacter();
			result.MaxSP = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_SP")));
			result.MaxHP = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_HP")));
			result.CurrentHP = result.MaxHP;
			result.LevelForce = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_Force")));
			result.LevelElec = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_EM")));
			result.LevelGrav = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_Gravity")));
			result.StdAttack = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_Attack")));
			result.StdDefence = (int)System.Math.Round(SylphTypes.Units.SylphTypes.SToF(Self.FVariables.get_Values(Name + "_Defence")));
			result.AttackSound = Self.FVariablesS.get_Values(Name + "_Attacksound");
			result.AttackGraphic = Self.FVariablesS.get_Values(Name + "_Attackgraphic");
			result.Name = Name;
			result.LoadAI(Name + Template);
			result.Image = new SylphGLUtil.TImage(SylphTexture.Units.SylphTexture.Get("battle\\" + Name + "-default"));
			return result;
		}

		/// <summary>
		/// Replaces each $identifier with its string variable, or "" if unset. For "Hi $name!" with
		/// name=Bob: start=4, the identifier runs over positions 5–8, and the result is "Hi Bob!".
		/// A '$' at the end or not followed by an identifier start is left alone. The scan resumes
		/// one past the replaced position, so a replacement's text after its first character is
		/// expanded again.
		/// </summary>
		private static String ExpandStringVariables(TInterpreter Self, String S)
		{
			int end = 0;
			int start = 0;
			String text = S;
			start = 0;
			while (true)
			{
				start = StrUtils.PosEx("$", text, start + 1);
				if (start <= 0)
					break;
				if (start == (text == null ? 0 : text.Length))
					break;
				if (CharInSet(IdentCharSets.IDENT_START, text[start]))
				{
					end = start + 1;
					while (end <= (text == null ? 0 : text.Length) && CharInSet(IdentCharSets.IDENT_CHARS, text[end - 1]))
						++end;
					String name = Copy(text, start + 1, end - start - 1);
					text = text.Remove(start - 1, end - start);
					text = text.Insert(start - 1, Self.FVariablesS.get_Values(name) ?? "");
				}
			}
			return text;
		}

		/// <summary>
		/// Labels match case-insensitively, and the first match wins. The position lands on the
		/// label line, which FExecute skips as a ':' line. Every successful jump also refreshes the
		/// snapshot.
		/// </summary>
		private static void JumpTo(TInterpreter Self, String Target)
		{
			int line = 0;
			for (line = 0; line <= Self.FScript.Count - 1; ++line)
				if (SysUtils.CompareText(SysUtils.Trim(Self.FScript[line]), ":" + Target) == 0)
				{
					Self.FScriptPos = line;
					Self.FTakeSnapshot();
					Self.FSnapshot.set_Values("ScriptPoint", Target);
					return;
				}
			throw ESylphScript.CreateFmt(ESylphScript.ESylphScriptClass.Instance, "Bad jump target: %s", new object[] { Target });
		}

		/// <summary>
		/// Needs a leading "IF " and a trailing " THEN" in any case. For short lines Copy clamps
		/// its index to 1, so "IF" alone fails the second test.
		/// </summary>
		private static bool IsIfLine(String Line)
		{
			Line = SysUtils.Trim(Line);
			return SysUtils.CompareText(Copy(Line, 1, 3), "IF ") == 0
				&& SysUtils.CompareText(Copy(Line, (Line == null ? 0 : Line.Length) - 4, 5), " THEN") == 0;
		}

		private static bool IsEndIfLine(String Line)
		{
			return SysUtils.CompareText(SysUtils.Trim(Line), "ENDIF") == 0;
		}

		/// <summary>
		/// A call line splits into exactly two tokens, the first being CALL; the second token is
		/// returned as the script name.
		/// </summary>
		private static bool IsCallLine(String Line, ref String Script)
		{
			TStringList words = new TStringList();
			words.CommaText = SysUtils.Trim(Line);
			bool isCall = words.Count == 2 && SysUtils.CompareText(words[0], "CALL") == 0;
			if (isCall)
			{
				Script = words[1];
			}
			return isCall;
		}

		/// <summary>
		/// Only commands followed by a space count, so a bare "SHOW" gets no blank line.
		/// </summary>
		private static bool NeedsBlankLineBefore(String Line)
		{
			int space = 0;
			bool result = false;
			Line = SysUtils.Trim(Line);
			space = Pos(" ", Line);
			if (space > 0)
			{
				Line = Copy(Line, 1, space - 1);
				result = SysUtils.CompareText(Line, "SHOW") == 0 || SysUtils.CompareText(Line, "HIDE") == 0 || SysUtils.CompareText(Line, "LOCATION") == 0;
			}
			return result;
		}

		/// <summary>
		/// Converts CRLF and lone LF to CR, then every CR to CRLF. "a\nb" becomes "a\r\nb", so
		/// every break style splits into lines when Text is reassigned.
		/// </summary>
		private static void NormalizeLineBreaks(TInterpreter Self)
		{
			String text = Self.FScript.Text;
			text = SysUtils.StringReplace(text, "\r\n", "\r", TReplaceFlags.rfReplaceAll);
			text = SysUtils.StringReplace(text, "\n", "\r", TReplaceFlags.rfReplaceAll);
			text = SysUtils.StringReplace(text, "\r", "\r\n", TReplaceFlags.rfReplaceAll);
			Self.FScript.Text = text;
		}
	}
}
