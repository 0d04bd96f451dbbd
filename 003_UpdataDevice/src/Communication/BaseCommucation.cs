/*
 * Turns a stream of received byte chunks into device reply frames and acts on each one. ParseData
 * runs in a loop: it takes chunks from receiveQueue, joins them to leftover bytes in temp, and
 * calls checkData until no complete frame remains, with checkStep and comStruct holding a partly
 * read frame between calls. Each finished frame is cloned and handed to InteractUI on the thread
 * pool. InteractUI raises pushData and sets autoResetEventAac, in several cases after writing
 * errorCode or updateerr, so a thread blocked on the event can read the result. CommucationType
 * picks between an ASCII frame format checked by CheckDataNew and a binary one checked by
 * CheckDataOld.
 */
using System;
using System.Linq;
using System.Text;
using System.Threading;
using System.Collections.Concurrent;
using System.Collections.Generic;
using UpdataDevice.Util;
using System.Windows;

namespace UpdataDevice.Communication
{
    /// <summary>
    /// DisConnect, InitConnect, ReciveData, SendData and Reconnect are virtual and do nothing or
    /// return false here, so a derived class can supply the transport while framing and reply
    /// dispatch stay in this class.
    /// </summary>
    public class BaseCommucation : IDisposable, IWriteLog, IComucation
    {
        #region 成员变量定义

        /// <summary>
        /// 0 after UGENDXX AS and the device's code after UGENDXX ER, written before
        /// autoResetEventAac is set.
        /// </summary>
        public int updateerr = 0;

        /// <summary>
        /// Raw chunks as they arrive. A chunk need not match a frame, because ParseData joins
        /// chunks in temp before framing them.
        /// </summary>
        public ConcurrentQueue<byte[]> receiveQueue;
        /// <summary>
        /// 要发送的数据
        /// </summary>
        public ConcurrentQueue<byte[]> sendQueue;

        /// <summary>
        /// 解析数据线程
        /// </summary>
        public Thread analysisData;

        /// <summary>
        /// 读取数据的线程
        /// </summary>
        public Thread readData;

        /// <summary>
        /// New selects CheckDataNew and the command-word switch in InteractUI; any other value
        /// selects CheckDataOld and the binary-header handling.
        /// </summary>
        public CommucationType CommucationType = CommucationType.New;

        /// <summary>
        /// Dispose clears this to end the ParseData loop. It is tested once per pass, so the loop
        /// ends after the current pass finishes.
        /// </summary>
        protected bool enableThread = true;

        /// <summary>
        /// When true and CommucationType is not New, ParseData only looks for acknowledgement
        /// frames (a body of exactly one byte 0x01) and sets autoResetEventAac for them. Every
        /// other frame is dropped without reaching InteractUI or pushData.
        /// </summary>
        public bool FireWarmGradeFlag = false;
        /// <summary>
        /// 检验步骤
        /// </summary>
        public enum CheckStep
        {
            /// <summary>
            /// checkData skips the header search while the value is HeadChecked and skips the body
            /// read while it is BodyChecked. Completed marks a frame as ready, and the next call
            /// starts a fresh search.
            /// </summary>
            None = 0, HeadChecked = 1, BodyChecked = 2, TailChecked = 3, Completed = 4
        }

        /// <summary>
        /// Kept across checkData calls together with comStruct, so a frame whose body arrives in
        /// several chunks continues where it stopped instead of being searched for again.
        /// </summary>
        protected CheckStep checkStep;

        /// <summary>
        /// 是否停止读取
        /// </summary>
        private bool stopRead = false;

        /// <summary>
        /// 是否停止读取
        /// </summary>
        public bool StopRead { get => stopRead; set => stopRead = value; }

        /// <summary>
        /// 是否连接
        /// </summary>
        private bool isConnect = false;

        /// <summary>
        /// 是否连接
        /// </summary>
        public bool IsConnect
        {
            get { return isConnect; }
            set { isConnect = value; }
        }
        /// <summary>
        /// Set when a start byte is at the front of the buffer but too few bytes follow it to test
        /// the header, so the indexer throws. checkData then returns false and keeps the bytes
        /// until more data arrives. It is cleared whenever a header is accepted.
        /// </summary>
        protected bool headgo = false;
        /// <summary>
        /// 占用数据长度
        /// </summary>
        public int MaxDataLength = 2474640;

        /// <summary>
        /// 已经触发了dispose
        /// </summary>
        public bool isDisposed = false;

        #endregion

        /// <summary>
        /// New-format layout: 0x02, '|', eight ASCII digits giving the body length, a body that
        /// begins and ends with '|', then six ASCII checksum digits, '|' and 0x03.
        /// </summary>
        const byte startChar = 0x02;
        const byte endChar = 0x03;
        const byte separateChar = 0x7C;
        /// <summary>
        /// Length of the New-format tail: six checksum digits, the separator and the end byte. The
        /// header is read as tailLength + 2 = 10 bytes: the start byte, the separator and the eight
        /// length digits.
        /// </summary>
        const int tailLength = 8;//尾部长度

        /// <summary>
        /// The frame being assembled. checkData adds head, body and tail bytes to it across calls.
        /// ParseData clones it for each finished frame and then resets it, so handlers work on a
        /// copy that does not change under them.
        /// </summary>
        protected ComStruct comStruct = new ComStruct();
        /// <summary>
        /// Set from the parse thread or from thread-pool handlers when a reply ends a request. As
        /// an AutoResetEvent it releases one waiting thread and then rearms itself. A Set with no
        /// waiter stays signalled until the next wait.
        /// </summary>
        public AutoResetEvent autoResetEventAac = new AutoResetEvent(false);
        /// <summary>
        /// Result of the last reply that went through SerErrorCode or a success branch: 0 on
        /// success, the device's number on ER, or 9999 when that number is not an integer. It is
        /// always written before autoResetEventAac is set.
        /// </summary>
        public int errorCode = 0;
        /// <summary>
        /// Bytes received but not yet framed. ParseData replaces the list on each chunk, and
        /// checkData removes bytes from its front as it consumes them.
        /// </summary>
        List<byte> temp = new List<byte>();
        /// <summary>
        /// 构造函数
        /// </summary>
        public BaseCommucation()
        {
            //初始化队列
            receiveQueue = new ConcurrentQueue<byte[]>();
            sendQueue = new ConcurrentQueue<byte[]>();
        }

        /// <summary>
        /// 析构
        /// </summary>
        ~BaseCommucation()
        {
            // Finalizer path. Dispose(false) aborts the threads but, unlike Dispose(), leaves
            // enableThread set.
            Dispose(false);
        }

        /// <summary>
        /// 断开连接
        /// </summary>
        /// <returns></returns>
        public virtual bool DisConnect()
        {
            // The base version does nothing and reports failure.
            return false;
        }

        /// <summary>
        /// 连接
        /// </summary>
        public virtual void InitConnect(bool flag = false)
        {
        }

        /// <summary>
        /// 接收数据
        /// </summary>
        public virtual void ReciveData()
        { }
        /// <summary>
        /// 解析数据
        /// </summary>
        public void ParseData()
        {
            // The format is tested once here. Each branch then loops until enableThread is
            // cleared, sleeping 5 ms whenever there is nothing to take.
            if(this.CommucationType == CommucationType.New)
            {
                while (enableThread)
                {
                    // While stopRead is true nothing is dequeued. Chunks pile up in receiveQueue
                    // and are parsed in order once it is cleared.
                    if (!receiveQueue.IsEmpty && !stopRead)
                    {
                        try
                        {
                            // Only one chunk is taken per pass. The inner loop below then extracts
                            // every complete frame that chunk makes available.
                            receiveQueue.TryDequeue(out byte[] results);
                            // Appends the chunk to the leftover bytes so a frame split across
                            // chunks can be rebuilt. For example, 6 bytes left from earlier plus a
                            // 20-byte chunk give a 26-byte buffer to frame.
                            temp = temp.Concat(results).ToList();
                            int i = 0;
                            // checkData returns true once per complete frame and removes that
                            // frame's bytes from temp, so this loop drains every whole frame. It
                            // stops when temp is empty or a frame is still incomplete, leaving the
                            // partial state in comStruct and checkStep.
                            while (temp.Count > 0 && this.checkData(temp))
                            {
                                i++;
                                //验证一帧数据
                                object obj = comStruct.Clone();//让底层的数据复制一份，以免错误

                                ComStruct x = obj as ComStruct;

                                ReplyCommandBody glo = new ReplyCommandBody(x.body);
                                // Upgrade replies are handled here on the parse thread before
                                // InteractUI is queued, so updateerr is written before
                                // autoResetEventAac releases the waiter. These frames also reach
                                // InteractUI, whose default branch pushes them and sets the event
                                // on OK and ER when their EnumCommandWord value is nonzero.
                                if (glo.First1String == EnumCommandWord.UGFILET.ToString() || glo.First1String == EnumCommandWord.UGBEGIN.ToString() || glo.First1String == EnumCommandWord.UGFILEI.ToString() || glo.First1String == EnumCommandWord.UGENDXX.ToString() || glo.First1String == EnumCommandWord.UGSTOPX.ToString())
                                {
                                    switch (glo.First1String)
                                    {
                                        case "UGFILET":
                                            if (glo.First0String == "OK")
                                            {

                                            }
                                            else if (glo.First0String == "ER")
                                            {

                                            }
                                            else if (glo.First0String == "AS")
                                            {

                                            }
                                            break;
                                        case "UGBEGIN":
                                            if (glo.First0String == "OK")
                                            {

                                            }
                                            else if (glo.First0String == "ER")
                                            {

                                            }
                                            else if (glo.First0String == "AS")
                                            {

                                            }
                                            break;
                                        case "UGFILEI":
                                            if (glo.First0String == "OK")
                                            {

                                            }
                                            else if (glo.First0String == "ER")
                                            {

                                            }
                                            else if (glo.First0String == "AS")
                                            {

                                            }
                                            break;
                                        case "UGENDXX":
                                            // OK only acknowledges the end frame (InteractUI
                                            // releases that wait); AS or ER is the result.
                                            if (glo.First0String == "OK")
                                            {
                                            }
                                            else if (glo.First0String == "ER")
                                            {
                                                // A non-integer First2String counts as error 9999,
                                                // as SerErrorCode does.
                                                updateerr = int.TryParse(glo.First2String, out int code) ? code : 9999;
                                                // The event is set only after updateerr is stored,
                                                // so the released waiter reads this frame's result.
                                                // For example, First2String "12" gives updateerr 12
                                                // and "x" gives 9999.
                                                autoResetEventAac.Set();
                                            }
                                            else if (glo.First0String == "AS")
                                            {
                                                // AS means the upgrade finished successfully, shown
                                                // by updateerr 0.
                                                updateerr = 0;
                                                autoResetEventAac.Set();
                                            }
                                            break;
                                        case "UGSTOPX":
                                            if (glo.First0String == "OK")
                                            {

                                            }
                                            else if (glo.First0String == "ER")
                                            {

                                            }
                                            else if (glo.First0String == "AS")
                                            {

                                            }
                                            break;
                                        default:
                                            break;
                                    }
                                }

                                //这个方法可能不能循环使用 ，务必异步处理
                                ThreadPool.QueueUserWorkItem(InteractUI, obj);
                                // Each frame holds the parse thread for at least 10 ms after its
                                // handler is queued. comStruct is then reset for the next frame;
                                // the handler already holds its own clone, so the reset does not
                                // affect it.
                                Thread.Sleep(10);
                                comStruct.Reset();
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure during framing or the upgrade check is logged. The loop
                            // then continues with whatever remains in temp and comStruct.
                            WriteLog(ex.Message);
                        }
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
            }
            else
            {
                // The same loop for the binary format, with the warm-up mode controlled by
                // FireWarmGradeFlag.
                while (enableThread)
                {
                    if (!receiveQueue.IsEmpty && !stopRead)
                    {
                        try
                        {
                            receiveQueue.TryDequeue(out byte[] results);
                            if (FireWarmGradeFlag)
                            {
                                //预热特殊处理
                                temp = temp.Concat(results).ToList();
                                while (temp.Count > 0 && this.checkData(temp))
                                {
                                    // Runs the acknowledgement test of InteractUI inline on the
                                    // parse thread instead of through the thread pool.
                                    if (comStruct.body.Count == 1 && comStruct.body[0] == 0x01)
                                    {
                                        autoResetEventAac.Set();
                                    }
                                    comStruct.Reset();
                                }
                            }
                            else
                            {
                                temp = temp.Concat(results).ToList();
                                while (temp.Count > 0 && this.checkData(temp))
                                {
                                    //验证一帧数据
                                    object obj = comStruct.Clone();//让底层的数据复制一份，以免错误
                                                                   //这个方法可能不能循环使用 ，务必异步处理
                                    ThreadPool.QueueUserWorkItem(InteractUI, obj);
                                    // Same per-frame pause and reset as in the New-format loop.
                                    Thread.Sleep(10);
                                    comStruct.Reset();
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            // Errors here go straight to the console; WriteLog does the same.
                            Console.WriteLine(ex.Message);
                        }
                    }
                    else
                    {
                        Thread.Sleep(5);
                    }
                }
            }
            
        }
        /// <summary>
        /// 解析命令
        /// </summary>
        public virtual void InteractUI(object obj)
        {
            // Runs on a thread-pool thread with a cloned frame. For the New format, the status in
            // First0String and the command word in First1String decide three things: whether the
            // frame goes to pushData subscribers, whether errorCode is written, and whether
            // autoResetEventAac is set. For the other format, head and body bytes decide.
            if(this.CommucationType == CommucationType.New)
            {
                try
                {
                    // This local shadows the field, so the handler touches only its clone while
                    // the parse thread reuses the field.
                    ComStruct comStruct = obj as ComStruct;
                    ReplyCommandBody glo = new ReplyCommandBody(comStruct.body);

                    // enumCommandWord stays 0 when parsing fails, and the default branch uses that
                    // to ignore unknown words. Both outcomes are logged, and passing true to
                    // LogWrite also raises WriteLogHandler.
                    if (Enum.TryParse(glo.First1String, out EnumCommandWord enumCommandWord))
                    {
                        LogWrite("收到命令:" + glo.First0String + "," + glo.First1String + "," + glo.First2String, true);
                    }
                    else
                    {
                        LogWrite("未定义命令字:" + glo.First0String + "," + glo.First1String + "," + glo.First2String, true);
                    }
                    // Each case tests the statuses OK, ER, AS and, for some commands, RQ. A status
                    // with no action in its case leaves autoResetEventAac untouched.
                    switch (glo.First1String)
                    {
                        // OK releases the waiter, while AS only delivers the frame to pushData.
                        case "BSQTUNE":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                                //获取灰度完成
                            }
                            break;
                        case "EXCONNX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "EXHTBTX":
                            if (glo.First0String == "OK")
                            {

                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "SRDVICE":
                            if (glo.First0String == "OK")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "CFLCONF":
                            if (glo.First0String == "OK")
                            {
                                // Subscribers run synchronously before Set, so they have handled
                                // the frame by the time the waiter wakes. CFGAXXX and CFGDXXX
                                // follow the same order.
                                pushData?.Invoke(comStruct);
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "BSQRVIW":
                            if (glo.First0String == "OK")
                            {

                            }
                            else if (glo.First0String == "ER")
                            {
                                // ER stores the device's code through SerErrorCode. AS records
                                // success as 0; both release the waiter.
                                SerErrorCode(glo);
                            }
                            else if (glo.First0String == "AS")
                            {
                                errorCode = 0;
                                autoResetEventAac.Set();
                            }
                            break;
                        case "CFSAXXX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "CFGAXXX":
                            if (glo.First0String == "OK")
                            {
                                pushData?.Invoke(comStruct);
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "CFSDXXX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {
                                SerErrorCode(glo);
                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "CFGDXXX":
                            if (glo.First0String == "OK")
                            {
                                pushData?.Invoke(comStruct);
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {
                                SerErrorCode(glo);
                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        // OK and RQ are both pushed and neither sets the event, so for this
                        // command only pushData subscribers see the replies.
                        case "OPIMAGE":
                            if (glo.First0String == "OK")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            else if (glo.First0String == "RQ")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "BSFTUNE":
                            if (glo.First0String == "OK")
                            {
                                // For this command the waiter is released on OK, with errorCode
                                // cleared first; AS only delivers data.
                                errorCode = 0;
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "BSTESTF":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "BSTESTS":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "BSRVIEW":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {
                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        // Here the AS reply both delivers data and releases the waiter, with
                        // pushData first.
                        case "BSQTEST":
                            if (glo.First0String == "OK")
                            {

                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                                autoResetEventAac.Set();
                            }
                            break;
                        case "OPPTIMG":
                            if (glo.First0String == "OK")
                            {

                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            else if (glo.First0String == "RQ")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "CFSSXXX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "BSTUNEX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "OPDECRE":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            else if (glo.First0String == "RQ")
                            {
                                pushData?.Invoke(comStruct);
                            }
                            break;
                        case "BSLONXX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        case "BSLOFFX":
                            if (glo.First0String == "OK")
                            {
                                autoResetEventAac.Set();
                            }
                            else if (glo.First0String == "ER")
                            {

                            }
                            else if (glo.First0String == "AS")
                            {

                            }
                            break;
                        default:
                            // Known words without a case of their own end here. The frame is
                            // pushed for any status. OK then clears errorCode and ER stores the
                            // code through SerErrorCode, and both release the waiter; other
                            // statuses are only pushed.
                            if (enumCommandWord != 0)
                            {
                                pushData?.Invoke(comStruct);
                                if (glo.First0String == "OK")
                                {
                                    errorCode = 0;
                                    autoResetEventAac.Set();
                                }
                                else if (glo.First0String == "ER")
                                {
                                    SerErrorCode(glo);
                                }
                            }
                            break;
                    }

                }
                catch (Exception ex)
                {
                    // An exception that escapes a thread-pool work item would end the process, so
                    // it is logged here instead.
                    WriteLog("驱动数据时:" + ex.Message);
                }
            }
            else
            {
                try
                {
                    ComStruct comStruct = obj as ComStruct;
                    // Frames whose head bytes 1 and 2 are 0x00 and 0x20 are not logged. Other
                    // frames log those two bytes as hex in reverse order.
                    if(comStruct.head[1]==0x00 && comStruct.head[2] == 0x20)
                    {
                    }
                    else
                    {
                        LogWrite("收到CMD命令:" + DataHelper.ByteToHexString(new byte[] { comStruct.head[2], comStruct.head[1] }), false);
                    }
                    // A frame with head bytes 0x66 0x66 and the ASCII body "alive!" followed by a
                    // zero byte is dropped silently. It neither sets the event nor reaches
                    // pushData.
                    if (comStruct.head[1] == 0x66 && comStruct.head[2] == 0x66 &&  Encoding.ASCII.GetString(comStruct.body.ToArray()) == "alive!\0")
                    {
                        return;
                    }
                    // A one-byte body of 0x01 counts as an acknowledgement. It releases the waiter
                    // and is not pushed.
                    if (comStruct.body.Count == 1 && comStruct.body[0] == 0x01)
                    {
                        autoResetEventAac.Set();
                        LogWrite("返回确认指令", false);
                        return;
                    }
                    pushData?.Invoke(comStruct);

                }
                catch (Exception ex)
                {
                    LogWrite("驱动数据时:" + ex.Message, false);
                }
            }
        }

        /// <summary>
        /// Parses First2String into errorCode and then releases the waiter, storing first so the
        /// waiter reads this reply's code. For example, "105" gives 105 and "E5" gives 9999.
        /// </summary>
        private void SerErrorCode(ReplyCommandBody commandBody)
        {
            if (int.TryParse(commandBody.First2String, out int a))
            {
                errorCode = a;
            }
            else
            {
                errorCode = 9999;
            }
            autoResetEventAac.Set();
        }

        public delegate void PushDataHandler(ComStruct dataStruct);
        /// <summary>
        /// Raised on thread-pool threads. A subscriber receives the same clone that InteractUI
        /// examined.
        /// </summary>
        public event PushDataHandler pushData;
        /// <summary>
        /// Raised only for messages logged with cb true, which are the command lines of the New
        /// format. It also fires on thread-pool threads.
        /// </summary>
        public event Action<string> WriteLogHandler;

        /// <summary>
        /// Every message goes to the console; only those with cb true also reach WriteLogHandler
        /// subscribers.
        /// </summary>
        private void LogWrite(string str, bool cb = false)
        {
            WriteLog(str);
            if (cb) WriteLogHandler?.Invoke(str);
        }
        /// <summary>
        /// 打包数据
        /// </summary>
        public void PackageData()
        { }

        /// <summary>
        /// 发送数据
        /// </summary>
        public virtual bool SendData(byte[] buff)
        {
            // The base version sends nothing and returns false.
            return false;
        }
        /// <summary>
        /// 清空缓冲区
        /// </summary>
        public void ClearBuff()
        {

        }

        /// <summary>
        /// 解包数据
        /// </summary>
        public void UnPackage()
        {
        }

        /// <summary>
        /// 关闭连接
        /// </summary>
        public void ShutDown()
        {

        }

        /// <summary>
        /// enableThread is cleared first so the ParseData loop can end by itself even if aborting
        /// its thread fails. SuppressFinalize keeps the finalizer from aborting the threads a
        /// second time.
        /// </summary>
        public void Dispose()
        {
            enableThread = false;
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Aborts the read thread and then the parse thread, each in its own try, so a failure on
        /// the first still lets the second be attempted. The null-conditional calls skip a thread
        /// that was never assigned.
        /// </summary>
        protected virtual void Dispose(bool flag)
        {
            try
            {
                try
                {
                    readData?.Abort();
                }
                catch (Exception ex)
                {
                    WriteLog($"BaseCommucation 释放资源时readData?.Abort:{ex.Message}");
                }
                try
                {
                    analysisData?.Abort();
                }
                catch (Exception ex)
                {
                    WriteLog($"BaseCommucation 释放资源时AnalysisData?.Abort:{ex.Message}");
                }
                ClearBuff();
            }
            catch (Exception ex)
            {
                WriteLog("释放串口资源时:" + ex.Message);
            }
        }

        /// <summary>
        /// 检验数据数据
        /// </summary>
        public void CheckData()
        { }

        /// <summary>
        /// Returns true once comStruct holds a whole, checked frame and its bytes are gone from
        /// temp. False means either more data is needed or a bad frame was dropped. Being protected
        /// virtual, the framing can be replaced in a derived class.
        /// </summary>
        protected virtual bool checkData(List<byte> temp)
        {
            if (this.CommucationType == CommucationType.New)
            {
                return CheckDataNew(temp);
            }
            else
            {
                return CheckDataOld(temp);
            }
        }

        /// <summary>
        /// Binary framing: an 8-byte head made of 0x55, two bytes logged as the command, a byte
        /// that must be 0 or 1 and a four-byte little-endian body length. That many body bytes
        /// follow, then a five-byte tail whose last byte is 0xAA.
        /// </summary>
        private bool CheckDataOld(List<byte> temp)
        {
            while (true)
            {
                // The header search runs unless a header has already been found for the frame in
                // progress.
                if (!checkStep.Equals(CheckStep.HeadChecked))
                {
                    int index = temp.FindIndex(a => a.Equals(0x55));

                    if (index != -1)
                    {
                        if (index == 0)
                        {
                            try
                            {
                                // With 0x55 at the front, byte 3 and the declared length are
                                // tested before the header is accepted. For example, 55 xx xx 00
                                // 10 00 00 00 declares 16 body bytes and passes. A failure drops
                                // only that 0x55 and searches again. Fewer than eight bytes makes
                                // the indexer or ToInt32 throw, which is handled as waiting for
                                // data.
                                if ((temp[index + 3] == 0x00 || temp[index + 3] == 0x01) && (BitConverter.ToInt32(temp.Skip(index + 4).Take(4).ToArray(), 0)) <= MaxDataLength)
                                {
                                }
                                else
                                {
                                    temp.RemoveAt(index);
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
                            // A 0x55 right after 0xAA, the last tail byte, is accepted at once.
                            // The bytes before it are discarded, and the byte-3 and length tests
                            // above are not made.
                            if (temp[index - 1].Equals(0xAA))
                            {
                                temp.RemoveRange(0, index);
                                checkStep = CheckStep.HeadChecked;
                                headgo = false;
                                break;
                            }
                            else
                            {
                                // Any other 0x55 is dropped together with every byte before it.
                                temp.RemoveRange(0, index + 1);
                                continue;
                            }
                        }
                        checkStep = CheckStep.HeadChecked;
                        headgo = false;
                        break;
                    }
                    else
                    {
                        // With no start byte anywhere, the whole buffer is discarded.
                        WriteLog("包头错误，找不到包头---" + checkStep);
                        temp.Clear();
                        break;
                    }

                }
                break;
            }
            // Nothing is left, or the header is too short to test: report no frame and keep the
            // state for the next chunk.
            if (temp.Count == 0 || headgo)
            {
                return false;
            }

            if (!checkStep.Equals(CheckStep.BodyChecked))
            {
                int i = 0;
                // The head is copied only once per frame. isHeadFull stops a resumed call from
                // copying body bytes into it.
                if (!comStruct.isHeadFull)
                {

                    foreach (byte item in temp)
                    {
                        if (comStruct.head.Count < 8)
                            comStruct.head.Add(item);
                        else
                            break;
                        i++;
                    }

                    temp.RemoveRange(0, i);
                    if (comStruct.head.Count < 8)
                    {//证明数据不够
                        return false;
                    }
                    // Length from head bytes 4 to 7, least significant first. For example, 00 01
                    // 00 00 gives 256.
                    comStruct.DataLen = (int)ConvertByteArrayToLong(comStruct.head.Skip(4).Take(4).ToArray());
                    // A length over MaxDataLength abandons the frame. The head bytes have already
                    // left temp, so the next search starts after them.
                    if (comStruct.DataLen > MaxDataLength)
                    {
                        comStruct.Reset();
                        checkStep = CheckStep.None;
                        return false;
                    }
                    comStruct.isHeadFull = true;
                }

                i = 0;


                // Takes only the bytes the body still lacks. For example, DataLen 16 with 10
                // already held takes 6 and leaves the rest in temp for the tail.
                foreach (byte item in temp)
                {
                    if (comStruct.body.Count < comStruct.DataLen)
                        comStruct.body.Add(item);
                    else
                        break;
                    i++;
                }

                temp.RemoveRange(0, i);
                if (comStruct.body.Count < comStruct.DataLen)
                {//证明数据不够
                    return false;
                }

                checkStep = CheckStep.BodyChecked;
            }


            int j = 0;
            if (!checkStep.Equals(CheckStep.TailChecked))
            {
                // The tail needs five bytes. If fewer are present, they are kept in comStruct.tail
                // and false is returned.
                foreach (byte item in temp)
                {
                    if (comStruct.tail.Count < 5)
                        comStruct.tail.Add(item);
                    else
                        break;
                    j++;
                }

                temp.RemoveRange(0, j);

                if (comStruct.tail.Count < 5)
                {
                    WriteLog("帧尾长度不够");

                    return false;
                }
                else
                {
                    // Only the last tail byte is compared; the first four are stored but not
                    // tested here.
                    if (comStruct.tail[4] != 0xAA)
                    {
                        comStruct.Reset();
                        checkStep = CheckStep.None;
                        WriteLog("帧尾验证失败");
                        return false;
                    }
                    else
                        checkStep = CheckStep.TailChecked;
                }
            }
            // Completed makes the next call begin with a new header search.
            checkStep = CheckStep.Completed;

            return true;
        }

        /// <summary>
        /// Text framing in the same three stages as CheckDataOld. For example, the header 0x02 '|'
        /// "00000005" is followed by the 5-byte body "|A|B|" and then a tail of six checksum
        /// digits, '|' and 0x03.
        /// </summary>
        private bool CheckDataNew(List<byte> temp)
        {
            while (true)
            {
                if (!checkStep.Equals(CheckStep.HeadChecked))
                {
                    //查找包头
                    int index = temp.FindIndex(a => a.Equals(startChar));

                    if (index != -1)
                    {
                        if (index == 0)
                        {
                            //判断包的数据格式是否正确
                            try
                            {
                                // A header at the front is accepted only if bytes 1 and 10 are '|'
                                // and bytes 2 to 9 parse as a number no larger than MaxDataLength.
                                // For example, "|00000005|" declares a 5-byte body. Fewer than 11
                                // bytes makes the indexer throw, which is handled as waiting for
                                // more data.
                                if (temp[index + 1] == separateChar
                                    && temp[index + 10] == separateChar
                                    && uint.TryParse(Encoding.ASCII.GetString(temp.Skip(index + 2).Take(8).ToArray()), out uint result)
                                    && result <= MaxDataLength)
                                {
                                }
                                else
                                {
                                    temp.RemoveAt(index);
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
                            // A 0x02 right after 0x03, the last byte of a tail, is accepted as a
                            // frame start without the tests above. Any other misplaced 0x02 is
                            // dropped with the bytes before it.
                            if (temp[index - 1].Equals(endChar))
                            {
                                temp.RemoveRange(0, index);
                                checkStep = CheckStep.HeadChecked;
                                headgo = false;
                                break;
                            }
                            else
                            {
                                temp.RemoveRange(0, index + 1);
                                continue;
                            }
                        }
                        checkStep = CheckStep.HeadChecked;
                        headgo = false;
                        break;
                    }
                    else
                    {
                        WriteLog("包头错误，找不到包头---" + checkStep);
                        temp.Clear();
                        break;
                    }

                }
                break;
            }
            if (temp.Count == 0 || headgo)
            {
                return false;
            }

            if (!checkStep.Equals(CheckStep.BodyChecked))
            {
                int i = 0;
                if (!comStruct.isHeadFull)
                {
                    foreach (byte item in temp)
                    {
                        // The head holds the start byte, the separator and the eight length
                        // digits. The separator at index 10 stays in temp and becomes the first
                        // body byte.
                        if (comStruct.head.Count < tailLength + 2)
                        {
                            comStruct.head.Add(item);
                        }
                        else
                        {
                            break;
                        }

                        i++;
                    }
                    temp.RemoveRange(0, i);
                    if (comStruct.head.Count < tailLength + 2)
                    {
                        //证明数据不够
                        return false;
                    }
                    // For a header accepted after 0x03, this is the first time its length is
                    // parsed. A non-number drops the frame.
                    if (!uint.TryParse(Encoding.ASCII.GetString(comStruct.head.Skip(2).Take(8).ToArray()), out uint result))
                    {
                        comStruct.Reset();
                        checkStep = CheckStep.None;
                        return false;
                    }
                    // DataLen counts the whole body including both separators, so "|A|B|" has
                    // DataLen 5.
                    comStruct.DataLen = (int)result;
                    if (comStruct.DataLen > MaxDataLength)
                    {
                        comStruct.Reset();
                        checkStep = CheckStep.None;
                        return false;
                    }
                    comStruct.isHeadFull = true;
                }
                i = 0;
                foreach (byte item in temp)
                {
                    if (comStruct.body.Count < comStruct.DataLen)
                        comStruct.body.Add(item);
                    else
                        break;
                    i++;
                }
                temp.RemoveRange(0, i);
                if (comStruct.body.Count < comStruct.DataLen)
                {//证明数据不够
                    return false;
                }
                // The body must begin and end with '|': "|A|B|" passes, while "|A|BC" drops the
                // frame. With DataLen 0, body[0] throws, and ParseData logs the exception.
                if (comStruct.body[0] != separateChar || comStruct.body.Last() != separateChar)
                {
                    comStruct.Reset();
                    checkStep = CheckStep.None;
                    return false;
                }
                checkStep = CheckStep.BodyChecked;
            }

            int j = 0;
            if (!checkStep.Equals(CheckStep.TailChecked))
            {
                foreach (byte item in temp)
                {
                    if (comStruct.tail.Count < tailLength)
                        comStruct.tail.Add(item);
                    else
                        break;
                    j++;
                }

                temp.RemoveRange(0, j);

                if (comStruct.tail.Count < tailLength)
                {
                    WriteLog("帧尾长度不够");
                    return false;
                }
                // GetCheckSum16 covers the whole body, separators included. The first six tail
                // bytes must parse as an unsigned 16-bit number equal to it, so a value above
                // 65535 fails to parse and the frame is dropped.
                ushort checkSum = DataHelper.GetCheckSum16(comStruct.body.ToArray());
                WriteLog($@"校验和应为{checkSum}");
                bool f = ushort.TryParse(Encoding.ASCII.GetString(comStruct.tail.Skip(0).Take(6).ToArray()), out ushort tailCheckSum);
                int result = checkSum.CompareTo(tailCheckSum);

                // Tail layout is six checksum digits, then '|', then 0x03. A wrong separator, a
                // wrong end byte, an unparsable checksum or a mismatch drops the frame.
                if (comStruct.tail[tailLength - 1] != endChar
                    || comStruct.tail[tailLength - 2] != separateChar
                    || f == false
                    || result != 0)
                {
                    comStruct.Reset();
                    checkStep = CheckStep.None;
                    WriteLog($"帧尾验证失败");
                    return false;
                }

                checkStep = CheckStep.TailChecked;
            }
            checkStep = CheckStep.Completed;
            return true;
        }

        public virtual void Reconnect()
        {
        }

        /// <summary>
        /// All logging goes to standard output; WriteLogHandler is not raised from here.
        /// </summary>
        public void WriteLog(string str)
        {
            Console.WriteLine(str);
        }

        /// <summary>
        /// Reads up to the first four bytes as an unsigned little-endian value; a shorter array
        /// uses only the bytes present. For example, {0x34, 0x12} gives 0x1234 = 4660.
        /// </summary>
        public long ConvertByteArrayToLong(byte[] arry)
        {
            long returnInt = 0;

            if (arry.Length >= 1) returnInt += (0xFF & arry[0]);
            if (arry.Length >= 2) returnInt += (0xFF & arry[1]) * 256;
            if (arry.Length >= 3) returnInt += (0xFF & arry[2]) * 256 * 256;
            // 256L moves this product to long, since 255 * 16777216 = 4278190080 does not fit in
            // an int.
            if (arry.Length >= 4) returnInt += (0xFF & arry[3]) * 256L * 256 * 256;

            return returnInt;
        }
    }
}
