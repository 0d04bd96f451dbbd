/*
 * Upgrade target kinds with explicit byte values from 0x32 to 0x35, plus 0x3C.
 */
using UpdataDevice.Model;

namespace UpdataDevice.UpdataGrade
{
    public enum UpGradeType
    {
        Firmware = 0x32,//50;
        App = 0x33,//51
        OCR = 0x34,//52
        Data = 0x35,//53 
        D136_FIR = 0x3C,//固件升级
    }
}
