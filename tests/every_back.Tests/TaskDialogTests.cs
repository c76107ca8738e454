/*
 * Drives the task dialog through its private handlers against a running main window. The tests
 * cover adding, editing and deleting a task, refused inputs, an on-demand backup followed by a
 * restore, and cancelling a backup that is running. Open builds the dialog for a given button and
 * stores it in the window's formTask field before showing it; the add button has Id -1. The tests
 * check results in memory through TaskManager.Configs, in the saved list through XmlTask.Read, and
 * in the buttons and files on disk.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using every_back.ixmeren.controls.button;
using every_back.ixmeren.history;
using every_back.ixmeren.mode;
using every_back.ixmeren.task;
using every_back.ixmeren.xml;
using Xunit;

namespace every_back.Tests
{
    public class TaskDialogTests
    {
        private static TaskButton Button(FormMain main, int id)
        {
            // Finds the single button with this Id; Single throws if there is none or more than
            // one.
            return ((Control)TestEnv.Get(main, "taskPanel")).Controls.Cast<TaskButton>().Single(b => b.Id == id);
        }

        /// <summary>Opens the task dialog for a button, as FormMain.BackupButton_Click does.</summary>
        private static FormTask Open(FormMain main, TaskButton button)
        {
            // The dialog gets the window itself, the button it edits and the window's autocomplete
            // collection for groups.
            FormTask dialog = new FormTask(main, button, (AutoCompleteStringCollection)TestEnv.Get(main, "tagCompleteCollection"));
            TestEnv.Set(main, "formTask", dialog);
            dialog.Show();
            return dialog;
        }

        /// <summary>A compressed task that backs up only on demand, in the saved task list, and the main window started with it.</summary>
        private static FormMain OpenWithCompressedTask(string monitor, string backup)
        {
            // Polling Nothing means only btnBackup_Click starts a backup; unlike the other setups,
            // Configs is not cleared after Write.
            TaskConfig c = TestEnv.Task("docs", "", monitor, backup, PollingTypes.Nothing);
            c.IsCompressionSaving = true;
            TaskManager.Configs.Add(c);
            TaskManager.Write();
            return TestEnv.OpenMain();
        }

        /// <summary>
        /// Sets the four text boxes the dialog reads a task from; the refused-input test also
        /// passes invalid values through it.
        /// </summary>
        private static void Fill(FormTask dialog, string name, string group, string monitor, string backup)
        {
            ((TextBox)TestEnv.Get(dialog, "textName")).Text = name;
            ((TextBox)TestEnv.Get(dialog, "textTagGroup")).Text = group;
            ((TextBox)TestEnv.Get(dialog, "textMonitorPath")).Text = monitor;
            ((TextBox)TestEnv.Get(dialog, "textBackupPath")).Text = backup;
        }

        [Fact]
        public void AddEditAndDeleteATask()
        {
            TestEnv.Reset();
            FormMain main = TestEnv.OpenMain();
            try
            {
                string monitor = TestEnv.NewFolder(), backup = TestEnv.NewFolder();
                // The add button's dialog creates a new task; saving adds it to memory and writes
                // it to the task list.
                using (FormTask dialog = Open(main, Button(main, -1)))
                {
                    Fill(dialog, "docs", "A", monitor, backup);
                    TestEnv.Call(dialog, "btnSave_Click", null, EventArgs.Empty);
                }
                TaskConfig conf = Assert.Single(TaskManager.Configs);
                Assert.Equal("docs", Assert.Single(XmlTask.Read()).Name);
                // A new task with polling Nothing shows as Pause.
                Assert.Equal(TaskModes.Pause, Button(main, conf.Id).TaskMode);

                using (FormTask dialog = Open(main, Button(main, conf.Id)))
                {
                    ((TextBox)TestEnv.Get(dialog, "textName")).Text = "papers";
                    ((TextBox)TestEnv.Get(dialog, "textTagGroup")).Text = "B";
                    // SelectValue picks the combo entry by its PollingTypes value; once saved, the
                    // daily task shows as Normal.
                    TestEnv.Call(dialog, "SelectValue", TestEnv.Get(dialog, "comboPolling"), (int)PollingTypes.TimerIntervalTypeOf1Days);
                    TestEnv.Call(dialog, "btnSave_Click", null, EventArgs.Empty);
                }
                TaskButton button = Button(main, conf.Id);
                Assert.Equal(new object[] { "papers", "B", TaskModes.Normal }, new object[] { button.Name, button.TagGroup, button.TaskMode });
                Assert.Equal(PollingTypes.TimerIntervalTypeOf1Days, XmlTask.Read()[0].Polling);

                // Writes a one-row history log into the backup folder so the test can see delete
                // remove it.
                HistoryManager log = new HistoryManager(backup, conf.Id);
                log.List = new List<History> { new History(DateTime.Now, "", "gen") };
                log.Write();
                using (FormTask dialog = Open(main, button))
                {
                    // Deleting removes the task from memory and from the saved list, and takes its
                    // button off the panel so only the add button is left. It also deletes the
                    // history log but keeps the backup folder.
                    TestEnv.Call(dialog, "DeleteTask");
                }
                Assert.Empty(TaskManager.Configs);
                Assert.Empty(XmlTask.Read());
                Assert.Single(((Control)TestEnv.Get(main, "taskPanel")).Controls);
                Assert.False(File.Exists(log.FileName));
                Assert.True(Directory.Exists(backup));
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void RefusedInputsShowTheirMessage()
        {
            TestEnv.Reset();
            string monitor = TestEnv.NewFolder();
            // An existing task named docs on this monitor folder is what the second input collides
            // with.
            TaskManager.Configs.Add(TestEnv.Task("docs", "", monitor, TestEnv.NewFolder(), PollingTypes.Nothing));
            TaskManager.Write();
            FormMain main = TestEnv.OpenMain();
            try
            {
                using (FormTask dialog = Open(main, Button(main, -1)))
                {
                    Fill(dialog, " ", "", monitor, TestEnv.NewFolder());
                    // A name made of only a space counts as empty, and CreateConfig throws with
                    // exactly this message.
                    Assert.Equal("タスク名を入力してください。", Assert.Throws<Exception>(() => TestEnv.Call(dialog, "CreateConfig")).Message);
                    Fill(dialog, "docs", "", monitor, TestEnv.NewFolder());
                    Assert.Contains("既に登録されています", Assert.Throws<Exception>(() => TestEnv.Call(dialog, "CreateConfig")).Message);
                    Fill(dialog, "photos", "", monitor, Path.Combine(monitor, "backup"));
                    // A backup folder inside the monitor folder is refused.
                    Assert.Contains("監視先フォルダの中", Assert.Throws<Exception>(() => TestEnv.Call(dialog, "CreateConfig")).Message);
                }
                // None of the refused inputs added a task.
                Assert.Single(TaskManager.Configs);
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void BackUpNowThenRestoreTheGeneration()
        {
            TestEnv.Reset();
            string monitor = TestEnv.NewFolder(), backup = TestEnv.NewFolder();
            // A file in a subfolder checks that a restore rebuilds the folder tree.
            Directory.CreateDirectory(Path.Combine(monitor, "sub"));
            File.WriteAllText(Path.Combine(monitor, "a.txt"), "hello");
            File.WriteAllText(Path.Combine(monitor, "sub", "b.txt"), "world");
            FormMain main = OpenWithCompressedTask(monitor, backup);
            try
            {
                using (FormTask dialog = Open(main, Button(main, TaskManager.Configs[0].Id)))
                {
                    ListView history = (ListView)TestEnv.Get(dialog, "listHistory");
                    // The backup runs in the background, so the test waits until the history list
                    // shows its one row.
                    TestEnv.Call(dialog, "btnBackup_Click", null, EventArgs.Empty);
                    Assert.True(TestEnv.WaitFor(() => history.Items.Count == 1));
                    string generation = Assert.Single(Directory.GetDirectories(backup));
                    // A compressed task stores each file with the .tcgz suffix inside one
                    // generation folder.
                    Assert.True(File.Exists(Path.Combine(generation, "a.txt.tcgz")));

                    string destination = TestEnv.NewFolder();
                    List<History> histories = (List<History>)TestEnv.Get(dialog, "histories");
                    // Restores the single generation into an empty folder.
                    TestEnv.Call(dialog, "Restore", histories[0], destination);
                    // RestoreDestination back to empty marks the end of the restore; the file
                    // check is also needed so the test does not read files that are still being
                    // written.
                    Assert.True(TestEnv.WaitFor(() => TaskManager.Configs[0].RestoreDestination == "" && File.Exists(Path.Combine(destination, "sub", "b.txt"))));
                    Assert.Equal("hello", File.ReadAllText(Path.Combine(destination, "a.txt")));
                    Assert.Equal("world", File.ReadAllText(Path.Combine(destination, "sub", "b.txt")));
                }
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void CancelDuringBackUpNowLeavesNoGeneration()
        {
            TestEnv.Reset();
            string monitor = TestEnv.NewFolder(), backup = TestEnv.NewFolder();
            // 64 MB that does not compress: the copy is still running when 中断 is pressed
            byte[] data = new byte[1 << 20];
            Random random = new Random();
            // 64 files of 1 MB of fresh random bytes, which compression cannot shrink much, keep
            // the backup running long enough to cancel.
            for (int i = 0; i < 64; i++)
            {
                random.NextBytes(data);
                File.WriteAllBytes(Path.Combine(monitor, i + ".bin"), data);
            }
            FormMain main = OpenWithCompressedTask(monitor, backup);
            try
            {
                using (FormTask dialog = Open(main, Button(main, TaskManager.Configs[0].Id)))
                {
                    TaskConfig conf = TaskManager.Configs[0];
                    TestEnv.Call(dialog, "btnBackup_Click", null, EventArgs.Empty);
                    // Cancelling is only meaningful once the backup has actually started.
                    Assert.True(TestEnv.WaitFor(() => conf.TaskMode == TaskModes.Backup));
                    TestEnv.Call(dialog, "btnCancel_Click", null, EventArgs.Empty);
                    Assert.True(TestEnv.WaitFor(() => conf.TaskMode != TaskModes.Backup));

                    // The cancelled run leaves nothing behind: the partial generation is gone.
                    Assert.Empty(Directory.GetFileSystemEntries(backup));
                    // The condition is never true, so this waits a fixed 500 ms, giving a late
                    // history update time to appear.
                    TestEnv.WaitFor(() => false, 500);
                    Assert.Empty(((ListView)TestEnv.Get(dialog, "listHistory")).Items);
                    // No generation name was recorded for the cancelled run.
                    Assert.Equal("", conf.LastModifyName);
                }
            }
            finally
            {
                TestEnv.CloseMain(main);
                // Removes the 64 MB of test data.
                Directory.Delete(monitor, true);
            }
        }
    }
}
