/*
 * Opens a LogViewer over a temporary folder whose Logs holds BackupLog with a successful report.
 * It reads the viewer's private header, body and footer text boxes and its logSelector combo box.
 * The viewer finds Logs relative to the current folder, so the constructor sets that folder and
 * Dispose restores the earlier one. The tests check which report lines go to which box, and that
 * choosing another log in the selector reloads all three boxes.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FileBackup;
using Xunit;

public class LogViewerTests : IDisposable
{
    /// <summary>
    /// A report laid out as title and date, then file lines, then totals, run time and result,
    /// separated by bare newlines.
    /// </summary>
    const string Report =
        "Backup Status Report\n\nBackup Date: 1/2/2026 03:04:05\n\nC:\\Data\\a.txt\n\n" +
        "Total Number of Files Backed Up: 1\n\nBackup run time: 2 seconds\n\nBackup completed successfully\n";
    /// <summary>
    /// A failed report whose tail has the uncopied-file count, a NOTE: line and three more lines,
    /// to show how many lines past the count the footer takes.
    /// </summary>
    const string FailedReport =
        "Backup Status Report\n\nBackup Date: 9/8/2026 07:06:05\n\nCOPY ERROR on File:  C:\\Data\\open.doc\n\n" +
        "Total Number of Files Backed Up: 0\n\nBackup run time: 1 seconds\n\nBackup did not complete successfully\n\n" +
        "There were 1 files that were not backed up.\nNOTE:\nThis was probably due to open files.\n" +
        "Before running FileBackup, close them.\nA third line.\n";

    readonly string folder = TempFolder.Create();
    readonly string previousFolder = Directory.GetCurrentDirectory();

    public LogViewerTests()
    {
        Directory.CreateDirectory(Path.Combine(folder, "Logs"));
        File.WriteAllText(Path.Combine(folder, "Logs", "BackupLog"), Report);
        // Set after the logs are written, since each test constructs the viewer and reads its
        // boxes at once.
        Directory.SetCurrentDirectory(folder);
    }

    public void Dispose()
    {
        Directory.SetCurrentDirectory(previousFolder);
        Directory.Delete(folder, true);
    }

    [Fact]
    public void TheReportLinesLandInHeaderBodyAndFooter()
    {
        using (LogViewer viewer = new LogViewer())
        {
            string header = PrivateField.Get<RichTextBox>(viewer, "header").Text;
            string body = PrivateField.Get<RichTextBox>(viewer, "body").Text;
            string footer = PrivateField.Get<RichTextBox>(viewer, "footer").Text;

            Assert.Contains("Backup Status Report", header);
            Assert.Contains("Backup Date: 1/2/2026 03:04:05", header);
            Assert.Contains("C:\\Data\\a.txt", body);
            // For this report, no line containing the word Backup lands in the body.
            Assert.DoesNotContain("Backup", body);
            Assert.Contains("Total Number of Files Backed Up: 1", footer);
            Assert.Contains("Backup run time: 2 seconds", footer);
            Assert.Contains("Backup completed successfully", footer);
        }
    }

    [Fact]
    public void TheSelectorListsTheLogsAndShowsTheChosenOne()
    {
        File.WriteAllText(Path.Combine(folder, "Logs", "BackupLog.2"), FailedReport);
        using (LogViewer viewer = new LogViewer())
        {
            ComboBox selector = PrivateField.Get<ComboBox>(viewer, "logSelector");
            // Item order is not asserted, so the names are sorted ordinally first.
            Assert.Equal(new[] { "BackupLog", "BackupLog.2" }, selector.Items.Cast<string>().OrderBy(s => s, StringComparer.Ordinal));

            // Setting SelectedItem raises the selection change that loads the chosen log.
            selector.SelectedItem = "BackupLog.2";

            Assert.Contains("Backup Date: 9/8/2026 07:06:05", PrivateField.Get<RichTextBox>(viewer, "header").Text);
            Assert.Contains("COPY ERROR on File:  C:\\Data\\open.doc", PrivateField.Get<RichTextBox>(viewer, "body").Text);
            string footer = PrivateField.Get<RichTextBox>(viewer, "footer").Text;
            Assert.Contains("Backup did not complete successfully", footer);
            Assert.Contains("There were 1 files that were not backed up.", footer);
            // After the count (and past NOTE:), two lines are joined on one line of the footer.
            Assert.Contains("This was probably due to open files. Before running FileBackup, close them.", footer);
            // The third line after NOTE: goes to the body instead of the footer.
            Assert.DoesNotContain("A third line.", footer);
            Assert.Contains("A third line.", PrivateField.Get<RichTextBox>(viewer, "body").Text);

            // Switching back reloads the first report into the header.
            selector.SelectedItem = "BackupLog";

            Assert.Contains("Backup Date: 1/2/2026 03:04:05", PrivateField.Get<RichTextBox>(viewer, "header").Text);
        }
    }
}
