/*
 * Classes laid out in sequence and packed to 1 byte, for marshalling an upgrade file's description
 * and a data packet header.
 */
using System;
using System.Runtime.InteropServices;

namespace UpdataDevice.Model
{
    #region 发送数据结构

    /// <summary>
    /// 升级文件描述信息结构体
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public class UPDATE_FILE_INFO//申明一个自定义的结构体 
    {
        /// <summary>
        /// Marshalled as an inline array of 64 bytes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 64)]
        public byte[] file_name;
        public UInt32 file_size { get; set; }//文件大小

    }

    /// <summary>
    /// 升级文件数据包头结构体
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public class UPDATE_FILE_Package//申明一个自定义的结构体 
    {
        public UInt32 package_NO { get; set; }
        public UInt32 package_size { get; set; }
    }
    #endregion
}
