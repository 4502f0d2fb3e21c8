namespace SimpleSync
{
    partial class Options
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.DataGridView _patterns_grid;
        private System.Windows.Forms.DataGridViewTextBoxColumn _pattern_column;
        private System.Windows.Forms.DataGridViewCheckBoxColumn _regex_column;
        private System.Windows.Forms.GroupBox _excluded_group;
        private System.Windows.Forms.Button _ok_btn;
        private System.Windows.Forms.Button _cancel_btn;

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
            this._patterns_grid = new System.Windows.Forms.DataGridView();
            this._pattern_column = new System.Windows.Forms.DataGridViewTextBoxColumn();
            this._regex_column = new System.Windows.Forms.DataGridViewCheckBoxColumn();
            this._excluded_group = new System.Windows.Forms.GroupBox();
            this._ok_btn = new System.Windows.Forms.Button();
            this._cancel_btn = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this._patterns_grid)).BeginInit();
            this._excluded_group.SuspendLayout();
            this.SuspendLayout();
            // 
            // _patterns_grid
            // 
            this._patterns_grid.AllowUserToAddRows = true;
            this._patterns_grid.AllowUserToDeleteRows = true;
            this._patterns_grid.AllowUserToResizeRows = false;
            this._patterns_grid.ColumnHeadersHeightSizeMode = System.Windows.Forms.DataGridViewColumnHeadersHeightSizeMode.AutoSize;
            this._patterns_grid.Columns.AddRange(new System.Windows.Forms.DataGridViewColumn[] {
            this._pattern_column,
            this._regex_column});
            this._patterns_grid.Dock = System.Windows.Forms.DockStyle.Fill;
            this._patterns_grid.Location = new System.Drawing.Point(3, 16);
            this._patterns_grid.Name = "_patterns_grid";
            this._patterns_grid.Size = new System.Drawing.Size(386, 211);
            this._patterns_grid.TabIndex = 0;
            // 
            // _pattern_column
            // 
            this._pattern_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.Fill;
            this._pattern_column.HeaderText = "Pattern";
            this._pattern_column.Name = "_pattern_column";
            this._pattern_column.ToolTipText = "A file or folder name, or a regular expression, to leave out.";
            // 
            // _regex_column
            // 
            this._regex_column.AutoSizeMode = System.Windows.Forms.DataGridViewAutoSizeColumnMode.None;
            this._regex_column.HeaderText = "Regular expression";
            this._regex_column.Name = "_regex_column";
            this._regex_column.ToolTipText = "Checked when the pattern is a regular expression.";
            this._regex_column.Width = 110;
            // 
            // _excluded_group
            // 
            this._excluded_group.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this._excluded_group.Controls.Add(this._patterns_grid);
            this._excluded_group.Location = new System.Drawing.Point(12, 12);
            this._excluded_group.Name = "_excluded_group";
            this._excluded_group.Size = new System.Drawing.Size(392, 230);
            this._excluded_group.TabIndex = 0;
            this._excluded_group.TabStop = false;
            this._excluded_group.Text = "Excluded files and folders";
            // 
            // _ok_btn
            // 
            this._ok_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._ok_btn.DialogResult = System.Windows.Forms.DialogResult.OK;
            this._ok_btn.Location = new System.Drawing.Point(248, 251);
            this._ok_btn.Name = "_ok_btn";
            this._ok_btn.Size = new System.Drawing.Size(75, 23);
            this._ok_btn.TabIndex = 1;
            this._ok_btn.Text = "OK";
            this._ok_btn.UseVisualStyleBackColor = true;
            // 
            // _cancel_btn
            // 
            this._cancel_btn.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this._cancel_btn.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this._cancel_btn.Location = new System.Drawing.Point(329, 251);
            this._cancel_btn.Name = "_cancel_btn";
            this._cancel_btn.Size = new System.Drawing.Size(75, 23);
            this._cancel_btn.TabIndex = 2;
            this._cancel_btn.Text = "Cancel";
            this._cancel_btn.UseVisualStyleBackColor = true;
            // 
            // Options
            // 
            this.AcceptButton = this._ok_btn;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this._cancel_btn;
            this.ClientSize = new System.Drawing.Size(416, 286);
            this.Controls.Add(this._cancel_btn);
            this.Controls.Add(this._ok_btn);
            this.Controls.Add(this._excluded_group);
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Options";
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterParent;
            this.Text = "Options";
            ((System.ComponentModel.ISupportInitialize)(this._patterns_grid)).EndInit();
            this._excluded_group.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion
    }
}
