using System;
using System.ComponentModel;
using Microsoft.Win32;
using System.Windows.Forms;

namespace FileBackup
{
    /// <summary>
    /// FileBackup's custom destination folder tree.
    /// </summary>
    public class Browser : Form
    {      
        private Button continueButton;
        /// <summary>
        /// FileBackup's destination folder tree.
        /// </summary>
        private FolderTree folderTree;

        /// <summary>
        /// Set by the method <code>ContinueButtonClick</code>.
        /// </summary>
        public string destFolder;
        private IContainer components;

        /// <summary>
        /// Lists the drives, then removes the root whose path contains the Windows install drive so
        /// it cannot be chosen as a destination.
        /// </summary>
        public Browser()
        {
            // Starts as a detached node, so if no root matches, the Remove call below has nothing
            // to remove and the tree is left unchanged.
            TreeNode winInstallNode = new TreeNode(); // The Windows installation root node

            InitializeComponent();

            folderTree.GetDrives();

            string sysRoot = GetSystemRoot();

            // Select the Windows root node
            foreach (TreeNode root in folderTree.Nodes)
            {
                // A plain substring test: every root whose path contains the drive string matches,
                // and the last one found is the one removed.
                if (root.FullPath.Contains(sysRoot))
                {
                    winInstallNode = root;
                }
            }

            folderTree.BeginUpdate();
            folderTree.Nodes.Remove(winInstallNode);
            folderTree.EndUpdate();
        }
        
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            folderTree = new FolderTree();
            continueButton = new Button();
            SuspendLayout();
            // 
            // folderTree
            // 
            folderTree.ImageIndex = 0;
            folderTree.Location = new System.Drawing.Point(27, 25);
            folderTree.Name = "folderTree";
            folderTree.SelectedImageIndex = 0;
            folderTree.Size = new System.Drawing.Size(218, 179);
            folderTree.TabIndex = 0;
            folderTree.CheckBoxes = false;
            // 
            // continueButton
            // 
            continueButton.Location = new System.Drawing.Point(171, 221);
            continueButton.Name = "continueButton";
            continueButton.Size = new System.Drawing.Size(75, 23);
            continueButton.TabIndex = 1;
            continueButton.Text = "Continue";
            continueButton.UseCompatibleTextRendering = true;
            continueButton.UseVisualStyleBackColor = true;
            continueButton.Click += new EventHandler(ContinueButtonClick);
            // 
            // Browser
            // 
            AutoScaleMode = AutoScaleMode.Font;
            ClientSize = new System.Drawing.Size(277, 266);
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(continueButton);
            Controls.Add(folderTree);
            Name = "Browser";
            Text = "Browser";
            ResumeLayout(false);
            PerformLayout();
        }
        
        /// <summary>
        /// Passes the selected folder to the subscribers of the event <code>destFolderSelected</code>.       
        /// </summary>
        /// <remarks>
        /// Gets the full path of the selected node and assigns it to the field <code>destFolder</code>,
        /// raises the event and closes the form.
        /// </remarks>
        private void ContinueButtonClick(object sender, EventArgs e)
        {
            // Continue does nothing until a node is selected.
            if (folderTree.SelectedNode == null)
            {
                return;
            }
            // Stores the full path of the selected node.
            destFolder = folderTree.SelectedNode.FullPath; 
            // Raises the event with the chosen path before the form is disposed.
            destFolderSelectedHandler.Invoke(this, destFolder);          
            Dispose();                   
        }
               
        /// <summary>
        /// Gets the Windows installation root. The root varies depending upon the OS version.
        /// </summary>
        /// <returns>The Windows installation root.</returns>
        private string GetSystemRoot()
        {
            // Stays empty if the framework key is missing.
            string installroot = "";
            RegistryKey softwareKey = Registry.LocalMachine.OpenSubKey("Software"); 
            RegistryKey msKey = softwareKey.OpenSubKey("Microsoft");
            RegistryKey netFrmKey = msKey.OpenSubKey(".NETFramework");

            if (netFrmKey != null)
            {
                // Only the first two characters are kept, the drive letter and colon, e.g.
                // "C:\Windows\Microsoft.NET\Framework\" gives "C:".
                installroot = (string)netFrmKey.GetValue("InstallRoot");
                installroot = installroot.Substring(0,2);
                netFrmKey.Close();
            }

            // The keys are closed in the reverse of the order they were opened.
            msKey.Close();
            softwareKey.Close();
           
            return installroot;
        }

        /// <summary>
        /// Defines the event that fires when a destination folder gets selected. The event is raised when
        /// the user clicks the button labeled <code class="option">Continue</code>. 
        /// </summary>
        public delegate void destFolderSelectionHandler(object browser, string destFolder);

        /// <summary>
        /// Holds the subscribers. The event accessors below add to and remove from this field, and
        /// ContinueButtonClick invokes it directly.
        /// </summary>
        private destFolderSelectionHandler destFolderSelectedHandler;

        /// <summary>
        /// <para>Defines the event that fires when a destination folder gets selected. The event is raised when
        /// the user clicks the button labeled <code class="option">Continue</code>. </para>
        /// Provides Add and Remove accessors for the event.
        /// </summary>
        public event destFolderSelectionHandler destFolderSelected
        {
            add { destFolderSelectedHandler += value; }
            remove { destFolderSelectedHandler -= value; }
        }       
    }
}
