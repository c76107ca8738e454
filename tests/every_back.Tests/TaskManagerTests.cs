using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using every_back.ixmeren.history;
using every_back.ixmeren.mode;
using every_back.ixmeren.task;
using Xunit;

namespace every_back.Tests
{
    public class TaskManagerTests
    {
        private static TaskConfig NewTask(out string monitor, out string backup)
        {
            TestEnv.Reset();
            monitor = TestEnv.NewFolder();
            backup = TestEnv.NewFolder();
            File.WriteAllText(Path.Combine(monitor, "a.txt"), "hello");
            TaskConfig c = TestEnv.Task("docs", "", monitor, backup, PollingTypes.TimerIntervalTypeOf1Minites);
            c.TaskMode = TaskModes.Normal;
            return c;
        }

        /// <summary>A backup as the timer's run does it, a second later than the last (the folder name has seconds).</summary>
        private static void Backup(TaskConfig c, bool force)
        {
            Thread.Sleep(1100);
            c.ForceBackupEnabled = force;
            TaskManager.DoBackup(c);
        }

        /// <summary>Generations laid by hand, oldest first: a folder gen0, gen1... with one file of the given size, and their rows in the task's history log.</summary>
        private static void Generations(TaskConfig c, int size, params DateTime[] dates)
        {
            HistoryManager log = new HistoryManager(c.BackupPath, c.Id);
            log.List = new List<History>();
            for (int i = 0; i < dates.Length; i++)
            {
                Directory.CreateDirectory(Path.Combine(c.BackupPath, "gen" + i));
                File.WriteAllBytes(Path.Combine(c.BackupPath, "gen" + i, "a.bin"), new byte[size]);
                log.List.Add(new History(dates[i], "", "gen" + i));
            }
            log.Write();
        }

        private static string[] Remaining(TaskConfig c)
        {
            return Directory.GetDirectories(c.BackupPath).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        [Fact]
        public void IsOverTimeForMinuteDayWeekAndMonthIntervals()
        {
            TaskConfig c = new TaskConfig();
            c.Polling = PollingTypes.TimerIntervalTypeOf5Minites;
            c.LastCheckDate = DateTime.Now.AddMinutes(-3);
            Assert.False(c.IsOverTime);
            c.LastCheckDate = DateTime.Now.AddMinutes(-5);
            Assert.True(c.IsOverTime);

            c.Polling = PollingTypes.TimerIntervalTypeOf1Days;
            c.PollingTime = 0;
            c.LastCheckDate = DateTime.Now;
            Assert.False(c.IsOverTime);
            c.LastCheckDate = DateTime.Now.AddDays(-1);
            Assert.True(c.IsOverTime);

            // 毎週: only on its own day of the week, Monday..Saturday (0 = Sunday has none)
            int today = (int)DateTime.Now.DayOfWeek;
            c.Polling = today == 1 ? PollingTypes.TimerIntervalTypeOf2Weeks : PollingTypes.TimerIntervalTypeOf1Weeks;
            Assert.False(c.IsOverTime);
            if (today != 0)
            {
                c.Polling = (PollingTypes)(10080 + today);
                Assert.True(c.IsOverTime);
            }

            c.Polling = PollingTypes.TimerIntervalTypeOf1Monthly;
            c.PollingTime = 1;
            c.LastCheckDate = DateTime.Now;
            Assert.False(c.IsOverTime);
            c.LastCheckDate = DateTime.Now.AddMonths(-1);
            Assert.True(c.IsOverTime);
        }

        [Fact]
        public void TimerRunBacksUpDueTasksAndSkipsPausedOnes()
        {
            string monitor, backup, pausedBackup;
            TaskConfig due = NewTask(out monitor, out backup);
            TaskConfig paused = TestEnv.Task("paused", "", monitor, pausedBackup = TestEnv.NewFolder(), PollingTypes.Nothing);
            paused.TaskMode = TaskModes.Pause;
            TaskManager.Configs.Add(due);
            TaskManager.Configs.Add(paused);

            TestEnv.Call(typeof(TaskManager), "CallTransaction", new object[] { null });

            Assert.True(TestEnv.WaitFor(() => due.LastModifyName != "" && due.TaskMode == TaskModes.Normal));
            Assert.True(File.Exists(Path.Combine(backup, due.LastModifyName, "a.txt")));
            HistoryManager log = new HistoryManager(backup, due.Id);
            log.Read();
            Assert.Equal(due.LastModifyName, Assert.Single(log.List).Name);
            Assert.Empty(Directory.GetFileSystemEntries(pausedBackup));
        }

        [Fact]
        public void DiffToSavedBacksUpOnlyWhenSomethingChanged()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            c.IsDiffToSaved = true;
            Directory.CreateDirectory(Path.Combine(monitor, "sub"));
            File.WriteAllText(Path.Combine(monitor, "sub", "b.txt"), "world");

            Backup(c, false);
            Backup(c, false);
            Assert.Single(Directory.GetDirectories(backup));

            File.SetLastWriteTime(Path.Combine(monitor, "sub", "b.txt"), DateTime.Now.AddMinutes(1));
            Backup(c, false);
            Assert.Equal(2, Directory.GetDirectories(backup).Length);
        }

        [Fact]
        public void CompressedBackupsKeepOnlyTheNewestGenerations()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            c.IsCompressionSaving = true;
            c.BackupGenerationLimit = 2;

            Backup(c, true);
            string first = c.LastModifyName;
            Backup(c, true);
            Backup(c, true);

            Assert.Equal(2, Directory.GetDirectories(backup).Length);
            Assert.False(Directory.Exists(Path.Combine(backup, first)));
            using (GZipStream gz = new GZipStream(File.OpenRead(Path.Combine(backup, c.LastModifyName, "a.txt.tcgz")), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gz))
            {
                Assert.Equal("hello", reader.ReadToEnd());
            }
            HistoryManager log = new HistoryManager(backup, c.Id);
            log.Read();
            Assert.Equal(2, log.List.Count);
            Assert.Equal(c.LastModifyName, log.List[1].Name);
        }

        [Fact]
        public void SizeLimitRemovesTheOldestGenerationsAndKeepsOne()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            c.Polling = PollingTypes.Nothing; // the run only prunes
            File.WriteAllBytes(Path.Combine(monitor, "a.txt"), new byte[10000]);
            DateTime now = DateTime.Now;
            Generations(c, 10000, now.AddHours(-3), now.AddHours(-2), now.AddHours(-1));

            // 30 KB = 30720 bytes: the monitored 10000 and three generations are over it, two are not
            c.BackupSizeLimiter = 30;
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen1", "gen2" }, Remaining(c));

            // 1 KB: the newest alone is over it too, and stays
            c.BackupSizeLimiter = 1;
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen2" }, Remaining(c));
            HistoryManager log = new HistoryManager(backup, c.Id);
            log.Read();
            Assert.Equal("gen2", Assert.Single(log.List).Name);
        }

        [Fact]
        public void StorageTermRemovesOlderGenerationsOnceADay()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            c.Polling = PollingTypes.Nothing; // the run only prunes
            c.StorageTerm = StorageTerms.Week;
            DateTime now = DateTime.Now;
            Generations(c, 1, now.AddDays(-8), now.AddDays(-6));

            // last checked less than a day ago: nothing yet
            c.StrorageTermCheckDate = now.AddHours(-23);
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen0", "gen1" }, Remaining(c));

            c.StrorageTermCheckDate = now.AddDays(-1);
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen1" }, Remaining(c));
            Assert.True(now <= c.StrorageTermCheckDate);
            HistoryManager log = new HistoryManager(backup, c.Id);
            log.Read();
            Assert.Equal("gen1", Assert.Single(log.List).Name);
        }

        [Fact]
        public void MissingFolderTurnsTheTaskToError()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            Directory.Delete(monitor, true);

            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);

            Assert.Equal(TaskModes.Error, c.TaskMode);
            Assert.Contains("監視先フォルダ（" + monitor + "）がありません", c.Message);
            Assert.Empty(Directory.GetDirectories(backup));
        }
    }
}
