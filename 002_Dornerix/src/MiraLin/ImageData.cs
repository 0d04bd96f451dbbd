/*
 * Turns a decoder result into managed objects. ImageData converts the raw image bytes to a
 * System.Drawing.Image through ImageHelper.BytesToImage, copies the frame metrics and wraps each
 * Codeinfo in a CodeData. CodeData keeps the raw barcode bytes, the four corner points and the
 * score. It decodes the bytes to text using the encoding that IdentifyEncodingName picks for them.
 * The two-argument ImageData constructor passes one caller-supplied detector to every CodeData
 * instead of each CodeData creating its own.
 */
using System.Text;

namespace MiraLin
{
    using Dornerix.Common;
    using Dornerix.ScanerSDK.Util;
    using Dornerix.MiraLin.Model;
    using System.Drawing;

    /// <summary>
    /// 解码图片数据
    /// </summary>
    public  class ImageData
    {
        /// <summary>
        /// 图片
        /// </summary>
        public Image Image { get; private set; }

        /// <summary>
        /// 宽度
        /// </summary>
        public int w { get; private set; }

        /// <summary>
        /// 高度
        /// </summary>
        public int h { get; private set; }

        /// <summary>
        /// focus值/清晰度
        /// </summary>
        public int f { get; private set; }

        public int CamNo { get; private set; }

        /// <summary>
        /// 解码时间
        /// </summary>
        public int dec_time { get; private set; }

        /// <summary>
        /// 压缩比
        /// </summary>
        public float rate { get; private set; }

        /// <summary>
        /// 图片质量
        /// </summary>
        public int quality { get; private set; }

        /// <summary>
        /// 条码数据
        /// </summary>
        public CodeData[] code { get; private set; }


        /// <summary>
        /// Image bytes that are null, or that are not a supported image, make BytesToImage throw,
        /// so no ImageData is created. A null code array throws when its Length is read.
        /// </summary>
        public ImageData(DecoderDatas decoderDatas)
        {
            Image = ImageHelper.BytesToImage(decoderDatas.image_data);
            CamNo = decoderDatas.cam_no;
            w = decoderDatas.w;
            h = decoderDatas.h;
            f = decoderDatas.f;
            dec_time = decoderDatas.dec_time;
            rate = decoderDatas.rate;
            quality = decoderDatas.quality;
            // One CodeData is built per entry, in the same order, so code[i] corresponds to
            // decoderDatas.code[i].
            code = new CodeData[decoderDatas.code.Length];

            for (int i = 0; i < decoderDatas.code.Length; i++)
            {
                code[i] = new CodeData(decoderDatas.code[i]);
            }

        }

        /// <summary>
        /// 解码条码编码格式处理
        /// </summary>
        /// <param name="decoderDatas"></param>
        /// <param name="identifyEncoding">支持的编码格式</param>
        public ImageData(DecoderDatas decoderDatas, IdentifyEncodingName identifyEncoding)
        {
            // Copies the same fields as the one-argument constructor; only the CodeData
            // construction differs, by reusing identifyEncoding.
            Image = ImageHelper.BytesToImage(decoderDatas.image_data);
            CamNo = decoderDatas.cam_no;
            w = decoderDatas.w;
            h = decoderDatas.h;
            f = decoderDatas.f;
            dec_time = decoderDatas.dec_time;
            rate = decoderDatas.rate;
            quality = decoderDatas.quality;
            code = new CodeData[decoderDatas.code.Length];

            for (int i = 0; i < decoderDatas.code.Length; i++)
            {
                // Every code shares the one identifyEncoding instance. A null identifyEncoding
                // throws inside CodeData when GetEncodingName is called.
                code[i] = new CodeData(decoderDatas.code[i], identifyEncoding);
            }
        }
    }

    public class CodeData
    {
        /// <summary>
        /// 解码数据
        /// </summary>
        public byte[] data { get; private set; }

        /// <summary>
        /// 解码数据长度
        /// </summary>
        public int len { get; private set; }

        /// <summary>
        /// 解码类型
        /// </summary>
        public int type { get; private set; }

        /// <summary>
        /// The four corner points of the code, with x[i] paired with y[i] for i from 0 to 3. The
        /// initializers create the arrays before any constructor body writes to them.
        /// </summary>
        public int[] x { get; private set; } = new int[4];
        public int[] y { get; private set; } = new int[4];

        /// <summary>
        /// 解码时间
        /// </summary>
        public int time { get; private set; }
        /// <summary>
        /// 解码分数
        /// </summary>
        public double score { get; private set; }

        /// <summary>
        /// 编码格式化后的数据
        /// </summary>
        public string strdata { get; private set; }


        public CodeData(Codeinfo codeinfo)
        {
            // Creates a new detector for each code, whereas the two-argument overload reuses one.
            IdentifyEncodingName identifyEncoding = new IdentifyEncodingName();
            // GetEncodingName receives the bytes as a signed-byte array from
            // IdentifyEncoding.ToSByteArray. The returned name goes to Encoding.GetEncoding, which
            // throws ArgumentException for a name it does not know.
            var encodingName = identifyEncoding.GetEncodingName(IdentifyEncoding.ToSByteArray(codeinfo.data));
            // The whole data array is decoded, not just len bytes; len is only copied.
            var readstr = Encoding.GetEncoding(encodingName).GetString(codeinfo.data, 0, codeinfo.data.Length);
            this.strdata = readstr;

            this.data = codeinfo.data;
            this.len = codeinfo.len;
            this.time = codeinfo.time;
            this.type = codeinfo.type;
            x[0] = codeinfo.x0;
            y[0] = codeinfo.y0;
            x[1] = codeinfo.x1;
            y[1] = codeinfo.y1;
            x[2] = codeinfo.x2;
            y[2] = codeinfo.y2;
            x[3] = codeinfo.x3;
            y[3] = codeinfo.y3;
            this.score = codeinfo.score;
        }

        public CodeData(Codeinfo codeinfo, IdentifyEncodingName identifyEncoding)
        {
            var encodingName = identifyEncoding.GetEncodingName(IdentifyEncoding.ToSByteArray(codeinfo.data));
            var readstr = Encoding.GetEncoding(encodingName).GetString(codeinfo.data, 0, codeinfo.data.Length);
            this.strdata = readstr;

            this.data = codeinfo.data;
            this.len = codeinfo.len;
            this.time = codeinfo.time;
            this.type = codeinfo.type;
            x[0] = codeinfo.x0;
            y[0] = codeinfo.y0;
            x[1] = codeinfo.x1;
            y[1] = codeinfo.y1;
            x[2] = codeinfo.x2;
            y[2] = codeinfo.y2;
            x[3] = codeinfo.x3;
            y[3] = codeinfo.y3;
            this.score = codeinfo.score;
        }

        /// <summary>
        /// Sets only the corner points; data, strdata and the other fields keep their default
        /// values of null or zero.
        /// </summary>
        public CodeData(int x0, int y0, int x1, int y1, int x2, int y2, int x3, int y3)
        {
            x[0] = x0;
            y[0] = y0;
            x[1] = x1;
            y[1] = y1;
            x[2] = x2;
            y[2] = y2;
            x[3] = x3;
            y[3] = y3;
        }
    }
}
