/*
 * Static helpers for backup and restore: recursive copying of a file or folder tree,
 * gzip-compressing each file to a ".tcgz" file on store and expanding such files on restore, with
 * creation, write and access times copied to every result. The copy routines share the TaskConfig
 * passed by ref and check IsCancel between files, between folders and after each block of up to 1
 * MiB read, and a cancelled file is deleted rather than left partly written. Further helpers check
 * a tree for files that cannot be opened or are read-only, clear read-only flags, look for invalid
 * name characters and test whether one folder lies above another.
 */
using System;
using System.IO;
using System.Windows.Forms;
using System.Text.RegularExpressions;
using System.Security.Cryptography;

using every_back.ixmeren.task;


namespace every_back.ixmeren.utils {
    /// <summary>
    /// ファイルプロセスマネージャ
    /// </summary>
    public class FileProcessManager {
        /// <summary>
        /// 使用中のファイルが無いことを確認します
        /// </summary>
        /// <param name="path">検査親(フォルダ)</param>
        /// <returns>すべてのファイルが使用可能な場合はtrue
        /// どれかひとつでも使用中なファイルがあれば直ちにfalseを返却</returns>
        public static bool IsNotUsed(string path, ref TaskConfig conf, out string exFile) {
            // Opens every file under path, recursively, for read-write, and stops at the first one
            // that fails. Only a failed open writes that file's name to exFile. Cancelling stops
            // the scan and returns the result so far, so a cancel before any failure returns true.
            // GetFiles is outside the try, so a missing folder throws.
            bool flag = true;
            exFile = "";
            foreach (string f in Directory.GetFiles(path, "*", SearchOption.AllDirectories)) {
                if (conf.IsCancel) break;
                FileStream fs = null;
                try {
                    fs = new FileStream(f, FileMode.Open, FileAccess.ReadWrite);
                    if (!fs.CanWrite) flag = false;
                }
                catch {
                    exFile = Path.GetFileName(f);
                    flag = false;
                }
                finally {
                    if (fs != null) fs.Dispose();
                }
                if (!flag) break;
            }
            return flag;
        }

        /// <summary>
        /// フォルダからフォルダを復元する
        /// </summary>
        /// <param name="src">バックアップ元階層</param>
        /// <param name="dest">バックアップ先階層</param>
        public static void CopyRestore(string src, string dest, ref TaskConfig conf) {
            // src may be a folder or a single file; dest is always the folder that receives the
            // result.
            if (conf.IsCancel) return;

            try {
                // ディレクトリ（存在しなければ生成）
                if (!Directory.Exists(dest)) {
                    Directory.CreateDirectory(dest);
                    SetDirectoryAttributes(src, dest);
                }

                // ファイル（存在しなければ生成）
                if (!File.Exists(src)) {
                    if (dest[dest.Length - 1] != Path.DirectorySeparatorChar) {
                        dest += Path.DirectorySeparatorChar;
                    }
                    foreach (string sf in Directory.GetFiles(src)) {
                        if (conf.IsCancel) break;
                        // 圧縮ファイルだったら解凍する
                        if (Regex.IsMatch(sf, @"\.tcgz$", RegexOptions.Singleline)) {
                            Decompress(sf, dest + Path.GetFileName(sf), ref conf);
                        }
                        else {
                            CopyStream(sf, dest + Path.GetFileName(sf), ref conf);
                        }
                    }
                    // Subfolders are processed after the folder's own files, one recursive call
                    // each.
                    foreach (string sd in Directory.GetDirectories(src)) {
                        if (conf.IsCancel) break;
                        CopyRestore(sd, dest + Path.GetFileName(sd), ref conf);
                    }
                }
                else {
                    // Single-file restore: the file is placed directly inside dest.
                    if (Regex.IsMatch(src, @"\.tcgz$", RegexOptions.Singleline)) {
                        Decompress(src, Path.Combine(dest, Path.GetFileName(src)), ref conf);
                    }
                    else {
                        CopyStream(src, Path.Combine(dest, Path.GetFileName(src)), ref conf);
                    }
                }
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// フォルダからフォルダを保存する
        /// </summary>
        /// <param name="src">バックアップ元階層</param>
        /// <param name="dest">バックアップ先階層</param>
        public static void CopyStore(string src, string dest, ref TaskConfig conf) {
            // Same layout as CopyRestore, but compresses each file when IsCompressionSaving is
            // set.
            if (conf.IsCancel) return;

            try {
                // ディレクトリ（存在しなければ生成）
                if (!Directory.Exists(dest)) {
                    Directory.CreateDirectory(dest);
                    SetDirectoryAttributes(src, dest);
                }

                // ファイル（存在しなければ生成）
                if (!File.Exists(src)) {
                    if (dest[dest.Length - 1] != Path.DirectorySeparatorChar) {
                        dest += Path.DirectorySeparatorChar;
                    }
                    foreach (string sf in Directory.GetFiles(src)) {
                        if (conf.IsCancel) break;

                        // 圧縮する
                        if (conf.IsCompressionSaving) {
                            Compress(sf, dest + Path.GetFileName(sf), ref conf);
                        }
                        else {
                            CopyStream(sf, dest + Path.GetFileName(sf), ref conf);
                        }
                    }

                    // カレントディレクトリなたはこれにて終了
                    if (conf.IsCurrentDirectory) {
                        SetDirectoryAttributes(src, dest);
                        return;
                    }

                    // Subfolders are stored recursively before this folder's times are reset, so
                    // the reset is the last write to it.
                    foreach (string sd in Directory.GetDirectories(src)) {
                        if (conf.IsCancel) break;
                        CopyStore(sd, dest + Path.GetFileName(sd), ref conf);
                    }
                    SetDirectoryAttributes(src, dest); // 中身の複写で変わった更新日時を戻す(Monoでは作成日時＝更新日時)
                }
                else {
                    // Single-file store: the result goes directly inside dest, getting ".tcgz"
                    // added when compressed.
                    if (conf.IsCompressionSaving) {
                        Compress(src, Path.Combine(dest, Path.GetFileName(src)), ref conf);
                    }
                    else {
                        CopyStream(src, Path.Combine(dest, Path.GetFileName(src)), ref conf);
                    }
                }
            }
            catch (Exception ex) {
                throw ex;
            }
        }

        /// <summary>
        /// ファイルの複写を行う
        /// </summary>
        /// <param name="src">ファイル元階層</param>
        /// <param name="trg">ファイル複写先階層</param>
        private static void CopyStream(string src, string trg, ref TaskConfig conf) {
            // The buffer is 1 MiB (1,048,576 bytes). A 2.5 MiB file takes reads of 1, 1 and 0.5
            // MiB, and a read of 0 ends the loop.
            const int bufsize = 1048576;

            byte[] bytBuffer = new byte[bufsize];
            FileStream fsSource = null;
            FileStream fsTarget = null;

            try {
                fsSource = new FileStream(src, FileMode.Open, FileAccess.Read, FileShare.Read);
                // FileMode.Create truncates any existing target, so an older copy is replaced.
                fsTarget = new FileStream(trg, FileMode.Create, FileAccess.ReadWrite);

                int bytesRead = 0;
                while ((bytesRead = fsSource.Read(bytBuffer, 0, bytBuffer.Length)) > 0) {
                    // Cancel is checked after each read and before writing it, so at most one
                    // block is read without being written.
                    if (conf.IsCancel) break;
                    fsTarget.Write(bytBuffer, 0, bytesRead);
                }
                // Both streams are closed before deleting the target or setting its times; an open
                // handle could block the delete, and a later flush could change the write time
                // again.
                fsTarget.Close();
                fsSource.Close();

                // 中断した複写は途中までのファイルを残さない
                if (conf.IsCancel) File.Delete(trg);
                else SetFileAttributes(src, trg);
            }
            catch (IOException) {
                // メモ帳などが開いていると複写できないので別の方法にて
                try {
                    File.Copy(src, trg, true);
                    SetFileAttributes(src, trg);
                }
                catch (Exception ex) {
                    throw ex;
                }
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                if (fsTarget != null) fsTarget.Dispose();
                if (fsSource != null) fsSource.Dispose();
            }
        }
        /// <summary>
        /// ファイルの圧縮を行う
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        internal static void Compress(string source, string target, ref TaskConfig conf) {
            const int bufsize = 1048576;

            byte[] bytBuffer = new byte[bufsize];
            FileStream fsSource = null;
            FileStream fsTarget = null;
            System.IO.Compression.GZipStream gzipStream = null;

            try {
                // "D\a.txt" becomes "D\a.txt.tcgz".
                target += ".tcgz";
                fsSource = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
                fsTarget = new FileStream(target, FileMode.Create, FileAccess.ReadWrite);
                // The gzip stream writes into the target file, so the source bytes are read plain
                // and written compressed.
                gzipStream = new System.IO.Compression.GZipStream(fsTarget, System.IO.Compression.CompressionMode.Compress);

                int bytesRead = 0;
                while ((bytesRead = fsSource.Read(bytBuffer, 0, bytBuffer.Length)) > 0) {
                    if (conf.IsCancel) break;
                    gzipStream.Write(bytBuffer, 0, bytesRead);
                }
                // The gzip stream is closed first so that its remaining compressed data and footer
                // are written before the file is closed.
                gzipStream.Close();
                fsTarget.Close();
                fsSource.Close();

                // 中断した圧縮・解凍は途中までのファイルを残さない
                if (conf.IsCancel) File.Delete(target);
                else SetFileAttributes(source, target);
            }
            catch (IOException) {
                throw new Exception(source + "の圧縮コマンドが拒否されました。\r\nファイルへのアクセス権が付与されていない、\r\nまたはファイルが使用中の可能性があります。");
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                if (gzipStream != null) gzipStream.Dispose();
                if (fsTarget != null) fsTarget.Dispose();
                if (fsSource != null) fsSource.Dispose();
            }
        }
        /// <summary>
        /// ファイルの解凍を行う
        /// </summary>
        /// <param name="source"></param>
        /// <param name="target"></param>
        internal static void Decompress(string source, string target, ref TaskConfig conf) {
            const int bufsize = 1048576;

            byte[] bytBuffer = new byte[bufsize];
            FileStream fsSource = null;
            FileStream fsTarget = null;
            System.IO.Compression.GZipStream gzipStream = null;

            try {
                // Removes only a final ".tcgz", so "R\x.txt.tcgz" is restored as "R\x.txt".
                target = Regex.Replace(target, @"\.tcgz$", "", RegexOptions.Singleline);
                fsSource = new FileStream(source, FileMode.Open, FileAccess.Read, FileShare.Read);
                fsTarget = new FileStream(target, FileMode.Create, FileAccess.ReadWrite);
                // Here the gzip stream wraps the source, so data read from it is already
                // decompressed and is written plain.
                gzipStream = new System.IO.Compression.GZipStream(fsSource, System.IO.Compression.CompressionMode.Decompress);

                int bytesRead = 0;
                while ((bytesRead = gzipStream.Read(bytBuffer, 0, bytBuffer.Length)) > 0) {
                    if (conf.IsCancel) break;
                    fsTarget.Write(bytBuffer, 0, bytesRead);
                }
                gzipStream.Close();
                fsTarget.Close();
                fsSource.Close();

                // 中断した圧縮・解凍は途中までのファイルを残さない
                if (conf.IsCancel) File.Delete(target);
                else SetFileAttributes(source, target);
            }
            catch (IOException) {
                throw new Exception(source + "の解凍コマンドが拒否されました。\r\nファイルへのアクセス権が付与されていない、\r\nまたはファイルが使用中の可能性があります。");
            }
            catch (Exception ex) {
                throw ex;
            }
            finally {
                if (gzipStream != null) gzipStream.Dispose();
                if (fsTarget != null) fsTarget.Dispose();
                if (fsSource != null) fsSource.Dispose(); 
            }
        }

        /// <summary>
        /// Copies the three timestamps from src to trg; callers run it only after the target is
        /// closed, so later writes do not change the times.
        /// </summary>
        private static void SetFileAttributes(string src, string trg) {
            File.SetCreationTime(trg, File.GetCreationTime(src));
            File.SetLastWriteTime(trg, File.GetLastWriteTime(src));
            File.SetLastAccessTime(trg, File.GetLastAccessTime(src));
        }
        private static void SetDirectoryAttributes(string src, string trg) {
            Directory.SetCreationTime(trg, Directory.GetCreationTime(src));
            Directory.SetLastWriteTime(trg, Directory.GetLastWriteTime(src));
            Directory.SetLastAccessTime(trg, Directory.GetLastAccessTime(src));
        }

        /// <summary>
        /// 指定された階層のファイルに読み取り専用が含まれているかどうかを検査します
        /// </summary>
        /// <param name="path">検査したいフォルダ</param>
        /// <returns>検出された場合はtrue、検出されない場合false</returns>
        public static bool IsReadOnlyAttributes(string path) {
            // Wraps the path in a DirectoryInfo and runs the recursive check.
            return IsReadOnlyAttributes(new DirectoryInfo(path));
        }

        /// <summary>
        /// 指定された階層のファイルに読み取り専用が含まれているかどうかを検査します
        /// </summary>
        /// <param name="di">検査したいフォルダ</param>
        /// <returns>検出された場合はtrue、検出されない場合false</returns>
        public static bool IsReadOnlyAttributes(DirectoryInfo di) {
            // Depth-first: the folder's files, then each subfolder recursively, then the folder
            // itself, returning at the first read-only item found. An empty folder without the
            // flag returns false.
            foreach (FileInfo f in di.GetFiles()) {
                if ((f.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                    return true;
                }
            }

            foreach (DirectoryInfo d in di.GetDirectories()) {
                if(IsReadOnlyAttributes(d)) {
                    return true;
                }
            }

            if((di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                return true;
            }
                
            return false;
        }

        /// <summary>
        /// Clears ReadOnly on every file and folder in the tree, children before their parent;
        /// &amp;= ~ leaves all other attributes as they were.
        /// </summary>
        public static void DisReadonlyForced(DirectoryInfo di) {
            foreach (FileInfo f in di.GetFiles()) {
                if ((f.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                    f.Attributes &= ~FileAttributes.ReadOnly;
                }
            }

            foreach (DirectoryInfo d in di.GetDirectories()) {
                DisReadonlyForced(d);
            }

            if ((di.Attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly) {
                di.Attributes &= ~FileAttributes.ReadOnly;
            }
        }

        /// <summary>
        /// 文字列中のファイル名に使用できない文字があるかどうか調べます
        /// </summary>
        /// <param name="name">調べたい文字列</param>
        /// <returns>使用できない文字が検出された場合はtrue、検出されない場合はfalse</returns>
        public static bool InvalidFileName(string name) {
            // Path separators are among the invalid file-name characters, so "a\b" counts as
            // invalid here; an empty string returns false.
            char[] InvChar = System.IO.Path.GetInvalidFileNameChars();
            foreach (char c in InvChar) {
                if (name.IndexOf(c) != -1) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 文字列中のディレクトリ、ファイル名に使用できない文字があるかどうか調べます
        /// </summary>
        /// <param name="path">調べたい文字列</param>
        /// <returns>使用できない文字が検出された場合はtrue、検出されない場合はfalse</returns>
        public static bool InvalidFilePath(string path) {
            // GetInvalidPathChars is a smaller set than the file-name set and allows separators,
            // so "a\b" passes here.
            char[] InvChar = System.IO.Path.GetInvalidPathChars();
            foreach (char c in InvChar) {
                if (path.IndexOf(c) != -1) { return true; }
            }
            return false;
        }

        /// <summary>
        /// 指定したフォルダがdestの上位フォルダであるか
        /// （CtrlⅩ/Ｃからの貼り付け先が同一な上書きの判定用）
        /// </summary>
        /// <param name="src">調べる親フォルダ</param>
        /// <param name="dest">子フォルダ</param>
        /// <returns></returns>
        public static bool IsIncludedPath(string src, string dest) {
            // Walks up from dest's parent and compares each ancestor with src by exact string
            // equality. src must be written the way FullName writes it, with no trailing separator
            // except on a root. With src "C:\a" and dest "C:\a\b\c", the check goes "C:\a\b" (no),
            // then "C:\a" (yes), giving true. dest equal to src gives false.
            string root = Path.GetPathRoot(dest);
            string parent = Directory.GetParent(dest).FullName;

            while (root != parent) {
                if (parent == src) return true;

                parent = Directory.GetParent(parent).FullName;
            }
            // The loop stops once parent reaches the root, so the root is compared here: src "C:\"
            // with dest "C:\a" returns true.
            return parent == src;
        }
    }
}
