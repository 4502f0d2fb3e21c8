using System;
using System.Collections;
using System.Drawing;
using System.IO;
using System.Resources;
using System.Runtime.CompilerServices;
using System.Windows.Forms;

public class FolderTree : TreeView
{
	#region Constructor and EventHandling
	#region Constants
	private const bool ON = true;
	private const bool OFF = false;
	public const int HD = 0;
	public const int FOLDER = 1;
	public const int FILE = 2;
	#endregion
	#region DiagEventDelegate
	// 1. JUST BEFORE THE EVENT RISES, WE PASS THE PARAMETERS THAT WE WANT THE MAIN CODE TO KNOW
	// PARAMETER PASSING IS IN THE OnDiagEvent METHOD WHICH GETS EXECUTED JUST BEFORE THE EVENT RISES
	// 2. THE MAIN CODE TRAPS THE EVENT IN THE EventHandler(object sender, FolderTree.DiagEventArgs e)
	// A) IF THERE IS A BLOCKING VARIABLE THEN WE TEST IT TO SEE WHAT CODE WE WANT TO EXECUTE IF ANY
	// B) WE HANDLE THE PARAMETERS

	private DiagEventHandler diagEvent;
	#endregion
	#region Variables
	public ArrayList CheckedNodes = new ArrayList();
	public ArrayList UncheckedNodes = new ArrayList();
	public event DiagEventHandler DiagEvent
	{
		// Synchronized locks on the instance, so subscribing and unsubscribing from different
		// threads cannot lose a handler.
		[MethodImpl(MethodImplOptions.Synchronized)]
		add { diagEvent += value; }
		[MethodImpl(MethodImplOptions.Synchronized)]
		remove { diagEvent -= value; }
	}
	#endregion

	// Constructor
	public FolderTree()
	{
		// Checkboxes are off by default. The check tracking only runs once a caller turns
		// CheckBoxes on.
		base.CheckBoxes = false;
		// Generate Icon list. Call before adding any nodes!
		this.GenerateIcons();

		// Once node is clicked, associate a list of subnodes to it
		this.BeforeExpand += new TreeViewCancelEventHandler(populateSubnodes);
		this.AfterCheck += new TreeViewEventHandler(tallyCheck_Uncheck);
	}
		#endregion

	protected virtual void OnDiagEvent(DiagEventArgs e)
	{
		// If the event has no subscribers, the event has a null value
	if (diagEvent != null)
		// Invoke the event (i.e. all event handler attached to it) to let everyone know 
		// that this event happened
		diagEvent(this, e);
	}

	#region Methods
	/// <summary>Generates Icon List.</summary>
	/// <remarks>Always generate your icon list first. Add icons in the order you think best.
	/// Call once only.</remarks>
	private void GenerateIcons()
    {
		// create an ImageList that contains appropriate icons -- these should have already been added the project resources
        // ensure that the icons added to the project are of type "Build Action = Embedded Resource"        
        ResourceManager manager = new ResourceManager("FolderTree.FolderTree", this.GetType().Assembly);

		// add drive, folder, and file icons to the imagelist
		ImageList imgList = new ImageList();
		// The order of these three icons must follow the HD, FOLDER and FILE constants (0, 1, 2),
		// because nodes choose their icon by that index.
		imgList.Images.Add((Icon)manager.GetObject("hd"));
		imgList.Images.Add((Icon)manager.GetObject("folder"));
		imgList.Images.Add((Icon)manager.GetObject("files"));
		this.ImageList = imgList;
	}

	/// <summary>Uses Directory class to populate root folder level (hd).</summary>
	public void GetDrives()
	{
		this.BeginUpdate();
		string[] strDrives = Directory.GetLogicalDrives();

        for (int i = 0; i < strDrives.Length; i++)
        {
			if( strDrives[i] != "A:\\" && strDrives[i] != "B:\\")
            {
				// GetLogicalDrives returns "C:\"; removing the backslash leaves "C:" as the node
				// text, and AddSubNodes adds it back because the path is shorter than three
				// characters.
				strDrives[i] = strDrives[i].Remove(2, 1);

				// create a node
				DirTreeNode myNode = new DirTreeNode(strDrives[i]);
				
				// make sure it exists
				if (Directory.Exists(myNode.Text))
				{
					this.Nodes.Add(myNode); // add it to the treeview
				}

				// load up its subdirs (not files). This is to ensure that a plus sign displays at the left of the folder.
				myNode.AddSubNodes(myNode);
            }
        }
        this.EndUpdate();
    }

	// EXPAND NODE METHODS //
	/// <summary>Populates the subfolders of the node being expanded.  Same code as the public version.</summary>
    private void populateSubnodes(object sender, TreeViewCancelEventArgs e)
    {
		Cursor.Current = Cursors.WaitCursor;

		// This cast assumes every node in the tree is a DirTreeNode. The same holds for the
		// foreach casts in the check handlers.
		DirTreeNode myNode = (DirTreeNode)e.Node;

		this.BeginUpdate();

        // we are not handling the try catch here in failure to traverse an empty folder
		foreach(DirTreeNode tn in myNode.Nodes)
        {
			// Only children that have not been filled yet are loaded, so expanding a node again
			// does not add duplicate entries. A folder that turned out empty stays at zero
			// children, so it is read again on every expand.
			if(tn.Nodes.Count == 0) 
			{
				if(tn.Type == FOLDER) 
					myNode.AddSubNodes(tn);
			}
        }
        this.EndUpdate();

		Cursor.Current = Cursors.Arrow;
    }

	/// <summary>Populates a passed in folder (hd).  Same code as the event version.</summary>
	public void populateSubnodes(DirTreeNode tn)
	{
		this.BeginUpdate();

		if(tn.Nodes.Count == 0) 
		{
			if(tn.Type == FOLDER) 
				tn.AddSubNodes(tn);
		}
        this.EndUpdate();
	}

	/// <summary>
	/// Ensures that the determination of whether indeterminate checks need to be set are correct
	/// in this way, we can later compare an arraylist of nodes that were checked vs. unchecked and compared those
	/// to the count from the table.  The benefit here is that we do not need to run a recursive procedure
	/// each time we need to make this determination.
	/// </summary>
	private void tallyCheck_Uncheck(object sender, TreeViewEventArgs e)
	{
		if (e.Node.Checked == true)  // the parents, children, or both need to be checked
		{
			// The handler is detached while checks spread, so checking each child or parent here
			// does not re-enter this method for every node it touches.
			ToggleAfterCheckEvent (OFF);

			CheckedNodes.Add(e.Node); // if we are adding the parent here, we need to ensure that the parent's parent checks/unchecks accordingly
			UncheckedNodes.Remove (e.Node);

			// check the folder's children
			CheckChildren (e.Node);

			// check if the clicked node's parents need to be checked just due to the fact that they were indeed checked
			if (e.Node.Level > 0)
				CheckParents(e.Node);
            
			ToggleAfterCheckEvent (ON);
		}
		else // this node and all its children need to be removed from checkedlist
		{
			UncheckedNodes.Add(e.Node);
			CheckedNodes.Remove(e.Node);

			// if you do not turn off and on the AfterCheck listener, then when the parents are unchecked, it
			// will cause a stack overflow with an indeterminate treeview state
			// INFINITE UNCHECK LOOP
			ToggleAfterCheckEvent (OFF);
			// This clears every checked ancestor in turn, so a parent never stays checked while
			// one of its descendants is unchecked.
			UncheckParents(e.Node);
			ToggleAfterCheckEvent (ON);

			// uncheck the folders children
			foreach (DirTreeNode n in e.Node.Nodes)
				n.Checked = false;
		}
	}

	/// <summary>Recurses through all children of checked node and checks them.</summary>
	/// <param name="node">The current checked node.</param>
	private void CheckChildren(TreeNode node)
	{ 
		if(node.Nodes.Count != 0)
		{   
			foreach(DirTreeNode n in node.Nodes)
			{
				n.Checked = true;
				CheckChildren(n);
			}
		}
	}

	/// <summary>Recurses through all the parents and their children and determines whether their check statuses
	/// should change by examining if all the children are checked. Compared a total count of checked nodes against the
	/// count of children nodes.</summary>
	/// <param name="node">The current checked node.</param>
	private void CheckParents(TreeNode node)
	{
		int check = 0;

		// reach the top
		if(node.Parent != null && !node.Parent.Checked) // it is already checked if you are starting in the algorithm with the last child that was checked
		{
			foreach(DirTreeNode tn in node.Parent.Nodes)
			{
				if(tn.Checked)
					check ++;
			}

			// A parent becomes checked only when every one of its direct children is checked. With
			// 3 children and 3 checked, check equals Count and the walk moves up one level.
			if(check == node.Parent.Nodes.Count)
			{
				// add the parent to the checked nodes and remove the child from them
				CheckedNodes.Add(node.Parent);
				// The parent now stands for the whole group, so the child is taken off the checked
				// list. Its siblings stay on it.
				CheckedNodes.Remove(node);

				node.Parent.Checked = true;
				CheckParents(node.Parent);
			}
		}
	}

	/// <summary>Due to the recursive nature of the Treeview, it is hard to distinguish whether a
	/// node check/uncheck actually originated from a user and not due to a recursive algorithm 
	/// that checked/unchecked the parent nodes.
	///
	/// This method will recurse through all the parents and ensure that all the parents are unchecked
	/// and tracked in the unchecked list so that their state can be retrieved later.
	/// </summary>
	/// <param name="node">The current unchecked node.</param>
	private void UncheckParents(TreeNode node)
	{
		if(node.Parent != null && node.Parent.Checked)
		{
			CheckedNodes.Remove(node.Parent);
			UncheckedNodes.Add(node.Parent);

			node.Parent.Checked = false;
			UncheckParents(node.Parent);
		}
	}

	/// <summary>This method will allow us to toggle the check events when necessary.</summary>
	/// <param name="state">State to toggle to ON or OFF (true and false).</param>
	public void ToggleAfterCheckEvent(bool state)
	{
		// Every call adds or removes one handler, so ON and OFF calls must come in pairs. Two ON
		// calls in a row would attach the handler twice, and each check would then be counted
		// twice.
		if (state == ON)
		{
			this.AfterCheck += new TreeViewEventHandler(tallyCheck_Uncheck);
			return;
		}

		// Removing the handler works with a new delegate instance because delegates compare equal
		// when they share the same target and method.
		this.AfterCheck -= new TreeViewEventHandler(tallyCheck_Uncheck);
		return;
	}
	#endregion

	#region Helper classes
	// need to extend the function of the Treenode to remember the Filename and filepath
	public class DirTreeNode : TreeNode
	{
		private readonly string name;
		private readonly int type;

		/// <summary>
		/// Nodes built this way leave name empty and type at 0 (HD). As a result,
		/// populateSubnodes(DirTreeNode) never fills a drive node.
		/// </summary>
		public DirTreeNode(string path)
			: base(path) { }

		/// <summary>
		/// The text shown is only the last part of the path, while name keeps the full path for
		/// TreeName.
		/// </summary>
		private DirTreeNode(string name, int type)
			: base(new FileInfo(name).Name) 
			{
				this.name = name;
				this.type = type;
			}

		/// <summary>Readonly property that returns the type of data stored in this object.</summary>
		public int Type
		{
			get { return this.type; }
		}

		/// <summary>Readonly property that returns the full path and filename of the selected object on the
		/// treeview.</summary>
		public string TreeName
		{
			get { return this.name; }
		}

		/// <summary>Retrieves all the items in a selected folder (subfolders and files) and adds it to the expanded
		/// tree of the folder that was clicked on.</summary>
		public void AddSubNodes(DirTreeNode node)
	    {
			// this data type allows us to add folders first and then dynamically add the file nodes and their icons
			ArrayList myFolders = new ArrayList();
			ArrayList myFiles = new ArrayList();

			// If any single entry fails, such as an access error on GetAttributes, the rest of the
			// folder is skipped. Nodes added before the failure stay in place.
			try
			{
				// FullPath is made from the node texts, so for a child it is the drive text plus
				// the entry names, for example "C:\Users". This only works while PathSeparator
				// stays "\".
				string foldName = node.FullPath;

				// a drive name such as C: needs a trailing backslash
				if (foldName.Length < 3)
					foldName = foldName + "\\";

				// find all the files and folders beneath the root folder and store the results in an array
				string[] myDir = Directory.GetFileSystemEntries(foldName);
				FileAttributes attr;
				
				foreach(string s in myDir)
				{
					attr = File.GetAttributes(s);
		            
					// DIRECTORY - skip the system volume information and recycle bin folders
					if ((attr &  FileAttributes.Directory)==FileAttributes.Directory)
					{
						// The match is on any part of the full path and is case-sensitive, so a
						// folder whose name contains either text is hidden too.
						if (s.Contains("System Volume Information") == false && s.Contains("Recycler") == false)
			                myFolders.Add (new DirTreeNode(s, FOLDER));
					}
					else
						myFiles.Add (new DirTreeNode(s, FILE));
				}

				foreach(DirTreeNode n in myFolders)
				{
				   n.ImageIndex = FOLDER;
					// New children take on the parent's check state. Because node.Nodes.Add comes
					// after that, these changes happen before the node is in the tree.
					if (node != null && node.Checked) 
						n.Checked = true;
					if (node != null && node.Checked == false) 
						n.Checked = false;

				   node.Nodes.Add(n);
				}
				
				foreach(DirTreeNode ln in myFiles)
				{
					ln.ImageIndex = FILE;
					if (node != null && node.Checked) 
						ln.Checked = true;
					if (node != null && node.Checked == false) 
						ln.Checked = false;

					node.Nodes.Add(ln);
				}
			}
			catch
			{
				// NOGO -- WE HAVE SOME SORT OF ACCESS VIOLATION ... "System Volume Information"
			}
		}
	}

	// Carries the diagnostic information passed to DiagEvent subscribers.
	public class DiagEventArgs : EventArgs
	{
		private readonly string method;
		private readonly string section;
		private readonly string diagEvent;
		private readonly string details;

			public DiagEventArgs(string method, string section, string diagEvent, string details)
			{
				this.method = method;
				this.section = section;
				this.diagEvent = diagEvent;
				this.details = details;
			}

			/// <summary>Readonly property: method name that this class is associated with.</summary>
			public string Method
			{
				get { return this.method; }
			}

			/// <summary>Readonly property: type of object that this event relates to.</summary>
			public string Section
			{
				get { return this.section; }
			}

			/// <summary>Readonly property: type of event.</summary>
			public string Event
			{
				get { return this.diagEvent; }
			}

			/// <summary>Readonly property: type of event description.</summary>
			public string Details
			{
				get { return this.details; }
			}
	} // End of class
	#endregion
}

// Handler for FolderTree diagnostic events; one argument class is used for all events.
public delegate void DiagEventHandler(object sender, FolderTree.DiagEventArgs e);
