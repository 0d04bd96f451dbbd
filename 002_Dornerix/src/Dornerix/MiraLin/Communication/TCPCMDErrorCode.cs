/*
 * Numbers the error codes that device commands can return.
 */
namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// 错误代码
    /// </summary>
    public enum TCPCMDErrorCode
    {
        成功 = 0,
        未定义命令,
        设备内部错误,
        调试工具已连接,
        调试工具未连接,
        /// <summary>
        /// The explicit 7 leaves 5 and 6 unassigned, and the members after it count on from 7, so
        /// IP被占用 is 32.
        /// </summary>
        参数ID不是数字 = 7,
        参数ID不存在,
        参数值超出上限,
        参数值超出下限,
        参数读取失败,
        参数设置失败_参数值没有改变,
        参数保存失败,
        多参数读写格式错误,
        异步操作仍在运行中,
        异步操作未在执行中,
        usb_hid正在传输数据,
        自动对焦失败,
        一键学习失败,
        dac校准失败,
        升级方式错误,
        升级创建文件失败,
        升级目标文件不存在,
        升级传入序号错误,
        升级传入数据超出升级文件大小,
        升级保存数据失败,
        解码库注册失败,
        组包格式错误,
        组包没有读到足够的数据,
        组包包尾错误,
        组包校验位错误,
        IP被占用
    }
}
