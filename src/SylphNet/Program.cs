using System;

[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("SylphNet.Tests")]

namespace SylphNet
{
	/// <summary>
	/// The program: the application with its main form.
	/// </summary>
	public static class Program
	{
		[STAThread]
		public static void Main()
		{
			object MainForm = null;
			Borland.Vcl.Units.Forms.Application.Initialize();
			Borland.Vcl.Units.Forms.Application.CreateForm(TfrmSylphMain.TfrmSylphMainClass.Instance, ref MainForm);
			Borland.Vcl.Units.Forms.Application.Run();
		}
	}
}
