/*
 * Serves as the base for upgrade sequences. The constructor creates a Socket_Client for the device
 * and fills cmdsortlst with one command word per step. abstractTran sends a frame with retries and
 * waits for the client's reply signal. incrementPos and OnReportStatus pass progress and status to
 * listeners.
 */
using System;
using System.Collections.Generic;
using System.Text;
using UpdataDevice.Communication;
using UpdataDevice.Model;

namespace UpdataDevice.UpdataGrade
{
    /// <summary>
    /// 传输结果
    /// </summary>
    public enum TransCode
    {
        /// <summary>
        /// abstractTran returns these as int, so the numbers matter; 0 means success.
        /// </summary>
        Success = 0,
        TimeOut,
        BadData,
        OpFailed
    }

    /// <summary>
    /// 升级基类：连接设备，按 cmdsortlst（开始、文件信息、文件内容、结束、中止）逐步发送并等待设备应答，报告进度和状态
    /// </summary>
    public abstract class BaseUpGrade
    {
        /// <summary>
        /// 发送失败时的最多尝试次数
        /// </summary>
        protected const int MaxTry = 3;

        public bool flag = false;
        public int tryCount = 0;
        /// <summary>
        /// Indexed in step order: 0 begin, 1 file info, 2 file content, 3 end and 4 stop.
        /// </summary>
        public List<byte[]> cmdsortlst = new List<byte[]>();
        public BaseCommucation comm;
        public string _filePath;
        public bool stopSendFile = false;
        public DeviceInfo deviceInfo;

        /// <summary>
        /// 已发送的进度值（开始步骤记 10000000，其后为文件字节数）
        /// </summary>
        public long CurrentPos { get; private set; }

        public event Action<DeviceInfo, long> PosChanged;
        public event Action<DeviceInfo, UpdataStatus> StatusChanged;

        protected BaseUpGrade(DeviceInfo dev)
        {
            deviceInfo = dev;
            comm = new Socket_Client(dev.IP, dev.CommucationType);
            // New-protocol words are sent as ASCII text. Any other protocol gets two bytes per
            // word; for example, 0x1234 becomes 0x12, 0x34.
            if (dev.CommucationType == CommucationType.New)
            {
                foreach (var word in new[] { "UGBEGIN", "UGFILEI", "UGFILET", "UGENDXX", "UGSTOPX" })
                    cmdsortlst.Add(Encoding.ASCII.GetBytes(word));
            }
            else
            {
                // The old protocol's command words are the numbers of EnumCommandWord, high byte first.
                foreach (var word in new[] { EnumCommandWord.UGBEGIN, EnumCommandWord.UGFILEI, EnumCommandWord.UGFILET, EnumCommandWord.UGENDXX, EnumCommandWord.UGSTOPX })
                    cmdsortlst.Add(new byte[] { (byte)((int)word >> 8), (byte)word });
            }
        }

        /// <summary>
        /// 发送一帧，失败时重试，每帧最多 MaxTry 次；tryCount 累计本步骤的发送次数
        /// </summary>
        public bool SendReTry(byte[] data)
        {
            for (int i = 0; i < MaxTry; i++)
            {
                // tryCount is not reset here, so it keeps counting across frames until a caller
                // resets it.
                tryCount++;
                if (comm.SendData(data))
                    return true;
            }
            return false;
        }

        /// <summary>
        /// 发送一帧并等待设备应答：应答为 OK 返回 Success，设备报错返回 OpFailed，超时返回 TimeOut，发送失败返回 BadData
        /// </summary>
        public int abstractTran(byte[] data, int ms)
        {
            // Reset before sending, so a signal or error left from the previous frame cannot
            // satisfy this wait.
            comm.errorCode = 0;
            comm.autoResetEventAac.Reset();
            if (!SendReTry(data))
                return (int)TransCode.BadData;
            // WaitOne returns false when ms passes without the event being set.
            if (!comm.autoResetEventAac.WaitOne(ms))
                return (int)TransCode.TimeOut;
            // Any nonzero errorCode present after the signal gives OpFailed.
            return comm.errorCode == 0 ? (int)TransCode.Success : (int)TransCode.OpFailed;
        }

        public void incrementPos(long pos)
        {
            // Adds a delta, not a position. For example, the start step's 10000000 followed by 512
            // file bytes gives 10000512.
            CurrentPos += pos;
            PosChanged?.Invoke(deviceInfo, CurrentPos);
        }

        public void OnReportStatus(DeviceInfo dev, UpdataStatus status)
        {
            // Status is set before listeners run, so handlers see the new value.
            dev.Status = status;
            StatusChanged?.Invoke(dev, status);
        }

        public abstract int AbortUpGrade();
        public abstract void Connect();
        public abstract void DisConnect();
        public abstract int EndUpGrade();
        public abstract void IniConnect();
        public abstract int SendFileContent();
        public abstract int SendFileInfo();
        public abstract int StartUpGrade();
        public abstract bool UpGradeWorker();
    }
}
