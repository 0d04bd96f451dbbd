/*
 * Upgrade states: not upgraded, upgrading, complete, interrupted, failed.
 */
namespace UpdataDevice.Model
{
    public enum UpdataStatus
    {
        未升级,
        升级中,
        升级完成,
        升级中断,
        升级失败
    }
}
