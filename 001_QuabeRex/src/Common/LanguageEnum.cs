namespace Dornerix.Common
{
    /// <summary>
    /// 界面语言（与语言下拉框的顺序一致）
    /// </summary>
    public enum LanguageEnum
    {
        En = 0,
        Zh = 1
    }
}
