/*
 * Checks that user settings and the task list survive a write followed by a read, and checks the
 * window placement helpers. The round-trip tests write values and then change each one in memory,
 * so every assertion after Read shows that the value came from the file. The profile test also
 * checks that a setting name cannot be found in the file read as UTF-16 text. The last test checks
 * that a task limit above the system limit of 3 is refused and leaves the limit as it was.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Windows.Forms;
using every_back.ixmeren.setting;
using every_back.ixmeren.task;
using Xunit;

namespace every_back.Tests
{
    public class SettingsTests
    {
        [Fact]
        public void ProfileSurvivesWriteAndReadAndIsNotPlainText()
        {
            UserSettingsManager.PlaceType = WindowPlaceTypes.FixedRightBottom;
            UserSettingsManager.TaskEntryUserLimiter = 2;
            UserSettingsManager.IsClosedTask = false;
            UserSettingsManager.WindowSize = new Size(640, 480);
            UserSettingsManager.Write();

            // The profile sits in a folder named after the product under the local application
            // data folder.
            string profile = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), TestEnv.ProductName, "profile.bin");
            // Decoding the file as UTF-16 and finding no setting name shows that the names are not
            // stored as readable UTF-16 text.
            Assert.DoesNotContain("TaskEntryUserLimiter", File.ReadAllText(profile, Encoding.Unicode));

            // Every value differs from the written one, so Read must restore each of them.
            UserSettingsManager.PlaceType = WindowPlaceTypes.FixedCenter;
            UserSettingsManager.TaskEntryUserLimiter = 3;
            UserSettingsManager.IsClosedTask = true;
            UserSettingsManager.WindowSize = Size.Empty;
            UserSettingsManager.Read();

            Assert.Equal(WindowPlaceTypes.FixedRightBottom, UserSettingsManager.PlaceType);
            Assert.Equal(2, UserSettingsManager.TaskEntryUserLimiter);
            Assert.False(UserSettingsManager.IsClosedTask);
            Assert.Equal(new Size(640, 480), UserSettingsManager.WindowSize);
        }

        [Fact]
        public void WindowOpensWhereItWasClosed()
        {
            UserSettingsManager.PlaceType = WindowPlaceTypes.LastPosition;
            UserSettingsManager.WindowLocation = new Point(40, 50);
            using (Form form = new Form())
            {
                // With LastPosition, a new form gets the saved point as its location.
                Assert.Equal(new Point(40, 50), UserSettingsManager.GetWindowLocation(form));
            }
        }

        [Fact]
        public void FirstStartKeepsTheWindowsOwnSize()
        {
            UserSettingsManager.WindowSize = Size.Empty; // no profile.bin yet
            using (Form form = new Form())
            {
                Assert.Equal(form.Size, UserSettingsManager.GetWindowSize(form));
            }
        }

        [Fact]
        public void TaskListSurvivesWriteAndRead()
        {
            TestEnv.Reset();
            // Fields are set to non-default values where possible, so a field dropped by Write or
            // Read shows up as a mismatch.
            TaskConfig c = TestEnv.Task("docs", "仕事", "/tmp/m", "/tmp/b", PollingTypes.TimerIntervalTypeOf1Monthly);
            c.PollingTime = 15;
            c.IsDiffToSaved = true;
            c.IsCompressionSaving = true;
            c.BackupSizeLimiter = 5000;
            c.StorageTerm = StorageTerms.Week;
            c.BackupGenerationLimit = 4;
            c.LastCheckDate = new DateTime(2026, 12, 1, 10, 20, 30);
            c.LastModifyName = "m_1_20261201_102030";
            TaskManager.Configs.Add(c);
            TaskManager.Write();
            TaskManager.Configs.Clear();

            TaskManager.Read();

            TaskConfig r = Assert.Single(TaskManager.Configs);
            // Both arrays list the fields in the same order; IsCurrentDirectory is never set and
            // must read back false, and PollingTime is compared as a short.
            Assert.Equal(new object[] { c.Id, "docs", "仕事", "/tmp/m", "/tmp/b", PollingTypes.TimerIntervalTypeOf1Monthly, (short)15, true, false, true, 5000L, StorageTerms.Week, 4, c.LastCheckDate, c.LastModifyName },
                new object[] { r.Id, r.Name, r.TagGroup, r.MonitorPath, r.BackupPath, r.Polling, r.PollingTime, r.IsDiffToSaved, r.IsCurrentDirectory, r.IsCompressionSaving, r.BackupSizeLimiter, r.StorageTerm, r.BackupGenerationLimit, r.LastCheckDate, r.LastModifyName });
        }

        [Fact]
        public void TaskLimitAboveTheTrialsLimitIsRefused()
        {
            Assert.Equal(3, UserSettingsManager.TaskEntrySystemLimiter);
            // 4 is one over the system limit, so the setter throws a plain Exception and the limit
            // keeps its value of 3.
            Assert.Throws<Exception>(() => UserSettingsManager.TaskEntryUserLimiter = 4);
            Assert.Equal(3, UserSettingsManager.TaskEntryUserLimiter);
        }
    }
}
