using System;
using System.IO;
using System.Windows.Forms;
using FileBackup;

namespace FileBackupExample
{
    /// <summary>
    /// A caller of the FileBackup library: runs one backup pass from the profile in an install folder
    /// and shows its log, or with "browse" lets the user choose a destination folder.
    /// </summary>
    static class Program
    {
        [STAThread]
        static int Main(string[] args)
        {
            if (args.Length < 1)
            {
                Console.WriteLine("Usage: FileBackupExample <install folder> [browse]");
                return 1;
            }
            string folder = Path.GetFullPath(args[0]);
            // The engine reads BkupProfile.bpf from the install folder and writes Logs and Diags
            // there; the LogViewer reads Logs relative to the current folder.
            Directory.SetCurrentDirectory(folder);

            if (args.Length > 1 && args[1] == "browse")
            {
                Browser browser = new Browser();
                browser.destFolderSelected += (sender, destFolder) => Console.WriteLine("Destination: " + destFolder);
                Application.Run(browser);
                return 0;
            }

            Backup backup = new Backup(folder, true);
            backup.StatusEvent += (sender, e) => Console.WriteLine("Status " + e.Panel + ": " + e.Text);
            backup.ProgressEvent += (sender, e) => Console.WriteLine("Progress: a file is backed up");
            backup.ErrorEvent += (sender, e) => Console.WriteLine("Error: " + e.Error);
            backup.StartBackup();

            Application.Run(new LogViewer());
            return 0;
        }
    }
}
