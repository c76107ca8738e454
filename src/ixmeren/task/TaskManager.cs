/*
 * Keeps the list of task configs, loads and saves it through XmlTask, and drives each config from
 * a timer that fires one second after Start and then every 60 seconds. On each tick, a background
 * thread starts for every config that is not paused or already running. That thread marks the
 * config Validate, prunes backup generations by age, size and count, and checks the folders and
 * free disk space. It then reports the result to FormMain.EventListener and runs a pending
 * restore, or a backup when forced or IsOverTime. Ticks read the static _configs list while Add,
 * Update and Remove change it. _locker marks a save in progress, and Read and Write are skipped
 * while it is set.
 */
using System;
using System.Collections.Generic;
using every_back.ixmeren.xml;
using every_back.ixmeren.mode;
using System.Threading;
using every_back.ixmeren.history;
using every_back.ixmeren.disk;
using System.IO;
using System.Windows.Forms;
using every_back.ixmeren.utils;

namespace every_back.ixmeren.task
{
    public static class TaskManager
    {
        /// <summary>
        /// Read replaces this list as a whole, and Add, Update and Remove change it; timer ticks
        /// and IsBusy enumerate it.
        /// </summary>
        private static List<TaskConfig> _configs = null;
        public static List<TaskConfig> Configs { get { return _configs; } }
        private static TimerCallback _callback = null;
        private static System.Threading.Timer _timer = null;
        /// <summary>
        /// Tick period in seconds, multiplied by SEC (milliseconds per second) when the timer is
        /// built, giving 60000 ms.
        /// </summary>
        private static readonly int INTERVAL = 60; //sec
        private static readonly int SEC = 1000;
        /// <summary>
        /// Non-null only while Write is saving; Read and Write test it as a marker rather than
        /// locking on it.
        /// </summary>
        private static object _locker = null;

        static TaskManager()
        {
            _configs = new List<TaskConfig>();
            // The delegate is created once, so every timer built by Start calls CallTransaction.
            _callback = new TimerCallback(CallTransaction);
        }
        public static bool Locked
        {
            get { return _locker != null; }
        }
        /// <summary>
        /// 設定の書き込み - 他の処理と競合する時は手動で実行
        /// </summary>
        public static void Add(TaskConfig config)
        {
            // An Id of -1 marks a config that has not been given an Id yet; any other Id is kept
            // as given.
            if (config.Id == -1)
            {
                //Config-Id発行
                int setNum = 0 < _configs.Count ? _configs[_configs.Count - 1].Id + 1 : 1;
                // Counting starts one past the last entry's Id (1 for an empty list) and moves up
                // past any Id already taken; e.g. last Id 5 with 6 used elsewhere gives 7.
                while (IsIdExists(setNum))
                    ++setNum;
                config.Id = setNum;
            }
            // The whole list is saved after appending; if a save is already running, this save is
            // skipped.
            _configs.Add(config);
            Write();
        }
        public static void Update(TaskConfig config, bool isWrite)
        {
            // The entry with the same Id is replaced in place, so list order is kept; if no Id
            // matches, nothing changes. Writing is optional so several updates can share one save.
            for (int i = 0; i < _configs.Count; ++i)
            {
                if (_configs[i].Id == config.Id)
                {
                    _configs[i] = config;
                    break;
                }
            }
            if (isWrite)
                Write();
        }
        public static void Remove(TaskConfig config)
        {
            // List.Remove drops the first entry equal to config under its Equals, and nothing when
            // none matches; the list is written in either case.
            _configs.Remove(config);
            Write();
        }

        /// <summary>
        /// 設定の読込 - 他の処理と競合する時は手動で実行
        /// </summary>
        public static void Read()
        {
            // Skipped while a save is running, so the list being saved is not swapped out
            // mid-write.
            if (_locker == null)
                _configs = XmlTask.Read();
        }
        /// <summary>
        /// 設定の書き込み
        /// </summary>
        public static void Write()
        {
            if (_locker == null)
            {
                // Marks the save as running so that Read or another Write sees Locked and backs
                // out until it ends.
                _locker = new object();
                XmlTask.Write(_configs);
                _locker = null;
            }
        }

        public static bool IsNameExists(string name)
        {
            // Exact, case-sensitive comparison over every config.
            foreach (TaskConfig c in _configs)
                if (c.Name == name)
                    return true;
            return false;
        }
        public static bool IsIdExists(int id)
        {
            foreach (TaskConfig c in _configs)
                if (c.Id == id)
                    return true;
            return false;
        }

        public static void Start()
        {
            // The first tick comes after SEC milliseconds, then one every INTERVAL * SEC
            // milliseconds.
            _timer = new System.Threading.Timer(_callback, null, SEC, INTERVAL * SEC);
        }
        public static void Stop()
        {
            // The null check lets Stop run before Start, or twice, without error.
            if (_timer != null)
            {
                _timer.Dispose();
                _timer = null;
            }
        }

        public static bool IsBusy
        {
            get
            {
                // Only an active copy in either direction counts as busy; Validate and Pause do
                // not.
                foreach (TaskConfig c in _configs)
                    if (c.TaskMode == TaskModes.Backup || c.TaskMode == TaskModes.Restore)
                        return true;
                return false;
            }
        }
        private static void CallTransaction(object state)
        {
            try
            {
                // Configs that are paused or already backing up, restoring or validating are
                // skipped, so a run that outlasts the tick interval is not started a second time.
                foreach (TaskConfig conf in _configs)
                    switch (conf.TaskMode)
                    {
                        case TaskModes.Pause:
                        case TaskModes.Backup:
                        case TaskModes.Restore:
                        case TaskModes.Validate:
                            break;
                        default:
                            // Background threads do not keep the process alive at exit.
                            Thread t = new Thread(TaskThreading) { IsBackground = true };
                            t.Start(conf);
                            break;
                    }
                // The tick time is passed on once all threads have been started, without waiting
                // for them to finish.
                FormMain.EventListener(DateTime.Now);
            }
            catch (Exception e)
            {
                // An exception ends this tick, and configs after the failing point are not started
                // until the next tick.
                Console.WriteLine("CallTransaction Exception ({0})", e.Message);
            }
        }
        private static void TaskThreading(object param)
        {
            // The thread start passes an object, and anything other than a TaskConfig is ignored.
            TaskConfig conf = param as TaskConfig;
            if (conf == null)
                return;

            TaskModes newMode = conf.TaskMode;
            // The mode is checked again, since it may have changed between the tick and this
            // thread starting.
            switch (newMode)
            {
                case TaskModes.Pause:
                case TaskModes.Backup:
                case TaskModes.Restore:
                case TaskModes.Validate:
                    return;
            }

            try
            {
                // Error and Warning are not carried over: a config with no polling returns to
                // StandBy and others to Watch, and the checks below may set Error or Warning
                // again.
                if (newMode == TaskModes.Error || newMode == TaskModes.Warning)
                    newMode = conf.Polling == PollingTypes.Nothing ? TaskModes.StandBy : TaskModes.Watch;

                // Setting Validate at once makes CallTransaction skip this config on later ticks
                // until its mode is set again below.
                conf.TaskMode = TaskModes.Validate;
                conf.Message = "";
                FormMain.EventListener(conf);

                bool isUpdate = false;
                HistoryManager hm = new HistoryManager(conf.BackupPath, conf.Id);
                // Read and Locked are set here only when the history is not already locked;
                // otherwise pruning works on whatever list hm holds.
                if (hm.Locked == false)
                {
                    hm.Read();
                    hm.Locked = true;
                }
                if (conf.StorageTerm != StorageTerms.Nothing)
                {
                    // 前に取った世代の生成日付から数えて一日経過していたら処理
                    TimeSpan interval = DateTime.Now - conf.StorageTermCheckDate;
                    // TimeSpan.Days counts whole days, so 23 hours since the last check gives 0
                    // and age pruning waits for a later tick.
                    if (1 <= interval.Days)
                    {
                        OptimizedBackupStorageTerm(conf, ref hm, ref isUpdate);
                        // The check date moves only after a pruning pass, so the next pass is at
                        // least a day later.
                        conf.StorageTermCheckDate = DateTime.Now;
                    }
                }
                // Size pruning runs before generation pruning, and both delete from the front of
                // the list.
                if (0 < conf.BackupSizeLimiter)
                    OptimizedBackupSize(conf, ref hm, ref isUpdate);
                if (0 < conf.BackupGenerationLimit)
                    OptimizedBackupGeneration(conf, ref hm, ref isUpdate);
                // The history is unlocked before saving, and it is written only if some generation
                // was actually deleted.
                hm.Locked = false;
                // With no generations left, there is no last backup name to show.
                if (hm.List.Count <= 0)
                    conf.LastModifyName = "";
                if (isUpdate)
                    hm.Write();
                hm.Dispose();

                string msg = "";
                // A missing folder is an Error and skips the disk-space check; when both folders
                // are missing, both messages are joined.
                if (!conf.IsMonitorPathExists || !conf.IsBackupPathExists)
                {
                    msg += conf.IsMonitorPathExists ? "" : "監視先フォルダ（" + conf.MonitorPath + "）がありません\r\n";
                    msg += conf.IsBackupPathExists ? "" : "バックアップ先フォルダ（" + conf.BackupPath + "）がありません";
                    newMode = TaskModes.Error;
                }
                else
                {
                    // This call may raise the mode to Warning or Error and supplies the message;
                    // otherwise the mode stays as set above.
                    CheckDiskSize(conf, out msg, ref newMode);
                }

                // The final validation result replaces the temporary Validate mode.
                conf.TaskMode = newMode;
                conf.Message = msg;
                FormMain.EventListener(conf);

                // A pending restore comes before any backup; neither runs after an Error, but a
                // Warning still allows them.
                if (newMode != TaskModes.Error)
                {
                    if (conf.ForceRestoreEnabled)
                    {
                        DoRestore(conf);
                    }
                    else if (conf.ForceBackupEnabled || conf.IsOverTime)
                    {
                        conf.Message = msg;
                        DoBackup(conf);
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions from pruning, DoRestore or DoBackup end here, leaving the config in
                // Error with the exception text as its message.
                conf.Message = ex.Message;
                conf.TaskMode = TaskModes.Error;
                FormMain.EventListener(conf);
            }
        }

        public static void DoRestore(TaskConfig conf)
        {
            try
            {
                // The starting mode sets the mode afterwards: StandBy stays StandBy, and any other
                // mode becomes Watch.
                TaskModes preMode = conf.TaskMode;
                conf.TaskMode = TaskModes.Restore;
                conf.Message = "復元を実行しています。";
                FormMain.EventListener(conf);

                if (conf.IsCancel == false)
                {
                    {
                        DialogResult result;
                        // A read-only destination prompts the user: No cancels the restore, and
                        // Yes clears read-only on the destination before copying.
                        if (FileProcessManager.IsReadOnlyAttributes(conf.RestoreDestination))
                        {
                            result = MessageBox.Show("復元先が読み取り専用になっています。\r\n復元を続行しますか？"
                                         , "処理続行確認", MessageBoxButtons.YesNo, MessageBoxIcon.Question);
                            conf.IsCancel = result == DialogResult.No;
                            if (result == DialogResult.Yes)
                            {
                                DirectoryInfo dirinfo = new DirectoryInfo(conf.RestoreDestination);
                                FileProcessManager.DisReadonlyForced(dirinfo);
                            }
                        }
                    }
                    {
                        string lockedpath;
                        // Checked only when not cancelled; a file in use stops the restore by
                        // throwing, and lockedpath names that file in the message.
                        if (!conf.IsCancel && !FileProcessManager.IsNotUsed(conf.RestoreDestination, ref conf, out lockedpath))
                            throw new Exception(lockedpath + "は使用中のため、復元処理が拒否されました。");
                    }
                    // Both outcomes return the config to StandBy or Watch; only a completed copy
                    // gets the timestamped message.
                    if (conf.IsCancel == false)
                    {
                        FileProcessManager.CopyRestore(conf.RestoreFilePath, conf.RestoreDestination, ref conf);
                        conf.Message = string.Format("{0:yyyy.MM.dd HH:mm:ss} : 復元を実行しました", DateTime.Now);
                        conf.TaskMode = preMode == TaskModes.StandBy ? TaskModes.StandBy : TaskModes.Watch;
                        FormMain.EventListener(conf);
                    }
                    else
                    {
                        conf.Message = "";
                        conf.TaskMode = preMode == TaskModes.StandBy ? TaskModes.StandBy : TaskModes.Watch;
                        FormMain.EventListener(conf);
                    }
                }
                else
                {
                    conf.Message = "";
                    conf.TaskMode = preMode == TaskModes.StandBy ? TaskModes.StandBy : TaskModes.Watch;
                    FormMain.EventListener(conf);
                }

            }
            catch (Exception ex)
            {
                // Every failure, including the in-use exception above, is rethrown with a restore
                // prefix for the caller to catch.
                throw new Exception("復元処理中に例外が発生しました。\r\n" + ex.Message);
            }
            finally
            {
                // These fields are cleared on every path, even after failure or cancel, so a
                // restore request is used only once.
                conf.IsCancel = false;
                conf.ForceRestoreEnabled = false;
                conf.RestoreDestination = "";
                conf.RestoreFileName = "";
                conf.RestoreFilePath = "";
            }
        }
        public static void DoBackup(TaskConfig conf)
        {
            // Captured before any state change so the resting mode can be set at the end.
            TaskModes preMode = conf.TaskMode;
            try
            {
                // MinValue means no backup was recorded; only a completed copy replaces it.
                DateTime checkDate = DateTime.MinValue;
                string fileName = "";
                string destination = "";
                // Defaults to true, so forced backups and tasks without diff checking go straight
                // on to the copy.
                bool isChanged = true;

                // 手動バックアップの場合はスキップするとしない場合は差分を取って確認する
                if (conf.ForceBackupEnabled == false && conf.IsDiffToSaved)
                {
                    conf.TaskMode = TaskModes.Validate;
                    FormMain.EventListener(conf);

                    // When IsCompare is false the copy is skipped, checkDate stays MinValue, and
                    // the run ends with an empty message.
                    isChanged = conf.IsCompare;
                    conf.TaskMode = preMode == TaskModes.StandBy ? TaskModes.StandBy : TaskModes.Watch;
                    FormMain.EventListener(conf);
                }

                if (isChanged)
                {
                    conf.TaskMode = TaskModes.Backup;
                    conf.Message = "バックアップを実行しています。";
                    FormMain.EventListener(conf);

                    bool isUpdate = false;
                    HistoryManager hm = new HistoryManager(conf.BackupPath, conf.Id);
                    // If the history is already locked, nothing is copied and the run ends as if
                    // it were skipped.
                    if (hm.Locked == false)
                    {
                        hm.Read();
                        hm.Locked = true;

                        checkDate = DateTime.Now;
                        // The folder name joins the monitored folder's last path segment, the
                        // config Id and the start time; e.g. a monitor folder "Docs" with Id 4
                        // gives "Docs_4_" followed by the yyyyMMdd_HHmmss stamp.
                        fileName = string.Format("{0}_{1}_{2:yyyyMMdd_HHmmss}", Path.GetFileName(conf.MonitorPath), conf.Id, checkDate);
                        destination = conf.BackupPath + Path.DirectorySeparatorChar + fileName;

                        FileProcessManager.CopyStore(conf.MonitorPath, destination, ref conf);
                        // conf goes to CopyStore by ref, and its cancel flag is read afterwards to
                        // tell whether the copy completed.
                        if (!conf.IsCancel)
                        {
                            hm.List.Add(new History(checkDate, "", fileName));
                            isUpdate = true;
                        }
                        else
                        {
                            // A cancelled copy leaves no history entry, and its partial folder is
                            // removed.
                            checkDate = DateTime.MinValue;
                            if (Directory.Exists(destination))
                                Directory.Delete(destination, true);
                        }
                        // The new entry was appended last, so trimming from the front removes the
                        // oldest entries and keeps it.
                        if (0 < conf.BackupGenerationLimit)
                            OptimizedBackupGeneration(conf, ref hm, ref isUpdate);

                        hm.Locked = false;
                        if (isUpdate)
                            hm.Write();
                    }
                    hm.Dispose();
                }

                // Only a recorded backup updates the last check date and the last backup name.
                if (checkDate != DateTime.MinValue)
                {
                    conf.Message = string.Format("{0:yyyy.MM.dd HH:mm:ss} : バックアップを実行しました", checkDate);
                    conf.LastCheckDate = checkDate;
                    conf.LastModifyName = fileName;
                    conf.TaskMode = preMode == TaskModes.StandBy ? TaskModes.StandBy : TaskModes.Watch;
                    FormMain.EventListener(conf);
                }
                else
                {
                    conf.Message = "";
                    conf.TaskMode = preMode == TaskModes.StandBy ? TaskModes.StandBy : TaskModes.Watch;
                    FormMain.EventListener(conf);
                }
            }
            catch (Exception ee)
            {
                // The failure is rethrown with a backup prefix; TaskThreading turns it into the
                // Error state.
                throw new Exception("バックアップ処理中に例外が発生しました。\r\n" + ee.Message);
            }
            finally
            {
                // Cleared on every path, so a manual backup request causes only one run.
                conf.IsCancel = false;
                conf.ForceBackupEnabled = false;
            }
        }

        /// <summary>
        /// The space needed is monitor size plus current backup size. Free space at or below it is
        /// an Error. Otherwise, with a size limit set, a limit at or below it is a Warning and the
        /// free-space margin is not checked. Without a limit, free space up to three times the need
        /// is a Warning; e.g. a need of 10 GB with 25 GB free gives a Warning, since 25 ≤ 30.
        /// </summary>
        private static void CheckDiskSize(TaskConfig conf, out string msg, ref TaskModes status)
        {
            msg = "";
            try
            {
                // The root of the backup path, e.g. "D:\" for a folder on drive D.
                string drive = new DirectoryInfo(conf.BackupPath).Root.Name;
                DriveInfo dinfo = new DriveInfo(drive);
                long available = dinfo.AvailableFreeSpace;
                long request = conf.MonitorPathTotalSize + conf.BackupPathTotalSize;
                if (available <= request)
                {
                    status = TaskModes.Error;
                    msg = "ディスク(" + drive + @")の空き容量が足りません。" + "\r\n";
                    msg += "使用可能サイズ：" + DiskInfo.GetFormatSizeString(available) + "\r\n";
                    msg += "必要サイズ：" + DiskInfo.GetFormatSizeString(request);
                }
                else if (0 < conf.BackupSizeLimiter)
                {
                    // The limit is converted to bytes the same way OptimizedBackupSize does.
                    long backupsize = RealFileSize(conf.BackupSizeLimiter);
                    if (backupsize <= request)
                    {
                        status = TaskModes.Warning;
                        msg = "バックアップのフォルダに十分な空き容量がありません。\r\n";
                        msg += "容量制限サイズ：" + DiskInfo.GetFormatSizeString(backupsize) + "\r\n";
                        msg += "バックアップ実行後の予想サイズ：" + DiskInfo.GetFormatSizeString(request);
                    }
                }
                else if (available <= request * 3)
                {
                    status = TaskModes.Warning;
                    msg = "ディスク(" + drive + @")に十分な空き容量がありません。" + "\r\n";
                    msg += "使用可能サイズ：" + DiskInfo.GetFormatSizeString(available) + "\r\n";
                    msg += "必要サイズ：" + DiskInfo.GetFormatSizeString(request);
                }
            }
            catch
            {
                // Any failure reading the drive becomes a Warning rather than an Error, so backups
                // can still run.
                status = TaskModes.Warning;
                msg = "ディスク容量の検証が出来ません";
            }
        }



        /// <summary>
        /// 世代継承サイクルで廃棄する世代を削除する
        /// </summary>
        private static void OptimizedBackupStorageTerm(TaskConfig conf, ref HistoryManager hm, ref bool update)
        {
            // The cutoff is now minus the storage term, and entries dated before it are expired.
            DateTime dt = StorageTermToDate(conf.StorageTerm);
            // Entries are removed from the front, stopping at the first one at or after the
            // cutoff, so only a leading run of expired entries goes.
            while (0 < hm.List.Count)
            {
                History h = hm.List[0];
                if (0 <= h.Date.CompareTo(dt))
                    break;

                string jobPath = conf.BackupPath + Path.DirectorySeparatorChar + h.Name;
                try
                {
                    if (Directory.Exists(jobPath))
                        Directory.Delete(jobPath, true);
                    // The history entry is dropped only once its folder is deleted or found
                    // missing.
                    hm.List.RemoveAt(0);
                    update = true;
                }
                catch (Exception ex)
                {
                    // The failure reason is stored on the entry, which stays in the list.
                    h.Memo = ex.Message;
                    break; // 削除できない世代は残し、次回の実行で再試行する
                }
            }
        }
        /// <summary>
        /// Days maps to one day, Week to seven days, Month to one month and YearHalf to six months;
        /// any other value falls back to one year.
        /// </summary>
        private static DateTime StorageTermToDate(StorageTerms terms)
        {
            if (terms == StorageTerms.Days)
                return DateTime.Now.AddDays(-1);
            if (terms == StorageTerms.Week)
                return DateTime.Now.AddDays(-7);
            if (terms == StorageTerms.Month)
                return DateTime.Now.AddMonths(-1);
            if (terms == StorageTerms.YearHalf)
                return DateTime.Now.AddMonths(-6);
            return DateTime.Now.AddYears(-1);
        }

        /// <summary>
        /// 容量上限に到達してることを確認後に古い世代を削除する
        /// </summary>
        private static void OptimizedBackupSize(TaskConfig conf, ref HistoryManager hm, ref bool update)
        {
            // Monitor size is read once before the loop, while backup size is read again on every
            // pass.
            long capacity = RealFileSize(conf.BackupSizeLimiter);
            long monitorTotalSize = conf.MonitorPathTotalSize;
            // The loop needs more than one entry, so size pruning never removes the last remaining
            // generation; it stops once both sizes together fit within capacity.
            while (1 < hm.List.Count)
            {
                if (monitorTotalSize + conf.BackupPathTotalSize <= capacity)
                    break;

                History h = hm.List[0];
                string jobPath = conf.BackupPath + Path.DirectorySeparatorChar + h.Name;
                try
                {
                    if (Directory.Exists(jobPath))
                        Directory.Delete(jobPath, true);
                    hm.List.RemoveAt(0);
                    update = true;
                }
                catch (Exception ex)
                {
                    h.Memo = ex.Message;
                    break; // 削除できない世代は残し、次回の実行で再試行する
                }
            }
        }

        /// <summary>
        /// The limit is scaled by its decimal size into binary units: below 1000 it is multiplied
        /// by 1024; otherwise it is divided down with the remainder dropped, then multiplied by the
        /// matching unit. E.g. 500 gives 512000, 2500 gives 2 × 1048576 = 2097152, and 1500000
        /// gives 1073741824.
        /// </summary>
        private static long RealFileSize(long val)
        {
            long cal = 0;
            if (val < 1000)
                cal = 1024; //KB
            else if (val < 1000000)
            {
                val /= 1000;
                cal = 1024 * 1024; //MB
            }
            else if (val < 1000000000)
            {
                val /= 1000000;
                cal = 1024 * 1024 * 1024; //GB
            }
            else if (val < 1000000000000)
            {
                val /= 1000000000;
                cal = (long)1024 * 1024 * 1024 * 1024; //TB
            }
            else if (val < 1000000000000000)
            {
                val /= 1000000000000;
                cal = (long)1024 * 1024 * 1024 * 1024 * 1024; //PB
            }
            else if (val < 1000000000000000000)
            {
                val /= 1000000000000000;
                cal = (long)1024 * 1024 * 1024 * 1024 * 1024 * 1024; //EB
            }
            return val * cal;
        }

        private static void OptimizedBackupGeneration(TaskConfig conf, ref HistoryManager hm, ref bool update)
        {
            // Entries are trimmed from the front until the count is at most the limit; e.g. a
            // limit of 3 with 5 entries deletes the first 2.
            while (conf.BackupGenerationLimit < hm.List.Count)
            {
                History h = hm.List[0];
                string jobPath = conf.BackupPath + Path.DirectorySeparatorChar + h.Name;
                try
                {
                    if (Directory.Exists(jobPath))
                        Directory.Delete(jobPath, true);
                    hm.List.RemoveAt(0);
                    update = true;
                }
                catch (Exception ex)
                {
                    h.Memo = ex.Message;
                    break; // 削除できない世代は残し、次回の実行で再試行する
                }
            }
        }
    }
}
