/*
 * Runs the same four-step upgrade as NewUpGrade (start, file info, numbered chunks, end) over the
 * base class's connection. Each frame is built with CommTool.Package as a Reply from the entries
 * of cmdsortlst, indexed the same way. The start frame always carries mode byte 0x02, and no
 * command words are sent on connect or disconnect. UpGradeWorker chains the steps and stops at the
 * first one that does not return Success.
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
    public class OldUpGrade : BaseUpGrade
    {
        public OldUpGrade(DeviceInfo dev) : base(dev)
        {

        }

        /// <summary>
        /// Clears flag and tryCount and sends the packaged abort command through SendReTry; returns
        /// 1 on success and 0 otherwise.
        /// </summary>
        public override int AbortUpGrade()
        {
            flag = false;
            tryCount = 0;
            byte[] t2 = CommTool.Package(cmdsortlst[4], TransType.Reply, null);
            bool abortstatus = this.SendReTry(t2) ? true : false;

            return abortstatus ? 1 : 0;
        }

        /// <summary>
        /// Sends no connect command word, unlike NewUpGrade.Connect.
        /// </summary>
        public override void Connect()
        {
            if (comm.IsConnect)
            {
            }
        }

        /// <summary>
        /// Closes the link without first sending a disconnect command word.
        /// </summary>
        public override void DisConnect()
        {
            if (comm.IsConnect)
            {
                comm.DisConnect();
            }
        }


        public override int EndUpGrade()
        {
            //发完结尾帧就等待

            tryCount = 0;
            byte[] endData = CommTool.Package(cmdsortlst[3], TransType.Reply, null);

            // Reset before sending, so a stale signal cannot end the 60-second wait early.
            this.comm.autoResetEventAac.Reset();

            int inttransCode = 0;
            inttransCode = this.abstractTran(endData, 2000);

            bool boolauto = false;
            boolauto = this.comm.autoResetEventAac.WaitOne(60000);


            // Success follows the end frame's transfer code alone, whether or not the completion
            // signal arrived within the wait.
            if (inttransCode == (int)TransCode.Success)
            {
                return (int)TransCode.Success;
            }

            return (int)TransCode.TimeOut;



        }

        public override void IniConnect()
        {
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

            // Chunks of up to 130048 bytes; a 300000-byte file is sent as packets 0, 1 and 2 of
            // 130048, 130048 and 39904 bytes.
            int size = 1024 * 127;

            byte[] sendbyte = new byte[size];
            // Starts as TimeOut, so an empty file, where the loop never runs, fails this step.
            int ret = (int)TransCode.TimeOut;
            int sendpacket;

            byte[] t = null;

            UPDATE_FILE_Package protocolHelper = new UPDATE_FILE_Package();
            FileStream fs = new FileStream(_filePath, FileMode.Open, FileAccess.Read);
            try
            {
                while ((sendpacket = fs.Read(sendbyte, 0, size)) > 0)
                {
                    //发送内容
                    protocolHelper.package_NO = Convert.ToUInt32(packNo);
                    protocolHelper.package_size = (UInt32)sendpacket;
                    // The header holds the packet number and this read's byte count and is
                    // followed by only the bytes read.
                    byte[] headBytes = DataHelper.StructureToByteArray(protocolHelper);
                    byte[] byt = new byte[headBytes.Length + sendpacket];
                    Array.Copy(headBytes, byt, headBytes.Length);
                    Array.Copy(sendbyte, 0, byt, headBytes.Length, sendpacket);
                    t = CommTool.Package(cmdsortlst[2], TransType.Reply, byt);
                    // Progress advances by the chunk size before the transfer is attempted.
                    incrementPos(sendpacket);

                    ret = abstractTran(t, 2000);
                    Console.WriteLine(string.Format("发送字节数:{0}，abstractTran返回:{1}", t.Length, ret));
                    // Stops on TimeOut, BadData or OpFailed, or when flag or stopSendFile is set;
                    // a stop request becomes TimeOut so the worker reports failure.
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
                Console.WriteLine("NewUpGrade.SendFileContent:" + er.Message);
                ret = (int)TransCode.TimeOut;
            }
            finally
            {

                // Errors while closing are only logged and do not change the returned code.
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
            // Fixed 64-byte name field, zero-padded, filled with the path after its last
            // backslash.
            byte[] fileNameBytes = new byte[64];
            //文件名
            byte[] txtNameBytes = Encoding.ASCII.GetBytes(_filePath.Substring(_filePath.LastIndexOf('\\') + 1));
            Array.Copy(txtNameBytes, fileNameBytes, txtNameBytes.Length);
            data.file_name = fileNameBytes;
            //文件长度
            data.file_size = (UInt32)(new FileInfo(_filePath)).Length;
            byte[] infoBytes = DataHelper.StructureToByteArray(data);
            byte[] t = CommTool.Package(cmdsortlst[1], TransType.Reply, infoBytes);

            int st = this.abstractTran(t, 2000);
            return st;

        }

        public override int StartUpGrade()
        {
            tryCount = 0;
            byte[] data = new byte[1];
            byte[] t;

            // The same mode byte for every upgrade, since this class takes no upgrade kind.
            data[0] = 0x02;

            t = CommTool.Package(cmdsortlst[0], TransType.Reply, data);
            incrementPos(10000000);


            int st = this.abstractTran(t, 2000);
            return st;
        }




        /// <summary>
        /// Reports 升级中, runs each step only after the previous one returned Success, then reports
        /// 升级完成 or 升级失败 and returns true only when all four succeed.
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
