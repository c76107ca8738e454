/*
 * Creates and deletes a Windows shortcut file through the Windows Script Host COM objects, using
 * the paths stored at construction. The public Create sets the target, working directory, window
 * style and icon, then saves. Delete removes the file only if it exists. Both public methods turn
 * any failure into a generic Exception, and the original error is not kept. A private static
 * overload sets every shortcut field and lets errors pass through.
 */
using System;
using System.IO;
using System.Runtime.InteropServices;

namespace every_back.ixmeren.utils {
    /// <summary>
    /// ショートカットの作成・削除を司る責務を負います。
    /// 
    /// </summary>
    public class ShortcutManager {
        public string ShortcutPath { set; get; }
        public string TargetLinkPath { set; get; }
        public string IconImagesPath { set; get; }

        /// <summary>
        /// The values are stored unchecked, so a null or bad path only shows up when Create or
        /// Delete runs.
        /// </summary>
        public ShortcutManager(string shortcut, string target, string icon) {
            this.ShortcutPath = shortcut;
            this.TargetLinkPath = target;
            this.IconImagesPath = icon;
        }

        /// <summary>
        /// ショートカットを作成します。
        /// </summary>
        /// <param name="window_state"></param>
        public void Create(int window_state) {
            IWshRuntimeLibrary.IWshShell shell = null;
            IWshRuntimeLibrary.IWshShortcut shortcut = null;
            try {
                shell = new IWshRuntimeLibrary.IWshShell_Class();
                // CreateShortcut loads any shortcut that already exists at this path, or starts a
                // new one; nothing is written to disk until Save.
                shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(this.ShortcutPath);
                shortcut.TargetPath = this.TargetLinkPath;       //リンク先
                // The working directory comes from the target path, e.g. C:\app\tool.exe gives
                // C:\app.
                shortcut.WorkingDirectory = Path.GetDirectoryName(this.TargetLinkPath);
                // The value goes straight to WSH as the window style, e.g. 1 for normal, 3 for
                // maximized, 7 for minimized.
                shortcut.WindowStyle = window_state;
                shortcut.IconLocation = this.IconImagesPath;       //アイコン
                shortcut.Save();
            } catch {
                // The bare catch covers a failed cast, property set or Save, and throws this
                // message in place of the original exception.
                throw new Exception("shortcut create file exception.");
            } finally {
                //オブジェクトを解放
                if(shortcut != null) {
                    Marshal.ReleaseComObject(shortcut);
                }
                if(shell != null) {
                    Marshal.ReleaseComObject(shell);
                }
            }
        }

        /// <summary>
        /// ショートカットを削除します。
        /// </summary>
        public void Delete() {
            //既にショートカットがある場合には削除
            try {
                // A missing file is not an error; in that case Delete does nothing.
                if(File.Exists(this.ShortcutPath)) {
                    File.Delete(this.ShortcutPath);
                }
            } catch {
                // A delete failure, such as a locked file or denied access, is rethrown with only
                // this message.
                throw new Exception("shortcut delete file exception.");
            }
        }

        /// <summary>
        /// ショートカットを作成する
        /// </summary>
        /// <param name="sShortcutFilePath">作成するショートカットのパス</param>
        /// <param name="sTargetPath">指定するリンク先</param>
        /// <param name="sArguments">リンク先パスに続き半角スペースで繋がる引数</param>
        /// <param name="sWorkingDirectory">リンク先の作業ディレクトリ</param>
        /// <param name="sHotkey">ホットキー</param>
        /// <param name="iWindowStyle">SW_SHOWNORMAL等（Integer）</param>
        /// <param name="sDescription">コメント</param>
        /// <param name="sIconLocation">アイコンファイルのパス</param>
        private static void Create(string sShortcutFilePath, string sTargetPath, string sArguments, string sWorkingDirectory,
             string sHotkey, int iWindowStyle, string sDescription, string sIconLocation) {
            IWshRuntimeLibrary.IWshShell shell = null;
            IWshRuntimeLibrary.IWshShortcut shortcut = null;
            // This overload has no catch, so COM and IO errors reach the caller unchanged, while
            // finally still releases both COM objects.
            try {
                shell = new IWshRuntimeLibrary.IWshShell_Class();
                shortcut = (IWshRuntimeLibrary.IWshShortcut)shell.CreateShortcut(sShortcutFilePath);

                shortcut.TargetPath = sTargetPath;
                shortcut.Arguments = sArguments;
                shortcut.WorkingDirectory = sWorkingDirectory;
                shortcut.Hotkey = sHotkey;
                shortcut.WindowStyle = iWindowStyle;
                shortcut.Description = sDescription;
                shortcut.IconLocation = sIconLocation;
                shortcut.Save();
            } finally {
                if(shortcut != null) {
                    Marshal.ReleaseComObject(shortcut);
                }
                if(shell != null) {
                    Marshal.ReleaseComObject(shell);
                }
            }
        }
    }
}
