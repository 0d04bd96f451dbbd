/*
 * Splits one frame's decoded codes into read and unread sets. Each set becomes HALCON rectangle
 * regions plus label texts and anchor positions for drawing over the image. The constructor does
 * all the work once, and the properties are read-only afterwards. Each text tuple lines up index
 * by index with its row and column tuples.
 */
using System.Collections.Generic;
using System.Linq;
using HalconDotNet;
using MiraLin;

namespace QuabeRex.Models
{
    /// <summary>
    /// 一帧中各条码的外框（四个角点的外接矩形，行为 y、列为 x）与标注文字。
    /// 有内容的条码为 Good（绿框，文字在 Texts0：绿色标签），没有内容的条码为 Bad（红框，
    /// 文字 "NoRead" 在 Texts：橙红标签）；设备数据没有第三档，NormalRectangles 为空区域。
    /// </summary>
    public class CodeRectangles
    {
        public CodeRectangles(CodeData[] codes)
        {
            List<CodeData> good = new List<CodeData>();
            List<CodeData> bad = new List<CodeData>();
            // A null input gives empty sets and empty tuples.
            foreach (CodeData code in codes ?? new CodeData[0])
            {
                // Only non-empty raw data counts as read; strdata is not checked, so a read code
                // with null text is labelled "".
                if (code.data != null && code.data.Length > 0)
                    good.Add(code);
                else
                    bad.Add(code);
            }
            GoodRectangles = Boxes(good);
            // Built from an empty list, so this is always an empty region.
            NormalRectangles = Boxes(new List<CodeData>());
            BadRectangles = Boxes(bad);
            Texts0 = new HTuple(good.Select(c => c.strdata ?? "").ToArray());
            // Each label sits at its code's smallest y and smallest x, the top-left corner of its
            // box.
            Rows0 = new HTuple(good.Select(c => new HTuple(c.y.Min())).ToArray());
            Columns0 = new HTuple(good.Select(c => new HTuple(c.x.Min())).ToArray());
            Texts = new HTuple(bad.Select(c => "NoRead").ToArray());
            Rows = new HTuple(bad.Select(c => new HTuple(c.y.Min())).ToArray());
            Columns = new HTuple(bad.Select(c => new HTuple(c.x.Min())).ToArray());
        }

        public HObject GoodRectangles { get; }
        public HObject NormalRectangles { get; }
        public HObject BadRectangles { get; }

        /// <summary>
        /// 未读出条码的标注文字及其左上角位置
        /// </summary>
        public HTuple Texts { get; }
        public HTuple Rows { get; }
        public HTuple Columns { get; }

        /// <summary>
        /// 读出条码的内容及其左上角位置
        /// </summary>
        public HTuple Texts0 { get; }
        public HTuple Rows0 { get; }
        public HTuple Columns0 { get; }

        private static HRegion Boxes(List<CodeData> codes)
        {
            // One axis-aligned rectangle per code, from its corner extremes. For example, x
            // {10,50,52,12} and y {20,18,60,62} give rows 18 to 62 and columns 10 to 52. Min on an
            // empty corner array throws.
            return new HRegion(new HTuple(codes.Select(c => new HTuple(c.y.Min())).ToArray()),
                new HTuple(codes.Select(c => new HTuple(c.x.Min())).ToArray()),
                new HTuple(codes.Select(c => new HTuple(c.y.Max())).ToArray()),
                new HTuple(codes.Select(c => new HTuple(c.x.Max())).ToArray()));
        }
    }
}
