/*
 * Sets up this unit's static state on first use: it clears the Registered flag, builds a default
 * inset rectangle, forces each listed dependency type's static constructor to run, and finally
 * calls Initialization. Initialization registers a named window message through the Windows type
 * and stores the id on TCustomTrayIcon. That call therefore comes after the dependency list, once
 * Windows is initialized.
 */
using System;
using System.Runtime.CompilerServices;
namespace Borland.Vcl.Units
{

	public sealed class ExtCtrls
	{
		internal static bool Registered;
		internal static TRect DefaultInsets;

		static ExtCtrls()
		{
			Registered=false;
			// The four sides are assigned one by one before the copy into DefaultInsets; Left gets
			// 11 and the other three sides get 2.
			TRect insets;
			insets.Left = 11;
			insets.Top = 2;
			insets.Right = 2;
			insets.Bottom = 2;
			DefaultInsets = insets;
			RuntimeHelpers.RunClassConstructor(typeof(Borland.Delphi.Units.System).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Messages).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Windows).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(SysUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Classes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Contnrs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Controls).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Forms).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Menus).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Graphics).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(StdCtrls).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Types).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(GraphUtil).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(ShellAPI).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Variants).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Dialogs).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Themes).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(WinUtils).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Consts).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(Math).TypeHandle);
			RuntimeHelpers.RunClassConstructor(typeof(ImgList).TypeHandle);
			Initialization();
		}
		public static void Initialization()
		{
			// Registering by name returns an id shared by every caller that registers the same
			// string, so calling this public method again stores the same value rather than a new
			// one.
			TCustomTrayIcon.RM_TaskbarCreated = Windows.RegisterWindowMessage(@"TaskbarCreated");
		}
		private sealed class TypeReferences
		{
			private TTimer TTimer;
			private TBalloonFlags TBalloonFlags;
			private TCustomTrayIcon TCustomTrayIcon;
		}
	}
}
