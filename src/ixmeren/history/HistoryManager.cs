/*
 * Keeps a task's run history as a list of History entries in a per-task UTF-8 text file, one entry
 * per line with date, memo and name separated by tabs. Read replaces List with the file's entries,
 * Write saves List over the file unless Locked is set, and Remove deletes the file. Memo line
 * breaks become the _crlf marker on write and are restored on read, so each entry stays on one
 * line.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;


namespace every_back.ixmeren.history {

	/// <summary>
	/// 履歴管理クラスです
	/// </summary>
	public class HistoryManager : IDisposable {

		/// <summary>
		/// CR/LF置換文字
		/// </summary>
		private const string _crlf = "￼";


		/// <summary>
		/// 履歴ログパスを取得します。
		/// </summary>
		public string FilePath { get; private set; }


		/// <summary>
		/// 履歴ログファイル名を取得します
		/// </summary>
		public string FileName { get; private set; }


		/// <summary>
		/// ロック状態の取得/設定をします。TrueならReadとWriteのファイルは操作しません。
		/// </summary>
		public bool Locked {

			get;
			set;

		}


		/// <summary>
		/// 履歴リストデータ
		/// </summary>
		public List<History> List { get; set; }


		/// <summary>
		/// 保存済みタスク実行履歴ユーティリティクラスのインスタンスを生成します。
		/// </summary>
		/// <param name="path">保存先ディレクトリパス</param>
		/// <param name="id">タスクIDを指定します</param>
		public HistoryManager(string path, int id) {

			this.FilePath = path;
			// For id 7 the file is eb_0007.bklog inside the given directory, and ids above 9999
			// print more digits.
			this.FileName = string.Format("{0}{1}eb_{2:D4}.bklog", path, Path.DirectorySeparatorChar, id);
			this.Locked = false;

		}


		/// <summary>
		/// Disposeオブジェクト。ファイルパスを破棄する。
		/// </summary>
		public void Dispose() {

			this.FileName = null;
			this.List = null;

		}


		/// <summary>
		/// ログファイルを読み込みます
		/// </summary>
		public void Read() {

			// A missing file leaves an empty list rather than null.
			this.List = new List<History>();

			FileStream fs = null;
			StreamReader sr = null;

			try {

				if (File.Exists(FileName)) {

					fs = new FileStream(FileName, FileMode.Open, FileAccess.Read);
					sr = new StreamReader(fs, Encoding.UTF8);

					string bufferLine = "";
					DateTime historyDateTime;
					while (!sr.EndOfStream) {

						bufferLine = sr.ReadLine();
						string[] fields = bufferLine.Split('\t');

						// A line is skipped unless it splits into exactly three fields and its
						// first field parses as a date.
						if (fields.Length == 3 && DateTime.TryParse(fields[0], out historyDateTime)) {

							this.List.Add(new History(historyDateTime, fields[1].Replace(_crlf, "\r\n"), fields[2]));

						}

					}

				}

			} catch {

				// Every failure, parsing included, is replaced by this generic exception, so the
				// original cause is not passed on.
				throw new Exception("タスク履歴の参照に失敗しました。");

			} finally {

				if (sr != null) sr.Dispose();
				if (fs != null) fs.Dispose();

				sr = null;
				fs = null;

			}

		}


		/// <summary>
		/// ログファイルに書きこみます
		/// </summary>
		public void Write() {

			// Only this method checks Locked, and List must already be set, for example by Read.
			if (this.Locked == false) {

				StringBuilder sb = new StringBuilder();

				foreach (History history in this.List) {

					sb.Append(history.DateString + "\t" + history.Memo.Replace("\r\n", _crlf) + "\t" + history.Name + "\r\n");

				}


				FileStream fs = null;
				StreamWriter sw = null;


				// Create truncates an existing file, and CreateNew is used only when no file
				// exists yet.
				FileMode mode = (File.Exists(this.FileName)) ? FileMode.Create : FileMode.CreateNew;

				try {

					fs = new FileStream(FileName, mode, FileAccess.Write);
					sw = new StreamWriter(fs, Encoding.UTF8);

					sw.Write(sb.ToString());

					sw.Close();
					fs.Close();

				} catch {

					throw new Exception("タスク履歴の保存に失敗しました。");

				} finally {

					if (sw != null) sw.Dispose();
					if (fs != null) fs.Dispose();

					sw = null;
					fs = null;

				}

			}

		}


		/// <summary>
		/// ログを削除します。
		/// </summary>
		public void Remove() {

			try {

				if (File.Exists(this.FileName)) {

					File.Delete(this.FileName);

				}

			} catch {

				// A missing file is not an error; only a failing delete throws.
				throw new Exception(this.FileName + "の削除に失敗しました");

			}

		}

	}

}
