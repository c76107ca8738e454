using System;
using every_back.ixmeren.utils;

namespace every_back.ixmeren.history {

	/// <summary>
	/// タスク実行履歴（バックアップ世代）です
	/// </summary>
	public class History {

		/// <summary>
		/// 実行日時を取得します
		/// </summary>
		public DateTime Date { get; private set; }


		/// <summary>
		/// 実行日時を文字列で取得します
		/// </summary>
		public string DateString {

			get { return DataCasts.DateToString(this.Date); }

		}


		/// <summary>
		/// メモを取得/設定します
		/// </summary>
		public string Memo { get; set; }


		/// <summary>
		/// 世代のフォルダ名を取得します
		/// </summary>
		public string Name { get; private set; }


		/// <summary>
		/// 履歴のインスタンスを生成します
		/// </summary>
		/// <param name="date">実行日時</param>
		/// <param name="memo">メモ</param>
		/// <param name="name">世代のフォルダ名</param>
		public History(DateTime date, string memo, string name) {

			this.Date = date;
			this.Memo = memo;
			this.Name = name;

		}

	}

}
