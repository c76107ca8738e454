/*
 * Returns a display image for a path: folders get a bundled open-folder image, and anything else
 * gets the system icon associated with the file, converted to a bitmap.
 */
using System.Drawing;
using System.IO;
using every_back.Properties;

namespace every_back.ixmeren.util {
    /// <summary>
    /// ファイル・フォルダの表示用アイコンを取得します
    /// </summary>
    internal class ShFileInfo {
        /// <summary>
        /// パスに関連付けられたアイコン画像を返します（フォルダは開いたフォルダの画像）
        /// </summary>
        internal static Image GetIcon(string path) {
            if (Directory.Exists(path)) {
                return Resources.FolderOpen16;
            }
            using (Icon icon = Icon.ExtractAssociatedIcon(path)) {
                return icon.ToBitmap();
            }
        }
    }
}
