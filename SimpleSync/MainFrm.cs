/*
 * Lets the user choose two folders, compares them on a background thread and then copies entries
 * so each side gains what it lacks or holds older. _compareBtn_Click starts CompareThreadFunc. It
 * calls TraversePaths, which reads both folders into name-sorted trees on two more threads, and
 * then runs GenerateActions once per direction. Worker threads report back only through Invoke, so
 * AddAction, AddError, ActionDone and ThreadFinished run on the UI thread. _syncBtn_Click hands
 * the collected _actions to SyncThreadFunc, which creates folders or copies files and colours each
 * row as it finishes. _mux guards the grids, _actions and _thread. EnableControls derives every
 * button's state from _thread, the two folder flags and _needs_compare. Window bounds, splitter
 * position, combo history and exclude patterns are restored from the per-user registry key in the
 * constructor and saved on close.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Text;
using System.Windows.Forms;
using System.Threading;
using System.Drawing;

namespace SimpleSync
{
    public partial class MainFrm : Form
    {
        /// <summary>
        /// Set by the folder TextChanged handlers through DirectoryPathOk. Together with
        /// _folder_b_ok it decides whether Compare can be enabled.
        /// </summary>
        private bool _folder_a_ok;
        private bool _folder_b_ok;
        /// <summary>
        /// Starts true, so Synchronise stays disabled until a compare has been started. Starting a
        /// compare sets it to false and starting a sync sets it back to true.
        /// </summary>
        private bool _needs_compare = true;

        /// <summary>
        /// Taken by the UI-thread handlers around changes to the grids, _actions and _thread.
        /// Worker threads never lock it themselves; their updates arrive through Invoke and run
        /// under it on the UI thread. C# locks are re-entrant, so handlers that already hold it can
        /// still call Clear and EnableControls, which take it again.
        /// </summary>
        private object _mux = new Object();

        /// <summary>
        /// The running compare or sync thread, or null when idle. EnableControls locks the inputs
        /// while it is set. ThreadFinished or an abort resets it to null.
        /// </summary>
        private Thread _thread;
        /// <summary>
        /// Height in pixels given to every row that AddAction and AddError append.
        /// </summary>
        private int _table_row_height = 18;
        /// <summary>
        /// Cap on each combo's history. AddTextToComboHistory drops the last entry once this count
        /// is reached.
        /// </summary>
        private readonly int _max_combo_items = 10;
        /// <summary>
        /// Shared by reference with both traversal threads. The Options dialog replaces it as a
        /// whole object.
        /// </summary>
        private ExcludeList _exclude_list = new ExcludeList();
        /// <summary>
        /// Kept in the same order as _action_grid's rows, so entry i matches row i. ActionDone
        /// depends on this when SyncThreadFunc reports progress by index.
        /// </summary>
        private List<Action> _actions = new List<Action>();

        /// <summary>
        /// Built once in the constructor so worker threads can pass them to Invoke and have the
        /// target method run on the UI thread.
        /// </summary>
        private AddErrorDelegate _add_error;
        private AddActionDelegate _add_action;
        private ThreadFinishedDelegate _thread_finished;
        private ActionDoneDelegate _action_done;

        // color scheme
        private Color _action_pending_color = Color.FromArgb(255, 255, 255);
        /// <summary>
        /// Row colours set by ActionDone: the success colour after a completed action and the
        /// failure colour after a caught error.
        /// </summary>
        private Color _action_success_color = Color.FromArgb(210, 255, 210);
        private Color _action_failure_color = Color.FromArgb(255, 110, 110);
      
        // directory cell font
        private Font _dir_cell_font;

        /// <summary>
        /// Input and output for one traversal thread. PathTraverseThreadFunc fills _tree, and
        /// TraversePaths reads it only after joining the thread.
        /// </summary>
        private class PathTraverseArgs
        {
            public PathTraverseArgs()
            {                
            }

            public MainFrm _form = null;
            public String _path = String.Empty;
            public ExcludeList _exclude_list = new ExcludeList();
            public SortedList<String, FileSystemInfoTree> _tree = new SortedList<string, FileSystemInfoTree>();
        }

        /// <summary>
        /// Folder paths are copied from the combos on the UI thread, so the compare thread never
        /// reads the controls.
        /// </summary>
        private class CompareThreadArgs
        {
            public CompareThreadArgs()
            {
            }

            public MainFrm _form = null;
            public String _folder_a_path = String.Empty;
            public String _folder_b_path = String.Empty;
        }

        /// <summary>
        /// _actions receives the form's own list by reference, not a copy. The sync thread reads
        /// the same entries that the grid rows were built from.
        /// </summary>
        private class SyncThreadArgs
        {
            public SyncThreadArgs()
            {
            }

            public MainFrm _form = null;
            public String _folder_a_path = String.Empty;
            public String _folder_b_path = String.Empty;
            public List<Action> _actions = null;
        }

        /// <summary>
        /// InitializeComponent must run first, because the delegates, the bold font and the
        /// registry restore all use controls it creates.
        /// </summary>
        public MainFrm()
        {
            InitializeComponent();

            _add_action = new AddActionDelegate(AddAction);
            _add_error = new AddErrorDelegate(AddError);
            _action_done = new ActionDoneDelegate(ActionDone);
            _thread_finished = new ThreadFinishedDelegate(ThreadFinished);

            // Bold version of the grid font, used for the arrow text in the direction column.
            _dir_cell_font = new Font(_action_grid.Font.FontFamily, _action_grid.Font.Size, FontStyle.Bold);

            // restore previous shape
            Microsoft.Win32.RegistryKey key = Application.UserAppDataRegistry;
            // Values were stored as DWORDs by MainFrm_FormClosing, so the int casts match them. On
            // first run the size defaults to 800 by 600 and the position to (800, 600).
            int width = (int)key.GetValue("Width", 800);
            int height = (int)key.GetValue("Height", 600);
            Size = new System.Drawing.Size(width, height);
            // Manual placement makes the restored Location take effect instead of the designer's
            // CenterScreen.
            StartPosition = FormStartPosition.Manual;
            int x = (int)key.GetValue("Location.X", 800);
            int y = (int)key.GetValue("Location.Y", 600);
            Location = new Point(x, y);

            // restore folder combo history
            LoadComboHistory(_folder_a_combo, "folder_a_choices");
            LoadComboHistory(_folder_b_combo, "folder_b_choices");

            // restore excludes list
            List<String> patterns = ReadList("excluded_list_patterns");
            // Patterns and their regex flags are saved as two parallel lists, where index i of one
            // belongs with index i of the other.
            List<String> regex_flags = ReadList("excluded_list_regex_flags");
            // Entries are restored only when both lists have the same length. Otherwise both keys
            // are deleted, so the next save starts from an empty pair.
            if (patterns.Count == regex_flags.Count)
            {
                for (int i = 0; i < patterns.Count; ++i)
                {
                    // Each flag string was written by Boolean.ToString, as "True" or "False",
                    // which is the form Boolean.Parse accepts.
                    _exclude_list.Add(patterns[i], Boolean.Parse(regex_flags[i]));
                }
            }
            else
            {
                key.DeleteSubKeyTree("excluded_list_patterns");
                key.DeleteSubKeyTree("excluded_list_regex_flags");
            }

            // Restores the splitter position, with 90 as the default on first run.
            _split_container.SplitterDistance = (int)key.GetValue("SplitterDistance", 90);

            DebugTestSetup();

            // Runs both handlers once so the ok flags and buttons match the restored text. This
            // covers the case where no history exists, so setting Text never raised TextChanged.
            _folder_b_combo_TextChanged(null,null);
            _folder_a_combo_TextChanged(null,null);
        }

        private void MainFrm_FormClosing(object sender, FormClosingEventArgs e)
        {
            Microsoft.Win32.RegistryKey key = Application.UserAppDataRegistry;
            // A minimized window reports a placeholder position and size, so the bounds that it
            // is restored to are kept instead.
            Rectangle bounds = (WindowState == FormWindowState.Minimized) ? RestoreBounds : Bounds;
            // Each bound is written as a DWORD, which is what the int casts in the constructor
            // expect.
            key.SetValue("Width", bounds.Width, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("Height", bounds.Height, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("Location.X", bounds.X, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("Location.Y", bounds.Y, Microsoft.Win32.RegistryValueKind.DWord);
            key.SetValue("SplitterDistance", _split_container.SplitterDistance, Microsoft.Win32.RegistryValueKind.DWord);

            SaveComboHistory(_folder_a_combo, "folder_a_choices");
            SaveComboHistory(_folder_b_combo, "folder_b_choices");

            // Splits the exclude list's pattern and flag pairs into two string lists, which the
            // constructor reads back and pairs by index.
            List<String> patterns = new List<String>();
            List<String> regex_flags = new List<String>();
            foreach (Pair<String, Boolean> pair in _exclude_list.Patterns)
            {
                patterns.Add(pair.First);
                regex_flags.Add(pair.Second.ToString());
            }
            SaveList(patterns, "excluded_list_patterns");
            SaveList(regex_flags, "excluded_list_regex_flags");

            DebugTestTearDown();
        }

        /// <summary>
        /// Adds the saved entries in stored order and shows the first one. AddTextToComboHistory
        /// puts the newest path at index 0, so this is the most recent choice. Setting Text raises
        /// TextChanged.
        /// </summary>
        private void LoadComboHistory(ComboBox combo, string key_name)
        {
            List<String> input_list = ReadList(key_name);
            foreach (String input in input_list)
            {
                combo.Items.Add(input);
            }
            if (input_list.Count > 0)
            {
                combo.Text = input_list[0];
            }
        }

        /// <summary>
        /// Deletes every existing value under the subkey before writing "0", "1", and so on. A
        /// shorter list therefore leaves no stale entries behind.
        /// </summary>
        private void SaveList(List<String> list, String key_name)
        {
            Microsoft.Win32.RegistryKey app_key = Application.UserAppDataRegistry;
            Microsoft.Win32.RegistryKey folder_key = app_key.CreateSubKey(key_name);
            String[] value_names = folder_key.GetValueNames();
            
            foreach (String value_name in value_names)
            {
                folder_key.DeleteValue(value_name);
            }
            
            for (int i = 0; i < list.Count; ++i)
            {
                folder_key.SetValue(i.ToString(), list[i]);
            }
            folder_key.Close();
        }

        /// <summary>
        /// Returns the subkey's values in the order GetValueNames gives them. A missing subkey
        /// gives an empty list. A value that is not a string triggers a message box.
        /// </summary>
        private List<String> ReadList(String key_name)
        {
            List<String> result = new List<String>();
            Microsoft.Win32.RegistryKey app_key = Application.UserAppDataRegistry;
            Microsoft.Win32.RegistryKey folder_key = app_key.OpenSubKey(key_name);
            if (folder_key != null)
            {
                String[] value_names = folder_key.GetValueNames();
                for (int i = 0; i < value_names.Length; ++i)
                {
                    Microsoft.Win32.RegistryValueKind type = folder_key.GetValueKind(value_names[i]);
                    if (type != Microsoft.Win32.RegistryValueKind.String)
                    {
                        MessageBox.Show("Unknown key encountered: " + folder_key + @"\" + value_names[i], "Registry error", MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                    result.Add((String)folder_key.GetValue(value_names[i]));
                }
                folder_key.Close();
            }
            return result;
        }

        /// <summary>
        /// Writes each item under its index as the value name, overwriting values with the same
        /// name. Unlike SaveList, it does not delete other existing values first.
        /// </summary>
        private void SaveComboHistory(ComboBox combo, String key_name)
        {
            Microsoft.Win32.RegistryKey app_key = Application.UserAppDataRegistry;
            Microsoft.Win32.RegistryKey folder_key = app_key.CreateSubKey(key_name);
            for (int i = 0; i < combo.Items.Count; ++i)
            {
                folder_key.SetValue(i.ToString(), combo.Items[i]);
            }
            folder_key.Close();
        }

        /// <summary>
        /// Moves the current text to the front of the history. Any identical item is removed first,
        /// so a path appears only once. For a new path with 10 items already present, index 9 is
        /// dropped and the new text is inserted at 0, so the count stays at 10.
        /// </summary>
        private void AddTextToComboHistory(ComboBox combo)
        {
            String text = combo.Text;
            int idx = combo.Items.IndexOf(text);
            if (idx != -1)
            {
                combo.Items.RemoveAt(idx);
            }
            if (combo.Items.Count == _max_combo_items)
            {
                combo.Items.RemoveAt(_max_combo_items - 1);
            }
            combo.Items.Insert(0, text);
            // Sets the text again after the list edits so the box keeps showing the entry that was
            // just moved.
            combo.Text = text;
        }

        /// <summary>
        /// Empties both grids and _actions in one locked step, which keeps row i and action i
        /// aligned.
        /// </summary>
        private void Clear()
        {
            lock (_mux)
            {
                _action_grid.Rows.Clear();
                _msg_grid.Rows.Clear();
                _actions.Clear();
            }
        }

        private void exitToolStripMenuItem_Click(object sender, EventArgs e)
        {
            Application.Exit();
        }

        /// <summary>
        /// A bare drive such as "C:" is rejected because it names the drive's current directory,
        /// not its root. "C:\" passes if it exists.
        /// </summary>
        private bool DirectoryPathOk(string path)
        {
            if (path.Length == 2 && path[1] == ':')
                return false;
            else
                return Directory.Exists(path);
        }

        private void _folder_a_BrowseBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder_dialog = new FolderBrowserDialog();
            folder_dialog.Description = "Please select a folder to synchronise.";
            if (folder_dialog.ShowDialog() == DialogResult.OK)
            {
                // Setting Text raises _folder_a_combo_TextChanged, which clears old results and
                // revalidates the folder.
                _folder_a_combo.Text = folder_dialog.SelectedPath;
            }
        }

        private void _folder_a_combo_TextChanged(object sender, EventArgs e)
        {
            // Any edit to a folder path throws away the previous compare results, because they
            // describe the old pair of folders.
            lock (_mux)
            {
                Clear();
                _folder_a_ok = DirectoryPathOk(_folder_a_combo.Text);
            }
            EnableControls();
        }

        private void _folder_b_BrowseBtn_Click(object sender, EventArgs e)
        {
            FolderBrowserDialog folder_dialog = new FolderBrowserDialog();
            folder_dialog.Description = "Please select a folder to sync";
            if (folder_dialog.ShowDialog() == DialogResult.OK)
            {
                _folder_b_combo.Text = folder_dialog.SelectedPath;
            }
        }

        private void _folder_b_combo_TextChanged(object sender, EventArgs e)
        {
            lock (_mux)
            {
                Clear();
                _folder_b_ok = DirectoryPathOk(_folder_b_combo.Text);
            }
            EnableControls();
        }

        /// <summary>
        /// Puts the controls in one of three states. While a thread runs, only Abort is enabled.
        /// When both folders exist and differ, inputs and Compare are enabled, and Synchronise too
        /// if a compare has been started. Otherwise only the inputs are enabled.
        /// </summary>
        private void EnableControls()
        {
            lock (_mux)
            {
                if (_thread != null)
                {
                    _folder_a_combo.Enabled = false;
                    _folder_a_browse_btn.Enabled = false;
                    _folder_b_combo.Enabled = false;
                    _folder_b_browse_btn.Enabled = false;
                    _compare_btn.Enabled = false;
                    _sync_btn.Enabled = false;
                    _abort_btn.Enabled = true;
                }
                else if (_folder_a_ok &&
                         _folder_b_ok &&
                         String.Compare(_folder_a_combo.Text, _folder_b_combo.Text, true) != 0)
                {
                    _folder_a_combo.Enabled = true;
                    _folder_a_browse_btn.Enabled = true;
                    _folder_b_combo.Enabled = true;
                    _folder_b_browse_btn.Enabled = true;
                    _compare_btn.Enabled = true;
                    _sync_btn.Enabled = !_needs_compare;
                    _abort_btn.Enabled = false;
                }
                else
                {
                    _folder_a_combo.Enabled = true;
                    _folder_a_browse_btn.Enabled = true;
                    _folder_b_combo.Enabled = true;
                    _folder_b_browse_btn.Enabled = true;
                    _compare_btn.Enabled = false;
                    _sync_btn.Enabled = false;
                    _abort_btn.Enabled = false;
                }
            }
        }

        private void aboutToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MessageBox.Show("SimpleSync version 1.2.0.0", "About SimpleSync", MessageBoxButtons.OK);
        }

        private void MainFrm_Resize(object sender, EventArgs e)
        {
        }

        private void MainFrm_ResizeBegin(object sender, EventArgs e)
        {
        }

        private void MainFrm_ResizeEnd(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// Returns true for an entry that should be skipped, and adds a message row giving the
        /// reason. Recycle-bin and volume-information folders are skipped only when they also carry
        /// the System attribute. The exclude list is matched against the entry's name, not its full
        /// path. Invoke blocks this worker until the UI thread has added the row.
        /// </summary>
        private bool IgnoreFile(PathTraverseArgs args, FileSystemInfo fileInfo)
        {
            // if it's a system folder, ignore it
            if (((fileInfo.Attributes & FileAttributes.System) > 0) && 
                ((String.Compare(fileInfo.Name, "$Recycle.Bin", true) == 0) ||
                 (String.Compare(fileInfo.Name, "RECYCLER", true) == 0) ||
                 (String.Compare(fileInfo.Name, "System Volume Information", true) == 0)))
            {
                Error error = new Error(fileInfo.FullName, ErrorReason.SystemFile);
                args._form.Invoke(args._form._add_error, error);
                return true;
            }

            // check the exclude list
            if (args._exclude_list.Exclude(fileInfo.Name))
            {
                Error error = new Error(fileInfo.FullName, ErrorReason.Excluded);
                args._form.Invoke(args._form._add_error, error);
                return true;
            }
            
            // no reason to exclude this file            
            return false;
        }

        /// <summary>
        /// Builds the top level of one folder's tree in args._tree, keyed by entry name, and
        /// recurses into each kept entry through ReadChildNodes.
        /// </summary>
        private void PathTraverseThreadFunc(object o)
        {
            PathTraverseArgs args = (PathTraverseArgs)o;
            // Emptied first so the tree holds only this run's entries.
            args._tree.Clear();

            DirectoryInfo dirInfo = new DirectoryInfo(args._path);
            FileSystemInfo[] entries = dirInfo.GetFileSystemInfos();
            for (int i = 0; i < entries.Length; ++i)
            {
                if (IgnoreFile(args, entries[i]) == false)
                {
                    FileSystemInfo fileInfo = entries[i];
                    SortedList<String, FileSystemInfoTree> childNodes = ReadChildNodes(args, fileInfo);
                    args._tree.Add(fileInfo.Name, new FileSystemInfoTree(fileInfo, childNodes));
                }
            }
        }

        /// <summary>
        /// Returns the sorted children of a directory, keyed by name. It returns null for a file
        /// and for a directory whose listing was denied or failed. Callers rely on null meaning "no
        /// children known", which is different from an empty folder.
        /// </summary>
        private SortedList<String, FileSystemInfoTree> ReadChildNodes(PathTraverseArgs args, FileSystemInfo root)
        {
            SortedList<String, FileSystemInfoTree> children = null;

            try
            {
                // if it is a directory, expand it
                if ((root.Attributes & FileAttributes.Directory) > 0)
                {
                    // get the children
                    DirectoryInfo dir_info = root as DirectoryInfo;
                    // Checks the attribute test against the runtime type before GetFileSystemInfos
                    // is called on the entry.
                    if (dir_info == null)
                    {
                        throw new Exception("FileSystemInfo was not a DirectoryInfo!");
                    }
                    FileSystemInfo[] entries = dir_info.GetFileSystemInfos();

                    // Created only once the listing has succeeded, so a failed listing leaves the
                    // result null rather than empty.
                    children = new SortedList<String, FileSystemInfoTree>();
                    for (int i = 0; i < entries.Length; ++i)
                    {
                        if (IgnoreFile(args, entries[i]) == false)
                        {
                            FileSystemInfo fileInfo = entries[i];
                            SortedList<String, FileSystemInfoTree> childNodes = ReadChildNodes(args, fileInfo);
                            children.Add(fileInfo.Name, new FileSystemInfoTree(fileInfo, childNodes));
                        }
                    }

                    return children;
                }
            }
            catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
            {
                Error error = new Error(root.FullName, ErrorReason.AccessDenied);
                args._form.Invoke(args._form._add_error, error);
            }

            return null;
        }

        /// <summary>
        /// Reads both folders in parallel, one thread each. Both threads use the same exclude list
        /// and return the pair (A tree, B tree).
        /// </summary>
        private Pair<SortedList<String, FileSystemInfoTree>, SortedList<String, FileSystemInfoTree>> TraversePaths(String folder_a, String folder_b)
        {
            Thread folder_a_thread = new Thread(new ParameterizedThreadStart(PathTraverseThreadFunc));
            PathTraverseArgs folder_a_args = new PathTraverseArgs();
            folder_a_args._exclude_list = _exclude_list;
            folder_a_args._form = this;
            folder_a_args._path = folder_a;

            Thread folder_b_thread = new Thread(new ParameterizedThreadStart(PathTraverseThreadFunc));
            PathTraverseArgs folder_b_args = new PathTraverseArgs();
            folder_b_args._exclude_list = _exclude_list;
            folder_b_args._form = this;
            folder_b_args._path = folder_b;

            // read both folders
            try
            {
                folder_a_thread.Start(folder_a_args);
                folder_b_thread.Start(folder_b_args);
                // Waiting here, and not only in finally, lets an Abort reach this thread: an abort
                // is held back while a finally block runs.
                folder_a_thread.Join();
                folder_b_thread.Join();
            }
            catch (ThreadAbortException)
            {
                // When this thread is aborted, both readers are aborted too. ThreadAbortException
                // is raised again at the end of the catch, so after finally runs the return below
                // is skipped and the abort continues up through CompareThreadFunc.
                folder_a_thread.Abort();
                folder_b_thread.Abort();
            }
            finally
            {
                // we must allow both threads to finish before freeing the memory they're going to use.
                folder_a_thread.Join();
                folder_b_thread.Join();
            }

            // return out of this scope
            return new Pair<SortedList<String, FileSystemInfoTree>, SortedList<String, FileSystemInfoTree>>(folder_a_args._tree, folder_b_args._tree);
        }

        /// <summary>
        /// Joins a root and a relative path with exactly one separator. For example, ("C:\A",
        /// "x\y.txt") gives "C:\A\x\y.txt", and ("C:\", "y.txt") gives "C:\y.txt".
        /// </summary>
        private static String CreatePath(String root, String file)
        {
            StringBuilder result = new StringBuilder();
            result.Append(root);
            if (!result.ToString().EndsWith(Path.DirectorySeparatorChar.ToString()))
            {
                result.Append(Path.DirectorySeparatorChar);
            }
            result.Append(file);
            return result.ToString();
        }

        /// <summary>
        /// Runs on the UI thread through Invoke. Each call appends to _actions and adds one grid
        /// row at the same index. Cells 0, 1 and 2 are the filename, direction and explanation
        /// columns in designer order. The wait cursor stays until ThreadFinished or an abort resets
        /// it.
        /// </summary>
        private void AddAction(Action action)
        {
            lock (_mux)
            {
                this.Cursor = Cursors.WaitCursor;
                _actions.Add(action);

                // Add the row
                _action_grid.Rows.Add();
                DataGridViewRow row = _action_grid.Rows[_action_grid.Rows.Count - 1];
                row.DefaultCellStyle.BackColor = _action_pending_color;
                row.Height = _table_row_height;

                DataGridViewTextBoxCell filename_cell = (DataGridViewTextBoxCell)row.Cells[0];
                DataGridViewTextBoxCell direction_cell = (DataGridViewTextBoxCell)row.Cells[1];
                DataGridViewTextBoxCell explanation_cell = (DataGridViewTextBoxCell)row.Cells[2];

                filename_cell.Value = action.Path;
                direction_cell.Value = Action.DirectionToString(action.Direction);
                direction_cell.Style.Alignment = DataGridViewContentAlignment.MiddleCenter;
                direction_cell.Style.Font = _dir_cell_font;
                direction_cell.Style.ForeColor = Action.MethodToColor(action.Method);

                // The tooltip reads "'source' method 'destination'". For BToA the folders are
                // swapped, so the tooltip names the side the copy actually reads from.
                String source = _folder_a_combo.Text;
                String destination = _folder_b_combo.Text;

                // if our direction is reversed, swap the folders we display in the tool tip
                if (action.Direction == ActionDirection.BToA)
                {
                    source = _folder_b_combo.Text;
                    destination = _folder_a_combo.Text;
                }

                StringBuilder tool_tip = new StringBuilder();
                tool_tip.Append("'");
                tool_tip.Append(CreatePath(source, action.Path));
                tool_tip.Append("' ");
                tool_tip.Append(Action.MethodToStringShort(action.Method));
                tool_tip.Append(" '");
                tool_tip.Append(CreatePath(destination, action.Path));
                tool_tip.Append("'");
                direction_cell.ToolTipText = tool_tip.ToString();

                explanation_cell.Value = Action.MethodToString(action.Method);
            }
        }

        /// <summary>
        /// Runs on the UI thread through Invoke, or directly from an abort. Column 0 holds the path
        /// and column 1 holds the reason text.
        /// </summary>
        private void AddError(Error error)
        {
            lock (_mux)
            {
                this.Cursor = Cursors.WaitCursor;
                _msg_grid.Rows.Add();
                DataGridViewRow row = _msg_grid.Rows[_msg_grid.Rows.Count - 1];
                row.Height = _table_row_height;
                DataGridViewTextBoxCell filename_cell = (DataGridViewTextBoxCell)row.Cells[0];
                DataGridViewTextBoxCell error_cell = (DataGridViewTextBoxCell)row.Cells[1];
                filename_cell.Value = error.Path;
                error_cell.Value = Error.ReasonToString(error.Reason);
            }
        }

        /// <summary>
        /// Invoked as the last step of a compare or sync thread. Clearing _thread lets
        /// EnableControls return to the idle state, where Synchronise is enabled after a compare.
        /// </summary>
        private void ThreadFinished()
        {
            lock (_mux)
            {
                _thread = null;
                this.Cursor = Cursors.Default;
            }

            EnableControls();
        }

        delegate void AddActionDelegate(Action action);
        delegate void AddErrorDelegate(Error error);
        delegate void ThreadFinishedDelegate();

        /// <summary>
        /// Compares the source and target trees level by level, matching entries by name. A missing
        /// entry becomes a Create action. Two folders are compared recursively. Two files give an
        /// OverWrite only when the source is strictly newer. A folder facing a file, or a file
        /// facing a folder, gives an error row and no action. full_path is relative to path_root,
        /// for example "docs\a.txt".
        /// </summary>
        private void GenerateActions(MainFrm form, SortedList<String, FileSystemInfoTree> source, SortedList<String, FileSystemInfoTree> target, ActionDirection direction, String path_root, String path)
        {
            for (int i = 0; i < source.Count; ++i)
            {
                String name = source.Keys[i];
                FileSystemInfoTree inf = source.Values[i];
                String full_path;
                if (path.Length > 0)
                {
                    full_path = path + Path.DirectorySeparatorChar + name;
                }
                else
                {
                    full_path = name;
                }

                int target_idx = -1;
                // A null target makes every entry a Create. This happens when a whole folder is
                // missing on the other side, or when the matching target folder could not be
                // listed.
                if (target != null)
                {
                    try
                    {
                        target_idx = target.IndexOfKey(name);
                    }
                    catch (InvalidOperationException e)
                    {
                        MessageBox.Show(e.Message);
                    }
                }

                // if the target does not exist
                if (target_idx == -1)
                {
                    // generate a create step
                    Action action = new Action(full_path, direction, ActionMethod.Create);
                    // The folder's Create is emitted before its contents. SyncThreadFunc runs
                    // actions in list order, so the folder exists before files are copied into it.
                    form.Invoke(form._add_action, action);

                    // A source folder that could not be listed gets only its own Create action,
                    // with nothing beneath it.
                    if (inf.IsDirectory && inf.Children != null)
                    {
                        // recursively create subfolders and files                           
                        GenerateActions(form, inf.Children, null, direction, path_root, full_path);
                    }
                }
                else if (inf.IsDirectory && inf.Children != null)
                {
                    // check that the target is also a folder
                    FileSystemInfoTree ftarget = target.Values[target_idx];
                    if (ftarget.IsDirectory == false)
                    {
                        Error error = new Error(CreatePath(path_root, full_path), ErrorReason.ExpectedDirectory);
                        form.Invoke(form._add_error, error);
                    }
                    else
                    {
                        // recursively process subfolders and files
                        GenerateActions(form, inf.Children, ftarget.Children, direction, path_root, full_path);
                    }
                }
                else
                {
                    // check that the target is also a file
                    FileSystemInfoTree ftarget = target.Values[target_idx];
                    if (ftarget.IsDirectory)
                    {
                        Error error = new Error(CreatePath(path_root, full_path), ErrorReason.ExpectedFile);
                        form.Invoke(form._add_error, error);
                    }
                    else
                    {
                        // check that the modification times are different
                        if (inf.FileSystemInfo.LastWriteTime > ftarget.FileSystemInfo.LastWriteTime)
                        {
                            // create an overwrite action
                            Action action = new Action(full_path, direction, ActionMethod.OverWrite);
                            form.Invoke(form._add_action, action);
                        }
                    }
                }
            }
        }

        private void CompareThreadFunc(object o)
        {
            // unpack the arguments
            CompareThreadArgs args = (CompareThreadArgs)o;

            // actually compare the files and folders
            Pair<SortedList<String, FileSystemInfoTree>, SortedList<String, FileSystemInfoTree>> trees = TraversePaths(args._folder_a_path, args._folder_b_path);

            // The first pass copies from A to B and the second from B to A. An entry present only
            // in B is therefore created in A by the second pass.
            GenerateActions(args._form, trees.First, trees.Second, ActionDirection.AToB, args._folder_a_path, "");
            GenerateActions(args._form, trees.Second, trees.First, ActionDirection.BToA, args._folder_b_path, "");

            // call back to let us know we're done
            args._form.Invoke(args._form._thread_finished);
        }

        /// <summary>
        /// Records both paths in the history, clears old results and copies the paths into the
        /// thread arguments before starting the thread. Synchronise stays disabled while _thread is
        /// set, even though _needs_compare is already false.
        /// </summary>
        private void _compareBtn_Click(object sender, EventArgs e)
        {
            lock (_mux)
            {
                this.Cursor = Cursors.WaitCursor;
                AddTextToComboHistory(_folder_a_combo);
                AddTextToComboHistory(_folder_b_combo);
                Clear();
                CompareThreadArgs args = new CompareThreadArgs();
                args._folder_a_path = _folder_a_combo.Text;
                args._folder_b_path = _folder_b_combo.Text;
                args._form = this;
                _thread = new Thread(new ParameterizedThreadStart(CompareThreadFunc));
                _thread.Start(args);
                _needs_compare = false;
            }

            EnableControls();
        }

        /// <summary>
        /// Performs the actions in list order and reports each one by index through _action_done.
        /// For BToA, B is the side copied from. Any caught failure is recorded as AccessDenied
        /// against the destination path, and the loop then moves on to the next action.
        /// </summary>
        private void SyncThreadFunc(object o)
        {
            // unpack the actions
            SyncThreadArgs args = (SyncThreadArgs)o;
            for (int i=0;i<args._actions.Count;++i)
            {
                Action action = args._actions[i];
                String a_path = CreatePath(args._folder_a_path, action.Path);
                String b_path = CreatePath(args._folder_b_path, action.Path);
                String source = a_path;
                String destination = b_path;
                if (action.Direction == ActionDirection.BToA)
                {
                    source = b_path;
                    destination = a_path;
                }

                try
                {
                    // The source's attributes decide between creating a folder and copying a file.
                    // A source that has disappeared throws FileNotFoundException, which is an
                    // IOException and is caught below.
                    FileAttributes attributes = File.GetAttributes(source);

                    // perform copy
                    if (action.Method == ActionMethod.Create)
                    {
                        // create a directory, if it's a folder
                        if ((attributes & FileAttributes.Directory) > 0)
                        {
                            Directory.CreateDirectory(destination);
                        }
                        else
                        {
                            // otherwise copy the new file
                            File.Copy(source, destination);
                        }
                    }
                    else if (action.Method == ActionMethod.OverWrite)
                    {
                        // overwrite an existing file
                        File.Copy(source, destination, true);
                    }
                    else
                    {
                        // unknown action
                        String error_message = String.Format("Unknown action requested: {0}", action.Method.ToString());
                        MessageBox.Show(error_message);
                        throw new Exception(error_message);
                    }

                    // Invoke passes i and true on to ActionDone(i, true) on the UI thread.
                    args._form.Invoke(args._form._action_done, i, true);
                }
                catch (Exception e) when (e is UnauthorizedAccessException || e is IOException)
                {
                    Error error = new Error(destination, ErrorReason.AccessDenied);
                    args._form.Invoke(args._form._add_error, error);
                    args._form.Invoke(args._form._action_done, i, false);
                }
            }

            args._form.Invoke(args._form._thread_finished);
        }

        /// <summary>
        /// Clears only the messages and keeps the action rows, so ActionDone can colour them.
        /// Setting _needs_compare disables Synchronise after this run until another compare is
        /// started.
        /// </summary>
        private void _syncBtn_Click(object sender, EventArgs e)
        {
            lock (_mux)
            {
                this.Cursor = Cursors.WaitCursor;
                _msg_grid.Rows.Clear();
                SyncThreadArgs args = new SyncThreadArgs();
                args._folder_a_path = _folder_a_combo.Text;
                args._folder_b_path = _folder_b_combo.Text;
                args._actions = _actions;
                args._form = this;
                _thread = new Thread(new ParameterizedThreadStart(SyncThreadFunc));
                _thread.Start(args);
                _needs_compare = true;
            }

            EnableControls();
        }

        delegate void ActionDoneDelegate(int action_idx, bool success);
        /// <summary>
        /// Colours row actionIndex by outcome and scrolls it into view. For example, with row 20
        /// first and 15 rows shown, rows 20 to 34 are visible. Index 35 then becomes the new first
        /// displayed row.
        /// </summary>
        private void ActionDone(int actionIndex, bool success)
        {
            DataGridViewRow row = _action_grid.Rows[actionIndex];
            if (success)
            {
                row.DefaultCellStyle.BackColor = _action_success_color;
            }
            else
            {
                row.DefaultCellStyle.BackColor = _action_failure_color;
            }

            // ensure the desired row displays on screen
            int first_displayed_row = _action_grid.FirstDisplayedScrollingRowIndex;
            int num_displayed_rows = _action_grid.DisplayedRowCount(false);
            if (actionIndex < first_displayed_row || actionIndex >= first_displayed_row + num_displayed_rows)
            {
                _action_grid.FirstDisplayedScrollingRowIndex = actionIndex;
            }
        }

        /// <summary>
        /// An aborted worker never invokes ThreadFinished, so this handler clears _thread and
        /// resets the cursor itself.
        /// </summary>
        private void _abortBtn_Click(object sender, EventArgs e)
        {
            lock (_mux)
            {
                this.Cursor = Cursors.WaitCursor;
                if (_thread != null)
                {
                    _thread.Abort();
                    // we must wait for the thread to complete before freeing any memory it has access to
                    _thread.Join();
                    // Calls that the thread had already handed over through Invoke run now, so that
                    // Clear below also removes the rows they add.
                    Application.DoEvents();
                    _thread = null;
                }

                // Clears all results, including rows from a partial compare or sync, and leaves
                // one Aborted message.
                Clear();
                Error error = new Error("[None]", ErrorReason.Aborted);
                AddError(error);

                this.Cursor = Cursors.Default;
            }

            EnableControls();
        }

        /// <summary>
        /// Empty hook, called at the end of the constructor. DebugTestTearDown is its counterpart,
        /// called when the form closes.
        /// </summary>
        public void DebugTestSetup()
        {
        }

        public void DebugTestTearDown()
        {
        }

        private void optionsToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog is given the current exclude list. On OK the list is replaced with the
            // dialog's result, which the next compare uses and closing the form saves.
            Options dlg = new Options();
            dlg.SetExcluded(_exclude_list);
            DialogResult result = dlg.ShowDialog();
            if (result == DialogResult.OK)
            {
                _exclude_list = dlg.GetExcluded();
            }
        }
    }
}
