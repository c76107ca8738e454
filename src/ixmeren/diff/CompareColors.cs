/*
 * Defines fixed foreground and background color pairs for unchanged, changed, added and removed
 * lines, built once by the static constructor and shared through static properties.
 */
using System.Drawing;

namespace every_back.ixmeren.diff {
    public class ControlColors {
        public Color Fore { set; get; }
        public Color Back { set; get; }
        public ControlColors(Color fore, Color back) {
            this.Fore = fore;
            this.Back = back;
        }
    }

    /// <summary>
    /// 変更なし・追加・変更・削除の背景色を定義します。
    /// </summary>
    public class CompareColors {
        /// <summary>
        /// Each property has a public setter, so assigning a new pair changes it for every caller
        /// in the process.
        /// </summary>
        public static ControlColors None { set; get; }
        public static ControlColors Change { set; get; }
        public static ControlColors Add { set; get; }
        public static ControlColors Remove { set; get; }

        static CompareColors() {
            CompareColors.None = new ControlColors(Color.Black, Color.White);
            CompareColors.Change = new ControlColors(Color.Black, Color.MistyRose);
            CompareColors.Add = new ControlColors(Color.Black, Color.PaleTurquoise);
            // Removed uses LightGray for both text and background, so text drawn with this pair
            // blends into its background.
            CompareColors.Remove = new ControlColors(Color.LightGray, Color.LightGray);
        }
    }
}
