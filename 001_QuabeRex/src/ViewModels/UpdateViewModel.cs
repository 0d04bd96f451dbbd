/*
 * Drives a firmware upgrade of a connected scanner from a user-chosen file. The user picks a
 * package into UpdateModel, then CMDStartUpdate runs UpGradeWorker on a background task with the
 * heartbeat suspended and the upgrade button disabled. Over TCP the worker sends UGBEGIN, a
 * file-info struct, numbered UGFILET packages and UGENDXX, each step needing a 0 result before the
 * next. Over HTTP it posts the file in chunks to the device's upload page. On success ReStart
 * power-cycles the device and waits for it, and the result is shown in a message box. UpdateStep,
 * UpdateModel counts and the SendFileRes and CbConnect events report progress to listeners.
 */
using CommunityToolkit.Mvvm.ComponentModel;
using CommunityToolkit.Mvvm.Input;
using Dornerix.Common;
using Dornerix.MiraLin.Util;
using QuabeRex.Enums;
using QuabeRex.Models;
using QuabeRex.Resource;
using UpdataDevice.Model;
using System;
using System.IO;
using System.Linq;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;

namespace QuabeRex.ViewModels
{
    public class UpdateViewModel: ObservableObject
    {
        /// <summary>
        /// deviceIP is kept in devip and used only as the host in the HTTP upload path.
        /// </summary>
        public UpdateViewModel(MiraLin.DornerixScanner scanner, string deviceIP)
        {
            this.scanner = scanner;
            devip = deviceIP;
        }

       #region field

        #region UpdateModel
        public UpdateModel UpdateModel { get; set; } = new UpdateModel();
        #endregion

        #region CMDSelectFile
        RelayCommand cMDSelectFile;
        public ICommand CMDSelectFile
        {
            get
            {
                return cMDSelectFile ?? (cMDSelectFile = new RelayCommand(PerformCMDSelectFile));
            }
        }

        /// <summary>
        /// Each filter pairs a resource-text description with name patterns, and the first entry
        /// covers all three zip package names. FilePath receives the full path and FileName only
        /// the name part, which the HTTP path puts into its URLs.
        /// </summary>
        private void PerformCMDSelectFile()
        {
            Microsoft.Win32.OpenFileDialog dlg = new Microsoft.Win32.OpenFileDialog();//实例化文件窗体。用来获取选中的文件
            dlg.DefaultExt = ".zip";
            dlg.Filter = $"{StaticResource.GetAppResourceByKey("Dialog_desc3")}" + "|full_update_ext4*.zip;X4proFirmware*.zip;d136_update*.zip" +
                           $"|{StaticResource.GetAppResourceByKey("Dialog_desc4")}" + "|full_update_ext4*.zip" +
                           $"|{StaticResource.GetAppResourceByKey("Dialog_desc5")}" + "|X4proFirmware*.zip" +
                           $"|{StaticResource.GetAppResourceByKey("Dialog_desc6")}" + "|d136_update*.zip" +
                           $"|{StaticResource.GetAppResourceByKey("Dialog_desc7")}" + "|scanapp*.md5;scanapp*" +
                           $"|{StaticResource.GetAppResourceByKey("Dialog_desc8")}" + "|*";
            if (dlg.ShowDialog() == true)
            {
                UpdateModel.FilePath = dlg.FileName;
                UpdateModel.FileName = dlg.SafeFileName;
            }
        }
        #endregion
        #region UpdateStep

       /// <summary>
       /// Set from the background upgrade task, so change notifications are raised off the UI
       /// thread.
       /// </summary>
       public UpdateStep UpdateStep { get => updateStep; set { updateStep = value; OnPropertyChanged(); } }
        private UpdateStep updateStep = UpdateStep.Stop;

        
        #endregion

        #region CMDStartUpdate
        RelayCommand cMDStartUpdate;
        public ICommand CMDStartUpdate
        {
            get
            {
                return cMDStartUpdate ?? (cMDStartUpdate = new RelayCommand(PerformCMDStartUpdate));
            }
        }

        //升级文件发送状态
        public event Action<bool> SendFileRes;
        //连接状态
        public event Action<bool> CbConnect;

        /// <summary>
        /// Returns without doing anything when the scanner is disconnected, no file is chosen or
        /// the file no longer exists. A fresh CancellationTokenSource is made for each run; its
        /// token is passed to StartNew and later checked by SendFileContent.
        /// </summary>
        private void PerformCMDStartUpdate()
        {
            curRestartNum = 0;
            if (!scanner.IsConnect) return;//是否连接上设备
            if (string.IsNullOrEmpty(UpdateModel.FilePath)) return;//是否已经选择升级包文件
            if (!File.Exists(UpdateModel.FilePath)) return;
            cancellationTokenSource = new CancellationTokenSource();//升级任务可以随时取消
            upgrade = Task.Factory.StartNew(
            () =>
            {
                scanner.Commucation.SuspendHeart = true;//暂时屏蔽发送心跳
                IsEnableUpdate = false; //升级时设置升级按钮是否可用
                bool upgraded;
                // Any exception from the worker is logged to the console and treated as a failed
                // upgrade.
                try
                {
                    upgraded = UpGradeWorker();
                }
                catch (Exception ex)
                {
                    Console.WriteLine("UpdateViewModel.UpGradeWorker:" + ex.Message);
                    upgraded = false;
                }
                // On success listeners get SendFileRes(true), ReStart blocks until the device
                // reports power-on or ReStartReconnectTime passes, and 200 ms later the connection
                // decides between the finish message (msg41) and msg42, which is skipped if the
                // run was cancelled.
                if (upgraded)//升级
                {
                    SendFileRes?.Invoke(true);
                    UpdateStep = UpdateStep.WaitingRestart;
                    ReStart();
                    Thread.Sleep(200);//部分机型升级后，connect=true，导致扫描app的connect=true，然后关闭扫描app
                    if (scanner.IsConnect)
                    {
                        UpdateStep = UpdateStep.Finish;
                        MessageBox.Show(StaticResource.GetAppResourceByKey("msg41"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                    }
                    else
                    {
                        if (!cancellationTokenSource.IsCancellationRequested)
                        {
                            MessageBox.Show(StaticResource.GetAppResourceByKey("msg42"), StaticResource.GetAppResourceByKey("title_Message"), MessageBoxButton.OK, MessageBoxImage.Asterisk);
                        }
                    }
                }
                else
                {
                    SendFileRes?.Invoke(false);//升级失败,界面显示失败
                }
                // Reached after both success and failure, so the heartbeat and the button come
                // back either way.
                scanner.Commucation.SuspendHeart = false;//恢复发送心跳（此时升级已经完成）
                IsEnableUpdate = true; //设置升级按钮
            }
            , cancellationTokenSource.Token);
        }

        /// <summary>
        /// Bound to the upgrade button; false while the worker task runs.
        /// </summary>
        public bool IsEnableUpdate { get => isEnableUpdate; set { isEnableUpdate = value; OnPropertyChanged(); } }

        private bool isEnableUpdate = true;
        /// <summary>
        /// 重启设备
        /// </summary>
        public void ReStart()
        {
            // Listeners get CbConnect(false) first, then IsPowerOn is cleared so the polling below
            // waits for a fresh power-on report after IniPowerUDP.
            CbConnect?.Invoke(false);
            scanner.IsPowerOn = false;                                  //未启动
            scanner.IniPowerUDP();                                      //重启设备
            // Polls IsPowerOn every 100 ms; Wait returns at power-on or at the timeout, whichever
            // comes first.
            Task.Factory.StartNew(
                () =>
                {
                    while (!scanner.IsPowerOn)                          //设备未上电
                    {
                        Thread.Sleep(100);
                    }

                    NLogHelper.Instance.Info($"重启设备{scanner.IsPowerOn}");
                }
            ).Wait(StaticResource.ReStartReconnectTime);                //等待设备上电，然后重新链接
            NLogHelper.Instance.Info("重启设备，重新连接");
            // CbConnect(true) is raised after the wait whether or not power-on was seen.
            CbConnect?.Invoke(true);
            scanner.DeiniPowerUDP();

        }


        /// <summary>
        /// 升级步骤1：发送开始升级消息
        /// </summary>
        public Int32 StartUpGrade()//升级开始
        {
            // The single parameter byte is the UpGradeType enum value; the SendCMD result is
            // returned as is, and UpGradeWorker treats 0 as success.
            tryCount = 0;
            byte[] uparam = new byte[1];
            uparam[0] = (byte)UpdateModel.UpGradeType;

            Int32 sedres = scanner.SendCMD("UGBEGIN", uparam, 5000);
            return sedres;
        }


        /// <summary>
        /// 发送文件信息
        /// </summary>
        public Int32 SendFileInfo()//发送文件头部
        {
            tryCount = 0;
            // The name is the text after the last backslash, ASCII-encoded into a 64-byte
            // zero-padded field; a name over 64 bytes makes Array.Copy throw, which
            // PerformCMDStartUpdate's catch turns into a failed upgrade.
            UPDATE_FILE_INFO uff = new UPDATE_FILE_INFO();
            //文件名
            byte[] file_name = new byte[64];
            byte[] file_name_0 = System.Text.Encoding.ASCII.GetBytes(UpdateModel.FilePath.Substring(UpdateModel.FilePath.LastIndexOf('\\') + 1));
            Array.Copy(file_name_0, file_name, file_name_0.Length);
            uff.file_name = file_name;
            //文件大小
            uff.file_size = (UInt32)new FileInfo(UpdateModel.FilePath).Length;
            // The struct with name and size is flattened to bytes as the UGFILEI payload.
            byte[] fileinfo = DataHelper.StructureToByteArray(uff);
            Int32 sendres = scanner.SendCMD("UGFILEI", fileinfo, 5000);
            return sendres;
        }

        /// <summary>
        /// 发送文件内容
        /// </summary>
        public Int32 SendFileContent()//发送文件内容
        {
            // Returns 0 when every package is sent, -1 on cancellation and 2 when a send fails or
            // another error occurs; UpGradeWorker reacts to each code differently.
            stopSendFile = false;
            tryCount = 0;
            int count = 0;//已经发送的个数
            int onesize = 130048;
            byte[] buff = new byte[onesize];
            int returnfile = 0;

            int rcvlth;
            UPDATE_FILE_Package pacg = new UPDATE_FILE_Package();
            Stream ss = new FileStream(UpdateModel.FilePath, FileMode.Open, FileAccess.Read);
            // MaxCount is the package count rounded up: a 300000-byte file gives 3 packages of
            // 130048, 130048 and 39904 bytes.
            UpdateModel.MaxCount = (int)Math.Ceiling(new FileInfo(UpdateModel.FilePath).Length * 1.0 / onesize);
            UpdateModel.CurCount = count;
            try
            {
                // Each package is the header struct bytes followed by the bytes just read; package
                // numbers start at 0 and CurCount counts packages sent.
                while ((rcvlth = ss.Read(buff, 0, onesize)) > 0)//缓冲区读取内容
                {
                    // Cancellation is checked before each package, so a cancel takes effect
                    // between packages and yields -1.
                    cancellationTokenSource.Token.ThrowIfCancellationRequested();
                    //消息头
                    pacg.package_NO = Convert.ToUInt32(count);
                    pacg.package_size = (UInt32)rcvlth;
                    byte[] pac = DataHelper.StructureToByteArray(pacg);
                    //合成消息体
                    byte[] data = new byte[pac.Length + rcvlth];
                    Array.Copy(pac, data, pac.Length);
                    Array.Copy(buff, 0, data, pac.Length, rcvlth);

                    // Each package has a 500 ms timeout, and any nonzero result throws so the loop
                    // stops with code 2.
                    int sedres = scanner.SendCMD("UGFILET", data, 500);//发送文件缓冲区

                    if (sedres != 0)
                    {
                        throw new ArgumentException("发送失败");
                    }
                    count++;
                    UpdateModel.CurCount = count;
                }
            }
            catch (OperationCanceledException expop)
            {
                Console.WriteLine("UpdateViewModel.SendFileContent:" + expop.Message);
                return -1;
            }
            catch (Exception ex)
            {
                Console.WriteLine("UpdateViewModel.SendFileContent:" + ex.Message);
                returnfile = 2;
            }
            finally
            {
                // The file stream is closed on every exit, including the cancel return.
                try
                {
                    Console.WriteLine("发送文件内容【结束】");
                    ss.Close();
                    ss.Dispose();




                }
                catch (Exception ex)
                {
                    Console.WriteLine("NewUpGrade.SendFileContent.stream:" + ex.Message);
                }
            }
            return returnfile;
        }
        /// <summary>
        /// 升级步骤3：升级终止
        /// </summary>
        public Int32 AbortUpGrade()//升级终止
        {
            // Sent by UpGradeWorker only after SendFileContent reports cancellation.
            tryCount = 0;
            Int32 sedres = scanner.SendCMD("UGSTOPX", 500);
            return sedres;
        }

        /// <summary>
        /// 升级步骤3：发送完成
        /// </summary>
        public Int32 EndUpGrade()//升级结束
        {
            // updateerr is cleared before sending so any nonzero value seen after the 60000 ms
            // wait marks failure; 0 is returned only when both the send result and updateerr are
            // 0.
            tryCount = 0;
            scanner.Commucation.updateerr = 0;
            Int32 sedres = scanner.SendCMD("UGENDXX", 60000);//返回成功或者上报失败时才是最终结果
            if (sedres == 0 && scanner.Commucation.updateerr == 0)
                return 0;
            else
                return -1;
        }

        /// <summary>
        /// Public and replaced on each start, so a cancel affects only the run started last.
        /// </summary>
        public CancellationTokenSource cancellationTokenSource = new CancellationTokenSource();
        Task upgrade;

        #endregion




        #endregion

        #region 常量
        int maxReStartNum = 10;
        int curRestartNum = 0;
        #endregion
        #region func


        /// <summary>
        /// 升级的总流程
        /// </summary>
        public bool UpGradeWorker()
        {
            // Only the TCP and HttpPost cases upgrade; any other SendType returns false.
            switch (UpdateModel.SendType)
            {
                //以Tcp或者Usb形式连接升级
                case SendType.TCP:
                    // UpdateStep advances ReadySend, SendHead, SendFileInfo, SendFile, SendFinish;
                    // SendFileInfo and SendFile are set back to back, just before the content is
                    // sent.
                    UpdateStep = UpdateStep.ReadySend;
                    if (StartUpGrade() == 0)//开始升级
                    {
                        UpdateStep = UpdateStep.SendHead;
                        if (SendFileInfo() == 0)//发送文件头
                        {
                            UpdateStep = UpdateStep.SendFileInfo;
                            UpdateStep = UpdateStep.SendFile;
                            int flag = SendFileContent();//发送文件内容
                            if (flag == 0)
                            {
                                UpdateStep = UpdateStep.SendFinish;
                                if (EndUpGrade() == 0)//发送升级完毕
                                {
                                    Console.WriteLine("升级成功");
                                    return true;
                                }
                                else
                                {
                                    Console.WriteLine("发送文件尾失败");
                                    return false;
                                }
                            }
                            else if (flag == -1)
                            {
                                AbortUpGrade();
                                return false;
                            }
                            else
                            {
                                Console.WriteLine("发送内容失败");
                                return false;
                            }
                        }
                        else
                        {
                            Console.WriteLine("发送文件头失败");
                            return false;
                        }
                    }
                    else
                    {
                        Console.WriteLine("开始升级失败");
                        return false;
                    }
                //以Http形式连接升级
                case SendType.HttpPost:
                    // The whole file is read into memory and posted in 81920-byte chunks whose
                    // offset is the chunk's start byte: a 200000-byte file gives chunks at offsets
                    // 0, 81920 and 163840 of 81920, 81920 and 36160 bytes, and MaxCount 3.
                    UpdateStep = UpdateStep.ReadySend;
                    try
                    {
                        int count = 0;
                        int maxLength = 1024 * 80;
                        byte[] sendBytes = new byte[maxLength];
                        string hostIP = devip;
                        string fileURL = UpdateModel.FilePath;
                        string fileName = UpdateModel.FileName;

                        FileStream stream = new FileStream(fileURL, FileMode.Open, FileAccess.Read);
                        long fileLength = stream.Length;
                        int sendCount = 0;
                        UpdateModel.MaxCount = (int)Math.Ceiling(fileLength * 1.0 / maxLength);
                        UpdateModel.CurCount = sendCount;
                        byte[] allData = new byte[fileLength];
                        stream.Read(allData, 0, (int)fileLength);
                        stream.Close();
                        string url = string.Format("http://{0}/upload?offset={1}&name={2}", hostIP, fileLength, fileName);
                        string referer = "http://" + hostIP + "/dev_info.html";
                        UpdateStep = UpdateStep.SendFile;
                        while (fileLength - count > 0)
                        {
                            int realLen = (int)Math.Min(fileLength - count, maxLength);
                            sendBytes = new byte[realLen];
                            url = string.Format("http://{0}/upload?offset={1}&name={2}", hostIP, count, fileName);
                            Array.Copy(allData, count, sendBytes, 0, realLen);
                            // Each POST carries the device's dev_info.html page as referer.
                            HttpUtils.Post(url, sendBytes, referer);
                            count = count + maxLength;
                            UpdateModel.CurCount = ++sendCount;

                        }
                        UpdateStep = UpdateStep.SendFinish;
                        // A final POST with an empty body and offset equal to the file length
                        // follows the last chunk.
                        url = string.Format("http://{0}/upload?offset={1}&name={2}", hostIP, fileLength, fileName);
                        HttpUtils.Post(url, "", referer);
                        return true;
                    }
                    catch
                    {
                        return false;
                    }

            }
            return false;
        }
        #endregion
        private MiraLin.DornerixScanner scanner;
        int tryCount = 0;
        string devip = "";
        bool stopSendFile = false;
    }

    #region 数据结构




    #endregion
}
