/*
 * Starts a Windows Forms application and serves the runtime's requests for the SqlServerCe
 * assembly. Those requests are answered from one of two subfolders of the base directory, chosen
 * by the main form's database type.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Net2Query.View;
using BlobViewer;

namespace Net2Query
{
    internal sealed class Program
    {
        /// <summary>
        /// Kept static so the resolve handler can read the form's database type.
        /// </summary>
        private static MainForm mainForm;
         [STAThread]
        private static void Main(string[] args)
        {
            // Handles SqlServerCe load requests that the runtime cannot bind by itself.
            AppDomain.CurrentDomain.AssemblyResolve += MyResolveEventHandler;

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            mainForm = new MainForm();
            if (args.Length != 0)
                mainForm.HandleArgs(args);
            // When DoRun is false, the process exits with code 0 without showing the form.
            if (mainForm.DoRun)
                Application.Run(mainForm);
            else
                Environment.Exit(0);
        }

        public static Assembly MyResolveEventHandler(object sender, ResolveEventArgs args)
        {
            // Matched by prefix because args.Name is the full display name, including version,
            // culture and key token.
            if (args.Name.StartsWith("System.Data.SqlServerCe"))
            {

                // The same assembly name maps to a different file for each slot.
                switch (mainForm.DBType)
                {
                    case DatabaseSelectDialog.DatabaseIndex.Slot1:
                        return Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"SqlServerCe35\System.Data.SqlServerCe.dll"));
                    case DatabaseSelectDialog.DatabaseIndex.Slot2:
                        return Assembly.LoadFrom(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, @"SqlServerCe40\System.Data.SqlServerCe.dll"));
                }
            }
            // Any other assembly, or the engine for another database type, is left unresolved.
            return null;
        }

    }
}
