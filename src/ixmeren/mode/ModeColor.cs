/*
 * Gives each status the colour used to show it. Only static fields are declared; Backup and
 * Restore share one green, and Warning is an opaque colour given by its RGB parts.
 */
using System.Drawing;

namespace every_back.ixmeren.mode {
    /// <summary>
    /// 状態色
    /// </summary>
    public struct ModeColor {
        public static Color Add = Color.Silver;
        public static Color Normal = Color.SkyBlue;
        public static Color Pause = Color.LightGray;
        public static Color Validate = Color.LightBlue;
        public static Color Backup = Color.LightGreen;
        public static Color Restore = Color.LightGreen;
        public static Color Warning = Color.FromArgb(255, 192, 128);
        public static Color Error = Color.HotPink;
        public static Color StandBy = Color.WhiteSmoke;
    }
}
