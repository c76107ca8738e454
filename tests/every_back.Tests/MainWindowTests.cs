/*
 * Drives the main window through its private handlers and checks what it shows and saves. It
 * covers the task buttons built from the saved task list, search by group and by state, the state
 * counts in the status bar, the top-most choice, the tray menu and exit. Most tests reset the test
 * environment, write the task list with TaskManager.Write and clear TaskManager.Configs, so the
 * window has to load the tasks from disk itself. Each test then opens the window and closes it in
 * a finally block. ExitSaves is the shared check that ending the program stopped the timer and
 * wrote both the task list and the window size.
 */
using System;
using System.Drawing;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using every_back.ixmeren.controls.button;
using every_back.ixmeren.mode;
using every_back.ixmeren.setting;
using every_back.ixmeren.task;
using every_back.ixmeren.xml;
using Xunit;

namespace every_back.Tests
{
    public class MainWindowTests
    {
        /// <summary>
        /// Returns every control in the window's task panel, in panel order, cast to TaskButton;
        /// Cast throws if the panel holds a control of any other type.
        /// </summary>
        private static TaskButton[] Buttons(FormMain main)
        {
            return ((Control)TestEnv.Get(main, "taskPanel")).Controls.Cast<TaskButton>().ToArray();
        }

        private static string[] VisibleNames(FormMain main)
        {
            // Names of the buttons left visible after a filter, in panel order; the add button has
            // Id -1 and is written as "+", so an assertion can tell whether it is shown.
            return Buttons(main).Where(b => b.Visible).Select(b => b.Id == -1 ? "+" : b.Name).ToArray();
        }

        /// <summary>Three tasks in two groups: one paused, one with a missing folder, one monitoring.</summary>
        private static FormMain OpenWithThreeTasks()
        {
            TestEnv.Reset();
            // Raises the user limit to the system limit so that all three tasks can be loaded.
            UserSettingsManager.TaskEntryUserLimiter = UserSettingsManager.TaskEntrySystemLimiter;
            string folder = TestEnv.NewFolder();
            // a weekly task that is not due today: it stays 監視中
            PollingTypes notToday = DateTime.Now.DayOfWeek == DayOfWeek.Monday ? PollingTypes.TimerIntervalTypeOf2Weeks : PollingTypes.TimerIntervalTypeOf1Weeks;
            // A task with polling Nothing opens in Pause mode, so it is the one counted as paused.
            TaskManager.Configs.Add(TestEnv.Task("paused", "A", folder, folder + "_bk", PollingTypes.Nothing));
            // Its monitor folder, folder_none, is never created, so the first timer check turns
            // this task to error.
            TaskManager.Configs.Add(TestEnv.Task("missing", "A", folder + "_none", folder + "_bk", PollingTypes.TimerIntervalTypeOf1Minites));
            TaskManager.Configs.Add(TestEnv.Task("watching", "B", folder, TestEnv.NewFolder(), notToday));
            // Creates the backup folder that the first two tasks share; the monitor folder of
            // "missing" stays absent.
            System.IO.Directory.CreateDirectory(folder + "_bk");
            // The list is written and then cleared so that the window opened by OpenMain must read
            // the three tasks back from disk.
            TaskManager.Write();
            TaskManager.Configs.Clear();
            return TestEnv.OpenMain();
        }

        /// <summary>Renames the first task and resizes the window, ends the program by the given step, and checks that it stopped and saved both.</summary>
        private static void ExitSaves(FormMain main, Action exit)
        {
            // Both changes exist only in memory, so the checks below can pass only if the exit
            // step wrote them.
            TaskManager.Configs[0].Name = "papers";
            main.Size = new Size(500, 400);
            exit();
            Assert.True(main.IsDisposed);
            // TaskManager's private _timer field must be null after exit, as the polling timer's
            // stop leaves it.
            Assert.Null(TestEnv.Get(typeof(TaskManager), "_timer"));
            Assert.Equal("papers", Assert.Single(XmlTask.Read()).Name);
            // Clears the size in memory before Read, so a 500×400 size afterwards must come from
            // the saved profile.
            UserSettingsManager.WindowSize = Size.Empty;
            UserSettingsManager.Read();
            Assert.Equal(new Size(500, 400), UserSettingsManager.WindowSize);
        }

        [Fact]
        public void StartsWithAButtonForEachTaskInTheTaskList()
        {
            TestEnv.Reset();
            string folder = TestEnv.NewFolder();
            TaskManager.Configs.Add(TestEnv.Task("docs", "A", folder, folder, PollingTypes.Nothing));
            TaskManager.Configs.Add(TestEnv.Task("photos", "B", folder, folder, PollingTypes.Nothing));
            TaskManager.Write();
            TaskManager.Configs.Clear();

            FormMain main = TestEnv.OpenMain();
            try
            {
                // The add button comes first, followed by one button per task in the order of the
                // saved list.
                Assert.Equal(new[] { "+", "docs", "photos" }, Buttons(main).Select(b => b.Id == -1 ? "+" : b.Name).ToArray());
                Assert.Equal(TaskModes.Add, Buttons(main)[0].TaskMode);
                // Both tasks have polling Nothing, so their buttons start in Pause mode.
                Assert.All(Buttons(main).Skip(1), b => Assert.Equal(TaskModes.Pause, b.TaskMode));
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void SearchShowsOnlyTheTasksOfTheGroupAndOfTheState()
        {
            FormMain main = OpenWithThreeTasks();
            try
            {
                ToolStripTextBox box = (ToolStripTextBox)TestEnv.Get(main, "textBoxTagGroup");
                box.Text = "A";
                // Group "A" keeps the two tasks of that group and also hides the add button.
                TestEnv.Call(main, "backupListSearch", box, EventArgs.Empty);
                Assert.Equal(new[] { "paused", "missing" }, VisibleNames(main));

                box.Text = "グループ検索...";
                // The box is set back to its placeholder text before the state filter is applied;
                // the Pause entry then leaves only the paused task visible.
                TestEnv.Call(main, "TaskInfo_Clicked", TestEnv.Get(main, "taskInfoPause"), EventArgs.Empty);
                Assert.Equal(new[] { "paused" }, VisibleNames(main));

                // 全タスク: every task again; the add button stays hidden at the trial's limit of 3
                TestEnv.Call(main, "TaskInfo_Clicked", TestEnv.Get(main, "taskInfoAll"), EventArgs.Empty);
                Assert.Equal(new[] { "paused", "missing", "watching" }, VisibleNames(main));
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void StatusBarCountsTheTasksOfEachState()
        {
            FormMain main = OpenWithThreeTasks();
            try
            {
                ToolStripMenuItem error = (ToolStripMenuItem)TestEnv.Get(main, "taskInfoError");
                ToolStripMenuItem normal = (ToolStripMenuItem)TestEnv.Get(main, "taskInfoNormal");
                // both checks of the first timer run are over (each task is checked on its own thread)
                Assert.True(TestEnv.WaitFor(() => error.Text == "エラー：1件" && normal.Text == "監視中：1件"), error.Text + " " + normal.Text);
                // "missing" accounts for the error and "watching" for 監視中, so the paused task is
                // the single 停止中 and the total counts all three.
                Assert.Equal("停止中：1件", ((ToolStripMenuItem)TestEnv.Get(main, "taskInfoPause")).Text);
                Assert.Equal("全タスク：3件", ((ToolStripMenuItem)TestEnv.Get(main, "taskInfoAll")).Text);
                // Configs[1] is "missing"; its message comes from the failed check of its absent
                // monitor folder.
                Assert.StartsWith("監視先フォルダ", TaskManager.Configs[1].Message);
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void StatusBarCountsEveryTaskWhileTheWindowRemovesOne()
        {
            FormMain main = OpenWithThreeTasks();
            try
            {
                // Stops the window's report and the manager's timer so that no other run changes
                // the button modes set by hand below.
                TestEnv.Call(main, "StopReport");
                TaskManager.Stop();
                TaskButton[] buttons = Buttons(main); // +, paused, missing, watching
                // Sets "missing" to Backup and "watching" to Error by hand; the report must then
                // count exactly one error.
                buttons[2].TaskMode = TaskModes.Backup;
                buttons[3].TaskMode = TaskModes.Error;

                // the report runs on the timer's thread; the window removes a task before it pumps again
                Thread report = new Thread(() => TestEnv.Call(main, "callbackProcessReport", new object[] { null }));
                // Runs callbackProcessReport on its own thread, as the timer would, with a null
                // state.
                report.Start();
                // The pause lets the report start before the paused task is removed, so the report
                // faces a task list that shrinks while it runs.
                Thread.Sleep(500);
                main.TaskButtonSetting(TaskManager.Configs[0], TaskButtonSettingTypes.Remove);
                // The report thread must end within WaitFor's time, and its error count must still
                // be one after the removal.
                Assert.True(TestEnv.WaitFor(() => !report.IsAlive));

                Assert.Equal("エラー：1件", ((ToolStripMenuItem)TestEnv.Get(main, "taskInfoError")).Text);
            }
            finally
            {
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void TopMostChoiceIsSavedOnExitAndRestoredAtStart()
        {
            TestEnv.Reset();
            UserSettingsManager.IsTopMost = false;
            // Saves false first, so a true read back after closing can only come from the click
            // and the save on exit.
            UserSettingsManager.Write();
            FormMain main = TestEnv.OpenMain();
            TestEnv.Call(main, "btnTopMost_Click", TestEnv.Get(main, "btnTopMost"), EventArgs.Empty);
            Assert.True(main.TopMost);
            TestEnv.CloseMain(main);
            Assert.True(UserSettingsManager.IsTopMost);

            // A new window must read the saved choice at start.
            main = TestEnv.OpenMain();
            try
            {
                Assert.True(main.TopMost);
            }
            finally
            {
                // Resets the flag in memory so that later tests start without top-most.
                UserSettingsManager.IsTopMost = false;
                TestEnv.CloseMain(main);
            }
        }

        [Fact]
        public void TrayMenuHidesShowsAndEndsTheProgram()
        {
            TestEnv.Reset();
            string folder = TestEnv.NewFolder();
            TaskManager.Configs.Add(TestEnv.Task("docs", "A", folder, folder, PollingTypes.Nothing));
            TaskManager.Write();
            TaskManager.Configs.Clear();
            UserSettingsManager.IsClosedTask = true; // closing the window keeps the program in the tray
            UserSettingsManager.Write();
            FormMain main = TestEnv.OpenMain();
            // Tray menu entries are found by their text; Single throws if an entry is missing or
            // appears twice.
            Menu.MenuItemCollection items = ((NotifyIcon)TestEnv.Get(main, "notifyIcon")).ContextMenu.MenuItems;
            Func<string, MenuItem> item = text => items.Cast<MenuItem>().Single(m => m.Text == text);
            try
            {
                // With IsClosedTask on, the close entry only hides the window and the program
                // keeps running.
                item("ウィンドウを閉じる").PerformClick();
                Assert.False(main.Visible);
                item("ウィンドウを起動").PerformClick();
                Assert.True(main.Visible);

                ExitSaves(main, () => item("プログラムの終了").PerformClick());
            }
            finally
            {
                // Writes the flag back off so that later windows close normally.
                UserSettingsManager.IsClosedTask = false;
                UserSettingsManager.Write();
                // A successful exit disposes the window, so CloseMain is needed only when the exit
                // check failed first; otherwise a reset clears the shared state.
                if (!main.IsDisposed)
                    TestEnv.CloseMain(main);
                else
                    TestEnv.Reset();
            }
        }

        [Fact]
        public void ExitWhileATaskIsBusySavesAndStopsOnceConfirmed()
        {
            TestEnv.Reset();
            string folder = TestEnv.NewFolder();
            TaskManager.Configs.Add(TestEnv.Task("docs", "A", folder, folder, PollingTypes.Nothing));
            TaskManager.Write();
            TaskManager.Configs.Clear();
            FormMain main = TestEnv.OpenMain();
            try
            {
                // Marks the task as busy backing up, so Close asks for confirmation before ending.
                TaskManager.Configs[0].TaskMode = TaskModes.Backup;
                TestEnv.Answer(DialogResult.Yes); // 強制的に中断して、プログラムを終了しますか？
                ExitSaves(main, main.Close);
            }
            finally
            {
                TestEnv.Call(main, "StopReport"); // the report must not outlive a failed exit
                TestEnv.Reset();
            }
        }
    }
}
