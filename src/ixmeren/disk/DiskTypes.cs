namespace every_back.ixmeren.disk {
    /// <summary>
    /// ディレクトリのデバイス設置場所
    /// </summary>
    public enum DiskTypes {
        NormalDisk  // 通常のディスク
    }
}
