/*
 * Holds the user's application settings in static fields and converts them to and from an
 * encrypted profile file in a per-product folder under local application data. The static
 * constructor prepares that folder and sets the user entry limit to the cap of the current
 * Edition. Read parses the file line by line as key, tab and value, and Write emits the same keys,
 * encrypts the text and saves it as UTF-16. GetWindowSize and GetWindowLocation turn the stored
 * size and PlaceType into bounds for a given window on its screen. Read and Write errors are only
 * written to the console, and the stored settings keep their prior values.
 */
using System;
using System.Drawing;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using every_back.ixmeren.utils;


namespace every_back.ixmeren.setting {

	/// <summary>
	/// ユーザー設定を管理するクラス
	/// </summary>
	public class UserSettingsManager {

		/// <summary>
		/// Always capped by TaskEntrySystemLimiter, which the setter below enforces.
		/// </summary>
		private static int _taskEntryUserLimiter = 1;
		private static WindowPlaceTypes _placeType = WindowPlaceTypes.FixedCenter;
		private static Point _windowLocation = new Point(0, 0);
		private static Size _windowSize = new Size(0, 0);
		private static bool _isStartup = true;
		private static int _startupWindowMode = WindowState.MINIMIZED_7;
		private static bool _isClosedTask = true;
		private static bool _isTopMost = false;
		private static string _productSerialNumber = "";

		private static ProductEditions _edition = ProductEditions.Trial;

		private static string _configPath = "";
		private static string _fileName = "profile.bin";

		/// <summary>
		/// システム制限による最大モニター数
		/// </summary>
		public static int TaskEntrySystemLimiter {
			
			get {
				// The cap is the numeric value of the current Edition, so changing Edition changes
				// the limit.
				return (int)_edition;
			}

		}

		/// <summary>
		/// ユーザーに許可された最大モニター数
		/// </summary>
		public static int TaskEntryUserLimiter {
			
			get {
				return _taskEntryUserLimiter;
			}
			
			set {
				// A value above the cap is first clamped to the cap and then rejected, so the
				// stored value is the cap after the throw. Zero and negative values are accepted.
				if (TaskEntrySystemLimiter < value) {
					_taskEntryUserLimiter = TaskEntrySystemLimiter;
					throw new Exception("システム側の登録上限数を超えています");
				}
				_taskEntryUserLimiter = value;
			}

		}


		/// <summary>
		/// ウインドウ配置状態の取得/設定
		/// </summary>
		public static WindowPlaceTypes PlaceType {
			get {
				return _placeType;
			}
			set {
				_placeType = value;
			}
		}

		/// <summary>
		/// ウインドウ位置の取得/設定
		/// </summary>
		public static Point WindowLocation {
			get {
				return _windowLocation;
			}
			set {
				_windowLocation = value;
			}
		}

		/// <summary>
		/// ウインドウサイズの取得/設定
		/// </summary>
		public static Size WindowSize {
			get {
				return _windowSize;
			}
			set {
				_windowSize = value;
			}
		}


		/// <summary>
		/// 起動設定の取得/設定
		/// </summary>
		public static bool IsStartup {
			get {
				return _isStartup;
			}
			set {
				_isStartup = value;
			}
		}

		/// <summary>
		/// 起動時ウインドウ状態の取得/設定
		/// </summary>
		public static int StartupWindowMode {
			get {
				return _startupWindowMode;
			}
			set {
				_startupWindowMode = value;
			}
		}

		/// <summary>
		/// 閉じるボタン動作の取得/設定
		/// </summary>
		public static bool IsClosedTask {
			get {
				return _isClosedTask;
			}
			set {
				_isClosedTask = value;
			}
		}

		/// <summary>
		/// 常に手前に表示の取得/設定
		/// </summary>
		public static bool IsTopMost {
			get {
				return _isTopMost;
			}
			set {
				_isTopMost = value;
			}
		}

		/// <summary>
		/// プロダクトシリアルの取得/設定
		/// </summary>
		public static string ProductSerialNumber {
			get {
				return _productSerialNumber;
			}
			set {
				_productSerialNumber = value;
			}
		}

		/// <summary>
		/// 製品エディションの取得/設定
		/// </summary>
		public static ProductEditions Edition {
			get {
				return _edition;
			}
			set {
				_edition = value;
			}
		}


		/// <summary>
		/// 設定ファイルのフォルダ（タスク設定一覧も置く）
		/// </summary>
		internal static string ConfigPath {
			get {
				return _configPath;
			}
		}


		/// <summary>
		/// コンストラクタ
		/// </summary>
		static UserSettingsManager() {

			// Setting the limit equal to the cap cannot throw. Edition is still Trial here.
			UserSettingsManager.TaskEntryUserLimiter = TaskEntrySystemLimiter;
			_configPath = String.Format("{0}{1}{2}", Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), Path.DirectorySeparatorChar, Application.ProductName);
			if (!Directory.Exists(_configPath)) {
				// The folder also holds task settings, so it is made before any Read or Write.
				Directory.CreateDirectory(_configPath);
			}

		}


		/// <summary>
		/// ウインドウのサイズを取得する
		/// </summary>
		/// <param name="ctrl">ウインドウコントロール</param>
		/// <returns>ウインドウサイズ情報</returns>
		public static Size GetWindowSize(Control ctrl) {

			Size res = ctrl.Size;

			Rectangle workingArea = Screen.GetWorkingArea(ctrl);

			// A MaximumSize dimension of zero means unlimited, so the screen's working area is the
			// bound instead.
			int maxWidth = (ctrl.MaximumSize.Width != 0) ? ctrl.MaximumSize.Width : workingArea.Width;
			int maxHeight = (ctrl.MaximumSize.Height != 0) ? ctrl.MaximumSize.Height : workingArea.Height;

			// With a working area of 1920x1040 and no maximum, a saved 800x600 is used if the
			// minimum allows it. A saved 0x0 or 2500x600 keeps the control's current size.
			if (0 < WindowSize.Width && 0 < WindowSize.Height && // 未保存(初回起動)は元のサイズ
				WindowSize.Width >= ctrl.MinimumSize.Width &&
				WindowSize.Height >= ctrl.MinimumSize.Height &&
				WindowSize.Width <= maxWidth &&
				WindowSize.Height <= maxHeight) {

				res = WindowSize;

			}

			return res;

		}


		/// <summary>
		/// ウインドウの位置を取得する
		/// </summary>
		/// <param name="ctrl">ウインドウコントロール</param>
		/// <returns>ウインドウの位置</returns>
		public static Point GetWindowLocation(Control ctrl) {

			Point res = new Point(0, 0);

			Rectangle workingArea = Screen.GetWorkingArea(ctrl);

			// Both saved modes reuse WindowLocation unchanged, even if it lies off the current
			// screen.
			if (PlaceType == WindowPlaceTypes.Custom ||
				PlaceType == WindowPlaceTypes.PreviousPlace) {

				res = WindowLocation;

			} else if (PlaceType == WindowPlaceTypes.FixedLeftTop) {

				res = new Point(workingArea.X, workingArea.Y);

			} else if (PlaceType == WindowPlaceTypes.FixedLeftBottom) {

				int h = workingArea.Height - ctrl.Size.Height;
				// A window taller than the working area is pinned to the top edge instead of going
				// above it.
				if (h < 0) h = 0;

				res = new Point(workingArea.X, workingArea.Y + h);

			} else if (PlaceType == WindowPlaceTypes.FixedRightTop) {

				int w = workingArea.Width - ctrl.Size.Width;
				if (w < 0) w = 0;
				res = new Point(workingArea.X + w, workingArea.Y);

			} else if (PlaceType == WindowPlaceTypes.FixedRightBottom) {

				int w = workingArea.Width - ctrl.Size.Width;
				int h = workingArea.Height - ctrl.Size.Height;

				if (h < 0) h = 0;
				if (w < 0) w = 0;

				res = new Point(workingArea.X + w, workingArea.Y + h);

			} else if (PlaceType == WindowPlaceTypes.FixedCenter) {

				// For a working area at (0,0) sized 1920x1040 and an 800x600 window, w is 560 and
				// h is 220, so the window goes at (560,220).
				int w = (workingArea.Width - ctrl.Size.Width) / 2;
				int h = (workingArea.Height - ctrl.Size.Height) / 2;

				if (h < 0) h = 0;
				if (w < 0) w = 0;

				res = new Point(workingArea.X + w, workingArea.Y + h);

			}

			// A PlaceType outside these branches returns (0,0).
			return res;

		}


		/// <summary>
		/// ユーザー設定を設置します
		/// </summary>
		internal static void Read() {

			string buff = "";

			if (!File.Exists(_configPath + Path.DirectorySeparatorChar + _fileName)) {

				// With no file, all settings keep their defaults.
				return;

			}

			try {

				buff = File.ReadAllText(_configPath + Path.DirectorySeparatorChar + _fileName, Encoding.Unicode);
				buff = EncryptProvider.ToDecrypt(buff);

				if (buff != "") {

					// Line endings are normalized to single newlines before splitting, so files
					// with CRLF, LF or CR lines all parse.
					buff = buff.Replace("\r\n", "\n");
					buff = buff.Replace("\r", "\n");
					 
					string[] lines = buff.Split('\n');

					Match match = null;
					// Each line is tested against the keys in turn, and the first match handles
					// it. Unknown keys and empty lines are ignored.
					foreach (string line in lines) {
						
						#region モニター数
						match = Regex.Match(line, @"^TaskEntryUserLimiter\t(.*)", RegexOptions.Singleline);
						if (match.Success) {
							int ret;
							if (int.TryParse(match.Groups[1].Value, out ret)) {
								// This goes through the checked setter, so a stored value above
								// the current Edition's cap throws. The outer catch then ends the
								// loop, and later lines stay unread. Edition is not in the file,
								// so its value when Read runs sets this cap.
								TaskEntryUserLimiter = ret;
							}
							continue;
						}
						#endregion

						#region ウィンドウ表示状態
						match = Regex.Match(line, @"^PlaceType\t(.*)", RegexOptions.Singleline);
						if (match.Success) {
							WindowPlaceTypes ret;
							// Write stores the numeric value, and Enum.TryParse accepts numeric
							// strings, so the value round-trips. An unparsable value keeps the
							// current setting.
							if (Enum.TryParse(match.Groups[1].Value, out ret)) {
								_placeType = ret;
							}
							continue;
						}
						#endregion

						#region ウィンドウ座標
						match = Regex.Match(line, @"^WindowLocation\t(.*)", RegexOptions.Singleline);
						if (match.Success) {
							_windowLocation = DataCasts.StringToPoint(match.Groups[1].Value);
							continue;
						}
						#endregion

						#region ウィンドウサイズ
						match = Regex.Match(line, @"^WindowSize\t(.*)", RegexOptions.Singleline);
						if (match.Success) {
							_windowSize = DataCasts.StringToSize(match.Groups[1].Value);
							continue;
						}
						#endregion

						#region 起動設定
						match = Regex.Match(line, @"^IsStartup\t(.*)", RegexOptions.Singleline);
						if (match.Success) {

							IsStartup = DataCasts.StringToBool(match.Groups[1].Value);
							continue;
						}
						#endregion

						#region 起動時ウィンドウ表示
						match = Regex.Match(line, @"^StartupWindowMode\t(.*)", RegexOptions.Singleline);
						if (match.Success) {
							int ret;
							if (int.TryParse(match.Groups[1].Value, out ret)) {
								StartupWindowMode = ret;
							}
							continue;
						}
						#endregion

						#region 最小化
						match = Regex.Match(line, @"^IsClosedTask\t(.*)", RegexOptions.Singleline);
						if (match.Success) {

							IsClosedTask = DataCasts.StringToBool(match.Groups[1].Value);
							continue;
						}
						#endregion

						#region 常に手前に表示
						match = Regex.Match(line, @"^IsTopMost\t(.*)", RegexOptions.Singleline);
						if (match.Success) {

							IsTopMost = DataCasts.StringToBool(match.Groups[1].Value);
							continue;

						}
						#endregion

						#region シリアル番号
						match = Regex.Match(line, @"^ProductSerialNumber\t(.*)", RegexOptions.Singleline);
						if (match.Success) {

							ProductSerialNumber = match.Groups[1].Value;
							continue;

						}
						#endregion

					}
				}

			} catch (Exception e) {

				// Read failures, such as decryption or access errors, leave every setting not yet
				// parsed at its earlier value.
				System.Console.WriteLine("UserSettingsManager Read Exception \r\n" + e.Message);

			}

		}


		/// <summary>
		/// ユーザー設定を保存します
		/// </summary>
		internal static void Write() {

			StringBuilder sb = new StringBuilder();

			// Key names and order mirror the patterns in Read. A key renamed here must be renamed
			// there too.
			sb.AppendLine("TaskEntryUserLimiter\t" + UserSettingsManager.TaskEntryUserLimiter);
			sb.AppendLine("PlaceType\t" + (int)PlaceType);
			sb.AppendLine("WindowLocation\t" + DataCasts.PointToString(WindowLocation));
			sb.AppendLine("WindowSize\t" + DataCasts.SizeToString(WindowSize));
			sb.AppendLine("IsStartup\t" + DataCasts.BoolToString(IsStartup));
			sb.AppendLine("StartupWindowMode\t" + StartupWindowMode);
			sb.AppendLine("IsClosedTask\t" + DataCasts.BoolToString(IsClosedTask));
			sb.AppendLine("IsTopMost\t" + DataCasts.BoolToString(IsTopMost));
			sb.AppendLine("ProductSerialNumber\t" + ProductSerialNumber);

			try {
				
				// The same UTF-16 encoding is used as in Read. The whole file is replaced each
				// time.
				File.WriteAllText(_configPath + Path.DirectorySeparatorChar + _fileName, EncryptProvider.ToEncrypt(sb.ToString()), Encoding.Unicode);

			} catch (Exception e) {

				System.Console.WriteLine("UserSettingsManager Write Exception \r\n" + e.Message);

			}
		}

	}

}
