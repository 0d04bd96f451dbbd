/*
 * Builds, once per instance, a list of CommandWordCMD entries: one for every EnumCommandWord
 * value, each paired with its Chinese description. The list is exposed either as enum names (CMDs)
 * or as the objects themselves (ArrayObject), both in enum order.
 */
using System;
using System.Collections.Generic;

namespace UpdataDevice.Communication
{
    public class CommandWordSet
    {
        List<CommandWordCMD> CommandWordLists = new List<CommandWordCMD>();

        /// <summary>
        /// Descriptions are kept in enum order: entry i belongs to the enum value whose underlying
        /// number is i. Inserting, removing or reordering an enum member needs the same change
        /// here.
        /// </summary>
        List<string> des = new List<string>() {
            "解码结果输出",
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
            "开始测试模式2",
            "退出测试模式",
            "开启实时预览",
            "关闭实时预览",
            "开启解码自适应",
            "关闭解码自适应",
            "恢复出厂设置",
            "重启设备",
            "开始dac调整",
            "读取dac值",
            "写入dac值",
            "读取sn号",
            "写入sn号",
            "读取mac地址",
            "写入mac地址",
            "捕获拍摄一帧图像",
            "读取json全量配置",
            "读取设备信息",
            "开始升级",
            "结束升级",
            "终止升级",
            "升级信息",
            "升级文件",
            "解码库注册ID读取",
            "解码库license写入",
            "默认参数写",
            "默认参数读",
            "配置库参数写",
            "配置库参数读",
            "操作参数写",
            "操作参数读",
            "多参数写",
            "多参数读",
            "通信参数写",
            "通信参数读",
            "批量参数写",
            "批量参数读"
        };

        public CommandWordSet()
        {
            CommandWordLists.Clear();
            // Walks from 0 to the enum member count minus one and casts each index back to
            // EnumCommandWord. The pairing is only correct when the enum values run from 0 with no
            // gaps. des must hold at least that many entries, or des[i] throws.
            for (int i = 0; i < Enum.GetValues(typeof(EnumCommandWord)).Length; i++)
            {
                
                CommandWordLists.Add(new CommandWordCMD( (EnumCommandWord)i,des[i]));
            }
        }

        public List<string> CMDs
        {
            get {
                List<string> list = new List<string>();
                foreach (var item in CommandWordLists)
                {
                    list.Add(item.commandWord.ToString());
                }
                return list;
            }
        }

        /// <summary>
        /// Returns the CommandWordCMD objects rather than strings. A new array is built on each
        /// read, but it holds the same objects as the list.
        /// </summary>
        public object[] ArrayObject
        {
            get
            {
                object[] objects = new object[CommandWordLists.Count];
                for (int i = 0; i < objects.Length; i++)
                {
                    objects[i] = CommandWordLists[i];
                }
                return objects;
            }
        }
    }
}
