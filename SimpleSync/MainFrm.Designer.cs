namespace SimpleSync
{
    partial class MainFrm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button _compare_btn;
        private System.Windows.Forms.Button _sync_btn;
        private System.Windows.Forms.Button _abort_btn;
        private System.Windows.Forms.MenuStrip _menu_strip;
        private System.Windows.Forms.ToolStripMenuItem _file_menu_item;
        private System.Windows.Forms.ToolStripMenuItem _exit_menu_item;
        private System.Windows.Forms.Button _folder_a_browse_btn;
        private System.Windows.Forms.Button _folder_b_browse_btn;
        private System.Windows.Forms.Label _folder_a_label;
        private System.Windows.Forms.Label _folder_b_label;
        private System.Windows.Forms.DataGridView _action_grid;
        private System.Windows.Forms.DataGridView _msg_grid;
        private System.Windows.Forms.SplitContainer _split_container;
        private System.Windows.Forms.GroupBox _msg_group;
        private System.Windows.Forms.GroupBox _action_group;
        private System.Windows.Forms.DataGridViewTextBoxColumn _msg_source_file_column;
        private System.Windows.Forms.DataGridViewTextBoxColumn _msg_text_column;
        private System.Windows.Forms.ComboBox _folder_a_combo;
        private System.Windows.Forms.ComboBox _folder_b_combo;
        private System.Windows.Forms.DataGridViewTextBoxColumn _actions_filename_column;
        private System.Windows.Forms.DataGridViewTextBoxColumn _actions_direction_column;
        private System.Windows.Forms.DataGridViewTextBoxColumn _actions_explanation_column;
        private System.Windows.Forms.ToolStripMenuItem toolsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem optionsToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem helpToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem aboutToolStripMenuItem;
        private Sunisoft.IrisSkin.SkinEngine skinEngine1;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainFrm));
            this._compare_btn = new System.Windows.Forms.Button();
            this._sync_btn = new System.Windows.Forms.Button();
            this._abort_btn = new System.Windows.Forms.Button();
            this._folder_a_browse_btn = new System.Windows.Forms.Button();
            this._folder_b_browse_btn = new System.Windows.Forms.Button();
            this._menu_strip = new System.Windows.Forms.MenuStrip();
            this._file_menu_item = new System.Windows.Forms.ToolStripMenuItem();
            this._exit_menu_item = new System.Windows.Forms.ToolStripMenuItem();
            this.toolsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.optionsToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.helpToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.aboutToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this._folder_a_label = new System.Windows.Forms.Label();
            this._folder_b_label = new System.Windows.Forms.Label();
            this._action_grid = new System.Windows.Forms.DataGridView();
            this._actions_filename_column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._actions_direction_column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._actions_explanation_column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._msg_grid = new System.Windows.Forms.DataGridView();
            this._msg_source_file_column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._msg_text_column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._split_container = new System.Windows.Forms.SplitContainer();
            this._msg_group = new System.Windows.Forms.GroupBox();
            this._action_group = new System.Windows.Forms.GroupBox();
            this._folder_a_combo = new System.Windows.Forms.ComboBox();
            this._folder_b_combo = new System.Windows.Forms.ComboBox();
            this.skinEngine1 = new Sunisoft.IrisSkin.SkinEngine(((System.ComponentModel.Component)(this)));
            this._menu_strip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this._action_grid)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this._msg_grid)).BeginInit();
            this._split_container.Panel1.SuspendLayout();
            this._split_container.Panel2.SuspendLayout();
            this._split_container.SuspendLayout();
            this._msg_group.SuspendLayout();
            this._action_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // _compare_btn
            // 
            this._compare_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._compare_btn.Enabled = false;
            this._compare_btn.Location = new System.Drawing.Point(326, 421);
            this._compare_btn.Name = "_compare_btn";
            this._compare_btn.Size = new System.Drawing.Size(94, 23);
            this._compare_btn.TabIndex = 0;
            this._compare_btn.Text = "Compare";
            this._compare_btn.UseVisualStyleBackColor = true;
            this._compare_btn.Click += new System.EventHandler(this._compareBtn_Click);
            // 
            // _sync_btn
            // 
            this._sync_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._sync_btn.Enabled = false;
            this._sync_btn.Location = new System.Drawing.Point(426, 421);
            this._sync_btn.Name = "_sync_btn";
            this._sync_btn.Size = new System.Drawing.Size(94, 23);
            this._sync_btn.TabIndex = 1;
            this._sync_btn.Text = "Synchronise";
            this._sync_btn.UseVisualStyleBackColor = true;
            this._sync_btn.Click += new System.EventHandler(this._syncBtn_Click);
            // 
            // _abort_btn
            // 
            this._abort_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._abort_btn.Enabled = false;
            this._abort_btn.Location = new System.Drawing.Point(526, 421);
            this._abort_btn.Name = "_abort_btn";
            this._abort_btn.Size = new System.Drawing.Size(94, 23);
            this._abort_btn.TabIndex = 2;
            this._abort_btn.Text = "Abort";
            this._abort_btn.UseVisualStyleBackColor = true;
            this._abort_btn.Click += new System.EventHandler(this._abortBtn_Click);
            // 
            // _folder_a_browse_btn
            // 
            this._folder_a_browse_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._folder_a_browse_btn.Location = new System.Drawing.Point(544, 36);
            this._folder_a_browse_btn.Name = "_folder_a_browse_btn";
            this._folder_a_browse_btn.Size = new System.Drawing.Size(75, 23);
            this._folder_a_browse_btn.TabIndex = 1;
            this._folder_a_browse_btn.Text = "Browse";
            this._folder_a_browse_btn.UseVisualStyleBackColor = true;
            this._folder_a_browse_btn.Click += new System.EventHandler(this._folder_a_BrowseBtn_Click);
            // 
            // _folder_b_browse_btn
            // 
            this._folder_b_browse_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this._folder_b_browse_btn.Location = new System.Drawing.Point(545, 66);
            this._folder_b_browse_btn.Name = "_folder_b_browse_btn";
            this._folder_b_browse_btn.Size = new System.Drawing.Size(75, 23);
            this._folder_b_browse_btn.TabIndex = 1;
            this._folder_b_browse_btn.Text = "Browse";
            this._folder_b_browse_btn.UseVisualStyleBackColor = true;
            this._folder_b_browse_btn.Click += new System.EventHandler(this._folder_b_BrowseBtn_Click);
            // 
            // _menu_strip
            // 
            this._menu_strip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._file_menu_item,
            this.toolsToolStripMenuItem,
            this.helpToolStripMenuItem});
            this._menu_strip.Location = new System.Drawing.Point(0, 0);
            this._menu_strip.Name = "_menu_strip";
            this._menu_strip.Size = new System.Drawing.Size(632, 24);
            this._menu_strip.TabIndex = 3;
            this._menu_strip.Text = "menuStrip1";
            // 
            // _file_menu_item
            // 
            this._file_menu_item.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this._exit_menu_item});
            this._file_menu_item.Name = "_file_menu_item";
            this._file_menu_item.Size = new System.Drawing.Size(35, 20);
            this._file_menu_item.Text = "&File";
            // 
            // _exit_menu_item
            // 
            this._exit_menu_item.Name = "_exit_menu_item";
            this._exit_menu_item.Size = new System.Drawing.Size(92, 22);
            this._exit_menu_item.Text = "E&xit";
            this._exit_menu_item.Click += new System.EventHandler(this.exitToolStripMenuItem_Click);
            // 
            // toolsToolStripMenuItem
            // 
            this.toolsToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.optionsToolStripMenuItem});
            this.toolsToolStripMenuItem.Name = "toolsToolStripMenuItem";
            this.toolsToolStripMenuItem.Size = new System.Drawing.Size(44, 20);
            this.toolsToolStripMenuItem.Text = "&Tools";
            // 
            // optionsToolStripMenuItem
            // 
            this.optionsToolStripMenuItem.Name = "optionsToolStripMenuItem";
            this.optionsToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.optionsToolStripMenuItem.Text = "&Options...";
            this.optionsToolStripMenuItem.Click += new System.EventHandler(this.optionsToolStripMenuItem_Click);
            // 
            // helpToolStripMenuItem
            // 
            this.helpToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.aboutToolStripMenuItem});
            this.helpToolStripMenuItem.Name = "helpToolStripMenuItem";
            this.helpToolStripMenuItem.Size = new System.Drawing.Size(40, 20);
            this.helpToolStripMenuItem.Text = "&Help";
            // 
            // aboutToolStripMenuItem
            // 
            this.aboutToolStripMenuItem.Name = "aboutToolStripMenuItem";
            this.aboutToolStripMenuItem.Size = new System.Drawing.Size(123, 22);
            this.aboutToolStripMenuItem.Text = "&About...";
            this.aboutToolStripMenuItem.Click += new System.EventHandler(this.aboutToolStripMenuItem_Click);
            // 
            // _folder_a_label
            // 
            this._folder_a_label.AutoSize = true;
            this._folder_a_label.Location = new System.Drawing.Point(8, 41);
            this._folder_a_label.Name = "_folder_a_label";
            this._folder_a_label.Size = new System.Drawing.Size(49, 13);
            this._folder_a_label.TabIndex = 5;
            this._folder_a_label.Text = "Folder A:";
            // 
            // _folder_b_label
            // 
            this._folder_b_label.AutoSize = true;
            this._folder_b_label.Location = new System.Drawing.Point(9, 71);
            this._folder_b_label.Name = "_folder_b_label";
            this._folder_b_label.Size = new System.Drawing.Size(49, 13);
            this._folder_b_label.TabIndex = 6;
            this._folder_b_label.Text = "Folder B:";
            // 
            // _action_grid
            // 
            this._action_grid.AllowUserToAddRows = false;
            this._action_grid.AllowUserToDeleteRows = false;
            this._action_grid.AllowUserToOrderColumns = true;
            this._action_grid.AllowUserToResizeRows = false;
            this._action_grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._action_grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._actions_filename_column,
            this._actions_direction_column,
            this._actions_explanation_column});
            this._action_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._action_grid.Location = new System.Drawing.Point(3, 16);
            this._action_grid.Name = "_action_grid";
            this._action_grid.ReadOnly = true;
            this._action_grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._action_grid.Size = new System.Drawing.Size(602, 215);
            this._action_grid.TabIndex = 0;
            // 
            // _actions_filename_column
            // 
            this._actions_filename_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._actions_filename_column.HeaderText = "Filename";
            this._actions_filename_column.Name = "_actions_filename_column";
            this._actions_filename_column.ReadOnly = true;
            // 
            // _actions_direction_column
            // 
            this._actions_direction_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._actions_direction_column.FillWeight = 50F;
            this._actions_direction_column.HeaderText = "";
            this._actions_direction_column.MinimumWidth = 80;
            this._actions_direction_column.Name = "_actions_direction_column";
            this._actions_direction_column.ReadOnly = true;
            this._actions_direction_column.Resizable = System.Windows.Forms.DataGridViewTriState.False;
            this._actions_direction_column.Width = 80;
            // 
            // _actions_explanation_column
            // 
            this._actions_explanation_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._actions_explanation_column.FillWeight = 50F;
            this._actions_explanation_column.HeaderText = "Explanation";
            this._actions_explanation_column.Name = "_actions_explanation_column";
            this._actions_explanation_column.ReadOnly = true;
            // 
            // _msg_grid
            // 
            this._msg_grid.AllowUserToAddRows = false;
            this._msg_grid.AllowUserToDeleteRows = false;
            this._msg_grid.AllowUserToOrderColumns = true;
            this._msg_grid.AllowUserToResizeRows = false;
            this._msg_grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._msg_grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._msg_source_file_column,
            this._msg_text_column});
            this._msg_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._msg_grid.Location = new System.Drawing.Point(3, 16);
            this._msg_grid.Name = "_msg_grid";
            this._msg_grid.ReadOnly = true;
            this._msg_grid.SelectionMode = System.Windows.Forms.DataGridViewSelectionMode.FullRowSelect;
            this._msg_grid.Size = new System.Drawing.Size(602, 65);
            this._msg_grid.TabIndex = 1;
            // 
            // _msg_source_file_column
            // 
            this._msg_source_file_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.AllCells;
            this._msg_source_file_column.HeaderText = "Source File";
            this._msg_source_file_column.Name = "_msg_source_file_column";
            this._msg_source_file_column.ReadOnly = true;
            this._msg_source_file_column.ToolTipText = "The Location of the source file.";
            this._msg_source_file_column.Width = 85;
            // 
            // _msg_text_column
            // 
            this._msg_text_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._msg_text_column.FillWeight = 200F;
            this._msg_text_column.HeaderText = "Message";
            this._msg_text_column.Name = "_msg_text_column";
            this._msg_text_column.ReadOnly = true;
            this._msg_text_column.ToolTipText = "Explains why the action was taken.";
            // 
            // _split_container
            // 
            this._split_container.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._split_container.BackColor = System.Drawing.SystemColors.Control;
            this._split_container.Location = new System.Drawing.Point(12, 93);
            this._split_container.Name = "_split_container";
            this._split_container.Orientation = System.Windows.Forms.Orientation.Horizontal;
            // 
            // _split_container.Panel1
            // 
            this._split_container.Panel1.Controls.Add(this._msg_group);
            // 
            // _split_container.Panel2
            // 
            this._split_container.Panel2.Controls.Add(this._action_group);
            this._split_container.Size = new System.Drawing.Size(608, 322);
            this._split_container.SplitterDistance = 84;
            this._split_container.TabIndex = 7;
            // 
            // _msg_group
            // 
            this._msg_group.Controls.Add(this._msg_grid);
            this._msg_group.Dock = System.Windows.Forms.DockStyle.Fill;
            this._msg_group.Location = new System.Drawing.Point(0, 0);
            this._msg_group.Name = "_msg_group";
            this._msg_group.Size = new System.Drawing.Size(608, 84);
            this._msg_group.TabIndex = 0;
            this._msg_group.TabStop = false;
            this._msg_group.Text = "Messages";
            // 
            // _action_group
            // 
            this._action_group.Controls.Add(this._action_grid);
            this._action_group.Dock = System.Windows.Forms.DockStyle.Fill;
            this._action_group.Location = new System.Drawing.Point(0, 0);
            this._action_group.Name = "_action_group";
            this._action_group.Size = new System.Drawing.Size(608, 234);
            this._action_group.TabIndex = 0;
            this._action_group.TabStop = false;
            this._action_group.Text = "Actions";
            // 
            // _folder_a_combo
            // 
            this._folder_a_combo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._folder_a_combo.FormattingEnabled = true;
            this._folder_a_combo.Location = new System.Drawing.Point(64, 37);
            this._folder_a_combo.Name = "_folder_a_combo";
            this._folder_a_combo.Size = new System.Drawing.Size(474, 21);
            this._folder_a_combo.TabIndex = 8;
            this._folder_a_combo.TextChanged += new System.EventHandler(this._folder_a_combo_TextChanged);
            // 
            // _folder_b_combo
            // 
            this._folder_b_combo.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._folder_b_combo.FormattingEnabled = true;
            this._folder_b_combo.Location = new System.Drawing.Point(64, 68);
            this._folder_b_combo.Name = "_folder_b_combo";
            this._folder_b_combo.Size = new System.Drawing.Size(474, 21);
            this._folder_b_combo.TabIndex = 9;
            this._folder_b_combo.TextChanged += new System.EventHandler(this._folder_b_combo_TextChanged);
            // 
            // skinEngine1
            // 
            this.skinEngine1.SerialNumber = "";
            this.skinEngine1.SkinFile = "C:\\Program Files\\Archiving\\S7Z\\Bin\\Longhorn.ssk";
            this.skinEngine1.SkinStreamMain = ((System.IO.Stream)(resources.GetObject("skinEngine1.SkinStreamMain")));
            // 
            // MainFrm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(632, 453);
            this.Controls.Add(this._folder_b_combo);
            this.Controls.Add(this._folder_a_combo);
            this.Controls.Add(this._split_container);
            this.Controls.Add(this._folder_b_label);
            this.Controls.Add(this._folder_a_label);
            this.Controls.Add(this._folder_b_browse_btn);
            this.Controls.Add(this._folder_a_browse_btn);
            this.Controls.Add(this._abort_btn);
            this.Controls.Add(this._sync_btn);
            this.Controls.Add(this._compare_btn);
            this.Controls.Add(this._menu_strip);
            this.DoubleBuffered = true;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "MainFrm";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "Synchronise Data";
            this.ResizeBegin += new System.EventHandler(this.MainFrm_ResizeBegin);
            this.Resize += new System.EventHandler(this.MainFrm_Resize);
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainFrm_FormClosing);
            this.ResizeEnd += new System.EventHandler(this.MainFrm_ResizeEnd);
            this._menu_strip.ResumeLayout(false);
            this._menu_strip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this._action_grid)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this._msg_grid)).EndInit();
            this._split_container.Panel1.ResumeLayout(false);
            this._split_container.Panel2.ResumeLayout(false);
            this._split_container.ResumeLayout(false);
            this._msg_group.ResumeLayout(false);
            this._action_group.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion
    }
}
