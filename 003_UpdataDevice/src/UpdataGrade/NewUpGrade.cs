/*
 * Upgrades a device by sending it a file over the connection held by the base class. A start frame
 * carries a mode byte, then a frame with the file's name and size, then the file in numbered
 * chunks, then an end frame whose completion the device confirms through the connection's
 * auto-reset event. UpGradeWorker runs these steps in that order and stops at the first one that
 * does not return Success. Each frame wraps the ASCII command word taken from cmdsortlst (index 0
 * start, 1 info, 2 content, 3 end, 4 abort) with CommandWordTool. Each step first resets tryCount,
 * while flag and stopSendFile, shared with the base class, can end the chunk loop early.
 */
using System;
using System.IO;
using System.Text;
using UpdataDevice.Communication;
using UpdataDevice.Util;
using System.Windows;
using UpdataDevice.Model;

namespace UpdataDevice.UpdataGrade
{
    public class NewUpGrade : BaseUpGrade
    {
        /// <summary>
        /// Picks the mode byte that StartUpGrade sends; stays Firmware when the single-argument
        /// constructor is used.
        /// </summary>
        private UpGradeType upGrade = UpGradeType.Firmware;

        /// <summary>
        /// Replaced with a new RespondData on each IniConnect call.
        /// </summary>
        private RespondData commTool = null;

        public NewUpGrade(DeviceInfo dev) : base(dev)
        {

        }

        public NewUpGrade(DeviceInfo dev, UpGradeType upGrade) : base(dev)
        {
            this.upGrade = upGrade;
        }


        /// <summary>
        /// Clears flag and tryCount, then sends the abort command word through SendReTry; returns 1
        /// when that send succeeds and 0 otherwise, not a TransCode value.
        /// </summary>
        public override int AbortUpGrade()
        {
            flag = false;
            tryCount = 0;
            byte[] tt = (byte[])new CommandWordTool(Encoding.ASCII.GetString(cmdsortlst[4]));

            bool abortstatus = this.SendReTry(tt) ? true : false;

            return abortstatus ? 1 : 0;
        }

        public override void Connect()
        {
            if (comm.IsConnect)
            {
                comm.SendData((byte[])new CommandWordTool("EXCONNX"));
                // Takes the device's answer here, so it cannot release the first upgrade step's wait.
                comm.autoResetEventAac.WaitOne(2000);
            }
        }

        /// <summary>
        /// Sends EXDISXX before closing, so the device is told before the link drops; does nothing
        /// when already disconnected.
        /// </summary>
        public override void DisConnect()
        {
            if (comm.IsConnect)
            {
                comm.SendData((byte[])new CommandWordTool("EXDISXX"));
                comm.DisConnect();
            }
        }


        public override int EndUpGrade()
        {
            //发完结尾帧就等待

            tryCount = 0;
            byte[] tt = (byte[])new CommandWordTool(Encoding.ASCII.GetString(cmdsortlst[3]));

            // Reset before sending, so a signal left over from an earlier reply cannot satisfy the
            // 60-second wait below.
            this.comm.autoResetEventAac.Reset();

            // Cleared before the end frame is sent so that an error the device answers to it is
            // kept and fails the upgrade.
            this.comm.updateerr = 0;

            int inttransCode = 0;
            inttransCode = this.abstractTran(tt, 2000);

            bool boolauto = false;

            // The end frame itself must be acknowledged within 2000 ms; this then waits up to 60
            // seconds for the device to signal completion.
            boolauto = this.comm.autoResetEventAac.WaitOne(60000);

            // All three must hold: the end frame was acknowledged, the completion signal arrived,
            // and no device error was recorded; every other outcome, including a device error, is
            // reported as TimeOut.
            if (inttransCode == (int)TransCode.Success && boolauto && this.comm.updateerr == 0)
            {
                return (int)TransCode.Success;
            }

            return (int)TransCode.TimeOut;

        }

        public override void IniConnect()
        {
            commTool = new RespondData();

            // Only a Socket_Client gets InitConnect(false); other connection types are left as
            // they are.
            if (this.comm as Socket_Client != null)
            {
                (this.comm as Socket_Client).InitConnect(false);
            }
        }


        public override int SendFileContent()
        {
            stopSendFile = false;
            tryCount = 0;
            int packNo = 0;

            // Chunk payload of 127 KiB (130048 bytes); a 300000-byte file goes out as packets 0, 1
            // and 2 carrying 130048, 130048 and 39904 bytes.
            int size = 1024 * 127;

            byte[] sendbyte = new byte[size];
            // Starts as TimeOut, so an empty file, where the loop never runs, fails this step.
            int ret = (int)TransCode.TimeOut;
            int sendpacket;

            byte[] tt = null;

            UPDATE_FILE_Package protocolHelper = new UPDATE_FILE_Package();
            FileStream fs = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            try
            {
                while ((sendpacket = fs.Read(sendbyte, 0, size)) > 0)
                {

                    // Each packet is the UPDATE_FILE_Package header (packet number and byte count
                    // of this read) followed by only the bytes read, so a short last chunk carries
                    // no leftover buffer bytes.
                    protocolHelper.package_NO = Convert.ToUInt32(packNo);
                    protocolHelper.package_size = (UInt32)sendpacket;
                    byte[] headBytes = DataHelper.StructureToByteArray(protocolHelper);
                    byte[] byt = new byte[headBytes.Length + sendpacket];
                    Array.Copy(headBytes, byt, headBytes.Length);
                    Array.Copy(sendbyte, 0, byt, headBytes.Length, sendpacket);

                    tt = (byte[])new CommandWordTool(Encoding.ASCII.GetString(cmdsortlst[2]), byt);
                    // Progress is advanced by the chunk size before the transfer, so the chunk is
                    // counted even if its send then fails.
                    incrementPos(sendpacket);

                    ret = abstractTran(tt, 2000);
                    Console.WriteLine(string.Format("发送字节数:{0}，abstractTran返回:{1}", tt.Length, ret));
                    // Stops on TimeOut, BadData or OpFailed, or when flag or stopSendFile has been
                    // set; a stop request is turned into TimeOut so the worker treats it as a
                    // failure.
                    if (ret == (int)TransCode.TimeOut || ret == (int)TransCode.BadData || ret == (int)TransCode.OpFailed || flag || stopSendFile)
                    {
                        Console.WriteLine(string.Format("NewUpGrade.SendFileContent.ret = {0} flag = {1} stopSendFile={2}", ret, flag, stopSendFile));

                        if (stopSendFile)
                        {
                            ret = (int)TransCode.TimeOut;
                            Console.WriteLine("中止升级");
                        }

                        break;
                    }
                    packNo++;
                }
            }

            catch (System.Exception er)
            {
                // An exception fails the transfer, even after earlier chunks were acknowledged.
                Console.WriteLine("NewUpGrade.SendFileContent:" + er.Message);
                ret = (int)TransCode.TimeOut;
            }
            finally
            {

                // Errors while closing the stream are only logged, so they never replace the
                // transfer result.
                try
                {
                    Console.WriteLine("发送文件内容【结束】");
                    fs.Close();
                    fs.Dispose();
                }
                catch (Exception er)
                {
                    Console.WriteLine("NewUpGrade.SendFileContent.stream:" + er.Message);
                }
            }
            return ret;
        }





        public override int SendFileInfo()
        {
            tryCount = 0;
            UPDATE_FILE_INFO data = new UPDATE_FILE_INFO();
            // The name field is a fixed 64-byte buffer filled with the part of the path after the
            // last backslash; shorter names are zero-padded.
            byte[] fileNameBytes = new byte[64];
            //文件名
            byte[] txtNameBytes = Encoding.ASCII.GetBytes(_filePath.Substring(_filePath.LastIndexOf('\\') + 1));
            Array.Copy(txtNameBytes, fileNameBytes, txtNameBytes.Length);
            data.file_name = fileNameBytes;
            //文件长度
            data.file_size = (UInt32)(new FileInfo(_filePath)).Length;
            byte[] infoBytes = DataHelper.StructureToByteArray(data);
            byte[] tt = (byte[])new CommandWordTool(Encoding.ASCII.GetString(cmdsortlst[1]), infoBytes);
            int st = this.abstractTran(tt, 2000);
            return st;

        }

        public override int StartUpGrade()
        {
            tryCount = 0;
            byte[] data = new byte[1];
            byte[] udpate;
            // Data gives 0x35, D136_FIR gives 0x3C, and every other kind, including the default
            // Firmware, gives 0x32.
            if (upGrade == UpGradeType.Data)
            {
                data[0] = 0x35;
            }
            else if (upGrade == UpGradeType.D136_FIR)
            {
                data[0] = 0x3C;
            }
            else
            {
                data[0] = 0x32;
            }


            udpate = (byte[])new CommandWordTool(Encoding.ASCII.GetString(cmdsortlst[0]), data);
            incrementPos(10000000);

            int st = this.abstractTran(udpate, 2000);
            return st;
        }




        /// <summary>
        /// Reports 升级中 first and then exactly one of 升级完成 or 升级失败; each step runs only after the
        /// previous one returned Success, and true is returned only when all four succeed.
        /// </summary>
        public override bool UpGradeWorker()
        {
            this.OnReportStatus(deviceInfo, UpdataStatus.升级中);
            if (StartUpGrade() == (int)TransCode.Success)
            {
                if (SendFileInfo() == (int)TransCode.Success)
                {
                    if (SendFileContent() == (int)TransCode.Success)
                    {
                        if (EndUpGrade() == (int)TransCode.Success)
                        {
                            Console.WriteLine("升级成功");
                            this.OnReportStatus(deviceInfo, UpdataStatus.升级完成);
                            return true;
                        }
                        else
                        {
                            Console.WriteLine("发送文件尾失败");
                            this.OnReportStatus(deviceInfo, UpdataStatus.升级失败);
                            return false;
                        }
                    }
                    else
                    {
                        this.OnReportStatus(deviceInfo, UpdataStatus.升级失败);
                        Console.WriteLine("发送内容失败");
                        return false;
                    }
                }
                else
                {
                    this.OnReportStatus(deviceInfo, UpdataStatus.升级失败);
                    Console.WriteLine("发送文件头失败");
                    return false;
                }
            }
            else
            {
                this.OnReportStatus(deviceInfo, UpdataStatus.升级失败);
                Console.WriteLine("开始升级失败");
                return false;
            }
        }



    }
}
