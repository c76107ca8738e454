/*
 * Exercises the backup engine without the windows. The tests cover when a task is due, a backup
 * run started as the timer starts it, diff-based and compressed backups, the three ways old
 * generations are pruned, cancelled file operations and the error state for a missing folder.
 * NewTask gives a one-minute task in Normal mode with one file to copy, and Generations lays out
 * old generation folders and their history rows by hand. The private TaskThreading run is often
 * called directly with polling Nothing, so that it only prunes.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Threading;
using every_back.ixmeren.history;
using every_back.ixmeren.mode;
using every_back.ixmeren.task;
using every_back.ixmeren.utils;
using Xunit;

namespace every_back.Tests
{
    public class TaskManagerTests
    {
        private static TaskConfig NewTask(out string monitor, out string backup)
        {
            // Starts from a reset environment with a fresh monitor folder holding a.txt and an
            // empty backup folder.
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
            // Generation folders are named down to the second, so two runs within one second would
            // produce the same name.
            Thread.Sleep(1100);
            c.ForceBackupEnabled = force;
            TaskManager.DoBackup(c);
        }

        /// <summary>Generations laid by hand, oldest first: a folder gen0, gen1... with one file of the given size, and their rows in the task's history log.</summary>
        private static void Generations(TaskConfig c, int size, params DateTime[] dates)
        {
            // Rows are added in the order given, so callers pass dates oldest first and gen0 is
            // the oldest.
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
            // Generation folder names, sorted so that the assertions do not depend on the order
            // the file system returns.
            return Directory.GetDirectories(c.BackupPath).Select(Path.GetFileName).OrderBy(n => n).ToArray();
        }

        /// <summary>A run of the task's thread that must end within 10 s.</summary>
        private static bool RunEnds(TaskConfig c)
        {
            // The background thread cannot keep the test process alive if a run never ends; Join
            // reports whether it ended within 10 s.
            Thread t = new Thread(() => TestEnv.Call(typeof(TaskManager), "TaskThreading", c)) { IsBackground = true };
            t.Start();
            return t.Join(10000);
        }

        [Fact]
        public void IsOverTimeForMinuteDayWeekAndMonthIntervals()
        {
            TaskConfig c = new TaskConfig();
            c.Polling = PollingTypes.TimerIntervalTypeOf5Minites;
            // With a 5-minute interval, 3 minutes since the last check is not due, and 5 minutes
            // is.
            c.LastCheckDate = DateTime.Now.AddMinutes(-3);
            Assert.False(c.IsOverTime);
            c.LastCheckDate = DateTime.Now.AddMinutes(-5);
            Assert.True(c.IsOverTime);

            c.Polling = PollingTypes.TimerIntervalTypeOf1Days;
            // Daily with PollingTime 0: a check made right now is not due, and one made a day ago
            // is.
            c.PollingTime = 0;
            c.LastCheckDate = DateTime.Now;
            Assert.False(c.IsOverTime);
            c.LastCheckDate = DateTime.Now.AddDays(-1);
            Assert.True(c.IsOverTime);

            // 毎週: only on its own day of the week, Monday..Saturday (0 = Sunday has none)
            int today = (int)DateTime.Now.DayOfWeek;
            // Uses the 2-weeks type on Monday and the 1-week type on other days; either way the
            // task must not be due today.
            c.Polling = today == 1 ? PollingTypes.TimerIntervalTypeOf2Weeks : PollingTypes.TimerIntervalTypeOf1Weeks;
            Assert.False(c.IsOverTime);
            if (today != 0)
            {
                // The weekly type for today is built as 10080 plus today's DayOfWeek number, and
                // it must be due.
                c.Polling = (PollingTypes)(10080 + today);
                Assert.True(c.IsOverTime);
            }

            c.Polling = PollingTypes.TimerIntervalTypeOf1Monthly;
            // Monthly with PollingTime 1: a check made now is not due, and one made a month ago
            // is.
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
            // Shares the monitor folder but has its own backup folder, which must stay empty
            // because the task is paused.
            TaskConfig paused = TestEnv.Task("paused", "", monitor, pausedBackup = TestEnv.NewFolder(), PollingTypes.Nothing);
            paused.TaskMode = TaskModes.Pause;
            TaskManager.Configs.Add(due);
            TaskManager.Configs.Add(paused);

            // CallTransaction is the timer's callback, called directly here with a null state.
            TestEnv.Call(typeof(TaskManager), "CallTransaction", new object[] { null });

            // The backup runs on another thread; it has finished once it has set LastModifyName
            // and put the task back to Normal.
            Assert.True(TestEnv.WaitFor(() => due.LastModifyName != "" && due.TaskMode == TaskModes.Normal));
            // Without compression the file is copied as is into the folder named by
            // LastModifyName.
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

            // The second run finds nothing changed and creates no new generation.
            Backup(c, false);
            Backup(c, false);
            Assert.Single(Directory.GetDirectories(backup));

            // A write time one minute later counts as a change, even though the content is the
            // same.
            File.SetLastWriteTime(Path.Combine(monitor, "sub", "b.txt"), DateTime.Now.AddMinutes(1));
            Backup(c, false);
            Assert.Equal(2, Directory.GetDirectories(backup).Length);

            // a folder that cannot be compared is not taken as unchanged
            Directory.Delete(monitor, true);
            // With the monitor folder gone, the comparison throws instead of treating the folder
            // as unchanged.
            Assert.Throws<Exception>(() => Backup(c, false));
        }

        [Fact]
        public void CompressedBackupsKeepOnlyTheNewestGenerations()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            c.IsCompressionSaving = true;
            // Allows at most 2 generations, so the third forced run must drop the first.
            c.BackupGenerationLimit = 2;

            Backup(c, true);
            string first = c.LastModifyName;
            Backup(c, true);
            Backup(c, true);

            Assert.Equal(2, Directory.GetDirectories(backup).Length);
            Assert.False(Directory.Exists(Path.Combine(backup, first)));
            // The .tcgz file is a plain GZip stream of the original content.
            using (GZipStream gz = new GZipStream(File.OpenRead(Path.Combine(backup, c.LastModifyName, "a.txt.tcgz")), CompressionMode.Decompress))
            using (StreamReader reader = new StreamReader(gz))
            {
                Assert.Equal("hello", reader.ReadToEnd());
            }
            HistoryManager log = new HistoryManager(backup, c.Id);
            log.Read();
            Assert.Equal(2, log.List.Count);
            // The history keeps the two newest rows, with the newest last.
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
            // Three generations of 10000 bytes each, an hour apart.
            Generations(c, 10000, now.AddHours(-3), now.AddHours(-2), now.AddHours(-1));

            // 30 KB = 30720 bytes: the monitored 10000 and three generations are over it, two are not
            c.BackupSizeLimiter = 30;
            // With three generations the total is 10000 + 3 × 10000 = 40000, over 30720; once gen0
            // is gone it is 30000, under 30720, so pruning stops there.
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen1", "gen2" }, Remaining(c));

            // 1 KB: the newest alone is over it too, and stays
            c.BackupSizeLimiter = 1;
            // 10000 + 10000 = 20000 is still over 1024, but the newest generation is kept.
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
            // gen0 is 8 days old, past a week; gen1 is 6 days old, within it.
            Generations(c, 1, now.AddDays(-8), now.AddDays(-6));

            // last checked less than a day ago: nothing yet
            c.StorageTermCheckDate = now.AddHours(-23);
            // The last term check was 23 hours ago, so this run skips the check.
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen0", "gen1" }, Remaining(c));

            // A full day since the last check, so the check runs, removes gen0 and moves
            // StorageTermCheckDate up to now.
            c.StorageTermCheckDate = now.AddDays(-1);
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);
            Assert.Equal(new[] { "gen1" }, Remaining(c));
            Assert.True(now <= c.StorageTermCheckDate);
            HistoryManager log = new HistoryManager(backup, c.Id);
            log.Read();
            Assert.Equal("gen1", Assert.Single(log.List).Name);
        }

        [Fact]
        public void PruningEndsAtAGenerationThatCannotBeDeleted()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            c.Polling = PollingTypes.Nothing; // the run only prunes
            DateTime now = DateTime.Now;
            Generations(c, 10000, now.AddDays(-8), now.AddHours(-1));
            string locked = Path.Combine(backup, "gen0", "a.bin");
            Process.Start("chattr", "+i " + locked).WaitForExit(); // not even root may delete it
            try
            {
                // Each prune rule in turn must end within 10 s while gen0 cannot be deleted; with
                // one generation allowed, gen0 is the one that should go.
                c.BackupGenerationLimit = 1;
                Assert.True(RunEnds(c), "世代数上限");
                c.BackupGenerationLimit = 0;
                c.BackupSizeLimiter = 1;
                Assert.True(RunEnds(c), "容量制限");
                c.BackupSizeLimiter = 0;
                c.StorageTerm = StorageTerms.Week;
                c.StorageTermCheckDate = now.AddDays(-1);
                Assert.True(RunEnds(c), "保持期間");
                // gen0 survives every attempt, and gen1 is kept under every rule.
                Assert.Equal(new[] { "gen0", "gen1" }, Remaining(c));
            }
            finally
            {
                // Clears the immutable flag so the folder can be deleted later.
                Process.Start("chattr", "-i " + locked).WaitForExit();
            }
        }

        [Fact]
        public void CancelledCopyCompressionAndRestoreLeaveNoFile()
        {
            string folder = TestEnv.NewFolder();
            string source = Path.Combine(folder, "a.bin");
            // 3 MB, so the operations run past their first megabyte.
            File.WriteAllBytes(source, new byte[3 << 20]);
            TaskConfig c = new TaskConfig();
            // A complete archive made before IsCancel is set, for the decompression below;
            // Compress adds the .tcgz suffix to the name it is given.
            TestEnv.Call(typeof(FileProcessManager), "Compress", source, Path.Combine(folder, "whole.bin"), c);

            c.IsCancel = true; // 中断 while the first megabyte is written
            TestEnv.Call(typeof(FileProcessManager), "CopyStream", source, Path.Combine(folder, "copy.bin"), c);
            TestEnv.Call(typeof(FileProcessManager), "Compress", source, Path.Combine(folder, "part.bin"), c);
            TestEnv.Call(typeof(FileProcessManager), "Decompress", Path.Combine(folder, "whole.bin.tcgz"), Path.Combine(folder, "restored.bin.tcgz"), c);

            // Only the source and the complete archive remain, so each cancelled operation deleted
            // its partial output.
            Assert.Equal(new[] { "a.bin", "whole.bin.tcgz" }, Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(n => n).ToArray());
        }

        [Fact]
        public void SingleFileIsStoredAndRestoredInsideTheFolder()
        {
            string folder = TestEnv.NewFolder();
            string source = Path.Combine(folder, "a.txt");
            File.WriteAllText(source, "hello");
            TaskConfig c = new TaskConfig();
            c.IsCompressionSaving = true;

            // Storing a single file writes a.txt.tcgz into the store folder; restoring it writes
            // a.txt, without the suffix, into the restore folder.
            FileProcessManager.CopyStore(source, Path.Combine(folder, "store"), ref c);
            FileProcessManager.CopyRestore(Path.Combine(folder, "store", "a.txt.tcgz"), Path.Combine(folder, "restore"), ref c);

            Assert.Equal("hello", File.ReadAllText(Path.Combine(folder, "restore", "a.txt")));
        }

        [Fact]
        public void MissingFolderTurnsTheTaskToError()
        {
            string monitor, backup;
            TaskConfig c = NewTask(out monitor, out backup);
            Directory.Delete(monitor, true);

            // Called on the test's own thread, so the assertions below see the finished state.
            TestEnv.Call(typeof(TaskManager), "TaskThreading", c);

            Assert.Equal(TaskModes.Error, c.TaskMode);
            Assert.Contains("監視先フォルダ（" + monitor + "）がありません", c.Message);
            // No generation folder is made for a task in error.
            Assert.Empty(Directory.GetDirectories(backup));
        }
    }
}
