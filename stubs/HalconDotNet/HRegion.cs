// Stand-in for HalconDotNet (outside machine-vision engine): HRegion. A region is a set of
// non-overlapping axis-parallel pixel rectangles, which is exact for the rectangles, their
// differences and the mirror and quarter-turn transforms this program makes; any other affine
// transform gives each rectangle's bounding box.

using System;
using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>
    /// A set of pixels, kept as rectangles with inclusive integer corners (row1, column1) to
    /// (row2, column2).
    /// </summary>
    public class HRegion : HObject
    {
        private List<Box> boxes;

        /// <summary>
        /// The region of <paramref name="obj"/>: a region's pixels, a contour's rectangles or an
        /// image's domain. A null or empty object gives an uninitialized region.
        /// </summary>
        public HRegion(HObject obj)
        {
            boxes = obj != null && obj.IsInitialized() ? BoxesOf(obj).ToList() : null;
        }

        /// <summary>The rectangle from (row1, column1) to (row2, column2), corners rounded.</summary>
        public HRegion(double row1, double column1, double row2, double column2)
        {
            boxes = new List<Box>();
            Add(row1, column1, row2, column2);
        }

        /// <summary>One rectangle per index of the four tuples.</summary>
        public HRegion(HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            double[] r1 = row1.ToDArr(), c1 = column1.ToDArr(), r2 = row2.ToDArr(), c2 = column2.ToDArr();
            if (r1.Length != c1.Length || r1.Length != r2.Length || r1.Length != c2.Length)
            {
                throw new ArgumentException("The rectangle tuples differ in length.");
            }
            boxes = new List<Box>();
            for (int i = 0; i < r1.Length; i++)
            {
                Add(r1[i], c1[i], r2[i], c2[i]);
            }
        }

        internal HRegion(IEnumerable<Box> boxes)
        {
            this.boxes = boxes.ToList();
        }

        /// <summary>The number of pixels.</summary>
        public HTuple Area => new HTuple((int)(boxes?.Sum(b => b.Area) ?? 0));

        public override bool IsInitialized()
        {
            return boxes != null;
        }

        /// <summary>The region mapped by <paramref name="homMat2D"/>; pixel corners are rounded.</summary>
        public HRegion AffineTransRegion(HHomMat2D homMat2D, string interpolate)
        {
            return homMat2D.AffineTransRegion(this, interpolate);
        }

        /// <summary>The bounding rectangle; all zero for an empty region.</summary>
        public void SmallestRectangle1(out HTuple row1, out HTuple column1, out HTuple row2, out HTuple column2)
        {
            if (boxes == null || boxes.Count == 0)
            {
                row1 = column1 = row2 = column2 = new HTuple(0);
                return;
            }
            row1 = boxes.Min(b => b.Row1);
            column1 = boxes.Min(b => b.Column1);
            row2 = boxes.Max(b => b.Row2);
            column2 = boxes.Max(b => b.Column2);
        }

        protected override void Clear()
        {
            boxes = null;
        }

        internal IReadOnlyList<Box> Boxes => boxes ?? new List<Box>();

        /// <summary>The rectangles that make up any iconic object.</summary>
        internal static IReadOnlyList<Box> BoxesOf(HObject obj)
        {
            switch (obj)
            {
                case HRegion region:
                    return region.Boxes;
                case HXLDCont contour:
                    return contour.Boxes;
                case HImage image when image.IsInitialized():
                    return new[] { new Box(0, 0, image.Height - 1, image.Width - 1) };
                default:
                    return Array.Empty<Box>();
            }
        }

        /// <summary>The pixels of <paramref name="minuend"/> that are not in <paramref name="subtrahend"/>.</summary>
        internal static HRegion Difference(HObject minuend, HObject subtrahend)
        {
            IEnumerable<Box> result = BoxesOf(minuend);
            foreach (Box cut in BoxesOf(subtrahend))
            {
                result = result.SelectMany(b => b.Minus(cut)).ToList();
            }
            return new HRegion(result);
        }

        private void Add(double row1, double column1, double row2, double column2)
        {
            var box = new Box((int)Math.Round(row1), (int)Math.Round(column1), (int)Math.Round(row2), (int)Math.Round(column2));
            if (!box.IsEmpty)
            {
                boxes.Add(box);
            }
        }
    }

    /// <summary>An axis-parallel rectangle of pixels with inclusive corners.</summary>
    internal readonly struct Box
    {
        public Box(int row1, int column1, int row2, int column2)
        {
            Row1 = row1;
            Column1 = column1;
            Row2 = row2;
            Column2 = column2;
        }

        public int Row1 { get; }

        public int Column1 { get; }

        public int Row2 { get; }

        public int Column2 { get; }

        public bool IsEmpty => Row2 < Row1 || Column2 < Column1;

        public long Area => IsEmpty ? 0 : (long)(Row2 - Row1 + 1) * (Column2 - Column1 + 1);

        /// <summary>The bounding box of the four corners mapped by <paramref name="m"/>.</summary>
        public Box Transform(HHomMat2D m)
        {
            var rows = new double[4];
            var columns = new double[4];
            int i = 0;
            foreach (int r in new[] { Row1, Row2 })
            {
                foreach (int c in new[] { Column1, Column2 })
                {
                    m.Apply(r, c, out rows[i], out columns[i]);
                    i++;
                }
            }
            return new Box((int)Math.Round(rows.Min()), (int)Math.Round(columns.Min()), (int)Math.Round(rows.Max()), (int)Math.Round(columns.Max()));
        }

        /// <summary>This box less <paramref name="cut"/>, as up to four boxes.</summary>
        public IEnumerable<Box> Minus(Box cut)
        {
            int top = Math.Max(Row1, cut.Row1);
            int bottom = Math.Min(Row2, cut.Row2);
            int left = Math.Max(Column1, cut.Column1);
            int right = Math.Min(Column2, cut.Column2);
            if (top > bottom || left > right)
            {
                return new[] { this };
            }

            var pieces = new[]
            {
                new Box(Row1, Column1, top - 1, Column2),
                new Box(bottom + 1, Column1, Row2, Column2),
                new Box(top, Column1, bottom, left - 1),
                new Box(top, right + 1, bottom, Column2),
            };
            return pieces.Where(p => !p.IsEmpty);
        }
    }
}
