/*
 * Carries the two folders being compared into background work, together with the Difference arrays
 * for the source and target folders and files and a progress count. The constructor sets only the
 * two paths and the count; the four arrays stay null until assigned.
 */
using System.Windows.Forms;

namespace every_back.ixmeren.diff {
    internal class WorkerArguments {
        /// <summary>
        /// 差分チェック開始位置（コンボボックスで指定されている値）
        /// </summary>
        internal string SourcePath { get; set; }
        /// <summary>
        /// The folder to compare against, set from the constructor's second argument.
        /// </summary>
        internal string TargetPath { get; set; }

        /// <summary>
        /// 比較元ディレクトリ一覧
        /// 比較先ディレクトリ一覧
        /// </summary>
        internal Difference[] SourceDirs { get; set; }
        internal Difference[] TargetDirs { get; set; }

        /// <summary>
        /// 比較元ファイル一覧
        /// 比較先ふぁいる一覧
        /// </summary>
        internal Difference[] SourceFiles { get; set; }
        internal Difference[] TargetFiles { get; set; }

        /// <summary>
        /// バックグラウンドプロセス経過
        /// </summary>
        internal int CompareCount { get; set; }

        internal WorkerArguments(string src, string trg) {
            this.SourcePath = src;
            this.TargetPath = trg;
            this.CompareCount = 0;
        }
    }
}
