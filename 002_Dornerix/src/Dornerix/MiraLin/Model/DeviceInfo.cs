/*
 * Holds the device description a scanner returns during discovery and fills it from raw reply
 * bytes. The public byte-array fields of DEVICE_INFO start at their wire sizes; GetFromData walks
 * the public fields by reflection, cuts each field's length off the front of the byte list and
 * stops early when the list runs out, so those sizes define the packet layout. Copy returns a
 * clone whose arrays are independent, and GetNameSpace sums the array lengths. DORNERIX_DEVICE_ID
 * wraps a single 12-byte name field.
 */
using Dornerix.MiraLin.Util;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;

namespace Dornerix.MiraLin.Model
{
    /// <summary>
    /// The wire layout is the byte-array lengths in declared order: 12+18+60+32+32+32+32+32+6+19 =
    /// 275 bytes, followed by SeriesNo[32], SystemVersion[19], ImageWidth[6] and ImageHeight[6]
    /// (ASCII digits), 338 bytes in all.
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public sealed class DEVICE_INFO
    {
        /// <summary>
        /// SizeConst fixes the array length for marshalling; each initializer matches it, and
        /// GetFromData uses the array's current length to decide how many bytes the field takes.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Byte[] DornerixName = new byte[12];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 18)]
        public Byte[] DeviceMac1 = new byte[18];      // 设备mac1
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 60)]
        public Byte[] BarCodeValue = new byte[60];          // 内容
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] DeviceName = new byte[32];
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] DeviceId = new byte[32];          // ID
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] Labelcode = new byte[32];           // 标签列表名称
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] Customer = new byte[32];        // 自定义数据
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] DeviceMode = new byte[32];       // 设备型号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] HardVersion = new byte[6];    // 硬件版本
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
        public Byte[] SoftVersion = new byte[19];  // 软件版本
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 32)]
        public Byte[] SeriesNo = new byte[32];  // 序列号
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 19)]
        public Byte[] SystemVersion = new byte[19];  // 系统版本
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] ImageWidth = new byte[6];  // 图像宽
        [MarshalAs(UnmanagedType.ByValArray, SizeConst = 6)]
        public Byte[] ImageHeight = new byte[6];  // 图像高
        /// <summary>
        /// 该命令接收到的IP
        /// </summary>
       public string Ip { get; set; }
        /// <summary>
        /// 本机网卡IP
        /// </summary>
        public string Loaclip { get; set; }

        /// <summary>
        /// 复制一份（字节数组各自独立）
        /// </summary>
        public DEVICE_INFO Copy()
        {
            // MemberwiseClone copies references, so without the loop the copy would share every
            // byte array with this object; Ip and Loaclip are properties, not fields, and both
            // objects share them as immutable strings.
            DEVICE_INFO copy = (DEVICE_INFO)MemberwiseClone();
            foreach (var item in GetType().GetFields())
            {
                if (item.GetValue(this) is byte[] bytes)
                    item.SetValue(copy, bytes.Clone());
            }
            return copy;
        }

        /// <summary>
        /// 获取字节填充字节的数据量
        /// </summary>
        /// <param name="info"></param>
        /// <returns></returns>
        static int GetNameSpace(DEVICE_INFO info)
        {
            // Counts only public byte[] and char[] fields, with a null array counting as 0; the
            // default arrays give 338, and the total is lower once GetFromData has stored a
            // shortened array.
            var type2 = info.GetType();
            var field2 = type2.GetFields();
            int size = 0;
            foreach (var item in field2)
            {
                if (item.FieldType == typeof(byte[]))
                {
                    object itemValue = item.GetValue(info);
                    int spaceBytes = 0;
                    if (itemValue != null)
                    {
                        byte[] TmpValue = (byte[])itemValue;
                        spaceBytes = TmpValue.Length;

                    }
                    size += spaceBytes;
                }
                else if (item.FieldType == typeof(char[]))
                {
                    object itemValue = item.GetValue(info);
                    int spaceBytes = 0;

                    if (itemValue != null)
                    {
                        char[] TmpValue = (char[])itemValue;
                        spaceBytes = TmpValue.Length;
                       
                    }

                    size += spaceBytes;
                }

            }
            return size;

        }

        /// <summary>
        /// Fills the fixed-size fields from the front of data in declared order, consuming bytes
        /// as it goes.
        /// </summary>
        public void GetFromData(List<byte> data)
        {

            var type2 = this.GetType();
            var field2 = type2.GetFields();
            // max tracks how many bytes remain; the list is consumed, so callers pass a copy they
            // no longer need, as UDP_Client does with ToList.
            var max = data.Count;
            foreach (var item in field2)
            {
                int num = 0;
                int spaceValues = 0;

                // DEVICE_INFO has no public string, char[] or int fields, so for it only the
                // byte[] branch below runs; fields of any other type are skipped by the final
                // continue.
                if (item.FieldType == typeof(string))
                {
                    object itemValue = item.GetValue(this);
                    if (itemValue != null)
                        spaceValues = ((string)itemValue).Length;

                    num = Encoding.ASCII.GetBytes((string)itemValue).Length;
                    if (num > 0)
                    {
                        if (max < num)
                        {
                            Console.WriteLine(item.Name + "对象错误取值长度:" + num.ToString() + "大于实际数组长度" + num.ToString());
                            num = max;
                        }
                        var aArray = data.GetRange(0, num).ToArray();
                        var aEncoding = System.Text.Encoding.ASCII;
                        item.SetValue(this, aEncoding.GetString(aArray));
                    }
                    else
                    {
                        return;
                    }
                }
                else if (item.FieldType == typeof(byte[]))
                {
                    object itemValue = item.GetValue(this);

                    if (itemValue != null)
                        spaceValues = ((byte[])itemValue).Length;

                    num = spaceValues;

                    if (num > 0)
                    {
                        // Short input is clamped rather than rejected: with 100 bytes left,
                        // DornerixName takes 12, DeviceMac1 18 and BarCodeValue 60, DeviceName
                        // gets the last 10 as a 10-byte array, and then the loop stops and the
                        // later fields keep their earlier arrays.
                        if (max < num)
                        {
                            Console.WriteLine(item.Name + "对象错误取值长度:" + num.ToString() + "大于实际数组长度" + num.ToString());
                            num = max;
                        }
                        var aArray = data.GetRange(0, num).ToArray();
                        item.SetValue(this, aArray);
                    }
                    else
                    {
                        // A zero-length array ends the whole fill, not just this field, so a field
                        // truncated to 0 by an earlier call stops a later call at that point.
                        return;
                    }
                }
                else if (item.FieldType == typeof(char[]))
                {
                    object itemValue = item.GetValue(this);
                    if (itemValue != null)
                        spaceValues = ((char[])itemValue).Length;
                    num = spaceValues;
                    if (num > 0)
                    {
                        if (max < num)
                        {
                            Console.WriteLine(item.Name + "对象错误取值长度:" + num.ToString() + "大于实际数组长度" + num.ToString());
                            num = max;
                        }
                        var aArray = data.GetRange(0, num).ToArray();
                        // char[] fields are decoded as UTF-16 big-endian, two bytes per char.
                        item.SetValue(this, Encoding.BigEndianUnicode.GetChars(aArray));
                    }
                    else
                    {
                        return;
                    }

                }

                else if (item.FieldType == typeof(int))
                {
                    object itemValue = item.GetValue(this);
                    spaceValues = Marshal.SizeOf(itemValue);


                    num = Marshal.SizeOf((int)itemValue);
                    if (num > 0)
                    {
                        // int fields read 4 bytes from the front of the list in host byte order.
                        item.SetValue(this, BitConverter.ToInt32(data.ToArray(), 0));
                    }
                    else
                    {
                        return;
                    }
                }

                else
                {
                    continue;
                }
                // Removing the consumed bytes makes index 0 the start of the next field's data.
                data.RemoveRange(0, num);
                max = data.Count;
                if (max == 0 || data.ToString().Length == 0)
                {
                    break;
                }
            }
        }

    }

    /// <summary>
    /// SEUIC设备ID号的命令包
    /// </summary>
    [Serializable]
    [StructLayout(LayoutKind.Sequential, Pack = 1, CharSet = CharSet.Unicode)]
    public sealed class DORNERIX_DEVICE_ID
    {
        /// <summary>
        /// The field: target puts MarshalAs on the auto-property's backing field; unlike the preset
        /// arrays of DEVICE_INFO, the property starts out null.
        /// </summary>
        [field: MarshalAs(UnmanagedType.ByValArray, SizeConst = 12)]
        public Byte[] dornerix_name { get; set; }       // 固定字符串“DORNERIX” 
    }


}
