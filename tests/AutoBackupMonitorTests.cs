/*
 * Drives the AutoBackupMonitor service through reflection, calling its private OnStart, OnStop,
 * ValidConfig, NotifyUser and RotateLogs methods directly instead of through a service host. Each
 * test gets a fresh temporary install folder, which the constructor writes into the InstallPath
 * value under HKLM\SOFTWARE\FileBackup. Dispose stops the service, kills any AutoBackup process
 * the test started, puts the earlier registry value back and deletes the folder. The tests check
 * the profile rules, the status report and the rotation of earlier reports under Logs, and that
 * nothing is reported while a process named AutoBackup runs.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;
using System.Threading;
using AutoBackup;
using Microsoft.Win32;
using Xunit;

// The tests share the current folder, the registry and the process name AutoBackup.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class AutoBackupMonitorTests : IDisposable
{
    /// <summary>
    /// Private instance members, the only kind that Call and PrivateField look up.
    /// </summary>
    const BindingFlags Private = BindingFlags.NonPublic | BindingFlags.Instance;
    /// <summary>
    /// A profile that ValidConfig accepts, with a DEST line and a BACKUP schedule line separated by
    /// bare newlines.
    /// </summary>
    const string ValidProfile = "FOLDER: C:\\Data\nDEST: E:\\Backup\nBACKUP DAILY 02:00\n";

    readonly string install = TempFolder.Create();
    /// <summary>
    /// The InstallPath value from before the test, or null if there was none, so that Dispose can
    /// restore it or remove it.
    /// </summary>
    readonly object previousInstallPath;
    readonly AutoBackupMonitor service = new AutoBackupMonitor();
    /// <summary>
    /// Set only by StartAutoBackup; Dispose kills it only when it is set and still running.
    /// </summary>
    Process autoBackup;

    public AutoBackupMonitorTests()
    {
        RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\FileBackup");
        previousInstallPath = key.GetValue("InstallPath");
        key.SetValue("InstallPath", install);
        key.Close();
    }

    public void Dispose()
    {
        // Called even in tests that never started the service or that already stopped it.
        Call("OnStop");
        if (autoBackup != null && !autoBackup.HasExited) autoBackup.Kill();
        RegistryKey key = Registry.LocalMachine.CreateSubKey("SOFTWARE\\FileBackup");
        // Passing false to DeleteValue means no exception if the value is already gone.
        if (previousInstallPath == null) key.DeleteValue("InstallPath", false);
        else key.SetValue("InstallPath", previousInstallPath);
        key.Close();
        Directory.Delete(install, true);
    }

    object Call(string method, params object[] args)
    {
        // GetMethod looks the method up by name alone, so each name used must have a single
        // overload. Exceptions thrown inside the method come back wrapped in
        // TargetInvocationException.
        return typeof(AutoBackupMonitor).GetMethod(method, Private).Invoke(service, args);
    }

    /// <summary>
    /// The newest report is BackupLog, and BackupLog.1 to BackupLog.4 hold the earlier ones.
    /// </summary>
    string Log(string name = "BackupLog") { return Path.Combine(install, "Logs", name); }

    void WriteProfile(string text) { File.WriteAllText(Path.Combine(install, "BkupProfile.bpf"), text); }

    void StartAutoBackup()
    {
        // The process is found by its name, so the sleep program is copied under the name
        // AutoBackup and run for 600 seconds. The wait confirms that the process list shows it
        // before the service starts.
        string copy = Path.Combine(install, "AutoBackup");
        File.Copy("/bin/sleep", copy);
        autoBackup = Process.Start(copy, "600");
        Assert.True(SpinWait.SpinUntil(() => Process.GetProcessesByName("AutoBackup").Length > 0, 5000));
    }

    /// <summary>
    /// Starts the service and waits until its thread has made the first check: it then sleeps for
    /// five minutes, so it is seen waiting throughout one second.
    /// </summary>
    void StartServiceAndWaitForFirstCheck()
    {
        // OnStart takes a string[], and the explicit object[] keeps params from taking the empty
        // string[] itself as the argument list, which would invoke with no arguments.
        Call("OnStart", new object[] { new string[0] });
        Thread monitor = PrivateField.Get<Thread>(service, "MonitorThread");
        // MaxValue means the thread is not currently seen waiting.
        DateTime waitingSince = DateTime.MaxValue;
        // Polls every 20 ms. Any sample where the thread is out of WaitSleepJoin resets the clock,
        // so success needs one unbroken second of waiting, which the long sleep after the first
        // check provides. Fails after 15 seconds.
        Assert.True(SpinWait.SpinUntil(() =>
        {
            Thread.Sleep(20);
            if ((monitor.ThreadState & System.Threading.ThreadState.WaitSleepJoin) == 0) waitingSince = DateTime.MaxValue;
            else if (waitingSince == DateTime.MaxValue) waitingSince = DateTime.Now;
            return DateTime.Now - waitingSince > TimeSpan.FromSeconds(1);
        }, 15000));
    }

    [Fact]
    public void StartWritesTheReportAndRotatesTheEarlierLog()
    {
        // The earlier report must be moved to BackupLog.1 when the start writes its own report.
        WriteProfile(ValidProfile);
        Directory.CreateDirectory(Path.Combine(install, "Logs"));
        File.WriteAllText(Log(), "earlier report\n");

        StartServiceAndWaitForFirstCheck();

        string report = File.ReadAllText(Log());
        Assert.Contains("Backup Status Report", report);
        // The leading newline ties the message to the start of a line.
        Assert.Contains("\nAutoBackup is not running. As a result", report);
        Assert.Equal("earlier report\n", File.ReadAllText(Log("BackupLog.1")));
    }

    [Fact]
    public void WhileAutoBackupRunsNothingIsWrittenAndStopKillsIt()
    {
        WriteProfile(ValidProfile);
        StartAutoBackup();

        StartServiceAndWaitForFirstCheck();
        // No report, and not even the Logs folder, is made while AutoBackup is seen running.
        Assert.False(Directory.Exists(Path.Combine(install, "Logs")));

        Call("OnStop");
        // OnStop must end the AutoBackup process within five seconds.
        Assert.True(autoBackup.WaitForExit(5000));
        Assert.Empty(Process.GetProcessesByName("AutoBackup"));
    }

    [Fact]
    public void WithoutAValidProfileNothingIsWritten()
    {
        // Without a BACKUP line the profile is invalid, so no check writes anything.
        WriteProfile("DEST: E:\\Backup\n");

        StartServiceAndWaitForFirstCheck();

        Assert.False(Directory.Exists(Path.Combine(install, "Logs")));
    }

    [Fact]
    public void ProfileNeedsADestAndAScheduleLineWithExactPrefixes()
    {
        // No BkupProfile.bpf exists yet, and a missing profile counts as invalid.
        Assert.False((bool)Call("ValidConfig"));
        string[] valid = {
            ValidProfile,
            "BACKUP EVERY 4 HOURS\nDEST: E:\\Backup\n",
            "DEST: E:\\Backup\nBACKUP WEEKLY Mon\n" };
        // These lack BACKUP, lack DEST, use a lowercase dest, indent DEST, and use a MONTHLY
        // schedule.
        string[] invalid = {
            "DEST: E:\\Backup\nFOLDER: C:\\Data\n",
            "FOLDER: C:\\Data\nBACKUP DAILY 02:00\n",
            "dest: E:\\Backup\nBACKUP DAILY 02:00\n",
            "  DEST: E:\\Backup\nBACKUP DAILY 02:00\n",
            "DEST: E:\\Backup\nBACKUP MONTHLY 1\n" };
        foreach (string profile in valid)
        {
            WriteProfile(profile);
            // The profile text is the assertion message, naming the case that fails.
            Assert.True((bool)Call("ValidConfig"), profile);
        }
        foreach (string profile in invalid)
        {
            WriteProfile(profile);
            Assert.False((bool)Call("ValidConfig"), profile);
        }
    }

    [Fact]
    public void AnExistingNotRunningReportIsLeftAsItIs()
    {
        WriteProfile(ValidProfile);
        // Each direct call to NotifyUser or RotateLogs in these tests comes after a ValidConfig
        // that succeeded.
        Assert.True((bool)Call("ValidConfig"));
        Directory.CreateDirectory(Path.Combine(install, "Logs"));
        // The report already says AutoBackup is not running, so NotifyUser neither rewrites it nor
        // rotates it. Repeated checks therefore do not push out older logs.
        string first = "Backup Date: first\nAutoBackup is not running. As a result, first check.\n";
        File.WriteAllText(Log(), first);

        Call("NotifyUser");

        Assert.Equal(first, File.ReadAllText(Log()));
        Assert.False(File.Exists(Log("BackupLog.1")));
    }

    [Fact]
    public void RotationShiftsTheNumberedLogsAndDropsTheFourth()
    {
        WriteProfile(ValidProfile);
        Assert.True((bool)Call("ValidConfig"));
        Directory.CreateDirectory(Path.Combine(install, "Logs"));
        foreach (string name in new[] { "BackupLog", "BackupLog.1", "BackupLog.2", "BackupLog.3", "BackupLog.4" })
            File.WriteAllText(Log(name), name);

        // Five logs exist beforehand. Each content moves up one number, and what BackupLog.4 held
        // is dropped.
        Call("RotateLogs");

        Assert.Equal("BackupLog", File.ReadAllText(Log("BackupLog.1")));
        Assert.Equal("BackupLog.1", File.ReadAllText(Log("BackupLog.2")));
        Assert.Equal("BackupLog.2", File.ReadAllText(Log("BackupLog.3")));
        Assert.Equal("BackupLog.3", File.ReadAllText(Log("BackupLog.4")));
    }

    [Fact]
    public void TheInstallerRunsUnderInstallUtil()
    {
        // installutil.exe is looked for in the folder of the runtime's core library.
        string installUtil = Path.Combine(Path.GetDirectoryName(typeof(object).Assembly.Location), "installutil.exe");
        string exe = typeof(AutoBackupMonitor).Assembly.Location;
        // Mono's installutil takes an argument that starts with "/" for an option, so the
        // assembly is named relative to its folder.
        ProcessStartInfo info = new ProcessStartInfo("mono", "\"" + installUtil + "\" " + Path.GetFileName(exe));
        info.UseShellExecute = false;
        info.RedirectStandardOutput = true;
        info.WorkingDirectory = Path.GetDirectoryName(exe);
        // Output is read to its end before WaitForExit, so a full pipe buffer cannot stall the
        // child process.
        Process p = Process.Start(info);
        string output = p.StandardOutput.ReadToEnd();
        p.WaitForExit();

        Assert.Equal(0, p.ExitCode);
        // The output must name OnAfterInstall, which shows that the installer's after-install step
        // ran.
        Assert.Contains("OnAfterInstall", output);
    }
}
