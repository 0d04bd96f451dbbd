/*
 * Names three DornerixScanner IP-change result constants, so a raw result value can be cast
 * straight to this enum.
 */
using MiraLin;

namespace QuabeRex.Models
{
    /// <summary>
    /// 修改 IP 的结果（DornerixScanner.ModifyIPResult 的取值）
    /// </summary>
    public enum ModifyIpErrorCodeType
    {
        ModifyIpSuccess = DornerixScanner.Udp_ModifyIP_OK,
        ModifyIpFail = DornerixScanner.Udp_ModifyIP_IP冲突,
        ModifyIpBeingUsed = DornerixScanner.Udp_ModifyIP_IP设备占用
    }
}
