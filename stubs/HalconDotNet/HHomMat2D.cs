// Stand-in for HalconDotNet (outside machine-vision engine): HHomMat2D, a 2D affine transform
// in (row, column) coordinates. The reflection, rotation, translation, inversion and the
// transforms of regions and contours are computed.

using System;
using System.Linq;

namespace HalconDotNet
{
    /// <summary>
    /// The affine map row' = A·row + B·column + C, column' = D·row + E·column + F. Each
    /// HomMat2d… method returns a new matrix that applies this one first and the new step
    /// after it.
    /// </summary>
    public class HHomMat2D
    {
        private readonly double a, b, c, d, e, f;

        /// <summary>The identity.</summary>
        public HHomMat2D()
            : this(1, 0, 0, 0, 1, 0)
        {
        }

        private HHomMat2D(double a, double b, double c, double d, double e, double f)
        {
            this.a = a;
            this.b = b;
            this.c = c;
            this.d = d;
            this.e = e;
            this.f = f;
        }

        /// <summary>Adds a reflection about the line through (px, py) and (qx, qy), given as (row, column).</summary>
        public HHomMat2D HomMat2dReflect(HTuple px, HTuple py, HTuple qx, HTuple qy)
        {
            double x0 = px, y0 = py;
            double dx = qx.D - x0, dy = qy.D - y0;
            double length = Math.Sqrt(dx * dx + dy * dy);
            if (length == 0)
            {
                throw new ArgumentException("The two points of the reflection axis coincide.");
            }
            dx /= length;
            dy /= length;

            double ra = 2 * dx * dx - 1, rb = 2 * dx * dy, rd = rb, re = 2 * dy * dy - 1;
            return Then(ra, rb, x0 - (ra * x0 + rb * y0), rd, re, y0 - (rd * x0 + re * y0));
        }

        /// <summary>
        /// Adds a rotation by <paramref name="phi"/> radians about (px, py), given as (row,
        /// column); a positive angle turns counter-clockwise as seen on screen.
        /// </summary>
        public HHomMat2D HomMat2dRotate(HTuple phi, HTuple px, HTuple py)
        {
            double x0 = px, y0 = py;
            double cos = Math.Cos(phi), sin = Math.Sin(phi);
            return Then(cos, -sin, x0 - (cos * x0 - sin * y0), sin, cos, y0 - (sin * x0 + cos * y0));
        }

        /// <summary>Adds a shift by tx rows and ty columns.</summary>
        public HHomMat2D HomMat2dTranslate(HTuple tx, HTuple ty)
        {
            return Then(1, 0, tx, 0, 1, ty);
        }

        /// <summary>The inverse transform.</summary>
        public HHomMat2D HomMat2dInvert()
        {
            double det = a * e - b * d;
            if (Math.Abs(det) < 1e-12)
            {
                throw new InvalidOperationException("The matrix cannot be inverted.");
            }
            double ia = e / det, ib = -b / det, id = -d / det, ie = a / det;
            return new HHomMat2D(ia, ib, -(ia * c + ib * f), id, ie, -(id * c + ie * f));
        }

        /// <summary>The region mapped by this transform.</summary>
        public HRegion AffineTransRegion(HRegion region, string interpolate)
        {
            if (!region.IsInitialized())
            {
                return new HRegion((HObject)null);
            }
            return new HRegion(region.Boxes.Select(box => box.Transform(this)));
        }

        /// <summary>The contours mapped by this transform.</summary>
        public HXLDCont AffineTransContourXld(HXLDCont contour)
        {
            if (!contour.IsInitialized())
            {
                return new HXLDCont((HObject)null);
            }
            return new HXLDCont(contour.Boxes.Select(box => box.Transform(this)));
        }

        internal void Apply(double row, double column, out double newRow, out double newColumn)
        {
            newRow = a * row + b * column + c;
            newColumn = d * row + e * column + f;
        }

        /// <summary>This transform followed by the one given.</summary>
        private HHomMat2D Then(double na, double nb, double nc, double nd, double ne, double nf)
        {
            return new HHomMat2D(
                na * a + nb * d, na * b + nb * e, na * c + nb * f + nc,
                nd * a + ne * d, nd * b + ne * e, nd * c + ne * f + nf);
        }
    }
}
