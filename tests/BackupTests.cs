/*
 * Runs real backup passes of the FileBackup engine against a temporary tree: root/src with a.txt
 * and sub/b.txt, an install folder for the profile, and dest for the copies. NewBackup writes
 * BkupProfile.bpf, builds a Backup on the install folder and records every status, progress and
 * error event. The tests check those records alongside the report in Logs/BackupLog and the
 * diagnostics in Diags/Backup.diag. The constructor makes install the current folder, and Dispose
 * restores the earlier folder before deleting the tree.
 */
using System;
using System.Collections.Generic;
using System.IO;
using FileBackup;
using Xunit;

/// <summary>
/// The engine strips a source's first two characters (its drive, "C:") to build the copy's path under
/// DEST. Drive letters do not resolve under Mono, so these profiles name sources relative to the
/// install folder, "..\src", whose ".." stands where the drive would.
/// </summary>
public class BackupTests : IDisposable
{
    readonly string root = TempFolder.Create();
    readonly string previousFolder = Directory.GetCurrentDirectory();
    /// <summary>
    /// dest is only a path; a pass or a test creates it.
    /// </summary>
    readonly string install, dest;
    readonly List<string> statuses = new List<string>();
    readonly List<string> errors = new List<string>();
    /// <summary>
    /// Counts ProgressEvent raises across every pass of the test.
    /// </summary>
    int progress;

    public BackupTests()
    {
        install = Directory.CreateDirectory(Path.Combine(root, "install")).FullName;
        dest = Path.Combine(root, "dest");
        Directory.CreateDirectory(Path.Combine(root, "src", "sub"));
        File.WriteAllText(Path.Combine(root, "src", "a.txt"), "a");
        File.WriteAllText(Path.Combine(root, "src", "sub", "b.txt"), "b");
        // The install folder is the current one, as for FileBackup's own callers.
        Directory.SetCurrentDirectory(install);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(root, true);
    }

    Backup NewBackup(string profile)
    {
        File.WriteAllText(Path.Combine(install, "BkupProfile.bpf"), profile);
        Backup backup = new Backup(install, true);
        // Statuses are stored as "panel:text", so "2:..\src" is panel 2 showing a source.
        backup.StatusEvent += (s, e) => statuses.Add(e.Panel + ":" + e.Text);
        backup.ProgressEvent += (s, e) => progress++;
        backup.ErrorEvent += (s, e) => errors.Add(e.Error);
        return backup;
    }

    string Read(string path) { return File.ReadAllText(Path.Combine(install, path)); }

    [Fact]
    public void APassCopiesReportsRotatesAndPrunes()
    {
        Directory.CreateDirectory(Path.Combine(install, "Logs"));
        File.WriteAllText(Path.Combine(install, "Logs", "BackupLog"), "earlier report\n");
        // Stripping the first two characters of "..\src" leaves "\src", so copies land in
        // dest/src. This file there has no source, so the pass must delete it.
        string stale = Path.Combine(dest, "src", "gone.txt");
        Directory.CreateDirectory(Path.GetDirectoryName(stale));
        File.WriteAllText(stale, "source is gone");

        NewBackup("FOLDER: ..\\src\nDEST: " + dest + "\nBACKUP DAILY 02:00\n").StartBackup();

        string report = Read("Logs/BackupLog");
        Assert.StartsWith("Backup Status Report", report);
        // The two files are a.txt and sub/b.txt; the pruned gone.txt is not counted.
        Assert.Contains("Total Number of Files Backed Up: 2", report);
        Assert.Contains("Backup completed successfully", report);
        Assert.Equal("earlier report\n", Read("Logs/BackupLog.1"));
        Assert.False(File.Exists(stale));
        Assert.Contains("Time after Backup:", Read("Diags/Backup.diag"));
        Assert.Empty(errors);
        // One progress event per copied file.
        Assert.Equal(2, progress);
        Assert.Contains("2:..\\src", statuses);
        // Pruning announces itself on panel 1, then names each deleted file on panel 2.
        Assert.Contains("1:Deleting old files", statuses);
        Assert.Contains("2:" + stale, statuses);
    }

    [Fact]
    public void OnlyANewerSourceOverwritesItsCopy()
    {
        Directory.CreateDirectory(Path.Combine(dest, "src", "sub"));
        string copyA = Path.Combine(dest, "src", "a.txt");
        string copyB = Path.Combine(dest, "src", "sub", "b.txt");
        File.WriteAllText(copyA, "same age");
        File.WriteAllText(copyB, "older");
        // a.txt and its copy get the same fixed time. b.txt's copy is set a day earlier than that,
        // which is older than its freshly written source, so only b.txt is copied.
        DateTime sourceTime = new DateTime(2026, 1, 1, 12, 0, 0);
        File.SetLastWriteTime(Path.Combine(root, "src", "a.txt"), sourceTime);
        File.SetLastWriteTime(copyA, sourceTime);
        File.SetLastWriteTime(copyB, sourceTime.AddDays(-1));

        // No BACKUP line is needed when StartBackup is called directly.
        NewBackup("FOLDER: ..\\src\nDEST: " + dest + "\n").StartBackup();

        string report = Read("Logs/BackupLog");
        Assert.Contains("Total Number of Files Backed Up: 1", report);
        Assert.Contains("b.txt", report);
        Assert.DoesNotContain("a.txt", report);
    }

    [Fact]
    public void CountsAndTheListStartAfreshOnEachPass()
    {
        // FILE: names a single file instead of a folder.
        Backup backup = NewBackup("FILE: ..\\src\\a.txt\nDEST: " + dest + "\n");

        backup.StartBackup();
        backup.StartBackup();

        // The list of files to back up is empty after the pass.
        Assert.Equal(0, backup.BackupListCount);
        // Each report counts 1 and not 2, so the count restarts every pass. The second report
        // moved the first to BackupLog.1.
        Assert.Contains("Total Number of Files Backed Up: 1", Read("Logs/BackupLog"));
        Assert.Contains("Total Number of Files Backed Up: 1", Read("Logs/BackupLog.1"));
    }

    [Fact]
    public void LogsAndDiagsGoToTheInstallFolderFromAnotherCurrentFolder()
    {
        // A sibling of the install folder, so that "..\src" still names the sources.
        Directory.SetCurrentDirectory(Directory.CreateDirectory(Path.Combine(root, "elsewhere")).FullName);

        // The engine is given the install folder explicitly, so Logs and Diags land there while
        // the current folder is elsewhere.
        NewBackup("FILE: ..\\src\\a.txt\nDEST: " + dest + "\n").StartBackup();

        Assert.Contains("Total Number of Files Backed Up: 1", Read("Logs/BackupLog"));
        Assert.Contains("Time after Backup:", Read("Diags/Backup.diag"));
        // Nothing is written into the current folder.
        Assert.Empty(Directory.GetFileSystemEntries(Path.Combine(root, "elsewhere")));
    }

    [Fact]
    public void WithoutADestLineThePassEndsAfterItsError()
    {
        // The profile has no DEST line.
        NewBackup("FOLDER: ..\\src\nBACKUP DAILY 02:00\n").StartBackup();

        // The pass raises exactly one error.
        Assert.Single(errors);
        Assert.StartsWith("Backup Location not configured: A Backup cannot be performed.", errors[0]);
        string report = Read("Logs/BackupLog");
        Assert.StartsWith("Backup Status Report", report);
        // The report header is written, but the pass stops before the totals.
        Assert.DoesNotContain("Total Number", report);
        // The diagnostics still record the step after BackupFiles, and no destination folder is
        // created.
        Assert.Contains("Time after BackupFiles:", Read("Diags/Backup.diag"));
        Assert.False(Directory.Exists(dest));
    }
}
