namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// 回复状态标识：OK 成功，ER 错误，AS 后续结果，RQ 设备主动推送
    /// </summary>
    public enum EnumCommandMark
    {
        OK,
        ER,
        AS,
        RQ
    }
}
