using System;
using System.IO;

namespace every_back.ixmeren.disk
{
    public class DiskInfo
    {
        /// <summary>
        /// ドライブ一覧を返します - 戻り値例）["C:\", "D:\", "Z:\"]
        /// </summary>
        /// <returns></returns>
        public static string[] GetDrives()
        {
            // Returns the root of every logical drive, for example "C:\". The list can include
            // drives that are not ready.
            return Directory.GetLogicalDrives();
        }
        public static void CheckDriveStatus(string driveName)
        {
            DriveInfo drive = new DriveInfo(driveName);

            //ドライブ文字
            Console.WriteLine("ドライブの名前:{0}", drive.Name);

            //ドライブの種類
            string s = "";
            // Any value not listed leaves s empty, so an empty type is printed.
            switch (drive.DriveType)
            {
                case DriveType.CDRom:
                    s = "光ディスクドライブ(CD-ROM,DVD-ROMなど)";
                    break;
                case DriveType.Fixed:
                    s = "固定ディスク";
                    break;
                case DriveType.Network:
                    s = "ネットワークドライブ";
                    break;
                case DriveType.NoRootDirectory:
                    s = "ルートディレクトリがない";
                    break;
                case DriveType.Ram:
                    s = "RAMディスク";
                    break;
                case DriveType.Removable:
                    s = "リムーバブルストレージデバイスフロッピーディスクドライブ、USBフラッシュドライブなど";
                    break;
                case DriveType.Unknown:
                    s = "不明";
                    break;
                default:
                    break;
            }
            Console.WriteLine("ドライブタイプ:{0}", s);

            //ドライブの準備ができているかどうか
            //たとえば、DriveInfo.IsRedayが falseのドライブで
            //DriveInfo.TotalSizeなどプロパティの値を取得すると例外になる。
            if (drive.IsReady)
            {
                //ドライブのボリュームラベル
                Console.WriteLine("ボリュームラベル:{0}", drive.VolumeLabel);

                //ドライブのファイルシステム
                Console.WriteLine("ファイルシステム:{0}", drive.DriveFormat);

                //ドライブのルートディレクトリ
                Console.WriteLine("ルートディレクトリ:{0}", drive.RootDirectory.FullName);
            }
        }

        /// <summary>
        /// サイズ値を画面表示用の文字列に整形
        /// </summary>
        public static string GetFormatSizeString(float size)
        {
            // Divides by 1024 until the value is below 1024. For example, 1536 becomes "1.5KB" and
            // 5 becomes "5B". Past the "Y" prefix the unit is shown as "-".
            int unit = 1024;
            string[] su = { "", "K", "M", "G", "T", "P", "E", "Z", "Y" };
            int n = 0;
            while (size >= unit)
            {
                size /= unit;
                ++n;
            }
            return string.Format("{0}{1}B", size.ToString("#,##0.##"), n < su.Length ? su[n] : "-");
        }

        /// <summary>
        /// 指定ディレクトリ以下の全ファイルとフォルダのバイト容量を返却す
        /// </summary>
        internal static long GetTotalSize(DirectoryInfo root)
        {
            long sumsize = 0;
            // Any exception from GetFiles or GetDirectories ends the whole sum, in this call and
            // in every recursive call above it.
            foreach (FileInfo finfo in root.GetFiles())
            {
                sumsize += finfo.Length;
            }

            foreach (DirectoryInfo dinfo in root.GetDirectories())
            {
                sumsize += GetTotalSize(dinfo);
            }
            return sumsize;
        }
    }
}
