/*
 * Drives SimpleSync's MainFrm as a user would, on a temporary root with folders A and B. Tests set
 * the folder combo boxes, click buttons and menu items, and read the action and message grids
 * through private fields. Compare and Synchronise run on a worker thread held in _thread, which is
 * null when no work runs, so Run pumps messages until it clears. Modal dialogs are handled by
 * WhenOpen from inside their own message loop. ForgetSettings clears the form's registry settings
 * before and after each test, and one test checks that settings survive a restart.
 */
using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using Microsoft.Win32;
using SimpleSync;
using Xunit;

public class SimpleSyncTests : IDisposable
{
    /// <summary>
    /// Texts of the direction cell: A to B and B to A.
    /// </summary>
    static readonly string Arrow = "A \u2192 B", BackArrow = "A \u2190 B";

    readonly string root = TempFolder.Create();
    readonly string a, b;
    MainFrm form;

    public SimpleSyncTests()
    {
        // Cleared before any form is made, so folders or exclusions from an earlier run do not
        // leak in.
        ForgetSettings();
        a = Directory.CreateDirectory(Path.Combine(root, "A")).FullName;
        b = Directory.CreateDirectory(Path.Combine(root, "B")).FullName;
    }

    public void Dispose()
    {
        // form holds the last form created, which may already be disposed, as after an exit.
        if (form != null && !form.IsDisposed) form.Dispose();
        ForgetSettings();
        Directory.Delete(root, true);
    }

    /// <summary>Removes what MainFrm keeps in the registry, so that each test starts as a first run.</summary>
    static void ForgetSettings()
    {
        string name = Application.UserAppDataRegistry.Name;
        // Name starts with the HKEY_CURRENT_USER root, so the text after the first backslash is
        // the subkey path. false means no error if the key is absent.
        Registry.CurrentUser.DeleteSubKeyTree(name.Substring(name.IndexOf('\\') + 1), false);
    }

    void Write(string path, string text, int ageInMinutes = 0)
    {
        string full = Path.Combine(root, path);
        Directory.CreateDirectory(Path.GetDirectoryName(full));
        File.WriteAllText(full, text);
        // Times count back from one fixed moment, so ageInMinutes alone decides which copy is
        // newer: age 0 is newer than age 5.
        File.SetLastWriteTime(full, new DateTime(2026, 1, 1, 12, 0, 0).AddMinutes(-ageInMinutes));
    }

    MainFrm Open()
    {
        form = new MainFrm();
        // Show, not ShowDialog, so the test keeps control and pumps messages itself.
        form.Show();
        return form;
    }

    T Get<T>(string name) { return PrivateField.Get<T>(form, name); }

    void Click(string name) { Get<ToolStripItem>(name).PerformClick(); }

    void SetFolders(string folderA, string folderB)
    {
        Get<ComboBox>("_folder_a_combo").Text = folderA;
        Get<ComboBox>("_folder_b_combo").Text = folderB;
    }

    /// <summary>Clicks a button and pumps messages until the worker thread that it starts is done.</summary>
    void Run(string button)
    {
        Button btn = Get<Button>(button);
        Assert.True(btn.Enabled, button);
        btn.PerformClick();
        // Worker threads wait for the form to take their rows through the message loop, so
        // DoEvents must run while waiting or _thread never clears.
        Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return Get<Thread>("_thread") == null; }, 20000));
    }

    string[] Rows(string grid)
    {
        // Each row becomes its cell values joined by " | ", which the expected strings below
        // mirror.
        return Get<DataGridView>(grid).Rows.Cast<DataGridViewRow>()
            .Select(r => string.Join(" | ", r.Cells.Cast<DataGridViewCell>().Select(c => c.Value))).ToArray();
    }

    /// <summary>Runs a modal window's own work from a timer inside its message loop.</summary>
    static void WhenOpen(Func<Form, bool> isIt, Action<Form> work)
    {
        // A Forms timer ticks on the message loop that ShowDialog keeps running. The work
        // therefore runs while the modal window is open and the caller is still blocked in the
        // click.
        System.Windows.Forms.Timer timer = new System.Windows.Forms.Timer { Interval = 50 };
        timer.Tick += (s, e) =>
        {
            Form open = Application.OpenForms.Cast<Form>().FirstOrDefault(isIt);
            if (open == null) return;
            // Stopped before the work, so a slow work call is not entered again by a later tick.
            timer.Stop();
            work(open);
        };
        timer.Start();
    }

    [Fact]
    public void CompareIsEnabledOnlyForTwoExistingDifferentFolders()
    {
        Open();
        Button compare = Get<Button>("_compare_btn");

        // Compare needs both folders to exist and to differ.
        SetFolders(a, Path.Combine(root, "missing"));
        Assert.False(compare.Enabled);
        SetFolders(a, a);
        Assert.False(compare.Enabled);
        SetFolders(a, b);
        Assert.True(compare.Enabled);
        // Synchronise stays off until a compare has run.
        Assert.False(Get<Button>("_sync_btn").Enabled);
    }

    [Fact]
    public void CompareListsTheActionsAndTheMessages()
    {
        // changed.txt is newer in A and older.txt is newer in B. clash is a folder in A but a file
        // in B, which yields the two mismatch messages instead of an action.
        Write("A/changed.txt", "new", 0);
        Write("B/changed.txt", "old", 5);
        Write("A/same.txt", "same", 5);
        Write("B/same.txt", "same", 5);
        Write("B/older.txt", "newer in B", 1);
        Write("A/older.txt", "older in A", 9);
        Write("A/newdir/deep/x.txt", "x");
        Write("B/only_b.txt", "b");
        Write("A/clash/inner.txt", "a folder in A");
        Write("B/clash", "a file in B");
        Open();
        SetFolders(a, b);

        Run("_compare_btn");

        // Each missing folder level gets its own row before the file inside it, and files present
        // on both sides with equal times get no row.
        Assert.Equal(new[] {
            "changed.txt | " + Arrow + " | File is newer",
            "newdir | " + Arrow + " | Does not exist",
            "newdir/deep | " + Arrow + " | Does not exist",
            "newdir/deep/x.txt | " + Arrow + " | Does not exist",
            "older.txt | " + BackArrow + " | File is newer",
            "only_b.txt | " + BackArrow + " | Does not exist" }, Rows("_action_grid"));
        Assert.Equal(new[] {
            Path.Combine(a, "clash") + " | File skipped. File/Directory mismatch (expected a directory).",
            Path.Combine(b, "clash") + " | File skipped. File/Directory mismatch (expected a file)." }, Rows("_msg_grid"));
        DataGridViewRowCollection rows = Get<DataGridView>("_action_grid").Rows;
        // The direction cell is red for "File is newer" and green for "Does not exist".
        Assert.Equal(Color.Red, rows[0].Cells[1].Style.ForeColor);
        Assert.Equal(Color.Green, rows[1].Cells[1].Style.ForeColor);
        // The tooltip of the B-to-A row names both full paths, the source first.
        Assert.Equal("'" + Path.Combine(b, "older.txt") + "' copied over '" + Path.Combine(a, "older.txt") + "'", rows[4].Cells[1].ToolTipText);
        Assert.True(Get<Button>("_sync_btn").Enabled);
    }

    [Fact]
    public void SynchroniseCarriesOutTheActionsAndColoursTheRows()
    {
        Write("A/changed.txt", "new", 0);
        Write("B/changed.txt", "old", 5);
        Write("A/newdir/deep/x.txt", "x");
        Write("B/only_b.txt", "b");
        Open();
        SetFolders(a, b);
        Run("_compare_btn");

        Run("_sync_btn");

        Assert.Equal("new", File.ReadAllText(Path.Combine(b, "changed.txt")));
        Assert.Equal("x", File.ReadAllText(Path.Combine(b, "newdir", "deep", "x.txt")));
        Assert.Equal("b", File.ReadAllText(Path.Combine(a, "only_b.txt")));
        // Every step that succeeded gets a light green background.
        Assert.All(Get<DataGridView>("_action_grid").Rows.Cast<DataGridViewRow>(),
            r => Assert.Equal(Color.FromArgb(210, 255, 210), r.DefaultCellStyle.BackColor));
        Assert.Empty(Rows("_msg_grid"));
        // Synchronise turns itself off after running, so a new compare is needed before it can run
        // again.
        Assert.False(Get<Button>("_sync_btn").Enabled);
    }

    [Fact]
    public void AStepThatFailsIsMarkedAndTheOthersGoOn()
    {
        Write("A/first.txt", "1");
        Write("A/second.txt", "2");
        Open();
        SetFolders(a, b);
        Run("_compare_btn");
        // The file appears in B after the compare, so its create step cannot copy over it.
        Write("B/first.txt", "made meanwhile");

        Run("_sync_btn");

        Assert.Equal("made meanwhile", File.ReadAllText(Path.Combine(b, "first.txt")));
        Assert.Equal("2", File.ReadAllText(Path.Combine(b, "second.txt")));
        DataGridViewRowCollection rows = Get<DataGridView>("_action_grid").Rows;
        // The failed step is coloured red while the next step still succeeds, and its path is
        // reported as Access denied.
        Assert.Equal(Color.FromArgb(255, 110, 110), rows[0].DefaultCellStyle.BackColor);
        Assert.Equal(Color.FromArgb(210, 255, 210), rows[1].DefaultCellStyle.BackColor);
        Assert.Equal(new[] { Path.Combine(b, "first.txt") + " | Access denied" }, Rows("_msg_grid"));
    }

    [Fact]
    public void AFolderThatVanishesDuringTheCompareIsReported()
    {
        Directory.CreateDirectory(Path.Combine(a, "one", "inner"));
        Directory.CreateDirectory(Path.Combine(a, "two", "inner"));
        // The folder read first is excluded, so the thread that reads A waits to hand over that
        // message; meanwhile the other folder is deleted.
        string[] names = Directory.GetFileSystemEntries(a).Select(Path.GetFileName).ToArray();
        Open();
        SetFolders(a, b);
        // Exclusions match entry names, and names[0] is excluded by its exact name.
        Get<ExcludeList>("_exclude_list").Add(names[0], false);

        Get<Button>("_compare_btn").PerformClick();
        // No messages are pumped during this wait, so the compare stays at the blocked hand-over.
        Thread.Sleep(500);
        Directory.Delete(Path.Combine(a, names[1]), true);
        Assert.True(SpinWait.SpinUntil(() => { Application.DoEvents(); return Get<Thread>("_thread") == null; }, 20000));

        // The vanished folder is reported as Access denied after the exclusion message, and the
        // compare still finishes.
        Assert.Equal(new[] {
            Path.Combine(a, names[0]) + " | File was on the exclusion list.",
            Path.Combine(a, names[1]) + " | Access denied" }, Rows("_msg_grid"));
    }

    [Fact]
    public void AbortStopsARunningCompare()
    {
        Write("A/one.txt", "1");
        Write("A/two.txt", "2");
        Open();
        SetFolders(a, b);
        void CompareThenAbort()
        {
            Get<Button>("_compare_btn").PerformClick();
            Thread.Sleep(500);
            Assert.True(Get<Button>("_abort_btn").Enabled);
            Get<Button>("_abort_btn").PerformClick();
            // Ten rounds of DoEvents let the updates that the abort posts reach the form.
            for (int i = 0; i < 10; i++) Application.DoEvents();

            Assert.Null(Get<Thread>("_thread"));
            Assert.Empty(Rows("_action_grid"));
            // An abort leaves no actions and a single message with [None] as its path.
            Assert.Equal(new[] { "[None] | Abort button was pressed." }, Rows("_msg_grid"));
            Assert.True(Get<Button>("_compare_btn").Enabled);
        }

        // No messages are pumped, so the compare thread reads both folders and then waits to hand
        // over its first row.
        CompareThenAbort();

        // Here a folder thread waits to hand over an exclusion message, while the compare thread
        // waits for the folder threads.
        Get<ExcludeList>("_exclude_list").Add("one.txt", false);
        CompareThenAbort();
    }

    [Fact]
    public void OptionsEditTheExclusionListThatTheNextCompareUses()
    {
        Write("A/thumbs.db", "t");
        Write("A/tmp_a.txt", "t");
        Write("B/tmp_b.txt", "t");
        Write("A/keep.txt", "k");
        Open();
        SetFolders(a, b);

        // Registered before the click, because the click blocks in ShowDialog until the dialog
        // closes.
        WhenOpen(f => f is Options, options =>
        {
            DataGridView grid = PrivateField.Get<DataGridView>(options, "_patterns_grid");
            grid.Rows.Add("thumbs.db", false);
            // A regular expression anchored at the start of the name, matching tmp_a.txt in A and
            // tmp_b.txt in B.
            grid.Rows.Add("^tmp_", true);
            PrivateField.Get<Button>(options, "_ok_btn").PerformClick();
        });
        Click("optionsToolStripMenuItem");
        Run("_compare_btn");

        Assert.Equal(new[] { "keep.txt | " + Arrow + " | Does not exist" }, Rows("_action_grid"));
        // File names only, because the paths differ between A and B, sorted because order is not
        // asserted.
        Assert.Equal(new[] { "thumbs.db", "tmp_a.txt", "tmp_b.txt" },
            Rows("_msg_grid").Select(r => Path.GetFileName(r.Split('|')[0].Trim())).OrderBy(n => n, StringComparer.Ordinal));
        Assert.All(Rows("_msg_grid"), r => Assert.EndsWith("| File was on the exclusion list.", r));

        // The dialog opens with the list; Cancel leaves it as it was.
        int shownRows = 0;
        WhenOpen(f => f is Options, options =>
        {
            DataGridView grid = PrivateField.Get<DataGridView>(options, "_patterns_grid");
            // Counts rows other than the grid's empty row for new entries, so 2 shows the dialog
            // was loaded with the current list.
            shownRows = grid.Rows.Cast<DataGridViewRow>().Count(r => !r.IsNewRow);
            // A row is removed and then Cancel is pressed, which must leave the list unchanged.
            grid.Rows.RemoveAt(0);
            PrivateField.Get<Button>(options, "_cancel_btn").PerformClick();
        });
        Click("optionsToolStripMenuItem");
        Assert.Equal(2, shownRows);
        Assert.Equal(2, Get<ExcludeList>("_exclude_list").Patterns.Count);
    }

    [Fact]
    public void AboutExitAndTheNextStartKeepTheSettings()
    {
        // Started as Program starts it, so that Application.Exit ends this thread's message loop and
        // no other.
        bool about = false;
        Exception failure = null;
        Thread thread = new Thread(() =>
        {
            form = new MainFrm();
            // Runs once the form's loop is live. Any exception is kept for the test thread, and
            // Exit is clicked even after a failure so that Join returns.
            form.Shown += (s, e) =>
            {
                try
                {
                    WhenOpen(f => f.Text == "About SimpleSync", box =>
                    {
                        about = true;
                        box.Close();
                    });
                    Click("aboutToolStripMenuItem");

                    // These values are what the next start must bring back.
                    form.Size = new Size(700, 500);
                    form.Location = new Point(30, 40);
                    Get<SplitContainer>("_split_container").SplitterDistance = 120;
                    SetFolders(a, b);
                    Run("_compare_btn");
                    Get<ExcludeList>("_exclude_list").Add("^x", true);
                }
                catch (Exception error) { failure = error; }
                Click("_exit_menu_item");
            };
            Application.Run(form);
        });
        thread.Start();
        Assert.True(thread.Join(20000));
        // A failure inside the form's thread is rethrown here.
        if (failure != null) throw failure;
        Assert.True(about);
        Assert.True(form.IsDisposed);

        // A new form on the test thread reads the settings that the exit saved.
        Open();
        Assert.Equal(new Size(700, 500), form.Size);
        Assert.Equal(new Point(30, 40), form.Location);
        Assert.Equal(120, Get<SplitContainer>("_split_container").SplitterDistance);
        Assert.Equal(a, Get<ComboBox>("_folder_a_combo").Text);
        // Folder B's combo box lists b among its items, while A's shows a as its text.
        Assert.Equal(new object[] { b }, Get<ComboBox>("_folder_b_combo").Items.Cast<object>().ToArray());
        Pair<string, bool> pattern = Get<ExcludeList>("_exclude_list").Patterns.Single();
        Assert.Equal("^x", pattern.First);
        Assert.True(pattern.Second);
    }

    [Fact]
    public void ExclusionIsByExactNameOrByRegularExpression()
    {
        ExcludeList list = new ExcludeList();
        list.Add("Thumbs.db", false);
        Assert.True(list.Exclude("Thumbs.db"));
        // Name matches are whole and case-sensitive.
        Assert.False(list.Exclude("thumbs.db"));
        Assert.False(list.Exclude("Thumbs.db.bak"));

        // A pattern added after a lookup takes effect; a regular expression matches anywhere.
        list.Add("\\.te?mp$", true);
        Assert.True(list.Exclude("draft.tmp"));
        Assert.True(list.Exclude(".temp"));
        // The $ ties the match to the end of the name.
        Assert.False(list.Exclude("draft.tmp.txt"));
    }
}
