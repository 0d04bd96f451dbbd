/*
 * Names the stages of an update; the values run from 0 for Stop to 7 for Finish.
 */
namespace QuabeRex.Enums
{
    /// <summary>
    /// 升级进行到的步骤
    /// </summary>
    public enum UpdateStep
    {
        Stop,
        ReadySend,
        SendHead,
        SendFileInfo,
        SendFile,
        SendFinish,
        WaitingRestart,
        Finish
    }
}
