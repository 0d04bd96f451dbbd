/*
 * Plain property classes that a JSON deserializer fills. DecoderDatas holds one image with its
 * size, decode time, rate and quality, and its code array holds one Codeinfo per decoded barcode
 * with content, length, type, time, corner points and score.
 */
namespace MiraLin
{
    /// <summary>
    /// 预览、触发图像的 JSON 数据（image_data 为 base64 图像）
    /// </summary>
    public class DecoderDatas
    {
        public int cam_no { get; set; }
        public int w { get; set; }
        public int h { get; set; }
        public int f { get; set; }
        public int dec_time { get; set; }
        public float rate { get; set; }
        public int quality { get; set; }
        public byte[] image_data { get; set; }
        public Codeinfo[] code { get; set; }
    }

    /// <summary>
    /// 单个条码的解码结果（data 为 base64 条码内容，x0..y3 为四个角点）
    /// </summary>
    public class Codeinfo
    {
        public byte[] data { get; set; }
        public int len { get; set; }
        public int time { get; set; }
        public int type { get; set; }
        public int x0 { get; set; }
        public int y0 { get; set; }
        public int x1 { get; set; }
        public int y1 { get; set; }
        public int x2 { get; set; }
        public int y2 { get; set; }
        public int x3 { get; set; }
        public int y3 { get; set; }
        public double score { get; set; }
    }
}
