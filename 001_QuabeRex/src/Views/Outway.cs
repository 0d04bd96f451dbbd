/*
 * Pairs a display name with a numeric code for one entry of the output-mode list.
 */
namespace QuabeRex.Views
{
    /// <summary>
    /// 输出方式下拉框的一项：显示名称与接口编码
    /// </summary>
    public class Outway
    {
        public Outway(string name, int code)
        {
            Name = name;
            Code = code;
        }

        public string Name { get; }
        public int Code { get; }
    }
}
