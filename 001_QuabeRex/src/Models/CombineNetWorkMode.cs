namespace QuabeRex.Models
{
    /// <summary>
    /// 组网模式（值与设备配置 CombineNetWork_action 相同；名称也是语言资源的键）
    /// </summary>
    public enum CombineNetWorkMode : byte
    {
        未组网 = 0,
        多站通信 = 1,
        多摄像头 = 2
    }

    /// <summary>
    /// 组网中的站类别：站号 0 为主站，其余为从站（名称也是语言资源的键）
    /// </summary>
    public enum CombineNetStationType
    {
        主站 = 0,
        从站 = 1
    }
}
