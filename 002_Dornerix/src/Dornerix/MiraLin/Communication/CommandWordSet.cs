/*
 * Builds outgoing command frames and keeps the table of command words with their descriptions.
 * CommandWordTool lets CommandBody turn a command type and its index, value or raw data into body
 * bytes, then wraps that body in a ComStruct. The head gets the start byte, a separator and the
 * body length; the tail gets a checksum of the body, a separator and the end byte. The finished
 * frame is read through Sendbytes or by converting the tool straight to byte[]. CommandWordSet
 * pairs each EnumCommandWord value with the description at the same position in a Chinese or
 * English list, and answers lookups by command name.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Newtonsoft.Json;

namespace Dornerix.MiraLin.Communication
{
    /// <summary>
    /// Each constructor builds the complete frame at once and nothing else here touches comStruct,
    /// so Sendbytes returns the same bytes on every read.
    /// </summary>
    internal class CommandWordTool
    {
        /// <summary>
        /// Frame markers: startChar opens the head, endChar closes the tail, and separateChar
        /// follows the start byte and comes just before the end byte.
        /// </summary>
        private const byte startChar = 0x02;
        private const byte endChar = 0x03;
        private const byte separateChar = 0x7C;
        private const int tailLength = 0x08;
        /// <summary>
        /// Capacities handed to Util.DataHelper.IntToBytes when writing the body length into the
        /// head and the checksum into the tail.
        /// </summary>
        private const UInt16 bodylengthCapacity = 0x08;
        private const UInt16 checksumCapacity = 0x06;

        CommandBody commandBody;

        ComStruct comStruct;

        /// <summary>
        /// The three constructors that build their own frame lay it out the same way, so a change
        /// to the framing must be made in each of them. Example: a 12-byte body gives DataLen 12,
        /// and that value goes into the head.
        /// </summary>
        public CommandWordTool(string commandType, string commandIndex, string commandValue)
        {
            commandBody = new CommandBody(commandType, commandIndex, commandValue);
            comStruct = new ComStruct();
            comStruct.body = commandBody.CommandHex.ToList();
            comStruct.DataLen = comStruct.body.Count;
            comStruct.head.Add(startChar);
            comStruct.head.Add(separateChar);
            comStruct.head.AddRange(Util.DataHelper.IntToBytes(comStruct.DataLen, bodylengthCapacity).ToList());
            // The checksum is computed over the body alone, before the tail exists, so it never
            // covers head or tail bytes.
            int checkSum16 = Util.DataHelper.GetCheckSum16(comStruct.body.ToArray());
            comStruct.tail.AddRange(Util.DataHelper.IntToBytes(checkSum16, checksumCapacity));
            comStruct.tail.Add(separateChar);
            comStruct.tail.Add(endChar);
        }

        public CommandWordTool(string commandType, string commandIndex)
        {
            commandBody = new CommandBody(commandType, commandIndex);
            comStruct = new ComStruct();
            comStruct.body = commandBody.CommandHex.ToList();
            comStruct.DataLen = comStruct.body.Count;
            comStruct.head.Add(startChar);
            comStruct.head.Add(separateChar);
            comStruct.head.AddRange(Util.DataHelper.IntToBytes(comStruct.DataLen, bodylengthCapacity).ToList());
            int checkSum16 = Util.DataHelper.GetCheckSum16(comStruct.body.ToArray());
            comStruct.tail.AddRange(Util.DataHelper.IntToBytes(checkSum16, checksumCapacity));
            comStruct.tail.Add(separateChar);
            comStruct.tail.Add(endChar);
        }

        /// <summary>
        /// Passes null for both index and value, which leaves it to CommandBody how a bare command
        /// is encoded.
        /// </summary>
        public CommandWordTool(string commandType) : this(commandType, null, null)
        {
        }

        /// <summary>
        /// Uses CommandWithDataHex instead of CommandHex, so the raw data bytes become part of the
        /// body and are counted in DataLen and the checksum.
        /// </summary>
        public CommandWordTool(string commandType, byte[] data)
        {
            commandBody = new CommandBody(commandType, data);
            comStruct = new ComStruct();
            comStruct.body = commandBody.CommandWithDataHex.ToList();
            comStruct.DataLen = comStruct.body.Count;
            comStruct.head.Add(startChar);
            comStruct.head.Add(separateChar);
            comStruct.head.AddRange(Util.DataHelper.IntToBytes(comStruct.DataLen, bodylengthCapacity).ToList());
            int checkSum16 = Util.DataHelper.GetCheckSum16(comStruct.body.ToArray());
            comStruct.tail.AddRange(Util.DataHelper.IntToBytes(checkSum16, checksumCapacity));
            comStruct.tail.Add(separateChar);
            comStruct.tail.Add(endChar);
        }
        public byte[] Sendbytes
        {
            get
            {
                return comStruct.Full.ToArray();
            }
        }
        /// <summary>
        /// Lets a tool be assigned straight to a byte[], as the heartbeat sender does. Each
        /// conversion builds a fresh array from Full.
        /// </summary>
        public static implicit operator byte[](CommandWordTool c)
        {
            return c.Sendbytes;
        }
    }
    /// <summary>
    /// One command word with its description; ToString gives the "name,description" text that
    /// CommandWordSet hands out.
    /// </summary>
    public class CommandWordCMD
    {
        public EnumCommandWord commandWord;
        string description;

        bool isWithParams;
        bool isAsyn;
        public CommandWordCMD(EnumCommandWord commandWord, string description, bool isWithParams, bool isAsyn)
        {
            this.commandWord = commandWord;
            this.description = description;
            this.isWithParams = isWithParams;
            this.isAsyn = isAsyn;
        }

        public CommandWordCMD(EnumCommandWord commandWord) : this(commandWord, "", false, false)
        {
        }

        public CommandWordCMD(EnumCommandWord commandWord, string description) : this(commandWord, description, false, false)
        {
        }

        public override string ToString()
        {
            // Example: a command described as "Factory Reset" yields its enum name followed by
            // ",Factory Reset". An empty description leaves a trailing comma.
            return (commandWord.ToString() + "," + description);
        }
    }

    public class CommandWordSet
    {
        List<CommandWordCMD> CommandWordLists = new List<CommandWordCMD>();
        /// <summary>
        /// Chinese descriptions. Entry i describes the EnumCommandWord value whose underlying
        /// number is i, and desEn must keep the same order.
        /// </summary>
        List<string> des = new List<string>(new string[] {
            "解码结果输出",
            "触发拍照返回",
            "结果图像输出",
            "调试工具连接",
            "调试工具断开连接",
            "调试工具心跳",
            "触发开始解码",
            "触发终止解码",
            "开始自动对焦",
            "开始一键学习",
            "终止一键学习",
            "开始测试模式1",
            "开始测试模式2" ,
            "退出测试模式" ,
            "开启实时预览" ,
            "关闭实时预览" ,
            "开启解码自适应" ,
            "关闭解码自适应" ,
            "恢复出厂设置" ,
            "重启设备" ,
            "开始dac调整" ,
            "读取dac值" ,
            "写入dac值" ,
            "读取sn号" ,
            "写入sn号" ,
            "读取mac地址" ,
            "写入mac地址" ,
            "捕获拍摄一帧图像" ,
            "读取json全量配置" ,
            "读取设备信息" ,
            "开始升级" ,
            "结束升级" ,
            "终止升级" ,
            "升级信息" ,
            "升级文件" ,
            "解码库注册ID读取" ,
            "解码库license写入" ,
            "默认参数写" ,
            "默认参数读" ,
            "配置库参数写" ,
            "配置库参数读" ,
            "操作参数写" ,
            "操作参数读" ,
            "多参数写" ,
            "多参数读" ,
            "通信参数写" ,
            "通信参数读" ,
            "批量参数写" ,
            "批量参数读",
            "读取温度" ,
            "镜头一致性检测" ,
            "BSLONNG" ,
            "写入设备名称" ,
            "主板测试",
            "获取主板ID",
            "补光灯测试",
            "激光灯测试",
            "TOF测试",
            "IO测试",
            "LED测试",
            "RS232测试",
            "机械镜头校准",
        });
        /// <summary>
        /// English descriptions in the same order as des, chosen when the language string contains
        /// "en".
        /// </summary>
        List<string> desEn = new List<string>(new string[] {
            "Decoding Result Output",
            "Trigger Photo Return",
            "Result Image Output",
            "Debug Tools Connection",
            "Debugging Tools Disconnected",
            "Debugging Tool Heartbeat",
            "Start Trigger Decoding",
            "Stop Trigger Decoding",
            "Start Autofocus",
            "Start One-click Learning",
            "Stop One-click Learning",
            "Start Test Mode1",
            "Start Test Mode2" ,
            "Exit Test Mode" ,
            "Turn On Preview" ,
            "Turn Off Preview" ,
            "Turn On Decoding Adaptation" ,
            "Turn Off Decoding Adaptation" ,
            "Factory Reset" ,
            "Restart Device" ,
            "Start DAC Adjustment" ,
            "Read DAC Value" ,
            "Write DAC Value" ,
            "Read SN Number" ,
            "Write sn Number" ,
            "Read MAC Address" ,
            "Write MAC Address" ,
            "Capture a Frame" ,
            "Read JSON Full Configuration" ,
            "Read Device Information" ,
            "Start Upgrade" ,
            "End Upgrade" ,
            "Terminate Upgrade" ,
            "Upgrade Information" ,
            "Upgrade File" ,
            "Decoding Library Registration ID Read" ,
            "Decoding Library License Write" ,
            "Default Parameter Write" ,
            "Default Parameter Read" ,
            "Configuration Library Parameter Write" ,
            "Configuration Library Parameter Read" ,
            "Operation Parameter Write" ,
            "Operation Parameter Read" ,
            "Multi-parameter Write" ,
            "Multi-parameter Read" ,
            "Communication Parameter Write" ,
            "Communication Parameter Read" ,
            "Batch Parameter Write" ,
            "Batch Parameter Read" ,
            "Read Temperature" ,
            "Lens Consistency Detection"  ,
            "BSLONNG" ,
            "Write Device Name" ,
            "Motherboard Test" ,
            "Get Motherboard ID",
            "Fill Light Test",
            "Laser Lamp Test",
            "TOF Test",
            "IO Test",
            "LED Test",
            "RS232 Test",
            "Mechanical Lens Calibration",
        });
        /// <summary>
        /// Casts each position from 0 to N-1 to EnumCommandWord, so the enum values must run
        /// contiguously from 0. The list must also have at least as many entries as the enum has
        /// values, or the indexing throws.
        /// </summary>
        public CommandWordSet()
        {
            CommandWordLists.Clear();
            for (int i = 0; i < Enum.GetValues(typeof(EnumCommandWord)).Length; i++)
            {
                CommandWordLists.Add(new CommandWordCMD((EnumCommandWord)i, des[i]));
            }
        }
        public CommandWordSet(string lang)
        {
            CommandWordLists.Clear();
            // Any language string that contains "en" in any letter case picks English, e.g.
            // "EN-us"; anything else, such as "zh-CN", falls back to Chinese. A null lang throws
            // at ToLower.
            if (lang.ToLower().Contains("en"))
            {
                for (int i = 0; i < Enum.GetValues(typeof(EnumCommandWord)).Length; i++)
                {
                    CommandWordLists.Add(new CommandWordCMD((EnumCommandWord)i, desEn[i]));
                }
            }
            else
            {
                for (int i = 0; i < Enum.GetValues(typeof(EnumCommandWord)).Length; i++)
                {
                    CommandWordLists.Add(new CommandWordCMD((EnumCommandWord)i, des[i]));
                }
            }
        }
        /// <summary>
        /// Returns "name,description" for a command name. It returns null when the name does not
        /// parse as an EnumCommandWord or has no entry in the list. Enum.TryParse is case-sensitive
        /// here and also accepts numeric strings, so "0" finds the first entry.
        /// </summary>
        public string this[string cmd]
        {
            get
            {
                if (!Enum.TryParse(cmd, out EnumCommandWord t))
                    return null;
                foreach (var item in CommandWordLists)
                {
                    if (item.commandWord == t)
                        return item.ToString();
                }
                return null;
            }
        }
        /// <summary>
        /// Enum names in list order, without descriptions.
        /// </summary>
        public List<string> CMDs
        {

            get
            {
                List<string> cmds = new List<string>();
                foreach (var item in CommandWordLists)
                {
                    cmds.Add(item.commandWord.ToString());
                }
                return cmds;
            }
        }

        /// <summary>
        /// Puts the CommandWordCMD objects themselves into the array, so calling ToString on an
        /// element yields "name,description".
        /// </summary>
        public object[] ArrayObject
        {
            get
            {
                object[] all = new object[CommandWordLists.Count];
                for (int i = 0; i < all.Length; i++)
                {
                    all[i] = CommandWordLists[i];
                }
                return all;
            }
        }
    }
}
