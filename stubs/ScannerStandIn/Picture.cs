// Stand-in for the scanner device (a device, not a rebuilt SDK): the pictures and decode
// results it sends. It draws a small 24-bit BMP by hand (bars taken from the code text, shifted
// by the frame number) and wraps it in the DecoderDatas JSON the SDK reads from AS BSRVIEW and
// RQ OPPTIMG frames: cam_no,w,h,f,dec_time,rate,quality,image_data (base64) and
// code:[{data (base64 of the code text),len,time,type,x0..y3,score}].
using System;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace ScannerStandIn
{
    public static class Picture
    {
        public const int Width = 64, Height = 48;

        internal static readonly JsonSerializerOptions Json = new JsonSerializerOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping };

        /// <summary>A Width x Height 24-bit BMP: one column per bit of the code text, moved by frame.</summary>
        public static byte[] Bmp(string codeText, int frame)
        {
            byte[] bits = Encoding.UTF8.GetBytes(codeText ?? "");
            int stride = (Width * 3 + 3) & ~3;
            int size = 54 + stride * Height;
            byte[] bmp = new byte[size];
            bmp[0] = (byte)'B';
            bmp[1] = (byte)'M';
            BitConverter.GetBytes(size).CopyTo(bmp, 2);
            BitConverter.GetBytes(54).CopyTo(bmp, 10);
            BitConverter.GetBytes(40).CopyTo(bmp, 14);
            BitConverter.GetBytes(Width).CopyTo(bmp, 18);
            BitConverter.GetBytes(Height).CopyTo(bmp, 22);
            BitConverter.GetBytes((short)1).CopyTo(bmp, 26);
            BitConverter.GetBytes((short)24).CopyTo(bmp, 28);
            BitConverter.GetBytes(stride * Height).CopyTo(bmp, 34);
            for (int y = 0; y < Height; y++)
            {
                for (int x = 0; x < Width; x++)
                {
                    int bit = (x + frame) % Width;
                    bool dark = y >= 8 && y < Height - 8 && bits.Length > 0
                        && (bits[(bit / 8) % bits.Length] >> (7 - bit % 8) & 1) == 1;
                    byte v = dark ? (byte)0 : (byte)230;
                    int at = 54 + y * stride + x * 3;
                    bmp[at] = bmp[at + 1] = bmp[at + 2] = v;
                }
            }
            return bmp;
        }

        /// <summary>DecoderDatas JSON for one frame (no '|' can appear in it).</summary>
        public static string DecoderJson(string codeText, int frame, int focus, int codeType)
        {
            byte[] code = Encoding.UTF8.GetBytes(codeText ?? "");
            int decTime = 5 + frame % 10;
            var root = new JsonObject
            {
                ["cam_no"] = 0,
                ["w"] = Width,
                ["h"] = Height,
                ["f"] = focus,
                ["dec_time"] = decTime,
                ["rate"] = 1.0,
                ["quality"] = 90,
                ["image_data"] = Convert.ToBase64String(Bmp(codeText, frame)),
                ["code"] = new JsonArray(new JsonObject
                {
                    ["data"] = Convert.ToBase64String(code),
                    ["len"] = code.Length,
                    ["time"] = decTime,
                    ["type"] = codeType,
                    ["x0"] = 4, ["y0"] = 8,
                    ["x1"] = Width - 4, ["y1"] = 8,
                    ["x2"] = Width - 4, ["y2"] = Height - 8,
                    ["x3"] = 4, ["y3"] = Height - 8,
                    ["score"] = 0.95,
                }),
            };
            return root.ToJsonString(Json);
        }
    }
}
