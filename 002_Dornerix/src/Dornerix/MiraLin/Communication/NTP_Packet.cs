/*
 * Builds the reply body for an SNTPXXX request: a 48-byte record at the offsets the index comments
 * give, with only the transmit-seconds field filled from the current clock.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;

namespace Dornerix.MiraLin.Communication
{

    /**NTP服务器应答数据包**/
    [Serializable]
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode, Pack = 1)]
    public class NTP_Packet
    {

        /// <summary>
        /// Only txTm_s is set by the constructor; this and every other field stay 0.
        /// </summary>
        public byte li_vn_mode { get; set; } /* array index   [0]  */

        public byte stratum { get; set; }    /* array index   [1]  */

        public byte poll { get; set; }       /* array index   [2]  */

        public byte precision { get; set; }   /* array index   [3]  */

        public UInt32 rootDelayr { get; set; } /* array index   [4]  */

        public UInt32 rootDispersionr { get; set; } /* array index   [8]  */

        public UInt32 refId { get; set; }    /* array index   [12] */

        public UInt32 refTm_s { get; set; }  /* array index   [16] */

        public UInt32 refTm_f { get; set; }  /* array index   [20] */

        public UInt32 origTm_s { get; set; } /* array index   [24] */

        public UInt32 origTm_f { get; set; } /* array index   [28] */

        public UInt32 rxTm_s { get; set; }   /* array index   [32] */

        public UInt32 rxTm_f { get; set; }   /* array index   [36] */

        public UInt32 txTm_s { get; set; }   /* array index   [40] */

        public UInt32 txTm_f { get; set; }   /* array index   [44] */


        public NTP_Packet()
        {
            // Seconds since 1900 come from GetTimeStamp1, are cast to uint and split into bytes in
            // host order.
            byte[] byets = BitConverter.GetBytes((uint)TimeHelper.GetTimeStamp1());
            Console.WriteLine("小端:"+BitConverter.ToUInt32(byets, 0).ToString());
            Console.WriteLine("大端:"+BitConverter.ToUInt32(byets.Reverse().ToArray(), 0).ToString());
            // Reversing the bytes before rebuilding the value swaps its byte order, so on a
            // little-endian host the field holds the big-endian form of the timestamp; for
            // example, 0x01020304 is stored as 0x04030201.
            txTm_s = BitConverter.ToUInt32(byets.Reverse().ToArray(), 0);
        }


    }
}
