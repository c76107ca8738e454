/*
 * Polling intervals whose values, in the minute and day bands, are the interval length in minutes.
 */
namespace every_back.ixmeren.task {
    /// <summary>
    /// サービス稼働間隔（値は分単位、週は 7日 + 曜日、月は 31日 × 月数）
    /// </summary>
    public enum PollingTypes {
        Nothing = 0,
        TimerIntervalTypeOf1Minites = 1,
        TimerIntervalTypeOf5Minites = 5,
        TimerIntervalTypeOf10Minites = 10,
        TimerIntervalTypeOf30Minites = 30,
        TimerIntervalTypeOf60Minites = 60,
        TimerIntervalTypeOf180Minites = 180,
        TimerIntervalTypeOf360Minites = 360,
        TimerIntervalTypeOf720Minites = 720,
        TimerIntervalTypeOf1Days = 1 * 1440,
        TimerIntervalTypeOf2Days = 2 * 1440,
        TimerIntervalTypeOf3Days = 3 * 1440,
        TimerIntervalTypeOf4Days = 4 * 1440,
        TimerIntervalTypeOf5Days = 5 * 1440,
        TimerIntervalTypeOf6Days = 6 * 1440,
        /// <summary>
        /// Weekly values are one week in minutes (10080) plus a weekday number from 1 to 6, so
        /// 10083 is weekly on Wednesday; they are not multiples of a week.
        /// </summary>
        TimerIntervalTypeOf1Weeks = 10080 + 1,  // 月曜日
        TimerIntervalTypeOf2Weeks = 10080 + 2,  // 火曜日
        TimerIntervalTypeOf3Weeks = 10080 + 3,  // 水曜日
        TimerIntervalTypeOf4Weeks = 10080 + 4,  // 木曜日
        TimerIntervalTypeOf5Weeks = 10080 + 5,  // 金曜日
        TimerIntervalTypeOf6Weeks = 10080 + 6,  // 土曜日
        /// <summary>
        /// Monthly values are 31 days of minutes (44640) times the month count, e.g. 3 × 44640 =
        /// 133920.
        /// </summary>
        TimerIntervalTypeOf1Monthly = 1 * 44640,
        TimerIntervalTypeOf2Monthly = 2 * 44640,
        TimerIntervalTypeOf3Monthly = 3 * 44640,
        TimerIntervalTypeOf4Monthly = 4 * 44640,
        TimerIntervalTypeOf5Monthly = 5 * 44640,
        TimerIntervalTypeOf6Monthly = 6 * 44640
    }
}
