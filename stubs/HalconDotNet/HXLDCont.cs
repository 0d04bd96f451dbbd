// Stand-in for HalconDotNet (outside machine-vision engine): HXLDCont, sub-pixel contours.
// Here a contour is the outline of the rectangles of the object it was made from, so it can
// be transformed and shown (showing does nothing) like the region it came from.

using System.Collections.Generic;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>Contours, kept as the rectangles they outline.</summary>
    public class HXLDCont : HObject
    {
        private List<Box> boxes;

        /// <summary>
        /// The contours of <paramref name="obj"/>: a contour is copied, a region or an image
        /// domain gives the outline of its rectangles.
        /// </summary>
        public HXLDCont(HObject obj)
        {
            boxes = obj != null && obj.IsInitialized() ? HRegion.BoxesOf(obj).ToList() : null;
        }

        internal HXLDCont(IEnumerable<Box> boxes)
        {
            this.boxes = boxes.ToList();
        }

        internal IReadOnlyList<Box> Boxes => boxes ?? new List<Box>();

        public override bool IsInitialized()
        {
            return boxes != null;
        }

        protected override void Clear()
        {
            boxes = null;
        }
    }
}
