// Stand-in for HalconDotNet, the .NET interface of an outside machine-vision engine that the
// registry does not serve. It is managed code only and has just the members this program
// calls. Images keep their pixels, regions are sets of axis-parallel pixel rectangles, tuples
// hold plain values, and sizes, rectangles, transforms and pixel copies are computed; drawing
// into a window does nothing, so nothing is ever shown.

using System;

namespace HalconDotNet
{
    /// <summary>
    /// Base of every iconic object (image, region, contour). A bare HObject holds nothing and
    /// is not initialized.
    /// </summary>
    public class HObject : IDisposable
    {
        /// <summary>True once the object holds data and until it is disposed.</summary>
        public virtual bool IsInitialized()
        {
            return false;
        }

        /// <summary>Releases the object's data; it is no longer initialized afterwards.</summary>
        public void Dispose()
        {
            Clear();
            GC.SuppressFinalize(this);
        }

        /// <summary>Drops the data held by a derived object.</summary>
        protected virtual void Clear()
        {
        }
    }
}
