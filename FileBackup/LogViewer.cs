/*
 * Reads a backup log text file and sorts its lines into three read-only rich text boxes (header,
 * body and footer) by the phrases each line contains. The constructor lists the entries of the
 * Logs folder in a combo box and shows Logs\BackupLog. It then selects the first entry, so the
 * selection handler reloads the display from that file. Picking another entry reloads it again,
 * and the Close button disposes the form.
 */
using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace FileBackup
{
    public class LogViewer : Form
    {
        private Button closeButton;
        private RichTextBox body;
        private RichTextBox footer;
        private RichTextBox header;
        private Label selectLogText;
        private ComboBox logSelector;

        public LogViewer()
        {
            InitializeComponent();
            PopulateLogSelector();
            // The combo box starts with no selection, so setting SelectedIndex to 0 below raises
            // LogSelectorSelectedIndexChanged. That reloads all three boxes from the first listed
            // entry, replacing what this call showed.
            DisplayLogInfo("Logs\\BackupLog");
            if (logSelector.Items.Count > 0)
            {
                logSelector.SelectedIndex = 0;
            }
        }
       
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            header = new RichTextBox();
            footer = new RichTextBox();
            body = new RichTextBox();
            closeButton = new Button();
            logSelector = new ComboBox();
            selectLogText = new Label();
            SuspendLayout();
            // 
            // header
            // 
            header.BackColor = SystemColors.ControlLightLight;
            header.BorderStyle = BorderStyle.FixedSingle;
            header.Location = new System.Drawing.Point(12, 48);
            header.Name = "header";
            header.ReadOnly = true;
            header.ScrollBars = RichTextBoxScrollBars.None;
            header.Size = new System.Drawing.Size(644, 90);
            header.TabIndex = 5;
            header.Text = "";
            // 
            // body
            // 
            body.BackColor = SystemColors.ControlLightLight;
            body.BorderStyle = BorderStyle.FixedSingle;
            body.Location = new System.Drawing.Point(12, 138);
            body.Name = "body";
            body.ReadOnly = true;
            body.Size = new System.Drawing.Size(644, 129);
            body.TabIndex = 7;
            body.Text = "";
            body.WordWrap = false;
            // 
            // footer
            // 
            footer.BackColor = SystemColors.ControlLightLight;
            footer.BorderStyle = BorderStyle.FixedSingle;
            footer.Location = new System.Drawing.Point(12, 267);
            footer.Name = "footer";
            footer.ReadOnly = true;
            footer.ScrollBars = RichTextBoxScrollBars.Vertical;
            footer.Size = new System.Drawing.Size(644, 139);
            footer.TabIndex = 6;
            footer.Text = "";
            // 
            // closeButton
            // 
            closeButton.Location = new System.Drawing.Point(300, 412);
            closeButton.Name = "closeButton";
            closeButton.Size = new System.Drawing.Size(69, 32);
            closeButton.TabIndex = 1;
            closeButton.Text = "Close";
            closeButton.UseVisualStyleBackColor = true;
            closeButton.Click += new EventHandler(CloseButtonClick);
            // 
            // logSelector
            // 
            logSelector.CausesValidation = false;
            logSelector.FormattingEnabled = true;
            logSelector.Location = new System.Drawing.Point(319, 9);
            logSelector.Name = "logSelector";
            logSelector.Size = new System.Drawing.Size(94, 21);
            logSelector.TabIndex = 2;
            logSelector.SelectedIndexChanged += new EventHandler(LogSelectorSelectedIndexChanged);
            // 
            // selectLogText
            // 
            selectLogText.Font = new Font("Tahoma", 8.25F, FontStyle.Bold, GraphicsUnit.Point, 0);
            selectLogText.ForeColor = SystemColors.ActiveCaption;
            selectLogText.Location = new System.Drawing.Point(227, 12);
            selectLogText.Name = "selectLogText";
            selectLogText.Size = new System.Drawing.Size(86, 22);
            selectLogText.TabIndex = 3;
            selectLogText.Text = "Select log file:";
            // 
            // LogViewer
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(668, 456);
            Controls.Add(body);
            Controls.Add(footer);
            Controls.Add(header);
            Controls.Add(selectLogText);
            Controls.Add(logSelector);
            Controls.Add(closeButton);
            Name = "LogViewer";
            ResumeLayout(false);
        }
        
        /// <summary>
        /// Closes the windows form when the button labeled <code class="option">Close</code> is clicked.
        /// </summary>
        private void CloseButtonClick(object sender, EventArgs e)
        {
            Dispose();
        }
        
        /// <summary>
        /// Reads the given log file and displays the information in groups.
        /// </summary>
        /// <param name="logFile">The path of the log file.</param>
        private void DisplayLogInfo(string logFile)
        {
            ArrayList fileListArray = new ArrayList(); // Contains the lines of the log file
            int count = 0; // Counter for the printed file list lines; printing stops after two
            bool print = false; // If true, prints the file list lines
            StreamReader logReader = null;

            try
            {
                logReader = new StreamReader(logFile);

                while (!logReader.EndOfStream)
                {
                    fileListArray.Add(logReader.ReadLine());
                }

                logReader.Close();
            }
            catch (IOException)
            {
                // FileNotFoundException derives from IOException, so a missing file also shows
                // this message. The boxes are still cleared below and refilled with only the lines
                // read before the failure.
                MessageBox.Show("The most current Backuplog file could not be opened as it is in use by another application. Try again later.");
            }

            header.Clear();
            body.Clear();
            footer.Clear();

            // The body always begins with one blank line, even when the file yields no body lines.
            body.SelectedText = "\r";

            // Formats and prints the backup log.

            foreach (string text in fileListArray)
            {
                // The first matching phrase wins, so the order of these branches matters. Lines
                // that match none go to the body unless the two-line file list is being printed.
                if (text.Contains("Backup Status Report"))
                {
                    header.Font = new System.Drawing.Font("Arial", 12, FontStyle.Bold);
                    header.ForeColor = Color.Coral;
                    header.SelectionAlignment = HorizontalAlignment.Center;
                    // Assigning Text replaces everything in the header and restyles the whole box.
                    // The title line must therefore come before the date line, or the date would
                    // be wiped.
                    header.Text = "\r" + text + "\r\r";
                }

                else if (text.Contains("Backup Date"))
                {
                    // Sets the insertion point for SelectedText to offset 80. A title shorter than
                    // that puts the date after it rather than before.
                    header.SelectionStart = 80;
                    header.SelectionAlignment = HorizontalAlignment.Left;
                    header.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    header.SelectionColor = Color.Black;
                    header.SelectedText = "  " + text + "\r";
                }

                else if (text.Contains("Total Number of Files Backed Up"))
                {
                    footer.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    footer.SelectionColor = Color.Black;
                    footer.SelectedText = "\r  " + text + "\r";
                }

                else if (text.Contains("Backup run time"))
                {
                    footer.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    footer.SelectionColor = Color.Black;
                    footer.SelectedText = "  " + text + "\r\r";
                }

                else if (text.Contains("Backup completed successfully") || text.Contains("Backup did not complete successfully"))
                {
                    footer.SelectionFont = new System.Drawing.Font("Courier New", 12, FontStyle.Bold);
                    footer.SelectionColor = Color.Coral;
                    footer.SelectedText = "  " + text + "\r\r";

                }
                else if (text.Contains("files that were not backed up"))
                {
                    footer.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    footer.SelectionColor = Color.Black;
                    footer.SelectedText = "  " + text + "\r\r";
                    // Turns on file-list mode. The following lines that match no earlier phrase go
                    // to the footer, indented and joined by spaces.
                    print = true;                   
                }
                else if (text.StartsWith("NOTE:"))
                {
                    footer.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    footer.SelectionColor = Color.Black;
                    footer.SelectedText = "  " + text + "\r";
                }
                
                else if (print == true)
                {
                    footer.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    footer.SelectionColor = Color.Black;
                    footer.SelectionIndent = 40;
                    footer.SelectedText = text + " ";

                    count++;
                    // After exactly two lines the list ends. Later unmatched non-empty lines fall
                    // through to the body.
                    if (count == 2)
                    {
                        print = false;
                    }
                }
                else if (text.Length > 0)
                {
                    body.SelectionFont = new System.Drawing.Font("Courier New", 11, FontStyle.Bold);
                    body.SelectionColor = Color.Gray;
                    body.SelectedText = text + "\r";
                }
            }
        }

        /// <summary>
        /// Fills the log selector with the files in the Logs folder.
        /// </summary>
        private void PopulateLogSelector()
        {
            if (Directory.Exists("Logs"))
            {
                string[] logFiles = Directory.GetFileSystemEntries("Logs");
                foreach (string log in logFiles)
                {
                    // Drops the five-character "Logs\" prefix, so "Logs\BackupLog" becomes
                    // "BackupLog". Subdirectories are listed too.
                    logSelector.Items.Add(log.Substring(5));
                }
            }
        }

        private void LogSelectorSelectedIndexChanged(object sender, EventArgs e)
        {
            // Restores the prefix removed when the list was filled.
            DisplayLogInfo("Logs\\" + logSelector.SelectedItem.ToString());
        }
    }
}
