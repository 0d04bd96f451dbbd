namespace QuabeRex.Enums
{
    /// <summary>
    /// 升级包的发送方式
    /// </summary>
    public enum SendType
    {
        /// <summary>
        /// 经 TCP 命令（UGBEGIN / UGFILEI / UGFILET / UGENDXX）
        /// </summary>
        TCP,
        /// <summary>
        /// 经设备网页的 upload 接口
        /// </summary>
        HttpPost
    }
}
