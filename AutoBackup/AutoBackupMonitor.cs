/*
 * A Windows service that, every five minutes, checks whether a backup profile names both a
 * destination and a schedule. If it does and no process named AutoBackup is running, the service
 * writes a status report telling the user how to restart it. OnStart launches a background thread
 * running Monitor, and OnStop kills any AutoBackup processes before aborting that thread. Each
 * check reloads the install folder from the registry into installPath, which the later file steps
 * reuse, so ValidConfig must run before NotifyUser. An installer class registers the service to
 * start automatically under LocalSystem, and Main hands it to the service control manager.
 */
using System;
using System.Diagnostics;
using System.Threading;
using System.ServiceProcess;
using System.Configuration.Install;
using System.ComponentModel;
using Microsoft.Win32;

namespace AutoBackup
{
    public class AutoBackupMonitor : ServiceBase
    {
        private Thread MonitorThread;
        /// <summary>
        /// Refreshed by ValidConfig on every check and then read by NotifyUser, RotateLogs and
        /// StartAutoBackup to build file paths.
        /// </summary>
        private string installPath = "";
        ProcessStartInfo sInfo;

        public AutoBackupMonitor()
        {
            InitializeComponent();
        }
        
        /// <summary>
        /// The thread is only created here and is started in OnStart; marking it as background lets
        /// the process exit without waiting for its endless loop.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "AutoBackupMonitor";
            this.CanStop = true;
            this.CanShutdown = true;
            this.MonitorThread = new System.Threading.Thread(this.Monitor);
            this.MonitorThread.IsBackground = true;
        }
        
        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override void OnStart(string[] args)
        {
            if (MonitorThread != null)
            {
                MonitorThread.Start();
            }
            EventLog.WriteEntry("AutoBackupMonitor", "Service started.");
        }

        /// <summary>
        /// Every running AutoBackup process is killed first, and only then is the monitor thread
        /// aborted.
        /// </summary>
        protected override void OnStop()
        {
            if (AutoBackupRunning())
            {
                StopAutoBackup();
            }
            if (MonitorThread != null)
            {
                MonitorThread.Abort();
            }
        }

        private void Monitor()
        {
            // The check repeats until OnStop aborts the thread.
            while (true)
            {
                // ValidConfig runs first because it refreshes installPath. Thanks to
                // short-circuiting, the process check and the report happen only when the profile
                // is complete.
                if (ValidConfig() && !(AutoBackupRunning()))
                {
                    NotifyUser();
                }
                // 300000 milliseconds is five minutes between checks.
                Thread.Sleep(300000);
            }
        }

        private bool ValidConfig()
        {
            string line;
            bool hasDest = false;
            bool hasSched = false;
            bool valid = false;

            installPath = GetInstallPath();
            
            if (System.IO.File.Exists(installPath + "\\BkupProfile.bpf")) 
            {
                // The catch covers the file disappearing between the Exists check and opening it,
                // so the check reports false instead of ending the thread.
                try
                {
                    System.IO.StreamReader myFile = new System.IO.StreamReader(installPath + "\\BkupProfile.bpf");
                    while (!myFile.EndOfStream)
                    {
                        line = myFile.ReadLine();
                        // Prefix matching is case-sensitive and does not skip leading whitespace, so
                        // an indented or lower-case line is not counted.
                        if (line.StartsWith("DEST:"))
                        {
                            hasDest = true;
                        }
                        if (line.StartsWith("BACKUP EVERY") || line.StartsWith("BACKUP DAILY") || line.StartsWith("BACKUP WEEKLY"))
                        {
                            hasSched = true;
                        }
                        if (hasDest && hasSched)
                        {
                            valid = true;
                            break;
                        }
                    }
                    myFile.Close();
                }
                catch (System.IO.FileNotFoundException)
                {
                    
                }
            }
            return valid;
        }
        
        /// <summary>
        /// Looks up the InstallPath value under HKLM\SOFTWARE\FileBackup and returns an empty
        /// string when the FileBackup key is absent.
        /// </summary>
        private string GetInstallPath()
        {
            string retVal = "";
            RegistryKey SWKey = Registry.LocalMachine.OpenSubKey("SOFTWARE");
            if (SWKey == null)
            {
                EventLog.WriteEntry("GetInstallPath", "Software registry does not exist.");
            }
            RegistryKey ABKey = SWKey.OpenSubKey("FileBackup");
            if (ABKey == null)
            {
                EventLog.WriteEntry("GetInstallPath", "FileBackup registry does not exist.");
            }

            if (ABKey != null)
            {
                retVal = (string)ABKey.GetValue("InstallPath");
                ABKey.Close();
            }
            SWKey.Close();

            return retVal;
        }

        /// <summary>
        /// Matches processes on this machine by name without the .exe extension, so any process
        /// called AutoBackup counts, whoever started it.
        /// </summary>
        private bool AutoBackupRunning()
        {
            bool retVal = false;
            Process[] procs;
            procs = Process.GetProcessesByName("AutoBackup");
            if(procs.Length > 0)
            {
                retVal = true;
            }
            return retVal;
        }
        private void StartAutoBackup()
        {
            // Process.Start can return null instead of a process object, and that case is logged
            // as a failure.
            if (Process.Start(installPath + "\\AutoBackup.exe") == null)
            {
                EventLog.WriteEntry("AutoBackupMonitor", "AutoBackup did not start.");
                return;
            }
            EventLog.WriteEntry("AutoBackupMonitor", "Starting AutoBackup.");
        }

        /// <summary>
        /// Kills every process with the name AutoBackup, not just one.
        /// </summary>
        private void StopAutoBackup()
        {
            Process[] procs;

            procs = Process.GetProcessesByName("AutoBackup");
            if (procs.Length > 0)
            {
                foreach(Process p in procs)
                {
                    p.Kill();
                }
            }
        }
        /// <summary>
        /// The report is written only once: if the current BackupLog already has a line starting
        /// with the not-running sentence, nothing is done. This keeps repeated five-minute checks
        /// from rotating the logs again.
        /// </summary>
        private void NotifyUser()
        {
            bool reportExists = false;

            if (System.IO.File.Exists(installPath + "\\Logs\\BackupLog"))
            {

                System.IO.StreamReader file = new System.IO.StreamReader(installPath + "\\Logs\\BackupLog");
                while (!file.EndOfStream)
                {
                    string line = file.ReadLine();
                    if (line.StartsWith("AutoBackup is not running"))
                    {
                        reportExists = true;
                        break;
                    }
                }
                file.Close();
            }

            if (!reportExists)
            {
                // Rotate existing logs
                RotateLogs();

                //Make sure log directory exists
                try
                {
                    if (!System.IO.Directory.Exists(installPath + "\\Logs"))
                    {
                        System.IO.Directory.CreateDirectory(installPath + "\\Logs");
                    }
                }
                catch (System.IO.IOException e)
                {
                    EventLog.WriteEntry("Error: " + e.Message);
                }

                //Write new log
                System.IO.StreamWriter file = new System.IO.StreamWriter(installPath + "\\Logs\\BackupLog");
                file.WriteLine("           Backup Status Report");
                file.WriteLine();
                file.WriteLine("Backup Date: " + System.DateTime.Now);
                file.WriteLine();
                file.WriteLine("AutoBackup is not running. As a result, scheduled backups will no occur as expected.");
                file.WriteLine();
                file.WriteLine("To restart it:");
                file.WriteLine("    1. Single-click the Start button (lower left hand corner of your screen)");
                file.WriteLine("    2. Select \"All Programs\"");
                file.WriteLine("    3. Select \"Startup\"");
                file.WriteLine("    4. Single-click \"AutoBackup\"");
                file.WriteLine();
                file.WriteLine("AutoBackup should now be running.");
                file.Close();

            }
        }
        /// <summary>
        /// Keeps up to four older copies. BackupLog.4 is deleted, then .3 moves to .4, .2 to .3 and
        /// .1 to .2, and finally BackupLog is copied to .1. The descending order matters because
        /// File.Copy without overwrite fails if the target exists, and each step's target was freed
        /// by the step before it.
        /// </summary>
        private void RotateLogs()
        {
            if (System.IO.Directory.Exists(installPath + "\\Logs"))
            {
                //Delete log 4
                if (System.IO.File.Exists(installPath + "\\Logs\\BackupLog.4"))
                {
                    System.IO.File.Delete(installPath + "\\Logs\\BackupLog.4");
                }
                //Rotate logs 1-3
                for (int i = 3; i > 0; i--)
                {
                    if (System.IO.File.Exists(installPath + "\\Logs\\BackupLog." + i))
                    {
                        System.IO.File.Copy(installPath + "\\Logs\\BackupLog." + i, installPath + "\\Logs\\BackupLog." + (i + 1));
                        System.IO.File.Delete(installPath + "\\Logs\\BackupLog." + i);
                    }
                    // By the time i is 1, the old .1 has already moved to .2, so the copy of the
                    // current log into .1 has a free target.
                    if (i == 1)
                    {
                        //Keep last Backup
                        if (System.IO.File.Exists(installPath + "\\Logs\\BackupLog"))
                        {
                            // The current log is copied, not moved, so it stays in place for
                            // NotifyUser to overwrite.
                            System.IO.File.Copy(installPath + "\\Logs\\BackupLog", installPath + "\\Logs\\BackupLog." + i);
                        }
                    }
                }
            }
        }
        
    }

    [RunInstaller(true)]
    public class BackupMonitorServiceInstaller : Installer 
    {
        private ServiceProcessInstaller BackupMonitor;
        private ServiceInstaller BackupMonitorService;

        /// <summary>
        /// Running as LocalSystem needs no credentials, so Username and Password stay null. Both
        /// installers are added to Installers so installation registers the process account and the
        /// service together.
        /// </summary>
        public BackupMonitorServiceInstaller()
        {
            BackupMonitor = new ServiceProcessInstaller();
            BackupMonitor.Account = ServiceAccount.LocalSystem;
            BackupMonitor.Password = null;
            BackupMonitor.Username = null;

            BackupMonitorService = new ServiceInstaller();
            BackupMonitorService.DisplayName = "AutoBackupMonitor";
            BackupMonitorService.ServiceName = "AutoBackupMonitor";
            BackupMonitorService.Description = "Monitors the AutoBackup application. If AutoBackup stops running, AutoBackupMonitor notifies the user.";
            BackupMonitorService.StartType = ServiceStartMode.Automatic;

            Installers.Add(BackupMonitorService);
            Installers.Add(BackupMonitor);
        }
    }

    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main()
        {
            ServiceBase[] ServicesToRun;
            ServicesToRun = new ServiceBase[] { new AutoBackupMonitor() };
            // ServiceBase.Run blocks until the service control manager stops every service passed
            // in.
            ServiceBase.Run(ServicesToRun);
        }
    }
}
