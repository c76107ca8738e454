/*
 * Exercises the comparison window and its file list through their private controls. The first test
 * backs up a folder, edits it, and checks the difference count and row colors shown for that
 * generation. The second checks how the file list orders rows by size and by name.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using every_back.ixmeren;
using every_back.ixmeren.diff;
using every_back.ixmeren.history;
using every_back.ixmeren.mode;
using every_back.ixmeren.task;
using Xunit;

namespace every_back.Tests
{
    public class CompareTests
    {
        [Fact]
        public void GenerationAndMonitoredFolderShowTheirDifferences()
        {
            TestEnv.Reset();
            string monitor = TestEnv.NewFolder(), backup = TestEnv.NewFolder();
            Directory.CreateDirectory(Path.Combine(monitor, "sub"));
            foreach (string name in new[] { "same.txt", "changed.txt", "removed.txt", Path.Combine("sub", "inner.txt") })
                File.WriteAllText(Path.Combine(monitor, name), name);
            TaskConfig c = TestEnv.Task("docs", "", monitor, backup, PollingTypes.Nothing);
            c.ForceBackupEnabled = true;
            TaskManager.DoBackup(c);

            File.Delete(Path.Combine(monitor, "removed.txt"));
            File.WriteAllText(Path.Combine(monitor, "added.txt"), "added");
            // Only timestamps move for changed.txt and inner.txt while their content stays the
            // same, yet both are expected to show as changed.
            File.SetLastWriteTime(Path.Combine(monitor, "changed.txt"), DateTime.Now.AddHours(1));
            File.SetLastWriteTime(Path.Combine(monitor, "sub", "inner.txt"), DateTime.Now.AddHours(1));

            // The entry stands for the generation just taken, using the config's date and name
            // fields as its date and folder name.
            List<History> histories = new List<History> { new History(c.LastCheckDate, "", c.LastModifyName) };
            using (FormCompare form = new FormCompare(monitor, backup, histories, 0))
            {
                form.Show();
                ToolStripStatusLabel count = (ToolStripStatusLabel)TestEnv.Get(form, "statusCompareCount");
                // The count appears asynchronously, so the test polls for the count label, passing
                // the current text as the failure message.
                Assert.True(TestEnv.WaitFor(() => count.Text.StartsWith("相違数")), count.Text);
                Assert.Equal("相違数：4", count.Text);

                FileViewer left = (FileViewer)TestEnv.Get(form, "_fv1");
                Dictionary<string, System.Drawing.Color> rows = left.Items.Cast<ListViewItem>().ToDictionary(i => i.Text, i => i.BackColor);
                // Colors follow the left pane: a file only in the generation shows Add colors, one
                // only in the monitored folder Remove colors, and sub shows Change because a file
                // inside it changed.
                Assert.Equal(CompareColors.Change.Back, rows["sub"]);
                Assert.Equal(CompareColors.Change.Back, rows["changed.txt"]);
                Assert.Equal(CompareColors.Add.Back, rows["removed.txt"]);
                Assert.Equal(CompareColors.Remove.Back, rows["added.txt"]);
                Assert.Equal(CompareColors.None.Back, rows["same.txt"]);
            }
        }

        [Fact]
        public void RowsSortByNameAndBySizeWithRemovedRowsLast()
        {
            string folder = TestEnv.NewFolder();
            File.WriteAllText(Path.Combine(folder, "b.txt"), "123");
            File.WriteAllText(Path.Combine(folder, "c.txt"), "1");
            File.WriteAllText(Path.Combine(folder, "a.txt"), "12");
            using (FileViewer view = new FileViewer(folder))
            {
                view.Add(Path.Combine(folder, "b.txt"), DifferenceTypes.None);
                view.Add(Path.Combine(folder, "c.txt"), DifferenceTypes.Remove);
                view.Add(Path.Combine(folder, "a.txt"), DifferenceTypes.Change);
                Func<string> order = () => string.Join(",", view.Items.Cast<ListViewItem>().Select(i => i.Text));

                // Sizes are a=2, b=3, c=1 bytes with c marked removed; by size c stays last in
                // both directions, and a second call on the same key reverses a and b.
                view.Sort(SortOrders.Size, true);
                Assert.Equal("a.txt,b.txt,c.txt", order());
                view.Sort(SortOrders.Size, true);
                Assert.Equal("b.txt,a.txt,c.txt", order());
                // On switching to name, the first call gives c,b,a and the next a,b,c.
                view.Sort(SortOrders.Name, true);
                Assert.Equal("c.txt,b.txt,a.txt", order());
                view.Sort(SortOrders.Name, true);
                Assert.Equal("a.txt,b.txt,c.txt", order());
            }
        }
    }
}
