/*
 * Shows two folders side by side and marks which subfolders and files differ, comparing one backup
 * generation with either the monitored folder or another backup generation. The form first builds
 * a generation drop-down. A comparison starts on Load, on a drop-down change, on a click into a
 * subfolder pair, or on going up one level. Each start calls StartCompareActions and hands a
 * WorkerArguments pair to the BackgroundWorker. bgwork_DoWork lists one directory level per side,
 * aligns the entries by name into equal-length arrays, and uses the recursive CompareTo to decide
 * whether matched subfolders differ anywhere below. bgwork_RunWorkerCompleted fills two synced
 * FileViewers from those arrays, and FinishCompareActions re-enables the controls and shows the
 * difference count.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using System.IO;
using System.Drawing;
using History=every_back.ixmeren.history.History;



namespace every_back.ixmeren
{
	/// <summary>
	/// 比較フォーム
	/// </summary>
	public class FormCompare : Form
	{
		//最上位の起点
		private String _rootSourcePath = "";
		/// <summary>
		/// Together with _rootSourcePath, holds the pair set by Load or the drop-down; drilling
		/// into subfolders leaves both unchanged, so the parent-folder button can tell whether the
		/// current view is below that starting pair.
		/// </summary>
		private String _rootTargetPath = "";

		//左右の比較パネル
		private diff.FileViewer _fv1;
		/// <summary>
		/// Both viewers are rebuilt for every comparison; StartCompareActions unhooks and disposes
		/// the previous pair before a new run.
		/// </summary>
		private diff.FileViewer _fv2;

		//比較処理後のデータ参照用
		private diff.WorkerArguments _currentWorker;

		//左右両方に入れる
		private diff.PanelViewer _panel1 = new diff.PanelViewer(DockStyle.Fill);
		/// <summary>
		/// The constructor replaces both panels built by these initializers before either is added
		/// to mainwrap.
		/// </summary>
		private diff.PanelViewer _panel2 = new diff.PanelViewer(DockStyle.Fill);

		//メンバ初期化///////////////////////////////////////////////
		private string _monitor = "";
		/// <summary>
		/// Joined with a separator and a History's Name, this gives the folder of that generation.
		/// </summary>
		private string _backup = "";
		/// <summary>
		/// Indexed by the constructor's current argument, and searched by Date when the drop-down
		/// changes.
		/// </summary>
		private List<History> _hists = new List<History>();
		/// <summary>
		/// Left-hand side of every comparison started from Load or the drop-down.
		/// </summary>
		private History _baseHist;
		///////////////////////////////////////////////メンバ初期化
		public FormCompare(String mnpath, String bkpath, List<History> hists, int current)
		{
			_monitor = mnpath;	//ドキュメント
			_backup = bkpath;	//バックアップ先
			_hists = hists;		//世代
			// current must be a valid index into hists, otherwise the list indexer throws before
			// the form is built.
			_baseHist = _hists[current];

			// Creates toolHistories, mainwrap and bgwork, so it must run before the code below
			// uses them.
			InitializeComponent();

			this.SuspendLayout();

			//世代コンボボックス
			this.toolHistories.Items.Add("監視先");
			// The base generation is left out so it is never compared with itself; because of
			// this, drop-down positions after 0 no longer match list indexes.
			for (int i = 0; i < hists.Count; i++)
			{
				if (i != current)
					this.toolHistories.Items.Add(hists[i].DateString);
			}
			// Selecting index 0 before the handler is attached means no comparison starts here;
			// Load starts the first one.
			this.toolHistories.SelectedIndex = 0;
			this.toolHistories.SelectedIndexChanged += new EventHandler(this.toolHistories_SelectedIndexChanged);

			//比較表示パネル 起動開始
			int colWidth = this.SplittableWidth(2);	//2分割 左右半々に分ける

			//左
			this._panel1 = new diff.PanelViewer(DockStyle.Left, colWidth, 0);
			//右
			this._panel2 = new diff.PanelViewer(DockStyle.Fill);

			//ドッキング
			this.mainwrap.Controls.Add(this._panel2);	//[2]右
			// Add order sets the docking order of these three controls, so reordering them can
			// change which panel takes the remaining space.
			this.mainwrap.Controls.Add(new diff.ExSplitter());	//[1]分割
			this.mainwrap.Controls.Add(this._panel1);	//[0]左

			//比較表示パネル 起動完了

			this.ResumeLayout();
		}

		/// <summary>
		/// 世代が変更されたときの動作
		/// </summary>
		private void toolHistories_SelectedIndexChanged(object sender, EventArgs e)
		{
			//[0]に戻った時
			if (this.toolHistories.SelectedIndex == 0)
			{
				// Must come before RunWorkerAsync, because it disables the drop-down and other
				// triggers; starting the worker again while it is busy would throw.
				this.StartCompareActions();	//開始
				this._rootSourcePath = this._backup +Path.DirectorySeparatorChar+ this._baseHist.Name;
				this._rootTargetPath = this._monitor;
				this.bgwork.RunWorkerAsync(new diff.WorkerArguments(this._rootSourcePath, this._rootTargetPath));

				return;
			}

			// Drop-down positions after 0 skip the base generation, so the generation is found
			// again from its date text instead of by index.
			String temp = (String)this.toolHistories.SelectedItem;
			//日付順に従っているが、念のため取得し直してみる
			DateTime d;
			// If the text does not parse, or no History Date equals it exactly, nothing runs and
			// the controls stay enabled.
			if (DateTime.TryParse(temp, out d))
			{
				// An empty value after the loop means no generation matched.
				String path = "";	//世代先
				foreach (History h in this._hists)
				{
					if (h.Date.CompareTo(d) == 0)
					{
						path = h.Name;
						break;
					}
				}
				if (path != "")
				{
					this.StartCompareActions();	//開始
					this._rootSourcePath = this._backup + Path.DirectorySeparatorChar + this._baseHist.Name;
					// Both sides are backup folders here, unlike the index-0 case, which compares
					// against the monitored folder.
					this._rootTargetPath = this._backup + Path.DirectorySeparatorChar + path;
					this.bgwork.RunWorkerAsync(new diff.WorkerArguments(this._rootSourcePath, this._rootTargetPath));
				}
			}
		}

		/// <summary>
		/// 開いた時
		/// </summary>
		private void FormCompare_Load(object sender, EventArgs e)
		{
			// First comparison: base generation on the left, monitored folder on the right.
			this.StartCompareActions();	//開始
			this._rootSourcePath = this._backup +Path.DirectorySeparatorChar+ this._baseHist.Name;
			this._rootTargetPath = this._monitor;
			this.bgwork.RunWorkerAsync(new diff.WorkerArguments(this._rootSourcePath, this._rootTargetPath));
		}

		/// <summary>
		/// 画面上のどこに開くのか指定する。
		/// </summary>
		public void SetLocation(Point pt)
		{
			// Sets the outer position in screen pixels; call it before showing for the form to
			// open there.
			this.Left = pt.X;
			this.Top = pt.Y;
		}

		/// <summary>
		/// チェック対象がフォルダの場合、次を比較
		/// データ数
		/// 各パス
		/// ファイルの場合、次を比較
		/// リンク先
		/// 最終更新日
		/// 除くアクセス日
		/// </summary>
		private Boolean CompareTo(diff.Difference src, diff.Difference trg)
		{
			// Returns true at the first difference found. Two files count as equal when their
			// paths relative to their roots and their last-write times match; contents are not
			// read. Two folders count as equal only if every subfolder and file below matches the
			// same way, checked recursively. A pair that is neither two files nor two folders
			// counts as different.
			if (System.IO.File.Exists(src.Path) && System.IO.File.Exists(trg.Path))
			{
				//比較1 パス
				if (src.Path.Replace(src.Root, "") != trg.Path.Replace(trg.Root, ""))	//リンク部分は除く必要がある
					return true;
				//比較2 更新日時
				if (!utils.DataCasts.IsSameTime(System.IO.File.GetLastWriteTime(src.Path), System.IO.File.GetLastWriteTime(trg.Path)))
					return true;
			}
			else if (System.IO.Directory.Exists(src.Path) && System.IO.Directory.Exists(trg.Path))
			{
				// Only one level is listed here; deeper levels are reached by the recursive call
				// below.
				String[] srcPaths = System.IO.Directory.GetDirectories(src.Path, "*", System.IO.SearchOption.TopDirectoryOnly);
				String[] trgPaths = System.IO.Directory.GetDirectories(trg.Path, "*", System.IO.SearchOption.TopDirectoryOnly);
				//共通データにまとめておく
				List<diff.Difference> dirs = new List<diff.Difference>();
				// Every left subfolder becomes a row; right-only names are appended after them, so
				// row order is left order followed by right-only names.
				for (int i = 0; i < srcPaths.Length; i++)
				{
					dirs.Add(new diff.Difference(srcPaths[i], src.Path, diff.DifferenceTypes.None));
				}
				for (int i = 0; i < trgPaths.Length; i++)
				{
					Boolean duplicated = false;
					for (int j = 0; j < srcPaths.Length; j++)
					{
						// Names are compared with ordinary case-sensitive string equality, so
						// names differing only in letter case count as two separate entries.
						if (System.IO.Path.GetFileName(srcPaths[j]) == System.IO.Path.GetFileName(trgPaths[i]))
						{
							duplicated = true;
							break;
						}
					}
					//重複しないものだけ
					if(!duplicated)
						dirs.Add(new diff.Difference(trgPaths[i], trg.Path, diff.DifferenceTypes.None));
				}
				//左右のデータ数は合わせたほうがいい
				diff.Difference[] srcArray = new diff.Difference[dirs.Count];
				diff.Difference[] trgArray = new diff.Difference[dirs.Count];

				// Each row is looked up again on both sides by name to find whether it exists
				// left, right or both.
				for (int i = 0; i < dirs.Count; i++)
				{
					String srcName = "";
					for (int j = 0; j < srcPaths.Length; j++)
					{
						if (dirs[i].Name == System.IO.Path.GetFileName(srcPaths[j]))
						{
							srcName = System.IO.Path.GetFileName(srcPaths[j]);
							break;
						}
					}
					if (srcName != "")
					//左側に存在する場合
					{
						srcArray[i] = new diff.Difference(src.Path + Path.DirectorySeparatorChar + srcName, src.Path, diff.DifferenceTypes.None);
					}
					else
					//存在しないので空データとして保持
					{
						// Placeholder for a name missing on the left: it keeps the right-hand path
						// and root, marked Remove.
						srcArray[i] = new diff.Difference(dirs[i].Path, trg.Path, diff.DifferenceTypes.Remove);
					}

					String trgName = "";
					for (int j = 0; j < trgPaths.Length; j++)
					{
						if (dirs[i].Name == System.IO.Path.GetFileName(trgPaths[j]))
						{
							trgName = System.IO.Path.GetFileName(trgPaths[j]);
							break;
						}
					}
					if (trgName != "")
					//右側に存在する場合
					{
						trgArray[i] = new diff.Difference(trg.Path + Path.DirectorySeparatorChar + trgName, trg.Path, diff.DifferenceTypes.None);
					}
					else
					//存在しないので空データとして保持
					{
						trgArray[i] = new diff.Difference(dirs[i].Path, src.Path, diff.DifferenceTypes.Remove);
					}

					//データがありあつ
					if (srcName != "" && trgName != "")
					{
						// Recurses into a matched subfolder pair; a difference at any depth ends
						// the whole check at once.
						if(CompareTo(srcArray[i], trgArray[i]))
							return true;	//即時脱出
					}
					else if (srcName != "" && trgName == "")
					{
						// Present on only one side, which is always a difference.
						return true;	//即時脱出
					}
					else if (srcName == "" && trgName != "")
					{
						return true;	//即時脱出
					}
				}

				//ファイル
				srcPaths = System.IO.Directory.GetFiles(src.Path, "*", System.IO.SearchOption.TopDirectoryOnly);
				// Files are checked only after every subfolder matched; the same merge and lookup
				// steps follow.
				trgPaths = System.IO.Directory.GetFiles(trg.Path, "*", System.IO.SearchOption.TopDirectoryOnly);
				//共通データにまとめておく
				List<diff.Difference> files = new List<diff.Difference>();
				for (int i = 0; i < srcPaths.Length; i++)
				{
					files.Add(new diff.Difference(srcPaths[i], src.Path, diff.DifferenceTypes.None));
				}
				for (int i = 0; i < trgPaths.Length; i++)
				{
					Boolean duplicated = false;
					for (int j = 0; j < srcPaths.Length; j++)
					{
						if (System.IO.Path.GetFileName(srcPaths[j]) == System.IO.Path.GetFileName(trgPaths[i]))
						{
							duplicated = true;
							break;
						}
					}
					//重複しないものだけ
					if(!duplicated)
						files.Add(new diff.Difference(trgPaths[i], trg.Path, diff.DifferenceTypes.None));
				}
				//左右のデータ数は合わせたほうがいい
				srcArray = new diff.Difference[files.Count];
				trgArray = new diff.Difference[files.Count];

				for (int i = 0; i < files.Count; i++)
				{
					String srcName = "";
					for (int j = 0; j < srcPaths.Length; j++)
					{
						if (files[i].Name == System.IO.Path.GetFileName(srcPaths[j]))
						{
							srcName = System.IO.Path.GetFileName(srcPaths[j]);
							break;
						}
					}
					if (srcName != "")
					//左側に存在する場合
					{
						srcArray[i] = new diff.Difference(src.Path + Path.DirectorySeparatorChar + srcName, src.Path, diff.DifferenceTypes.None);
					}
					else
					//存在しないので空データとして保持
					{
						srcArray[i] = new diff.Difference(files[i].Path, trg.Path, diff.DifferenceTypes.Remove);
					}

					String trgName = "";
					for (int j = 0; j < trgPaths.Length; j++)
					{
						if (files[i].Name == System.IO.Path.GetFileName(trgPaths[j]))
						{
							trgName = System.IO.Path.GetFileName(trgPaths[j]);
							break;
						}
					}
					if (trgName != "")
					//右側に存在する場合
					{
						trgArray[i] = new diff.Difference(trg.Path + Path.DirectorySeparatorChar + trgName, trg.Path, diff.DifferenceTypes.None);
					}
					else
					//存在しないので空データとして保持
					{
						trgArray[i] = new diff.Difference(files[i].Path, src.Path, diff.DifferenceTypes.Remove);
					}

					//データがありあつ
					if (srcName != "" && trgName != "")
					{
						if(CompareTo(srcArray[i], trgArray[i]))
							return true;	//即時脱出
					}
					else if (srcName != "" && trgName == "")
					{
						return true;	//即時脱出
					}
					else if (srcName == "" && trgName != "")
					{
						return true;	//即時脱出
					}
				}
			}
			else
				return true;	//パスがそもそも異なる場合

			// Reached only when both folders matched in every subfolder and file, or when two
			// files matched in relative path and time.
			return false;
		}

		/// <summary>
		/// Puts the form into its busy state before every RunWorkerAsync call; FinishCompareActions
		/// undoes it when the worker completes.
		/// </summary>
		private void StartCompareActions()
		{
			//カーソルを変更する
			this.Cursor = Cursors.WaitCursor;

			//前後にジャンプを不許可
			this.btnLower.Enabled = false;
			this.btnUpper.Enabled = false;
			this.btnParentDir.Enabled = false;

			this.toolHistories.Enabled = false;

			//クリア
			this._panel1.Controls.Clear();
			this._panel2.Controls.Clear();

			//クリア
			if (this._fv1 != null)
			{
				this._fv1.ItemClicked -= new EventHandler(this.FileViewer_ItemClicked);
				this._fv1.Dispose();
				this._fv1 = null;
			}
			if (this._fv2 != null)
			{
				this._fv2.ItemClicked -= new EventHandler(this.FileViewer_ItemClicked);
				this._fv2.Dispose();
				this._fv2 = null;
			}

			this.progress.Visible = true;
			this.statusCompareCount.Text = "解析中...";
		}

		/// <summary>
		/// count is the worker's difference count, or -1 when the run failed or was cancelled.
		/// </summary>
		private void FinishCompareActions(Int32 count)
		{
			// With no differences, or after a failure (-1), there is nothing to step through, so
			// both jump buttons stay off.
			this.btnLower.Enabled = 0 < count;
			this.btnUpper.Enabled = 0 < count;

			// Going up is allowed only when both current paths differ from the starting pair;
			// _currentWorker is set only after a successful run, so a failed run keeps the
			// previous state.
			if (this._currentWorker != null)
				this.btnParentDir.Enabled = (this._currentWorker.SourcePath != this._rootSourcePath && this._currentWorker.TargetPath != this._rootTargetPath);

			this.toolHistories.Enabled = true;
			
			this.progress.Visible = false;
			// E.g. a count of 1234 shows as "相違数：1,234"; -1 clears the label.
			this.statusCompareCount.Text = (0 <= count) ? String.Format("相違数：{0:#,0}", count) : "";

			this.Cursor = Cursors.Default;
		}

		/// <summary>
		/// 分割可能な横幅を計算、渡された割合から計算
		/// 実際の分割には、この値から＋Splitterを長さを加える必要がある
		/// </summary>
		private Int32 SplittableWidth(Int32 split)
		{
			// Integer division; the remainder is dropped.
			return this.Width / split;
		}

		///////////////////////////////////////////////////////////////
		//非同期 比較
		///////////////////////////////////////////////////////////////
		private void bgwork_DoWork(object sender, DoWorkEventArgs e)
		{
			// Runs on a worker thread, so only args is touched here and controls are left alone;
			// results go back through e.Result.
			diff.WorkerArguments args = (diff.WorkerArguments)e.Argument;
			try
			{
				//チェック1
				if (!System.IO.Directory.Exists(args.SourcePath))
					throw new Exception(args.SourcePath + "がありません");
				// A missing folder on either side is reported as an exception message before any
				// listing is done.
				if (!System.IO.Directory.Exists(args.TargetPath))
					throw new Exception(args.TargetPath + "がありません");

				//比較 ディレクトリ
				String[] srcPaths = System.IO.Directory.GetDirectories(args.SourcePath, "*", System.IO.SearchOption.TopDirectoryOnly);
				// Only the top level of each side is listed; each subfolder row is judged below
				// with the recursive CompareTo.
				String[] trgPaths = System.IO.Directory.GetDirectories(args.TargetPath, "*", System.IO.SearchOption.TopDirectoryOnly);
				//共通データにまとめておく
				List<diff.Difference> dirs = new List<diff.Difference>();
				// The row list holds every source name, then each target name not already present;
				// e.g. source {a,b} and target {b,c} give rows a, b, c.
				for (int i = 0; i < srcPaths.Length; i++)
				{
					dirs.Add(new diff.Difference(srcPaths[i], args.SourcePath, diff.DifferenceTypes.None));
				}
				for (int i = 0; i < trgPaths.Length; i++)
				{
					Boolean duplicated = false;
					for (int j = 0; j < srcPaths.Length; j++)
					{
						// Case-sensitive name match, as in CompareTo.
						if (System.IO.Path.GetFileName(srcPaths[j]) == System.IO.Path.GetFileName(trgPaths[i]))
						{
							duplicated = true;
							break;
						}
					}
					//重複しないものだけ
					if(!duplicated)
						dirs.Add(new diff.Difference(trgPaths[i], args.TargetPath, diff.DifferenceTypes.None));
				}
				//左右のデータ数は合わせたほうがいい
				args.SourceDirs = new diff.Difference[dirs.Count];
				// Both arrays have one slot per row, so a row index names the same entry on both
				// sides; the click handler and the jump buttons rely on this alignment.
				args.TargetDirs = new diff.Difference[dirs.Count];
				for (int i = 0; i < dirs.Count; i++)
				{
					String srcName = "";
					for (int j = 0; j < srcPaths.Length; j++)
					{
						if (dirs[i].Name == System.IO.Path.GetFileName(srcPaths[j]))
						{
							srcName = System.IO.Path.GetFileName(srcPaths[j]);
							break;
						}
					}
					// A name missing on the source side gets a Remove placeholder that carries the
					// target's path and root, so both arrays stay the same length.
					args.SourceDirs[i] = (srcName != "")
						? new diff.Difference(args.SourcePath + Path.DirectorySeparatorChar + srcName, args.SourcePath, diff.DifferenceTypes.None)
						: new diff.Difference(dirs[i].Path, args.TargetPath, diff.DifferenceTypes.Remove);

					String trgName = "";
					for (int j = 0; j < trgPaths.Length; j++)
					{
						if (dirs[i].Name == System.IO.Path.GetFileName(trgPaths[j]))
						{
							trgName = System.IO.Path.GetFileName(trgPaths[j]);
							break;
						}
					}
					args.TargetDirs[i] = (trgName != "")
						? new diff.Difference(args.TargetPath + Path.DirectorySeparatorChar + trgName, args.TargetPath, diff.DifferenceTypes.None)
						: new diff.Difference(dirs[i].Path, args.SourcePath, diff.DifferenceTypes.Remove);

					//データがありあつ
					if (srcName != "" && trgName != "")
					{
						// Only matched pairs are checked recursively; a difference marks both
						// sides Change.
						if (this.CompareTo(args.SourceDirs[i], args.TargetDirs[i]))
							{args.SourceDirs[i].Type = diff.DifferenceTypes.Change; args.TargetDirs[i].Type = diff.DifferenceTypes.Change;}
					}
					else if (srcName != "" && trgName == "")
						args.SourceDirs[i].Type = diff.DifferenceTypes.Add;
					else if (srcName == "" && trgName != "")
						args.TargetDirs[i].Type = diff.DifferenceTypes.Add;
				}

				//比較 ファイル
				srcPaths = System.IO.Directory.GetFiles(args.SourcePath, "*", System.IO.SearchOption.TopDirectoryOnly);
				trgPaths = System.IO.Directory.GetFiles(args.TargetPath, "*", System.IO.SearchOption.TopDirectoryOnly);
				//共通データにまとめておく
				List<diff.Difference> files = new List<diff.Difference>();
				for (int i = 0; i < srcPaths.Length; i++)
				{
					files.Add(new diff.Difference(srcPaths[i], args.SourcePath, diff.DifferenceTypes.None));
				}
				for (int i = 0; i < trgPaths.Length; i++)
				{
					Boolean duplicated = false;
					for (int j = 0; j < srcPaths.Length; j++)
					{
						if (System.IO.Path.GetFileName(srcPaths[j]) == System.IO.Path.GetFileName(trgPaths[i]))
						{
							duplicated = true;
							break;
						}
					}
					//重複しないものだけ
					if(!duplicated)
						files.Add(new diff.Difference(trgPaths[i], args.TargetPath, diff.DifferenceTypes.None));
				}
				//左右のデータ数は合わせたほうがいい
				args.SourceFiles = new diff.Difference[files.Count];
				args.TargetFiles = new diff.Difference[files.Count];

				for (int i = 0; i < files.Count; i++)
				{
					String srcName = "";
					for (int j = 0; j < srcPaths.Length; j++)
					{
						if (files[i].Name == System.IO.Path.GetFileName(srcPaths[j]))
						{
							srcName = System.IO.Path.GetFileName(srcPaths[j]);
							break;
						}
					}
					args.SourceFiles[i] = (srcName != "")
						? new diff.Difference(args.SourcePath + Path.DirectorySeparatorChar + srcName, args.SourcePath, diff.DifferenceTypes.None)
						: new diff.Difference(files[i].Path, args.TargetPath, diff.DifferenceTypes.Remove);

					String trgName = "";
					for (int j = 0; j < trgPaths.Length; j++)
					{
						if (files[i].Name == System.IO.Path.GetFileName(trgPaths[j]))
						{
							trgName = System.IO.Path.GetFileName(trgPaths[j]);
							break;
						}
					}
					args.TargetFiles[i] = (trgName != "")
						? new diff.Difference(args.TargetPath + Path.DirectorySeparatorChar + trgName, args.TargetPath, diff.DifferenceTypes.None)
						: new diff.Difference(files[i].Path, args.SourcePath, diff.DifferenceTypes.Remove);

					//データがありあつ
					if (srcName != "" && trgName != "")
					{
						if (this.CompareTo(args.SourceFiles[i], args.TargetFiles[i]))
							{args.SourceFiles[i].Type = diff.DifferenceTypes.Change; args.TargetFiles[i].Type = diff.DifferenceTypes.Change;}
					}
					else if (srcName != "" && trgName == "")
						args.SourceFiles[i].Type = diff.DifferenceTypes.Add;
					else if (srcName == "" && trgName != "")
						args.TargetFiles[i].Type = diff.DifferenceTypes.Add;
				}

				//まとめて相違数取得
				foreach (diff.Difference d in args.SourceDirs)
				{
					// Counts source-side rows only: a source-only row is Add and a target-only row
					// has a Remove placeholder here, so every differing row is counted once. With
					// rows a, b, c above and b unchanged, the count is 2.
					if (d.Type != diff.DifferenceTypes.None)
						args.CompareCount++;
				}
				// Files are counted the same way and added to the folder count.
				foreach (diff.Difference d in args.SourceFiles)
				{
					if (d.Type != diff.DifferenceTypes.None)
						args.CompareCount++;
				}

				//引数受け渡し
				e.Result = args;
			}
			catch (Exception ex)
			{
				//エラー受け渡し
				e.Result = ex;
			}
		}

		/// <summary>
		/// Runs on the UI thread after DoWork. Errors arrive as an Exception in e.Result rather
		/// than in e.Error, because DoWork catches them itself.
		/// </summary>
		private void bgwork_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
		{
			// Stays -1 on cancellation or error, which blanks the status label and disables the
			// jump buttons.
			Int32 count = -1;
			if (!e.Cancelled)
			{
				///エラーあり
				if (e.Result is Exception)
				{
					// The message is the text built in DoWork, e.g. a missing-folder message.
					Exception ex = (Exception)e.Result;
					MessageBox.Show(ex.Message, "エラー", MessageBoxButtons.OK, MessageBoxIcon.Error);
				}
				///エラーなし
				else if(e.Result is diff.WorkerArguments)
				{
					diff.WorkerArguments args = (diff.WorkerArguments)e.Result;
					this.SuspendLayout();
					//左右それぞれ初期化
					this._fv1 = new diff.FileViewer(args.SourcePath);
					this._fv2 = new diff.FileViewer(args.TargetPath);
					//左右それぞれ追加
					foreach (diff.Difference d in args.SourceDirs)
					{
						this._fv1.Add(d.Path, d.Type);
					}
					foreach (diff.Difference d in args.TargetDirs)
					{
						this._fv2.Add(d.Path, d.Type);
					}
					// Folders are added before files on both sides, so row i names the same entry
					// in both viewers.
					foreach (diff.Difference d in args.SourceFiles)
					{
						this._fv1.Add(d.Path, d.Type);
					}
					foreach (diff.Difference d in args.TargetFiles)
					{
						this._fv2.Add(d.Path, d.Type);
					}
					//左右それぞれチェックボックスイベント
					this._fv1.ItemClicked += new EventHandler(FileViewer_ItemClicked);
					this._fv2.ItemClicked += new EventHandler(FileViewer_ItemClicked);
					//左右それぞれ動作連携
					this._fv1.Sync = this._fv2;
					this._fv2.Sync = this._fv1;

					//左右それぞれ パネルに追加
					this._panel1.AddComponent(this._fv1);
					this._panel2.AddComponent(this._fv2);

					//比較結果
					count = args.CompareCount;

					this.ResumeLayout();

					// Kept for the parent-folder button and its enabled check; updated only on
					// success.
					this._currentWorker = args;
				}
			}
			this.FinishCompareActions(count);
		}

		/// <summary>
		/// 再比較
		/// </summary>
		private void FileViewer_ItemClicked(object sender, EventArgs e)
		{
			// Only the first selected row is used.
			diff.FileViewer fv = (diff.FileViewer)sender;
			//選択中のアイテムを取得する
			if (0 < fv.SelectedItems.Count)
			{
				// Rows painted with the Add or Remove background exist on only one side, so there
				// is no pair to open.
				ListViewItem item = fv.SelectedItems[0];
				//リストの背景色かチェックしておく
				if (item.BackColor == diff.CompareColors.Remove.Back || item.BackColor == diff.CompareColors.Add.Back)
					return;
				//両方のサブアイテム5を参照し、サブアイテムそれぞれから、フルパス
				String src = this._fv1.Items[item.Index].SubItems[4].Text;
				// Reads the same row index from both viewers, relying on the row alignment built
				// in DoWork.
				String trg = this._fv2.Items[item.Index].SubItems[4].Text;
				//フォルダの場合
				if (!File.Exists(src) && Directory.Exists(src) && !File.Exists(trg) && Directory.Exists(trg))
				{
					//再度比較
					this.StartCompareActions();	//開始
					this.bgwork.RunWorkerAsync(new diff.WorkerArguments(src, trg));
				}
			}
		}

		/// <summary>
		/// DoWork here never calls ReportProgress, so this handler has nothing to do.
		/// </summary>
		private void bgwork_ProgressChanged(object sender, ProgressChangedEventArgs e)
		{
			//変化なし
		}

		/// <summary>
		/// リストアイテムの下の相違箇所へ移動する
		/// </summary>
		private void btnLower_Click(object sender, EventArgs e)
		{
			// Both viewers exist only after a successful comparison.
			if (this._fv1 != null && this._fv2 != null)
			{
				// Falls back to the right viewer whenever the left one lacks focus.
				diff.FileViewer focusedView = (this._fv1.Focused) ? this._fv1 : this._fv2;

				Int32 start = -1;
				// A selection ending at row 0 is not taken as a start, so that case also uses the
				// larger selection end of the two viewers.
				if (0 < focusedView.SelectedIndexEnd)
					start = focusedView.SelectedIndexEnd;
				else
				{
					Int32 s1 = this._fv1.SelectedIndexEnd;
					Int32 s2 = this._fv2.SelectedIndexEnd;
					start = ((s1 > s2) ? s1 : s2);
				}

				if (0 <= start)
				{
					Int32 focus = -1;
					// Only the left viewer's row colours are scanned; aligned rows make its
					// colours stand for both sides. E.g. from start 3, with row 4 unchanged and
					// row 5 coloured, row 5 is focused.
					for (int i = start + 1; i < this._fv1.Items.Count; i++)
					{
						if (this._fv1.Items[i].BackColor != diff.CompareColors.None.Back)
						{
							focus = i;
							break;
						}
					}
					// No coloured row below the start leaves the selection where it was.
					if (0 <= focus)
						this._fv1.FocusLine(focus, 0);
				}
			}
		}

		/// <summary>
		/// リストボックスの上の相違箇所へ移動する
		/// </summary>
		private void btnUpper_Click(object sender, EventArgs e)
		{
			if (this._fv1 != null && this._fv2 != null)
			{
				// Same viewer choice as the downward jump.
				diff.FileViewer focusedView = (this._fv1.Focused) ? this._fv1 : this._fv2;

				Int32 start = -1;
				// A selection starting at row 0 falls through to the branch below.
				if (0 < focusedView.SelectedIndex1st)
					start = focusedView.SelectedIndex1st;
				else
				{
					Int32 s1 = this._fv1.SelectedIndex1st;
					Int32 s2 = this._fv2.SelectedIndex1st;
					// Takes the smaller non-negative start: s1=-1, s2=4 gives 4; s1=2, s2=5 gives
					// 2; s1=5, s2=2 gives 2.
					start = ((s1 < 0)
						? s2
						: ((s2 < 0) ? s1 : ((0 <= s1 && s1 < s2) ? s1 : s2)));
				}

				if (0 <= start)
				{
					Int32 focus = -1;
					// Scans upward from the row above the start and stops at the first coloured
					// row.
					for (int i = start - 1; 0 <= i; i--)
					{
						if (this._fv1.Items[i].BackColor != diff.CompareColors.None.Back)
						{
							focus = i;
							break;
						}
					}
					if (0 <= focus)
						this._fv1.FocusLine(focus, 0);
				}
			}
		}

		private void btnParentDir_Click(object sender, EventArgs e)
		{
			// Same condition as the enabled check in FinishCompareActions, checked again at click
			// time.
			if (this._currentWorker != null && this._currentWorker.SourcePath != this._rootSourcePath && this._currentWorker.TargetPath != this._rootTargetPath)
			{
				//親のパスを取得
				String src = Directory.GetParent(this._currentWorker.SourcePath).FullName;
				// Both sides go up one level together, so the pair stays aligned as it was when
				// drilling down.
				String trg = Directory.GetParent(this._currentWorker.TargetPath).FullName;
				this.StartCompareActions();	//開始
				this.bgwork.RunWorkerAsync(new diff.WorkerArguments(src, trg));
			}
		}

		#region Windows フォーム デザイナで生成されたコード

		/// <summary>
		/// Owns toolTip1, the only component here created with this container, so Dispose releases
		/// it.
		/// </summary>
		private System.ComponentModel.IContainer components;
		private System.Windows.Forms.ToolStrip toolStrip1;
		private System.Windows.Forms.ToolStripComboBox toolHistories;
		private System.Windows.Forms.Panel mainwrap;
		private System.Windows.Forms.StatusStrip statusStrip1;
		private System.Windows.Forms.ToolStripProgressBar progress;
		/// <summary>
		/// Runs the comparison off the UI thread; its three handlers are attached in
		/// InitializeComponent.
		/// </summary>
		private System.ComponentModel.BackgroundWorker bgwork;
		#endregion
		private System.Windows.Forms.ToolStripButton btnLower;
		private System.Windows.Forms.ToolStripButton btnUpper;
		private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
		private System.Windows.Forms.ToolStripStatusLabel statusCompareCount;
		private System.Windows.Forms.ToolStripButton btnParentDir;
		private System.Windows.Forms.ToolTip toolTip1;

		/// <summary>
		/// 使用中のリソースをすべてクリーンアップします。
		/// </summary>
		/// <param name="disposing">マネージ リソースを破棄する場合は true を指定し、その他の場合は false を指定します。</param>
		protected override void Dispose(bool disposing)
		{
			// Disposes the designer container only when called with disposing set to true.
			if(disposing && (components != null))
			{
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		/// <summary>
		/// デザイナ サポートに必要なメソッドです。このメソッドの内容を 
		/// コード エディタで変更しないでください。
		/// </summary>
		private void InitializeComponent()
		{
			this.components = new System.ComponentModel.Container();
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FormCompare));
			this.toolStrip1 = new System.Windows.Forms.ToolStrip();
			this.btnLower = new System.Windows.Forms.ToolStripButton();
			this.btnUpper = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.btnParentDir = new System.Windows.Forms.ToolStripButton();
			this.toolHistories = new System.Windows.Forms.ToolStripComboBox();
			this.mainwrap = new System.Windows.Forms.Panel();
			this.statusStrip1 = new System.Windows.Forms.StatusStrip();
			this.progress = new System.Windows.Forms.ToolStripProgressBar();
			this.statusCompareCount = new System.Windows.Forms.ToolStripStatusLabel();
			this.bgwork = new System.ComponentModel.BackgroundWorker();
			this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
			this.toolStrip1.SuspendLayout();
			this.statusStrip1.SuspendLayout();
			this.SuspendLayout();
			// 
			// toolStrip1
			// 
			this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.btnLower,
            this.btnUpper,
            this.toolStripSeparator1,
            this.btnParentDir,
            this.toolHistories});
			this.toolStrip1.Location = new System.Drawing.Point(0, 0);
			this.toolStrip1.Name = "toolStrip1";
			this.toolStrip1.Size = new System.Drawing.Size(454, 26);
			this.toolStrip1.TabIndex = 0;
			this.toolStrip1.Text = "toolStrip1";
			// 
			// btnLower
			// 
			this.btnLower.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnLower.Image = global::every_back.Properties.Resources.CompareLower;
			this.btnLower.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnLower.Name = "btnLower";
			this.btnLower.Size = new System.Drawing.Size(23, 23);
			this.btnLower.Text = "下の相違箇所へ移動";
			this.btnLower.Click += new System.EventHandler(this.btnLower_Click);
			// 
			// btnUpper
			// 
			this.btnUpper.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnUpper.Image = global::every_back.Properties.Resources.CompareUpper;
			this.btnUpper.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnUpper.Name = "btnUpper";
			this.btnUpper.Size = new System.Drawing.Size(23, 23);
			this.btnUpper.Text = "上の相違箇所へ移動";
			this.btnUpper.Click += new System.EventHandler(this.btnUpper_Click);
			// 
			// toolStripSeparator1
			// 
			this.toolStripSeparator1.Name = "toolStripSeparator1";
			this.toolStripSeparator1.Size = new System.Drawing.Size(6, 26);
			// 
			// btnParentDir
			// 
			this.btnParentDir.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
			this.btnParentDir.Image = global::every_back.Properties.Resources.GoToParentFolderHS;
			this.btnParentDir.ImageTransparentColor = System.Drawing.Color.Magenta;
			this.btnParentDir.Name = "btnParentDir";
			this.btnParentDir.Size = new System.Drawing.Size(23, 23);
			this.btnParentDir.Text = "1階層上のフォルダへ移動";
			this.btnParentDir.Click += new System.EventHandler(this.btnParentDir_Click);
			// 
			// toolHistories
			// 
			this.toolHistories.Alignment = System.Windows.Forms.ToolStripItemAlignment.Right;
			this.toolHistories.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
			this.toolHistories.Name = "toolHistories";
			this.toolHistories.Size = new System.Drawing.Size(150, 26);
			// 
			// mainwrap
			// 
			this.mainwrap.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom) 
            | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
			this.mainwrap.Location = new System.Drawing.Point(0, 25);
			this.mainwrap.Name = "mainwrap";
			this.mainwrap.Size = new System.Drawing.Size(454, 319);
			this.mainwrap.TabIndex = 1;
			// 
			// statusStrip1
			// 
			this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.progress,
            this.statusCompareCount});
			this.statusStrip1.Location = new System.Drawing.Point(0, 346);
			this.statusStrip1.Name = "statusStrip1";
			this.statusStrip1.Size = new System.Drawing.Size(454, 23);
			this.statusStrip1.TabIndex = 2;
			this.statusStrip1.Text = "statusStrip1";
			// 
			// progress
			// 
			this.progress.MarqueeAnimationSpeed = 150;
			this.progress.Name = "progress";
			this.progress.Size = new System.Drawing.Size(100, 17);
			this.progress.Style = System.Windows.Forms.ProgressBarStyle.Marquee;
			this.progress.Visible = false;
			// 
			// statusCompareCount
			// 
			this.statusCompareCount.Name = "statusCompareCount";
			this.statusCompareCount.Size = new System.Drawing.Size(20, 18);
			this.statusCompareCount.Text = "　";
			// 
			// bgwork
			// 
			this.bgwork.WorkerReportsProgress = true;
			this.bgwork.WorkerSupportsCancellation = true;
			this.bgwork.DoWork += new System.ComponentModel.DoWorkEventHandler(this.bgwork_DoWork);
			this.bgwork.ProgressChanged += new System.ComponentModel.ProgressChangedEventHandler(this.bgwork_ProgressChanged);
			this.bgwork.RunWorkerCompleted += new System.ComponentModel.RunWorkerCompletedEventHandler(this.bgwork_RunWorkerCompleted);
			// 
			// FormCompare
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(454, 369);
			this.Controls.Add(this.statusStrip1);
			this.Controls.Add(this.mainwrap);
			this.Controls.Add(this.toolStrip1);
			this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
			this.Name = "FormCompare";
			this.ShowIcon = false;
			this.Text = "比較";
			this.Load += new System.EventHandler(this.FormCompare_Load);
			this.toolStrip1.ResumeLayout(false);
			this.toolStrip1.PerformLayout();
			this.statusStrip1.ResumeLayout(false);
			this.statusStrip1.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

		}
	}
}
