/*
 * Defines the two enums that tag protocol traffic. TransType marks a transfer as request, reply or
 * LJ. EnumCommandWord lists the device command words. The new-protocol receive loop in UDP_Client
 * matches a reply's command text against the string "SRDVICE", which is the same as that member's
 * name.
 */
using UpdataDevice.Util;

namespace UpdataDevice.Communication
{
    public enum TransType
    {
        /// <summary>
        /// Only Request has an explicit value; Reply and LJ follow as 1 and 2.
        /// </summary>
        Request = 0,//请求
        Reply,//回复
        LJ//链接
    }

    public enum EnumCommandWord
    {
        /// <summary>
        /// Values run without gaps from 0 to 47, so each member's value equals its position in the
        /// list.
        /// </summary>
        OPDECRE = 0x0,      //重新解码
        OPIMAGE = 0x1,      //获取图像

        EXCONNX = 2,        //连接数据输出口
        EXDISXX = 3,        //断开数据输出口
        EXHTBTX = 4,        //保持连接状态

        BSLONXX = 5,        //激光灯
        BSLOFFX = 6,

        BSFTUNE = 7,
        BSTUNEX = 8,
        BSQTUNE = 9,

        BSTESTF = 10,
        BSTESTS = 11,  // 暂时不用
        BSQTEST = 12,

        BSRVIEW = 13,
        BSQRVIW = 14,

        BSDECAT = 15,      // 开启自动解码功能
        BSQDECA = 16,      // 读出自动解码功能状态

        STRESET = 17,      // 硬复位中央处理器

        STRBOOT = 18,      // 进入自动更新模式

        MFDTUNE = 19,  // 光学系统调试

        MFRDDAC = 20,
        MFWRDAC = 21,  // 暂时不用

        MFRDSNO = 22,
        MFWRSNO = 23,

        MFRDMAC = 24,
        MFWRMAC = 25,

        BSSHOOT = 26,   // 拍照
        CFLCONF = 27,  // 设置自动化镜头参数
        SRDVICE = 28,  // 读设备主信息
        UGBEGIN = 29,
        UGENDXX = 30,
        UGSTOPX = 31,
        UGFILEI = 32,
        UGFILET = 33,
        MFDRDID = 34,
        MFDWRLC = 35,
        CFSDXXX = 36,
        CFGDXXX = 37,
        CFSLXXX = 38,
        CFGLXXX = 39,
        CFSSXXX = 40,
        CFGSXXX = 41,
        CFSMXXX = 42,
        CFGMXXX = 43,
        CFSNXXX = 44,
        CFGNXXX = 45,

        CFSAXXX = 46,
        CFGAXXX = 47,
    }
}
