/*
 * Reassembles device reply frames from raw byte chunks and turns each complete frame into events
 * and wake-up signals. Byte arrays placed on receiveQueue are drained by ParseData into a working
 * list. ParseData then calls checkData repeatedly; checkData validates a frame made of a start
 * byte, a length field, a '|'-delimited body, an ASCII checksum and an end byte, and keeps partial
 * progress in checkStep and comStruct between calls. Each accepted frame goes to InteractUI on a
 * thread-pool thread. InteractUI reads the status and command words and, per command, raises
 * pushData, pushDataStr or status callbacks, stores errorCode or updateerr, and sets
 * autoResetEventAac or resetEvent to wake a waiting caller. Dispose stops the parse loop, aborts
 * the two thread fields and clears buffered state through ClearBuff.
 */
using Dornerix.Common;
using Dornerix.MiraLin.Util;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;

namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// The parsing state for one partial frame lives in instance fields (temp, comStruct,
    /// checkStep, headgo), and checkData resumes from them on every call.
    /// </summary>
    public class BaseCommucation : IComucation, IDisposable, IWriteLog
    {
        /// <summary>
        /// Marks how far the frame in comStruct has been validated, so a frame split over several
        /// chunks resumes where it stopped. None and Completed both make the next checkData call
        /// search for a start byte. HeadChecked resumes filling the head or body, and BodyChecked
        /// resumes filling the tail. TailChecked is replaced by Completed before checkData returns.
        /// </summary>
        public enum CheckStep
        {
            None,
            HeadChecked,
            BodyChecked,
            TailChecked,
            Completed
        }

        /// <summary>
        /// ParseData calls this for every frame that passes checkData, so any valid received frame
        /// sets heartCountFail back to zero.
        /// </summary>
        public void ResetHeartCount()
        {
            heartCountFail = 0;
        }

        /// <summary>
        /// 接受消息集合
        /// </summary>
        public ConcurrentQueue<byte[]> receiveQueue;

        /// <summary>
        /// 发送消息集合
        /// </summary>
        public ConcurrentQueue<byte[]> sendQueue;
        public Thread analysisData;//处理接收的数据并且按照结构体定义处理
        public Thread readData;//读取数据
        /// <summary>
        /// Read and written by checkData and reset by ClearBuff; see CheckStep for how each value
        /// steers the next checkData call.
        /// </summary>
        protected CheckStep checkStep;
        /// <summary>
        /// pushData receives the cloned ComStruct of a reply. When ParseData runs InteractUI, it
        /// does so on a thread-pool thread, so handlers run off the parsing thread and may overlap
        /// for back-to-back frames.
        /// </summary>
        public delegate void PushDataHandler(ComStruct dataStruct);
        public event PushDataHandler pushData;
        /// <summary>
        /// InteractUI raises these callbacks. Preview gets true on a BSRVIEW OK or AS and false on
        /// a BSQRVIW AS. Auto focus gets true on a BSFTUNE OK, auto tuning gets true on a BSTUNEX
        /// OK, and stop tuning gets true on a BSQTUNE OK.
        /// </summary>
        public event Action<bool> cbPreviewStatus;    //(是/否)预览 状态
        public event Action<bool> cbAutoFocusStatus;  //(是/否)自动聚焦 状态
        public event Action<bool> cbAutoTuningStatus; //(是/否)自动调校 状态
        public event Action<bool> cbStopAutoTuningStatus; //(是/否)停止自动调校 状态
        /// <summary>
        /// Gets true on a BSTESTF or BSTESTS OK and false on a BSQTEST AS.
        /// </summary>
        public event Action<bool> cbTestStatus;
        /// <summary>
        /// Raised only by LogWrite with cb true, which InteractUI uses for replies whose command
        /// word does not parse as an EnumCommandWord.
        /// </summary>
        public event Action<string> WriteLogHandler;
        /// <summary>
        /// Receives (command word, display text) for every reply InteractUI treats as a data
        /// command.
        /// </summary>
        public event Action<string, string> pushDataStr;
        /// <summary>
        ///是否运行解析线程
        /// </summary> 
        protected bool enableThread = true;
        /// <summary>
        /// While true, ParseData leaves chunks in receiveQueue and only polls every 5 ms. The
        /// chunks are parsed once it is cleared, unless ClearBuff empties the queue first.
        /// </summary>
        public bool StopRead { get; set; } = false;
        internal int heartCountFail = 0;
        /// <summary>
        /// Starts at -1. InteractUI sets it to 0 on an UGENDXX AS reply and to the parsed code on
        /// an UGENDXX ER reply, each time before autoResetEventAac.Set, so a waiter can read it
        /// after waking.
        /// </summary>
        public int updateerr = -1; // 升级结果
        public bool SuspendHeart = false;
        private bool isConnect = false;
        public bool IsConnect {
            get
            {
                return isConnect;
            }
            set
            {
                isConnect = value;
            }
        }
        /// <summary>
        /// Upper bound on the 8-digit length field. checkData rejects a head whose declared length
        /// exceeds it, both in the front start-byte check and after the head bytes are collected.
        /// </summary>
        public int MaxDataLength = 8311440;
        /// <summary>
        /// The frame being assembled (head, body, tail, DataLen, isHeadFull) is reused for every
        /// frame. ParseData therefore passes Clone()'s result to InteractUI and then resets this
        /// instance.
        /// </summary>
        protected ComStruct comStruct = new ComStruct();
        /// <summary>
        /// Frame delimiters: startChar opens a frame and endChar closes it. separateChar follows
        /// the length field, surrounds the body and precedes endChar. tailLength covers 6 checksum
        /// digits, the '|' and endChar.
        /// </summary>
        private const byte startChar = (byte)'\x2';
        private const byte endChar = (byte)'\x3';
        private const byte separateChar = (byte)'|';
        private const int tailLength = 8;
        /// <summary>
        /// Single wake-up signal shared by most command replies. An AutoResetEvent releases one
        /// waiter per Set and stays signalled when nobody is waiting, so a reply that arrives
        /// before its sender waits still releases the next WaitOne.
        /// </summary>
        public AutoResetEvent autoResetEventAac = new AutoResetEvent(false);
        public event Action<double> cbTemperature;
        /// <summary>
        /// InteractUI writes this before it signals autoResetEventAac. It becomes 0 on some OK or
        /// AS replies and the parsed reply code on ER. It falls back to 9999 in SetErrorCode or
        /// -999 for CFSAXXX when the code is not an integer.
        /// </summary>
        public int errorCode = 0; // 错误代码
        /// <summary>
        /// checkData sets this when the front start-byte check indexes past the buffered bytes,
        /// which makes it return false until more data arrives. It is cleared when a head is
        /// accepted.
        /// </summary>
        protected bool headgo = false;
        /// <summary>
        /// Holds the bytes not yet consumed by checkData. ParseData builds a new list on each
        /// chunk, and checkData removes bytes from its front as it fills comStruct.
        /// </summary>
        private List<byte> temp = new List<byte>();
        public bool isDisposed = false;
        /// <summary>
        /// Only an STRESET OK reply signals this event, separately from autoResetEventAac.
        /// </summary>
        public AutoResetEvent resetEvent = new AutoResetEvent(false);

        /// <summary>
        /// ClearBuff is the only method that takes this lock, around resetting temp, comStruct and
        /// checkStep.
        /// </summary>
        private object ddd = new object();
        public BaseCommucation()
        {
            receiveQueue = new ConcurrentQueue<byte[]>();
            sendQueue = new ConcurrentQueue<byte[]>();
        }

        /// <summary>
        /// The finalizer calls Dispose(false), which aborts the threads and clears the buffers but
        /// does not clear enableThread.
        /// </summary>
        ~BaseCommucation()
        {
            Dispose(false);
        }

        /// <summary>
        /// The base transport methods do nothing or return false. They are virtual so a derived
        /// class can override them.
        /// </summary>
        public virtual bool DisConnect() { return false; }

        public virtual void InitConnect(bool flag = false)
        {

        }
        public virtual void InitConnect(bool flag = false, string ip = null)
        {

        }

        /// <summary>
        /// An empty virtual hook; nothing in this class adds to receiveQueue.
        /// </summary>
        public virtual void ReciveData()
        {
        }

        /// <summary>
        /// The consumer loop runs until enableThread is false. Each pass takes one chunk, appends
        /// it to temp, and extracts every complete frame now in temp before taking the next chunk.
        /// A frame split across chunks stays half-built in comStruct and checkStep until a later
        /// chunk completes it. An exception in one pass is logged and the loop continues.
        /// </summary>
        public void ParseData()
        {
            while (enableThread)
            {
                if (!receiveQueue.IsEmpty && !StopRead)
                {
                    try
                    {
                        byte[] c;
                        receiveQueue.TryDequeue(out c);
                        // Concat puts the leftover bytes first, so the remainder of a partial
                        // frame stays in order ahead of the new chunk.
                        temp = temp.Concat(c).ToList();
                        int ii = 0;
                        // checkData consumes bytes from temp and returns true only when a whole
                        // frame has passed. Repeating the call dispatches several frames from one
                        // chunk. Example: a 52-byte chunk holding two 26-byte frames gives two
                        // true results, after which temp is empty and the loop ends.
                        while (temp.Count > 0 && checkData(temp))
                        {
                            
                            ResetHeartCount();//收到数据，重置心跳计数
                            ii++;
                            // The handler receives Clone()'s result rather than comStruct, which
                            // is reset below and refilled by the next checkData call.
                            object pd = comStruct.Clone();
                            // InteractUI runs on a thread-pool thread, so replies may be handled
                            // out of order relative to each other and to this loop; the Sleep then
                            // spaces each dispatched frame by 5 ms.
                            ThreadPool.QueueUserWorkItem(new WaitCallback(InteractUI), pd);
                            Thread.Sleep(5);
                            // On success checkData leaves the finished frame in comStruct, so it
                            // has to be reset here before the next call starts collecting.
                            comStruct.Reset();
                        }

                    }
                    catch (Exception ex)
                    {
                        // A failing pass is logged to the console and NLog. The bytes still in
                        // temp and the partial frame state are kept for the next pass.
                        WriteLog(ex.Message);
                        SingleTemplate<NLogHelper>.Instance.Error(ex);
                    }
                }
                else
                {
                    Thread.Sleep(5);
                }
            }
        }
        /// <summary>
        /// Handles one decoded frame. It splits the body with ReplyCommandBody, logs it, publishes
        /// display text through pushDataStr, then applies the per-command rule in the switch.
        /// First0String is compared with the status words OK, ER, AS and RQ, First1String is the
        /// command word, and First2String carries a code or value. Any exception is logged and the
        /// frame is dropped.
        /// </summary>
        public virtual void InteractUI(object obj)
        {
            try
            {

                ComStruct commandStruct = obj as ComStruct;
                //解析body部分
                ReplyCommandBody commandBody = new ReplyCommandBody(commandStruct.body);

                // Enum.TryParse also succeeds for integer strings. Only a First1String that is
                // neither an EnumCommandWord name nor an integer reaches the else branch.
                if (Enum.TryParse<EnumCommandWord>(commandBody.First1String, out EnumCommandWord commandWord))
                {
                    // BSRVIEW and EXHTBTX replies skip the console log line. Other named commands
                    // are logged without raising WriteLogHandler.
                    if(commandWord == EnumCommandWord.BSRVIEW || commandWord == EnumCommandWord.EXHTBTX)
                    {

                    }
                    else
                    {
                        LogWrite(string.Format("{0}:收到命令:{1},{2},{3}", DateTime.Now, commandBody.First0String, commandBody.First1String, commandBody.First2String), false);
                    }
                }
                else
                {
                    // A non-command word that parses as a double is treated as a temperature: the
                    // waiter is released and cbTemperature gets the value, e.g. "36.5" gives 36.5.
                    // The line is still logged as undefined, and WriteLogHandler is raised.
                    if (double.TryParse(commandBody.First1String, out double t))
                    {
                        autoResetEventAac.Set();
                        cbTemperature?.Invoke(t);
                    }
                    LogWrite("Undefined Command:" + commandBody.First0String + "," + commandBody.First1String + "," + commandBody.First2String, true);
                }
                // Preview frames (BSRVIEW with RQ or AS) and every EXHTBTX frame are not data
                // commands, so they skip pushDataStr.
                bool isDataCommand = true;
                if((commandBody.First1String == "BSRVIEW" && (commandBody.First0String == "RQ"|| commandBody.First0String == "AS"))
                    || commandBody.First1String == "EXHTBTX")
                {
                    isDataCommand = false;
                }

                #region test
               
                if (isDataCommand)
                {
                    // The pushDataStr text depends on the reply. STTREAD OK gives
                    // "Temperature:<value>℃", and any ER gives "Error Code:<code>". Otherwise it
                    // is First3String, or the status word when First3String is empty. Example:
                    // status OK, command STTREAD and First2String "25" give ("STTREAD",
                    // "Temperature:25℃").
                    if (commandBody.First1String == "STTREAD" && commandBody.First0String == "OK")
                    {
                        this.pushDataStr?.Invoke(commandBody.First1String, ("Temperature:" + commandBody.First2String) + "℃");
                    }
                    else if (commandBody.First0String == "ER")
                    {
                        this.pushDataStr?.Invoke(commandBody.First1String, ("Error Code:" + commandBody.First2String));
                    }
                    else
                    {
                        if (string.IsNullOrEmpty(commandBody.First3String))
                            pushDataStr?.Invoke(commandBody.First1String, commandBody.First0String);
                        else
                            pushDataStr?.Invoke(commandBody.First1String, commandBody.First3String);
                    }
                }

                #endregion
                // Per-command handling. Cases that only call Set release a waiter without passing
                // data, while cases that also raise pushData hand the whole frame to subscribers.
                // The accepted status words differ by command: FATIOXX needs AS with code "00",
                // and LENSXXX accepts OK or AS.
                switch (commandBody.First1String)
                {
                    case "FATCHID":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    // 光照亮度
                    case "FATLIGT":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    // 激光等级
                    case "FATLASE":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    //雾灯等级设置
                    case "FATLEDX":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    // 测距绑定
                    case "FATTOFX":
                        // ER releases the waiter only when First2String is an integer, which is
                        // stored in errorCode first. A non-numeric ER code leaves the event
                        // unsignalled.
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            if (Int32.TryParse(commandBody.First2String, out int erInt))
                            {
                                this.errorCode = erInt;
                                autoResetEventAac.Set();
                            }
                        }
                        break;
                    case "FATIOXX":
                        // Only AS with code "00" signals; any other code leaves the event
                        // unsignalled.
                        if (commandBody.First0String == "AS" && commandBody.First2String == "00")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    // 测试串口
                    case "FATRS23":
                        if (commandBody.First0String == "AS" && commandBody.First2String == "00")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    case "MFODTLK":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    // 测距
                    case "MFODOFT":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            // int.Parse throws on a non-integer code. The outer catch then logs
                            // it, and neither Set nor pushData runs for this frame.
                            errorCode = int.Parse(commandBody.First2String);
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    case "MFRDDAC":
                    case "STTREAD":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    case "LENSXXX":
                        if (commandBody.First0String == "OK" || commandBody.First0String == "AS")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    case "LENSADJ":
                        if ( commandBody.First0String == "AS")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    // 调教
                    case "MFDTUNE":
                        if (commandBody.First0String == "AS")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    // 设置产测/调教成功标识
                    case "MFWDEVF":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    // 读取序列号
                    case "MFRDSNO":
                    case "MFRDMAC":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    // 停止调教
                    case "BSQTUNE":
                        // OK releases the waiter before cbStopAutoTuningStatus is invoked. That
                        // event is invoked without a null check, so with no subscriber the outer
                        // catch logs the exception after the Set.
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            cbStopAutoTuningStatus.Invoke(true);
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;

                    #region 连接串口
                    // EXCONNX and EXHTBTX are matched but take no action for any status, which
                    // keeps them out of the default case.
                    case "EXCONNX":
                        if (commandBody.First0String == "OK")
                        {

                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;

                    #endregion
                    #region 复位机器
                    // STRESET signals resetEvent rather than autoResetEventAac. Its ER and AS
                    // replies only go to the NLog error log.
                    case "STRESET":
                        if (commandBody.First0String == "OK")
                        {
                            resetEvent.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            SingleTemplate<NLogHelper>.Instance.Error(commandBody.First1String + "--错误码:" + commandBody.First2String);
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            SingleTemplate<NLogHelper>.Instance.Error(commandBody.First1String + "--AS:" + commandBody.First2String);
                        }
                        break;
                    #endregion
                    #region 加热器温度
                    case "EXHTBTX":
                        if (commandBody.First0String == "OK")
                        {

                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;

                    #endregion
                    #region 获取设备信息
                    // SRDVICE, CFLCONF, CFGAXXX, CFGDXXX and CFGSXXX invoke pushData before Set.
                    // The handlers run to completion first, so a waiter woken afterwards sees
                    // whatever they stored.
                    case "SRDVICE":
                        if (commandBody.First0String == "OK")
                        {
                            pushData?.Invoke(commandStruct);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;

                    #endregion
                    #region 获取雾灯补偿值
                    case "CFLCONF":
                        if (commandBody.First0String == "OK")
                        {
                            pushData?.Invoke(commandStruct);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;

                    #endregion
                    #region 停止预览
                    // BSQRVIW AS clears errorCode, reports preview off and releases the waiter. ER
                    // stores the code through SetErrorCode, which also releases it, and OK does
                    // nothing.
                    case "BSQRVIW":
                        Console.WriteLine(commandBody.First0String + commandBody.First1String + commandBody.First2String + commandBody.First3String);
                        if (commandBody.First0String == "OK")
                        {

                        }
                        else if (commandBody.First0String == "ER")
                        {
                            SetErrorCode(commandBody);
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            Console.WriteLine("收到AS停止预览");
                            errorCode = 0;
                            cbPreviewStatus?.Invoke(false); //update the button status of 'preview' as 'false'
                            autoResetEventAac.Set();
                        }
                        break;
                    #endregion

                    #region 设置补偿

                    // CFSAXXX ER reads its code from Last0String rather than First2String and
                    // falls back to -999. The waiter is released either way.
                    case "CFSAXXX":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            if (!int.TryParse(commandBody.Last0String, out errorCode))
                            {
                                errorCode = -999;
                            }
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;

                    #endregion
                    #region 获取补偿
                    case "CFGAXXX":
                        if (commandBody.First0String == "OK")
                        {
                            pushData?.Invoke(commandStruct);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion

                    #region 设置dac
                    case "CFSDXXX":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            SetErrorCode(commandBody);
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion

                    #region 获取dac值
                    case "CFGDXXX":
                        if (commandBody.First0String == "OK")
                        {
                            pushData?.Invoke(commandStruct);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            SetErrorCode(commandBody);
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion

                    #region 设置模组序列号
                    case "CFSSXXX":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            SetErrorCode(commandBody);
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion

                    #region 获取模组序列号
                    case "CFGSXXX":
                        if (commandBody.First0String == "OK")
                        {
                            pushData?.Invoke(commandStruct);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            SetErrorCode(commandBody);
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion

                    #region 请求图片
                    // Device-initiated RQ frames for OPPTIMG, OPIMAGE and OPDECRE are only
                    // forwarded through pushData; no waiter is signalled.
                    case "OPPTIMG":
                        if (commandBody.First0String == "RQ")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    #endregion

                    #region 回传图片
                    case "OPIMAGE":
                        if (commandBody.First0String == "OK")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        else if (commandBody.First0String == "ER")
                        {

                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        else if (commandBody.First0String == "RQ")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    #endregion
                    #region 自动聚焦
                    // For BSFTUNE, BSTESTF, BSTESTS and BSTUNEX, OK raises the callback with true
                    // and calls Set. AS frames are only forwarded through pushData, without
                    // signalling.
                    case "BSFTUNE":
                        if (commandBody.First0String == "OK")
                        {
                            errorCode = 0;
                            cbAutoFocusStatus?.Invoke(true);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    #endregion
                    #region 自动测试
                    case "BSTESTF":
                        if (commandBody.First0String == "OK")
                        {
                            cbTestStatus?.Invoke(true);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    //AutoTest single
                    case "BSTESTS":
                        if (commandBody.First0String == "OK")
                        {
                            cbTestStatus?.Invoke(true);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    #endregion
                    #region 开始预览
                    // BSRVIEW OK releases the waiter and reports preview on. AS reports preview on
                    // and forwards the frame without Set.
                    case "BSRVIEW":
                        if (commandBody.First0String == "OK")//预览
                        {
                            autoResetEventAac.Set();
                            cbPreviewStatus?.Invoke(true);
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            cbPreviewStatus?.Invoke(true);
                            pushData?.Invoke(commandStruct);
                        }
                        break;

                    #endregion
                    #region 测试完成后停止测试
                    // BSQTEST acts only on AS: it forwards the frame, releases the waiter, then
                    // invokes cbTestStatus(false) without a null check.
                    case "BSQTEST":
                        if (commandBody.First0String == "OK")
                        {
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            pushData?.Invoke(commandStruct);
                            autoResetEventAac.Set();
                            Console.WriteLine("停止测试");
                            cbTestStatus.Invoke(false);
                        }
                        break;
                    #endregion
                    #region 自动调教

                    case "BSTUNEX":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            cbAutoTuningStatus?.Invoke(true);
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;

                    #endregion
                    #region 打开工具界面
                    case "OPDECRE":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        else if (commandBody.First0String == "RQ")
                        {
                            pushData?.Invoke(commandStruct);
                        }
                        break;
                    #endregion
                    #region 灯开关
                    case "BSLONXX":
                        if (commandBody.First0String == "OK")
                        {

                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    case "BSLOFFX":
                        if (commandBody.First0String == "OK")
                        {

                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion
                    #region 发送扫码枪的广播的接收
                    // 改变扫码枪的广播的接收
                    case "MFDRDID":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                            pushData?.Invoke(commandStruct);
                        }
                        else if (commandBody.First0String == "ER")
                        {
                        }
                        else if (commandBody.First0String == "AS")
                        {
                        }
                        break;
                    #endregion
                    #region 固件升级指令
                    //MCUupdate
                    case "UGBEGIN":
                    case "UGFILEI":
                    case "UGFILET":
                    case "UGSTOPX":
                        if (commandBody.First0String == "OK")
                        {
                            autoResetEventAac.Set();
                        }
                        break;
                    // UGENDXX reports through updateerr rather than errorCode: AS gives 0, ER
                    // gives the parsed code, and OK is ignored. A non-integer ER code makes
                    // int.Parse throw, so neither updateerr nor the event changes.
                    case "UGENDXX":
                        if (commandBody.First0String == "OK")
                        {
                        }
                        else if (commandBody.First0String == "ER")
                        {
                            updateerr = int.Parse(commandBody.First2String);
                            autoResetEventAac.Set();
                        }
                        else if (commandBody.First0String == "AS")
                        {
                            updateerr = 0;
                            autoResetEventAac.Set();
                        }
                        break;

                    #endregion
                    // For any other command word, data commands are forwarded. OK then clears
                    // errorCode and signals, while ER goes through SetErrorCode. AS and RQ are
                    // only forwarded.
                    default:
                        if (isDataCommand)
                        {
                            pushData?.Invoke(commandStruct);
                            if (commandBody.First0String == "OK")
                            {
                                errorCode = 0;
                                autoResetEventAac.Set();
                            }
                            else if (commandBody.First0String == "ER")
                            {
                                //通过处理错误代码可以不用AS返回值
                                SetErrorCode(commandBody);
                            }
                        }
                        break;
                }
            }
            catch (Exception ex)
            {
                // Any failure while handling one frame is logged to the console only, including a
                // missing subscriber on an event invoked without '?.'.
                WriteLog("驱动数据时:" + ex.Message);
            }
        }
        /// <summary>
        /// 为底层领域使用的解析用的
        /// </summary>
        /// <param name="commandBody"></param>
        private void SetErrorCode(ReplyCommandBody commandBody)
        {
            // Stores First2String as errorCode, or 9999 when it is not an integer, and always
            // signals autoResetEventAac afterwards so the woken waiter sees the code. Example:
            // "12" gives 12, and "E1" gives 9999.
            if (int.TryParse(commandBody.First2String, out int errorCode))
            {
                this.errorCode = errorCode;
            }
            else
            {
                this.errorCode = 9999;
            }
            this.autoResetEventAac.Set();
        }
        /// <summary>
        /// Writes a console log line; with cb true the text also goes to WriteLogHandler
        /// subscribers.
        /// </summary>
        private void LogWrite(string str, bool cb = false)
        {
            WriteLog(str);
            if (cb)
                WriteLogHandler?.Invoke(str);
        }

        public void PackageData()
        {

        }

        /// <summary>
        /// The base SendData sends nothing and returns false.
        /// </summary>
        public virtual bool SendData(byte[] buff) { return false; }

        /// <summary>
        /// Drops every queued chunk and the partial frame, so the next ParseData pass starts with a
        /// fresh start-byte search. The queue is drained before the lock is taken, so a chunk
        /// enqueued after the drain finishes is kept.
        /// </summary>
        public void ClearBuff()
        {
            try
            {
                while (!receiveQueue.IsEmpty)
                {
                    receiveQueue.TryDequeue(out byte[] receive);
                }
                lock (ddd)
                {
                    temp.Clear();
                    this.comStruct.Reset();
                    this.checkStep = CheckStep.None;
                }
            }
            catch (Exception ex)
            {
                LogWrite("清理时" + ex.Message);
            }
        }

        public void UnPackage()
        {

        }
        public void ShutDown()
        {

        }

        /// <summary>
        /// Clears enableThread first so the ParseData loop stops, then aborts the threads and
        /// clears the buffers. SuppressFinalize keeps the finalizer from running Dispose(false)
        /// afterwards.
        /// </summary>
        public void Dispose()
        {

            enableThread = false;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool flag)
        {

            try
            {
                
                try
                {
                    // Thread.Abort throws PlatformNotSupportedException on .NET Core and later.
                    // Each abort has its own catch, so a failure on one still lets the other abort
                    // and ClearBuff run.
                    readData?.Abort();
                   
                }
                catch (Exception ex2)
                {
                    WriteLog("BaseCommucation 释放资源时readData?.Abort:" + ex2.Message);
                }
                
                try
                {
                    analysisData?.Abort();
                }
                catch (Exception ex3)
                {
                    WriteLog("BaseCommucation 释放资源时AnalysisData?.Abort:" + ex3.Message);
                }
                this.ClearBuff();
                
                
            }
            catch (Exception ex)
            {
                WriteLog("释放串口资源时:" + ex.Message);
            }
        }

        public void CheckData()
        {


        }

        //帧格式: 0x02 | '|' | 8字节长度 | '|' 数据 '|' | 6字节校验 | '|' | 0x03
        protected virtual bool checkData(List<byte> temp)
        {
            // Extracts frames from the list ParseData passes in; that parameter shadows the field
            // and is the same list. Bytes are consumed from the front, and the method returns true
            // only once the head, body and tail of one frame are complete and valid. The head is
            // 10 bytes (0x02, '|', 8 ASCII digits giving DataLen). The body is DataLen bytes that
            // start and end with '|'. The tail is 8 bytes (6 ASCII checksum digits, '|', 0x03).
            // Example: data "OK|ABC" becomes body "|OK|ABC|" with length "00000008", a 26-byte
            // frame.
            int j = 0;
            // Searches for a start byte, skipped while a frame is in progress (HeadChecked or
            // BodyChecked). Completed does not count as in progress, so the search runs again
            // after a dispatched frame.
            while (true)
            {
                if (this.checkStep.Equals(CheckStep.HeadChecked) || this.checkStep.Equals(CheckStep.BodyChecked))
                {
                    break;
                }

                int headindex = temp.FindIndex(a => a.Equals(startChar));
                // 如果找到了
                if (headindex != -1)
                {
                    // A start byte at the front is accepted only if bytes 1 and 10 are '|' and
                    // bytes 2-9 parse as a length within MaxDataLength. Otherwise only that byte
                    // is dropped and the search repeats. With fewer than 11 buffered bytes the
                    // indexer throws, which sets headgo so the method waits for more data.
                    if (headindex == 0)
                    {
                        try
                        {
                            if (!(temp[headindex + 1].Equals(separateChar) &&
                                temp[headindex + 10].Equals(separateChar) &&
                                uint.TryParse(Encoding.ASCII.GetString(temp.Skip(headindex + 2).Take(8).ToArray()), out uint ouput) &&
                                ouput <= MaxDataLength)
                                )
                            {
                                temp.RemoveAt(headindex);
                                continue;
                            }
                        }
                        catch
                        {
                            headgo = true;

                            break;
                        }
                    }
                    else
                    {
                        //帧头能定位到，但前面还有数据
                        if (temp[headindex - 1].Equals(endChar))
                        {
                            // A start byte preceded by an end byte is taken as a head after
                            // dropping everything before it, without the front-byte check. The
                            // length is still parsed and bounded below, and the next '|' is
                            // checked as the body's first byte.
                            temp.RemoveRange(0, headindex);
                            this.checkStep = CheckStep.HeadChecked;
                            headgo = false;
                            break;
                        }
                        else
                        {
                            //帧头前不是结束符，丢弃至该帧头
                            temp.RemoveRange(0, headindex + 1);
                            // After any other preceding byte, the prefix and the start byte itself
                            // are discarded. Example: [0x41, 0x02, ...] loses both bytes, and the
                            // search continues from the third.
                            continue;
                        }
                    }
                    this.checkStep = CheckStep.HeadChecked;
                    headgo = false;
                    break;
                }
                else
                {
                    // With no start byte anywhere the whole buffer is discarded, and the
                    // empty-buffer check below returns false.
                    this.WriteLog("包头错误，找不到包头---" + this.checkStep.ToString());

                    temp.Clear();
                    break;
                }
            }
            // Returns no frame yet when nothing is left to parse or the front check ran out of
            // bytes.
            if (temp.Count == 0 || headgo)
                return false;
            if (!this.checkStep.Equals(CheckStep.BodyChecked))
            {
                int index = 0;
                // Head collection is resumable. It copies up to the number of head bytes still
                // missing, removes exactly the bytes copied, and returns false while the head is
                // short. Example: with 4 head bytes stored and 3 new bytes, the head reaches 7 and
                // the call returns false.
                if (!this.comStruct.isHeadFull)
                {
                    foreach (byte item in temp)
                    {
                        if (this.comStruct.head.Count < 10)
                            this.comStruct.head.Add(item);
                        else
                        {
                            break;
                        }
                        index += 1;
                    }

                    //就算只剩两个数，也需要清空，是保证数据的整体性
                    temp.RemoveRange(0, index);
                    if (this.comStruct.head.Count < 10)
                    {
                        return false;
                    }



                    // Head bytes 2-9 are the ASCII length, e.g. "00000008" gives DataLen 8. A
                    // non-numeric field resets the frame, and the bytes after it stay in temp for
                    // the next search.
                    bool parseSuccess = uint.TryParse(Encoding.ASCII.GetString(this.comStruct.head.Skip(2).Take(8).ToArray()), out uint length);
                    if (!parseSuccess)
                    {
                        this.comStruct.Reset();
                        this.checkStep = CheckStep.None;
                        return false;
                    }
                    else
                    {
                        this.comStruct.DataLen = (int)length;
                    }
                    //数据长度不得大于最大数据长度
                    if (this.comStruct.DataLen > MaxDataLength)
                    {
                        // A length above MaxDataLength discards the collected head, and the next
                        // call searches for a new start byte.
                        this.comStruct.Reset();
                        this.checkStep = CheckStep.None;
                        return false;
                    }
                    //跳过头部，即去掉头部（表示头部已经解析了）
                    this.comStruct.isHeadFull = true;
                }
                // Body collection works the same way. It takes up to DataLen minus body.Count
                // bytes, removes them, and returns false while short. checkStep stays HeadChecked
                // with isHeadFull set, so the next call goes straight to this step.
                index = 0;
                foreach (byte item in temp)
                {
                    if (this.comStruct.body.Count < this.comStruct.DataLen)
                        this.comStruct.body.Add(item);
                    else
                    {
                        break;
                    }
                    index += 1;
                }


                temp.RemoveRange(0, index);
                if (this.comStruct.body.Count < this.comStruct.DataLen)
                {
                    return false;
                }
                else
                {

                    // DataLen counts both surrounding separators, so a full body must begin and
                    // end with '|'. Otherwise the frame is dropped, and the next call searches for
                    // a start byte again.
                    if (!(this.comStruct.body[0].Equals(separateChar) && this.comStruct.body.Last().Equals(separateChar)))
                    {
                        this.comStruct.Reset();
                        this.checkStep = CheckStep.None;
                        return false;
                    }
                    else
                    {
                        this.checkStep = CheckStep.BodyChecked;
                    }
                }

            }
            j = 0;
            // Tail collection takes up to 8 bytes. A short tail returns false with checkStep still
            // BodyChecked, so the next call skips the head and body and keeps filling the tail;
            // each such call logs a line.
            if (!this.checkStep.Equals(CheckStep.TailChecked))
            {
                foreach (byte item in temp)
                {
                    if (this.comStruct.tail.Count < tailLength)
                        this.comStruct.tail.Add(item);
                    else
                    {
                        break;
                    }
                    j += 1;
                }

                //假如校验码不够，也需要抛弃，保证数据完整性
                temp.RemoveRange(0, j);
                if (this.comStruct.tail.Count < tailLength)
                {
                    WriteLog("帧尾长度不够");
                    return false;
                }
                else
                {
                    // The checksum comes from DataHelper.GetCheckSum16 over the whole body,
                    // including both '|' bytes. It is compared with tail bytes 0-5 parsed as a
                    // ushort, so a field above 65535 fails to parse and rejects the frame. Tail
                    // byte 6 must be '|' and byte 7 the end byte.
                    ushort cs = DataHelper.GetCheckSum16(this.comStruct.body.ToArray());
                    bool csParseSuccess = ushort.TryParse(Encoding.ASCII.GetString(this.comStruct.tail.Skip(0).Take(6).ToArray()), out ushort outValue);
                    int compareResult = cs.CompareTo(outValue);
                    if (!(this.comStruct.tail[7].Equals(endChar) &&  this.comStruct.tail[6].Equals(separateChar) &&  csParseSuccess ) || compareResult!=0)
                    {
                        // A bad tail drops the frame. Its consumed bytes are not put back, and the
                        // search restarts on whatever follows.
                        this.comStruct.Reset();
                        this.checkStep = CheckStep.None;
                        WriteLog("帧尾验证失败");
                        return false;
                    }
                    else
                    {
                        this.checkStep = CheckStep.TailChecked;
                    }
                }

            }

            // Success leaves the frame in comStruct for ParseData to clone and reset. Completed
            // makes the next call begin with a fresh start-byte search.
            this.checkStep = CheckStep.Completed;
            return true;


        }

        /// <summary>
        /// An empty virtual hook; nothing in this class calls it.
        /// </summary>
        public virtual void Reconnect()
        {
        }

        /// <summary>
        /// Writes only to the console; LogWrite can additionally raise WriteLogHandler.
        /// </summary>
        public void WriteLog(string str)
        {
            Console.WriteLine(str);
        }
    }

}
