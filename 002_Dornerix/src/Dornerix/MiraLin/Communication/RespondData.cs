/*
 * Holds one response frame as it is parsed in two steps. Assigning Header decodes the command and
 * the payload length. Assigning Body afterwards validates the frame tail and extracts the payload
 * into Data. Because each setter clears the fields that depend on it, Header must be assigned
 * before Body for every frame, and a rejected header or body resets the whole object. Diagnostic
 * text goes to the console through WriteLog.
 */
using System;
using Dornerix.MiraLin.Util;

namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// 响应数据包
    /// </summary>
    public class RespondData : IWriteLog
    {

        public event Action<string> WriteLogHandler;

        public string str1;
        public string str2;
        public string str3;
        public string str0;

        private byte[] header = null;

        /// <summary>
        /// 响应包头
        /// </summary>
        public byte[] Header
        {
            get { return header; }
            set
            {
                header = value;

                // A null header resets the object: it clears every derived field so the object can
                // receive the next frame.
                if (header == null)
                {
                    WriteLog("复位\r\n\r\n");
                    header = null;
                    cmd = null;
                    datalen = 0;
                    body = null;
                    data = null;
                }
                else if (header != null && header.Length == 8 && header[0] == 0x55)
                {
                    byte[] tempData = new byte[4];
                    Buffer.BlockCopy(header, 4, tempData, 0, 4);
                    datalen = DataHelper.ConvertByteArrayToLong(tempData);

                    // The command is taken with bytes 1 and 2 swapped, so header bytes 01 02 give
                    // Cmd {02, 01}.
                    cmd = new byte[2];
                    cmd[0] = header[2];
                    cmd[1] = header[1];

                    // Clearing body and data here discards any previously received body once a new
                    // header arrives.
                    body = null;
                    data = null;
                }
                else
                {
                    WriteLog("无效包头" + BitConverter.ToString(header) + "\r\n\r\n");
                    header = null;
                    cmd = null;
                    datalen = 0;
                    body = null;
                    data = null;
                }
            }
        }

        /// <summary>
        /// 包头中命令命令
        /// </summary>
        private byte[] cmd = null;
        /// <summary>
        /// 包头命令
        /// </summary>
        public byte[] Cmd
        {
            get { return cmd; }
            set { cmd = value; }
        }

        private long datalen = 0;
        /// <summary>
        /// 包头中数据长度
        /// </summary>
        public long Datalen
        {
            get { return datalen; }
            set { datalen = value; }
        }

        private byte[] body = null;

        /// <summary>
        /// 包体（检测到包体长度大于包尾4字节后就解析出Data）
        /// </summary>
        public byte[] Body
        {
            get { return body; }
            set
            {
                body = value;
                if (body == null)
                {
                    body = null;
                    data = null;
                }
                else if (body != null && body.Length >= 5)
                {
                    bool blflag = ValidData();
                    if (blflag)
                    {
                        WriteLog("数据验证成功");
                        // The payload is the first Datalen bytes of the body; ValidData has
                        // already required the body to be at least Datalen + 5 bytes, so the copy
                        // and the int conversion stay in range.
                        data = new byte[datalen];
                        Buffer.BlockCopy(body, 0, data, 0, Convert.ToInt32(datalen));
                    }
                    else
                    {
                        WriteLog("数据验证失败，全部清空忽略");
                        header = null;
                        cmd = null;
                        datalen = 0;
                        body = null;
                        data = null;
                    }
                }
                else
                {
                    WriteLog("未知异常");
                    body = null;
                    data = null;
                }
            }
        }

        /// <summary>
        /// Checks only the lengths and the 0xAA end byte against the Datalen decoded from the
        /// header; the checksum bytes are not compared. Example: Datalen 3 needs a body of at least
        /// 8 bytes that ends in 0xAA.
        /// </summary>
        private bool ValidData()
        {
            if (body == null)
            {
                WriteLog(string.Format("验证失败，包体为空"));
                return false;
            }
            else if (body == null || body.Length < 5 || datalen < 0 || body.Length - 5 < datalen || body[body.Length - 1] != 0xAA)
            {
                byte[] startbytes = new byte[5];
                byte[] endbytes = new byte[5];

                // For bodies of 10 bytes or fewer, the logged slices stay all zeros; otherwise the
                // end slice is the 5 bytes before the final byte.
                if (body.Length > 10)
                {
                    Buffer.BlockCopy(body, 0, startbytes, 0, 5);
                    Buffer.BlockCopy(body, body.Length - 6, endbytes, 0, 5);
                }
                WriteLog(string.Format("长度及包尾验证失败，包体长度：{0}，包体头：{1}，包体尾：{2}", body.Length, BitConverter.ToString(startbytes), BitConverter.ToString(endbytes)));
                return false;
            }
            else
            {
                return true;
            }
        }

        public void WriteLog(string str)
        {
            Console.WriteLine(str);
        }
        private byte[] data = null;

        /// <summary>
        /// 包体中有效数据
        /// </summary>
        public byte[] Data
        {
            get { return data; }
            set { data = value; }
        }
    }
}
