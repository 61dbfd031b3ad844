using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using dr;

namespace BlobViewer
{
	internal sealed class Program
	{
		private static MainForm mainForm;

		[STAThread]
		private static void Main(string[] args)
		{
			// Hooked before any form is created so that every later failed assembly load in this
			// domain goes through ResolveAssembly.
			AppDomain.CurrentDomain.AssemblyResolve += ResolveAssembly;

			Application.EnableVisualStyles();
			Application.SetCompatibleTextRenderingDefault(defaultValue: false);
			mainForm = new MainForm();
			if (args.Length > 0)
			{
				mainForm.ApplyCommandLine(args);
			}
			// When KeepRunning is false the message loop never starts and the process exits with code
			// 0.
			if (mainForm.KeepRunning)
			{
				Application.Run(mainForm);
			}
			else
			{
				Environment.Exit(0);
			}
		}

		public static Assembly ResolveAssembly(object sender, ResolveEventArgs args)
		{
			if (args.Name.StartsWith(Strings.A()))
			{
				// Reads mainForm, so this handler relies on Main having assigned it before any
				// load fails.
				if (mainForm.SelectedConnectionKind == DatabaseSelectDialog.DatabaseIndex.Slot2)
				{
					return Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, Strings.a(), Strings.B()));
				}
			}
			// Any other assembly, or the engine for another connection kind, is left unresolved.
			return null;
		}
	}
}
