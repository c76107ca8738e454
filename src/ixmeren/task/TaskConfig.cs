/*
 * Holds one backup task's settings, including source and destination paths, credentials, polling
 * schedule, retention and compression options, plus run state such as the last check time and the
 * last backup folder name. Besides plain accessors, it decides whether a run is due (IsOverTime)
 * and whether the source differs from the latest backup (IsCompare). It also reports path
 * existence and total sizes. IsOverTime relies on the IsOrderBy properties, which map PollingTypes
 * ranges to minute, day, week or month schedules. PollingTime validation depends on Polling, so
 * Polling must be set first.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.RegularExpressions;
using every_back.ixmeren.disk;
using every_back.ixmeren.mode;
using every_back.ixmeren.utils;


namespace every_back.ixmeren.task {

	/// <summary>
	/// タスク設定情報クラスです
	/// </summary>
	public class TaskConfig {
		
		#region "平文パラメーター"

		/// <summary>
		/// 配置データのユニークキー値です
		/// </summary>
		private int _id = -1;


		/// <summary>
		/// タスク名称を表します
		/// </summary>
		private string _name = "";


		/// <summary>
		/// タスク概要を表します
		/// </summary>
		private string _tagGroup = "";


		/// <summary>
		/// タスク強制実行の可否です
		/// </summary>
		private bool _forceBackupEnabled = false;

		
		/// <summary>
		/// リストア設定ファイル名です
		/// </summary>
		private string _restoreFileName = "";


		/// <summary>
		/// リストア設定データのパスです
		/// </summary>
		private string _restoreFilePath = "";


		/// <summary>
		/// 自動リストア時の出力先です
		/// </summary>
		private string _restoreDestination = "";


		/// <summary>
		/// 自動リストアの可否です
		/// </summary>
		private bool _forceRestoreEnabled = false;


		/// <summary>
		/// タスク動作モードです
		/// </summary>
		private TaskModes _taskMode = TaskModes.None;


		/// <summary>
		/// メッセージを表します
		/// </summary>
		private string _message = "";


		/// <summary>
		/// 最終チェック日時を表します
		/// </summary>
		private DateTime _lastCheckDate = DateTime.MinValue;


		/// <summary>
		/// 最終バックアップファイル名を表します
		/// </summary>
		private string _lastModifyName = "";

		#endregion

		#region "メモリ内パラメーター"
	
		/// <summary>
		/// 監視ディレクトリのデバイス設置場所です
		/// </summary>
		private DiskTypes _monitorDisk = DiskTypes.NormalDisk;


		/// <summary>
		/// 監視ディレクトリのパスです:デバイスがUSBメモリの場合はドライブレターを使用します
		/// </summary>
		private string _monitorPath = "";


		/// <summary>
		/// 監視ディレクトリのアカウントです
		/// </summary>
		private string _monitorUserName = "";


		/// <summary>
		/// 監視ディレクトリのパスワードです
		/// </summary>
		private string _monitorPassword = "";


		/// <summary>
		/// 保存先ディレクトリのデバイス設置場所です
		/// </summary>
		private DiskTypes _backupDisk = DiskTypes.NormalDisk;


		/// <summary>
		/// 保存先のディレクトリパスです:デバイスがUSBメモリの場合はドライブレターを使用します
		/// </summary>
		private string _backupPath = "";


		/// <summary>
		/// 保存先ディレクトリのアカウントです
		/// </summary>
		private string _backupUserName = "";


		/// <summary>
		/// 保存先ディレクトリのパスワードです
		/// </summary>
		private string _backupPassword = "";


		/// <summary>
		/// サービス稼働設定値です
		/// </summary>
		private PollingTypes _polling = PollingTypes.Nothing;


		/// <summary>
		/// サービス稼働周期値です
		/// </summary>
		private short _pollingTime = 0;


		/// <summary>
		/// 差分バックアップ設定です
		/// </summary>
		private bool _isDiffToSaved = false;


		/// <summary>
		/// カレントディレクトリのみの監視設定です
		/// </summary>
		private bool _isCurrentDirectory = false;


		/// <summary>
		/// バックアップファイルの圧縮設定です
		/// </summary>
		private bool _isCompressionSaving = false;


		/// <summary>
		/// バックアップファイルのサイズ上限値です
		/// </summary>
		private long _backupSizeLimiter = 0;

		
		/// <summary>
		/// 自動バックアップファイルの保持期間です
		/// </summary>
		private StorageTerms _storageTerm = StorageTerms.None;


		/// <summary>
		/// 自動バックアップファイルの保持期間について最終チェック日時です
		/// </summary>
		private DateTime _storageTermCheckDate = DateTime.MinValue;


		/// <summary>
		/// バックアップファイルの世代数上限値です
		/// </summary>
		private int _backupGenerationLimit = 0;


		/// <summary>
		/// タスク処理のキャンセル判定フラグです
		/// </summary>
		private bool _isCancel = false;

		#endregion

		#region "プロパティ"

		/// <summary>
		/// 配置データのユニークキー値を取得/設定します
		/// </summary>
		public int Id {
			
			get { return _id; }
			set { _id = value; }
		
		}


		/// <summary>
		/// タスク名称を表します
		/// </summary>
		public string Name {
			
			get { return _name; }
			set { _name = value; }
		
		}


		/// <summary>
		/// タスク概要を表します
		/// </summary>
		public string TagGroup {

			get { return _tagGroup; }
			set { _tagGroup = value; }
		
		}


		/// <summary>
		/// タスク即時実行設定を取得/設定します
		/// </summary>
		public bool ForceBackupEnabled {
			
			get { return _forceBackupEnabled; }
			set { _forceBackupEnabled = value; }
		
		}


		/// <summary>
		/// リストア設定ファイル名を取得/設定します
		/// </summary>
		public string RestoreFileName {
			
			get { return _restoreFileName; }
			set { _restoreFileName = value; }
		
		}


		/// <summary>
		/// リストア設定データのパスを取得/設定します
		/// </summary>
		public string RestoreFilePath {
			
			get { return _restoreFilePath; }
			set { _restoreFilePath = value; }
		
		}


		/// <summary>
		/// 自動リストア時の出力先を取得/設定します
		/// </summary>
		public string RestoreDestination {

			get { return _restoreDestination; }
			set { _restoreDestination = value; }

		}


		/// <summary>
		/// リストア強制実行の可否を取得/設定します
		/// </summary>
		public bool ForceRestoreEnabled {

			get { return _forceRestoreEnabled; }
			set { _forceRestoreEnabled = value; }
		
		}


		/// <summary>
		/// タスクの動作モードを取得/設定します
		/// </summary>
		public TaskModes TaskMode {
			
			get { return _taskMode; }
			set { _taskMode = value; }
		
		}


		/// <summary>
		/// メッセージを表します
		/// </summary>
		public string Message {
			
			get { return _message; }
			set { _message = value; }
		
		}


		/// <summary>
		/// 最終チェック日時を表します
		/// </summary>
		public DateTime LastCheckDate {
			
			get { return _lastCheckDate; }
			set { _lastCheckDate = value; }
		
		}


		/// <summary>
		/// 最終バックアップファイル名を表します
		/// </summary>
		public string LastModifyName {

			get { return _lastModifyName; }
			set { _lastModifyName = value; }
		
		}


		/// <summary>
		/// 監視対象ディレクトリタイプを取得/設定します
		/// </summary>
		public DiskTypes MonitorDisk {
			
			get { return _monitorDisk; }
			set { _monitorDisk = value; }
		
		}


		/// <summary>
		/// 監視ディレクトリのパスを取得/設定します。
		/// </summary>
		public string MonitorPath {
			
			get { return _monitorPath; }
			set { _monitorPath = value; }
		
		}


		/// <summary>
		/// 監視ディレクトリのアカウントを取得/設定します。
		/// </summary>
		public string MonitorUserName {
			
			get { return _monitorUserName; }
			set { _monitorUserName = value; }
		
		}


		/// <summary>
		/// 監視ディレクトリのパスワードを取得/設定します。
		/// </summary>
		public string MonitorPassword {

			get { return _monitorPassword; }
			set { _monitorPassword = value; }
		
		}


		/// <summary>
		/// 保存先ディレクトリタイプを取得/設定します。
		/// </summary>
		public DiskTypes BackupDisk {

			get { return _backupDisk; }
			set { _backupDisk = value; }
		
		}


		/// <summary>
		/// 保存先のディレクトリパスを取得/設定します。
		/// </summary>
		public string BackupPath {

			get { return _backupPath; }
			set { _backupPath = value; }
		
		}


		/// <summary>
		/// 保存先ディレクトリのアカウントを取得/設定します。
		/// </summary>
		public string BackupUserName {

			get { return _backupUserName; }
			set { _backupUserName = value; }
		
		}


		/// <summary>
		/// 保存先ディレクトリのパスワードを取得/設定します。
		/// </summary>
		public string BackupPassword {

			get { return _backupPassword; }
			set { _backupPassword = value; }
		
		}


		/// <summary>
		/// サービスの稼働間隔を取得/設定します
		/// </summary>
		public PollingTypes Polling {
			
			get { return _polling; }
			set { _polling = value; }
		
		}


		/// <summary>
		/// 稼働間隔の時間情報を表します
		/// </summary>
		public short PollingTime {

			get {
				return _pollingTime;
			}
			set {

				// Day and week schedules treat the value as an hour, 0 to 23, and monthly
				// schedules as a day, 0 to 28. Minute schedules and Nothing accept any value.
				// Because the check uses the current Polling, set Polling first.
				if (this.IsOrderByDays || this.IsOrderByWeeks) {
					if (value < 0 || value > 23) {
						throw new ArgumentException("監視処理の時間間隔が不正です\r\n時間指定可能範囲：0-23");
					}
				}

				if (this.IsOrderByMonthly) {
					if (value < 0 || value > 28) {
						throw new ArgumentException("監視処理の時間間隔が不正です\r\n時間指定可能範囲：0-28");
					}
				}

				_pollingTime = value;
				
			}

		}


		/// <summary>
		/// 差分バックアップ設定を取得/設定します
		/// </summary>
		public bool IsDiffToSaved {
			
			get { return _isDiffToSaved; }
			set { _isDiffToSaved = value; }
		
		}


		/// <summary>
		/// 下位ディレクトリを含めないを取得/設定します
		/// </summary>
		public bool IsCurrentDirectory {
			
			get { return _isCurrentDirectory; }
			set { _isCurrentDirectory = value; }
		
		}


		/// <summary>
		/// 自動圧縮設定を取得/設定します
		/// </summary>
		public bool IsCompressionSaving {

			get { return _isCompressionSaving; }
			set { _isCompressionSaving = value; }
		
		}


		/// <summary>
		/// バックアップ容量制限(MB)を取得/設定します
		/// </summary>
		public long BackupSizeLimiter {

			get { return _backupSizeLimiter; }
			set { _backupSizeLimiter = value; }
		
		}


		/// <summary>
		/// バックアップ保持期間を取得/設定します
		/// </summary>
		public StorageTerms StorageTerm {

			get { return _storageTerm; }
			set { _storageTerm = value; }
		
		}


		/// <summary>
		/// バックアップ保持期間の最終チェック日時を表します
		/// </summary>
		public DateTime StorageTermCheckDate {
			
			get {
				return _storageTermCheckDate;
			}
			set {
				_storageTermCheckDate = value;
			}
		
		}


		/// <summary>
		/// バックアップ世代数(世代)を取得/設定します
		/// </summary>
		public int BackupGenerationLimit {

			get { return _backupGenerationLimit; }
			set { _backupGenerationLimit = value; }
		
		}


		/// <summary>
		/// 実行中断処理状態を取得/設定します
		/// </summary>
		public bool IsCancel {
			
			get { return _isCancel; }
			set { _isCancel = value; }
		
		}


		/// <summary>
		/// 起動間隔が過ぎたかを確認します
		/// </summary>
		public bool IsOverTime {

			get {

				bool ret = false;

				// For polling types outside all four ranges the result also stays false.
				if (this.Polling == PollingTypes.Nothing) {

					ret = false;

				} else if (this.IsOrderByMinute) {

					// MinValue means never checked, so the task is due at once.
					if (this.LastCheckDate > DateTime.MinValue) {

						// Moving the last check 5 seconds back lets a run fire slightly early.
						// With a 30-minute interval, a last check at 10:00:00 and now 10:29:56,
						// the gap is 30 minutes 1 second, so the task is due.
						DateTime checking = this.LastCheckDate.AddSeconds(-5);
						TimeSpan fixtime = DateTime.Now - checking;
						double minute = fixtime.TotalMinutes - (int)this._polling;
						ret = (0 <= minute);

					} else {
						ret = true;
					}

				} else if (this.IsOrderByDays) {

					// Both dates are cut to midnight, so the day gap counts calendar days. The run
					// also waits until the current hour reaches PollingTime.
					DateTime logNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
					DateTime logCheck = new DateTime(LastCheckDate.Year, LastCheckDate.Month, LastCheckDate.Day, 0, 0, 0);
					double minute = (logNow - logCheck).TotalMinutes - (int)this._polling;
					ret = 0 <= minute && this.PollingTime <= System.DateTime.Now.Hour;

				} else if (this.IsOrderByWeeks) {

					DateTime logNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, DateTime.Now.Day, 0, 0, 0);
					DateTime logCheck = new DateTime(LastCheckDate.Year, LastCheckDate.Month, LastCheckDate.Day, 0, 0, 0);

					// Subtracting the minutes in seven days must leave today's DayOfWeek number, 0
					// for Sunday to 6 for Saturday. The task is then due once the hour reaches
					// PollingTime, unless it was already checked today.
					int compDay = (int)this._polling - (24 * 60 * 7);
					if (compDay == (int)logNow.DayOfWeek) {

						if (this.PollingTime <= System.DateTime.Now.Hour) {

							ret = (logNow.CompareTo(logCheck) != 0);

						}

					}

				} else if (this.IsOrderByMonthly) {

					// Integer division by the minutes in 31 days gives the month count, so a value
					// of 89280 gives 2.
					int pollingMonths = (int)this._polling / (24 * 60 * 31);

					DateTime logNow = new DateTime(DateTime.Now.Year, DateTime.Now.Month, 1, 0, 0, 0);
					DateTime logCheck = new DateTime(LastCheckDate.Year, LastCheckDate.Month, 1, 0, 0, 0);

					// A PollingTime of 0 means the last day of the current month, for example 30
					// in a 30-day month.
					int processingTime = (this.PollingTime == 0) ? System.DateTime.DaysInMonth(System.DateTime.Now.Year, System.DateTime.Now.Month) : this.PollingTime;

					DateTime checking = logNow.AddMonths(-pollingMonths);

					// Due once the first of the month the given number of months back is on or
					// after the month of the last check, and today's day has reached
					// processingTime.
					ret = (checking.CompareTo(logCheck) >= 0 && processingTime <= DateTime.Now.Day);

				}

				return ret;

			}

		}


		/// <summary>
		/// 監視ディレクトリとバックアップディレクトリの更新内容差異確認結果を返します
		/// </summary>
		public bool IsCompare {

			get {

				//...キャンセル処理
				if (this.IsCancel) return false;

				// Returning true here means a backup is needed. With no previous backup name, or a
				// missing backup folder, there is nothing to compare.
				if (this._lastModifyName == "") return true;

				//...バックアップパスのファイル参照
				string bf = this.BackupPath + Path.DirectorySeparatorChar + this._lastModifyName;
				if (!Directory.Exists(bf)) return true;

				try {

					if (!this.IsCurrentDirectory) {

						List<string> monitorDirs = new List<string>(Directory.GetDirectories(this.MonitorPath, "*", SearchOption.AllDirectories));
						List<string> backupDirs = new List<string>(Directory.GetDirectories(bf, "*", SearchOption.AllDirectories));

						// Directory trees are compared only when subdirectories are included. A
						// different count is already a difference.
						if (monitorDirs.Count != backupDirs.Count) return true;

						foreach (string monitorDir in monitorDirs) {
							
							//...キャンセル処理
							if (this.IsCancel) return false;

							// Relative paths are made by removing the root path string. Both roots
							// must be written the same way as the listed paths for the names to
							// match.
							string relativePath = monitorDir.Replace(this.MonitorPath, "");
							int index = backupDirs.FindIndex(delegate(string item) {
								string itemRelativePath = item.Replace(bf, "");
								return (relativePath == itemRelativePath);
							});

							if (index < 0) return true;

							DateTime mdate = Directory.GetCreationTime(monitorDir);
							DateTime bdate = Directory.GetCreationTime(backupDirs[index]);

							// A matched entry is removed so it cannot match a second source
							// directory.
							backupDirs.RemoveAt(index);

							if (!DataCasts.IsSameTime(mdate, bdate)) return true;

						}

					}

					{
						
						SearchOption option = (this.IsCurrentDirectory) ? SearchOption.TopDirectoryOnly : SearchOption.AllDirectories;

						List<string> mf = new List<string>(Directory.GetFiles(this.MonitorPath, "*", option));
						List<string> bmf = new List<string>(Directory.GetFiles(bf, "*", option));

						if (mf.Count != bmf.Count) return true;

						foreach (string monitorFile in mf) {

							//...キャンセル処理
							if (this.IsCancel) return false;
						
							string relativePath = monitorFile.Replace(this.MonitorPath, "");
							int index = bmf.FindIndex(delegate(string item) {
								string itemRelativePath = item.Replace(bf, "");
								// A trailing .tcgz on a backup file is dropped, so a compressed
								// backup still matches its source file.
								itemRelativePath = Regex.Replace(itemRelativePath, @"\.tcgz$", "", RegexOptions.Singleline);
								return (relativePath == itemRelativePath);
							});

							if (index < 0) return true;

							DateTime mfd = File.GetLastWriteTime(monitorFile);
							DateTime bfd = File.GetLastWriteTime(bmf[index]);

							bmf.RemoveAt(index);

							// The backup's write time must match the source's by
							// DataCasts.IsSameTime, which copying or compressing must keep.
							if (!DataCasts.IsSameTime(mfd, bfd)) return true;

						}
					
					}

				} catch {
					// Any exception, such as a missing source path or denied access, counts as
					// changed.
					return true; // 比較できない時は更新ありとしてバックアップする
				}

				// Reached only when every directory and file matched by name and time.
				return false;

			}

		}


		/// <summary>
		/// 監視パスが有効かを返します
		/// </summary>
		public bool IsMonitorPathExists {

			get { return Directory.Exists(this._monitorPath); }

		}


		/// <summary>
		/// バックアップ先が有効かを返します
		/// </summary>
		public bool IsBackupPathExists {

			get { return Directory.Exists(this._backupPath); }

		}


		/// <summary>
		/// 監視対象ディレクトリのファイル合計サイズを取得します
		/// </summary>
		internal long MonitorPathTotalSize {

			get {

				long result = 0;

				//...ディレクトリ参照
				if (this.IsMonitorPathExists) {

					// Follows IsCurrentDirectory, unlike BackupPathTotalSize, which always scans
					// all subdirectories.
					SearchOption option = (this._isCurrentDirectory == false) ? SearchOption.AllDirectories : SearchOption.TopDirectoryOnly;

					foreach (string buffer in Directory.GetFiles(this._monitorPath, "*", option)) {

						// Skips entries deleted between the listing and the size read, which would
						// otherwise make FileInfo.Length throw.
						if (File.Exists(buffer)) {

							result += new FileInfo(buffer).Length;

						}

					}

				}

				return result;

			}

		}


		/// <summary>
		/// バックアップ先ディレクトリのファイル合計サイズを取得します
		/// </summary>
		internal long BackupPathTotalSize {

			get {

				long result = 0;

				//...ディレクトリ参照
				if (this.IsBackupPathExists) {

					foreach (string buffer in Directory.GetFiles(this._backupPath, "*", SearchOption.AllDirectories)) {

						if (File.Exists(buffer)) {

							result += new FileInfo(buffer).Length;

						}

					}

				}

				return result;

			}

		}


		/// <summary>
		/// 分単位の時間間隔を確認します
		/// </summary>
		public bool IsOrderByMinute {
			get {
				// These range checks compare underlying enum values, so they depend on
				// PollingTypes keeping each group's members in numeric order.
				return (_polling >= PollingTypes.TimerIntervalTypeOf1Minites) && (_polling <= PollingTypes.TimerIntervalTypeOf720Minites);
			}
		}


		/// <summary>
		/// 日単位の時間間隔を確認します
		/// </summary>
		public bool IsOrderByDays {
			get {
				return (_polling >= PollingTypes.TimerIntervalTypeOf1Days) && (_polling <= PollingTypes.TimerIntervalTypeOf6Days);
			}
		}


		/// <summary>
		/// 週単位の時間間隔を確認します
		/// </summary>
		public bool IsOrderByWeeks {
			get {
				return (_polling >= PollingTypes.TimerIntervalTypeOf1Weeks) && (_polling <= PollingTypes.TimerIntervalTypeOf6Weeks);
			}
		}


		/// <summary>
		/// 月単位の時間間隔を確認します
		/// </summary>
		public bool IsOrderByMonthly {
			get {
				return (_polling >= PollingTypes.TimerIntervalTypeOf1Monthly) && (_polling <= PollingTypes.TimerIntervalTypeOf6Monthly);
			}
		}

		#endregion

	}

}
