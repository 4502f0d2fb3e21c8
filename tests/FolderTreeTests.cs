/*
 * Builds a FolderTree over a temporary folder holding docs/letters with two files, a Recycler
 * folder and a.txt. It checks how nodes are filled and how check marks spread through the tree.
 * Fill adds the folder as a drive node and fills the drive's children with AddSubNodes. It then
 * fills docs and letters with populateSubnodes, so that nodes at every level exist before checks
 * are set. CheckedNodes and UncheckedNodes are read after each change to see which nodes the tree
 * reports.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Xunit;
using DirTreeNode = FolderTree.DirTreeNode;

public class FolderTreeTests : IDisposable
{
    readonly string root = TempFolder.Create();
    readonly FolderTree tree = new FolderTree();

    public FolderTreeTests()
    {
        Directory.CreateDirectory(Path.Combine(root, "docs", "letters"));
        // No node for Recycler appears among the drive's children, as the first test shows.
        Directory.CreateDirectory(Path.Combine(root, "Recycler"));
        File.WriteAllText(Path.Combine(root, "a.txt"), "a");
        File.WriteAllText(Path.Combine(root, "docs", "letters", "one.txt"), "1");
        File.WriteAllText(Path.Combine(root, "docs", "letters", "two.txt"), "2");
        tree.CheckBoxes = true;
    }

    public void Dispose()
    {
        tree.Dispose();
        Directory.Delete(root, true);
    }

    static DirTreeNode Child(TreeNode node, string text)
    {
        // Single fails if no child, or more than one, has that text.
        return node.Nodes.Cast<DirTreeNode>().Single(n => n.Text == text);
    }

    /// <summary>The folder as a drive node, filled down to docs\letters: levels 0, 1, 2 and 3.</summary>
    DirTreeNode Fill()
    {
        DirTreeNode drive = new DirTreeNode(root);
        tree.Nodes.Add(drive);
        // AddSubNodes is handed the node to fill, here the drive itself.
        drive.AddSubNodes(drive);
        DirTreeNode docs = Child(drive, "docs");
        tree.populateSubnodes(docs);
        tree.populateSubnodes(Child(docs, "letters"));
        return drive;
    }

    [Fact]
    public void SubfoldersComeBeforeFilesWithTheirIcons()
    {
        // The image list holds three images; index 1 is used for folders and index 2 for files.
        Assert.Equal(3, tree.ImageList.Images.Count);

        DirTreeNode drive = Fill();

        DirTreeNode[] children = drive.Nodes.Cast<DirTreeNode>().ToArray();
        // The subfolder docs comes first even though a.txt sorts before it.
        Assert.Equal(new[] { "docs", "a.txt" }, children.Select(n => n.Text));
        Assert.Equal(new[] { FolderTree.FOLDER, FolderTree.FILE }, children.Select(n => n.Type));
        Assert.Equal(new[] { 1, 2 }, children.Select(n => n.ImageIndex));
        Assert.Equal(Path.Combine(root, "docs"), children[0].TreeName);
    }

    [Fact]
    public void CheckingSpreadsDownAndUpAndUncheckingClearsTheAncestors()
    {
        DirTreeNode drive = Fill();
        DirTreeNode docs = Child(drive, "docs");
        DirTreeNode letters = Child(docs, "letters");
        DirTreeNode one = Child(letters, "one.txt"), two = Child(letters, "two.txt");

        one.Checked = true;
        Assert.False(letters.Checked);
        // letters stays unchecked while two.txt is unchecked, so only the leaf is reported.
        Assert.Equal(new object[] { one }, tree.CheckedNodes.ToArray());

        // The last unchecked child checks its parent, and so on up while all children are checked.
        two.Checked = true;
        Assert.True(letters.Checked);
        Assert.True(docs.Checked);
        Assert.False(drive.Checked);
        // The list holds one.txt, then docs, which the upward spread checked; two.txt and letters
        // are not listed.
        Assert.Equal(new object[] { one, docs }, tree.CheckedNodes.ToArray());

        one.Checked = false;
        Assert.False(letters.Checked);
        Assert.False(docs.Checked);
        Assert.True(two.Checked);
        // Unchecking one.txt clears letters and docs and lists all three in UncheckedNodes.
        // CheckedNodes is emptied, while two.txt stays checked.
        Assert.Equal(new object[] { one, letters, docs }, tree.UncheckedNodes.ToArray());
        Assert.Empty(tree.CheckedNodes);

        // Checking a folder checks everything under it.
        docs.Checked = true;
        Assert.True(letters.Checked && one.Checked && two.Checked);
        Assert.Contains(docs, tree.CheckedNodes.Cast<TreeNode>());
    }
}
