/*
 * Small static conversions between strings and DateTime, bool, Point and Size, plus a time
 * comparison. The parsers do not throw on bad text: they fall back to DateTime.MinValue, false or
 * zero parts. A null string passed to StringToPoint or StringToSize does throw when Split is
 * called.
 */
using System;
using System.Drawing;

namespace every_back.ixmeren.utils {
    /// <summary>
    /// 文字列→各種型変換等の薄いユーティリティをまとめたメソッド
    /// </summary>
    public class DataCasts {
        /// <summary>
        /// DateTime型の値を年月日時分秒を表す文字列に変換します.
        /// </summary>
        /// <param name="dt">DateTime型の値</param>
        /// <returns>変換したDateTime型の値を表す文字列</returns>
        public static string DateToString(DateTime dt) {
            // In a custom format, "/" and ":" become the current culture's date and time
            // separators, so the output is not the same on every machine.
            return string.Format("{0:yyyy/MM/dd HH:mm:ss}", dt);
        }
        /// <summary>
        /// 年月日時分秒を表す文字列をDateTime型の値に変換します
        /// </summary>
        /// <param name="s">年月日時分秒を表す文字列</param>
        /// <returns>変換したDateTime型の値</returns>
        public static DateTime StringToDate(string s) {
            DateTime ret = DateTime.MinValue;
            // Parsing uses the current culture; unparsable or null input gives MinValue.
            return DateTime.TryParse(s, out ret) ? ret : DateTime.MinValue;
        }
        /// <summary>
        /// 日時が同じかを返します（Monoでは複写先の日時がマイクロ秒単位になるため、マイクロ秒単位で比べます）
        /// </summary>
        public static bool IsSameTime(DateTime a, DateTime b) {
            // A tick is 100 ns, so ticks/10 is whole microseconds. Ticks 15 and 19 both give 1 and
            // count as equal, while 19 and 20 give 1 and 2 and differ although only one tick
            // apart.
            return a.Ticks / 10 == b.Ticks / 10;
        }
        /// <summary>
        /// 任意に決められた文字列からbool型に変換するよ
        /// </summary>
        /// <param name="s">"1"の時はtrue 他はfalse</param>
        /// <returns></returns>
        public static bool StringToBool(string s) {
            // Only the exact string "1" is true; "true", " 1" and null are all false.
            return s == "1" ? true : false;
        }
        /// <summary>
        /// bool型からstring型へ(true→"1","false"→"0")
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static string BoolToString(bool b) {
            return b == true ? "1" : "0";
        }
        /// <summary>
        /// Point型をstring型に変換します
        /// </summary>
        /// <param name="pt">f.Locationとか</param>
        /// <returns>X,Y</returns>
        public static string PointToString(Point pt) {
            return string.Format("{0},{1}", pt.X, pt.Y);
        }
        public static Point StringToPoint(string str) {
            Point pt = new Point(0, 0);
            string[] param = str.Split(',');

            // Exactly two comma-separated parts are needed, or (0,0) is returned. Each part is
            // parsed on its own, so "5,x" gives (5,0); int.TryParse accepts surrounding spaces, so
            // "10, 20" gives (10,20).
            if (param.Length == 2) {
                int x;
                if (int.TryParse(param[0], out x)) {
                    pt.X = x;
                }
                int y;
                if (int.TryParse(param[1], out y)) {
                    pt.Y = y;
                }
            }
            return pt;
        }
        /// <summary>
        /// Size型をstring型に変換します
        /// </summary>
        /// <param name="size">f.Sizeとか</param>
        /// <returns>X,Y</returns>
        public static string SizeToString(Size size) {
            return string.Format("{0},{1}", size.Width, size.Height);
        }
        public static Size StringToSize(string str) {
            Size s = new Size(0, 0);
            string[] param = str.Split(',');

            // Same rules as StringToPoint: "800,x" gives a width of 800 and a height of 0.
            if (param.Length == 2) {
                int x;
                if (int.TryParse(param[0], out x)) {
                    s.Width = x;
                }
                int y;
                if (int.TryParse(param[1], out y)) {
                    s.Height = y;
                }
            }
            return s;
        }
    }
}
