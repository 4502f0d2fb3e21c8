using System;
using System.Windows.Forms;

namespace SimpleSync
{
    /// <summary>
    /// The Tools > Options dialog. It edits the exclusion list: one grid row per pattern, with a check
    /// box that says whether the pattern is a regular expression.
    /// </summary>
    public partial class Options : Form
    {
        public Options()
        {
            InitializeComponent();
        }

        public void SetExcluded(ExcludeList exclude_list)
        {
            _patterns_grid.Rows.Clear();
            foreach (Pair<String, Boolean> pair in exclude_list.Patterns)
            {
                _patterns_grid.Rows.Add(pair.First, pair.Second);
            }
        }

        /// <summary>
        /// Builds a new list from the rows. The grid's empty row for new entries, and rows whose
        /// pattern was left empty, add nothing.
        /// </summary>
        public ExcludeList GetExcluded()
        {
            ExcludeList exclude_list = new ExcludeList();
            foreach (DataGridViewRow row in _patterns_grid.Rows)
            {
                String pattern = (String)row.Cells[0].Value;
                if (!row.IsNewRow && !String.IsNullOrEmpty(pattern))
                {
                    exclude_list.Add(pattern, Object.Equals(row.Cells[1].Value, true));
                }
            }
            return exclude_list;
        }
    }
}
