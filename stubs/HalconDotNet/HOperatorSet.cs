// Stand-in for HalconDotNet (outside machine-vision engine): HOperatorSet, the engine's
// operators as static methods. Only the operators this program calls are here. Sizes, pixel
// copies (mirror, quarter-turn rotation, nearest-neighbour zoom), grey values, rectangles and
// region differences are computed, and images are written with the WPF encoders; attaching
// drawing objects to a window does nothing, and a window dump is the last image shown in it,
// without any overlay.

using System;
using System.IO;
using System.Linq;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace HalconDotNet
{
    /// <summary>The engine's operators.</summary>
    public static class HOperatorSet
    {
        /// <summary>1 if (row, column), rounded to a pixel, lies in the region (an image: its domain), else 0.</summary>
        public static void TestRegionPoint(HObject regions, HTuple row, HTuple column, out HTuple isInside)
        {
            int r = (int)Math.Round(row.D), c = (int)Math.Round(column.D);
            bool inside = HRegion.BoxesOf(regions).Any(b => r >= b.Row1 && r <= b.Row2 && c >= b.Column1 && c <= b.Column2);
            isInside = inside ? 1 : 0;
        }

        /// <summary>The grey value of every channel at each (row, column), rounded to a pixel.</summary>
        public static void GetGrayval(HObject image, HTuple row, HTuple column, out HTuple grayval)
        {
            HImage source = AsImage(image);
            double[] rows = row.ToDArr(), columns = column.ToDArr();
            if (rows.Length != columns.Length)
            {
                throw new ArgumentException("The row and column tuples differ in length.");
            }

            var values = new object[rows.Length * source.Channels];
            for (int i = 0; i < rows.Length; i++)
            {
                int r = (int)Math.Round(rows[i]), c = (int)Math.Round(columns[i]);
                if (r < 0 || r >= source.Height || c < 0 || c >= source.Width)
                {
                    throw new ArgumentOutOfRangeException(nameof(row), "The point lies outside the image.");
                }
                for (int ch = 0; ch < source.Channels; ch++)
                {
                    values[i * source.Channels + ch] = (long)source.Plane(ch)[r * source.Width + c];
                }
            }
            grayval = HTuple.FromValues(values);
        }

        /// <summary>Mirrors the image: "row" reverses the rows, "column" the columns.</summary>
        public static void MirrorImage(HObject image, out HObject imageMirror, HTuple mode)
        {
            HImage source = AsImage(image);
            int w = source.Width, h = source.Height;
            switch (mode.S)
            {
                case "row":
                    imageMirror = Remap(source, w, h, (r, c) => (h - 1 - r, c));
                    break;
                case "column":
                    imageMirror = Remap(source, w, h, (r, c) => (r, w - 1 - c));
                    break;
                default:
                    throw new NotSupportedException($"Mirror mode \"{mode.S}\" is not supported.");
            }
        }

        /// <summary>
        /// Rotates the image counter-clockwise by <paramref name="phi"/> degrees; only multiples
        /// of 90 are supported, and the result takes the turned size.
        /// </summary>
        public static void RotateImage(HObject image, out HObject imageRotate, HTuple phi, HTuple interpolation)
        {
            HImage source = AsImage(image);
            int w = source.Width, h = source.Height;
            double degrees = phi.D;
            if (degrees % 90 != 0)
            {
                throw new NotSupportedException("Only rotations by multiples of 90 degrees are supported.");
            }
            switch (((int)(degrees / 90) % 4 + 4) % 4)
            {
                case 1:
                    imageRotate = Remap(source, h, w, (r, c) => (c, w - 1 - r));
                    break;
                case 2:
                    imageRotate = Remap(source, w, h, (r, c) => (h - 1 - r, w - 1 - c));
                    break;
                case 3:
                    imageRotate = Remap(source, h, w, (r, c) => (h - 1 - c, r));
                    break;
                default:
                    imageRotate = new HImage(source);
                    break;
            }
        }

        /// <summary>The image's width and height.</summary>
        public static void GetImageSize(HObject image, out HTuple width, out HTuple height)
        {
            HImage source = AsImage(image);
            width = source.Width;
            height = source.Height;
        }

        /// <summary>The image's number of channels.</summary>
        public static void CountChannels(HObject image, out HTuple channels)
        {
            channels = AsImage(image).Channels;
        }

        /// <summary>The pixels of region1 (an image: its domain) that are not in region2.</summary>
        public static void Difference(HObject region1, HObject region2, out HObject regionDifference)
        {
            regionDifference = HRegion.Difference(region1, region2);
        }

        /// <summary>The rectangle(s) from (row1, column1) to (row2, column2).</summary>
        public static void GenRectangle1(out HObject rectangle, HTuple row1, HTuple column1, HTuple row2, HTuple column2)
        {
            rectangle = new HRegion(row1, column1, row2, column2);
        }

        /// <summary>Does nothing: there is no interactive drawing.</summary>
        public static void AttachDrawingObjectToWindow(HTuple windowHandle, HTuple drawId)
        {
        }

        /// <summary>Does nothing: there is no interactive drawing.</summary>
        public static void DetachDrawingObjectFromWindow(HTuple windowHandle, HTuple drawId)
        {
        }

        /// <summary>
        /// Writes the image as png, bmp, jpg/jpeg, gif or tif/tiff to the file named; the fill
        /// colour is not used.
        /// </summary>
        public static void WriteImage(HObject image, HTuple format, HTuple fillColor, HTuple fileName)
        {
            HImage source = AsImage(image);
            BitmapEncoder encoder = format.S.ToLowerInvariant() switch
            {
                "png" => new PngBitmapEncoder(),
                "bmp" => new BmpBitmapEncoder(),
                "jpg" or "jpeg" => new JpegBitmapEncoder(),
                "gif" => new GifBitmapEncoder(),
                "tif" or "tiff" => new TiffBitmapEncoder(),
                _ => throw new NotSupportedException($"Image format \"{format.S}\" is not supported."),
            };

            bool grey = source.Channels < 3;
            int bytesPerPixel = grey ? 1 : 3;
            var pixels = new byte[source.Width * source.Height * bytesPerPixel];
            for (int i = 0; i < source.Width * source.Height; i++)
            {
                for (int ch = 0; ch < bytesPerPixel; ch++)
                {
                    pixels[i * bytesPerPixel + ch] = source.Plane(ch)[i];
                }
            }
            BitmapSource bitmap = BitmapSource.Create(source.Width, source.Height, 96, 96,
                grey ? PixelFormats.Gray8 : PixelFormats.Rgb24, null, pixels, source.Width * bytesPerPixel);
            encoder.Frames.Add(BitmapFrame.Create(bitmap));
            using (var stream = File.Create(fileName.S))
            {
                encoder.Save(stream);
            }
        }

        /// <summary>The last image shown in the window; nothing else is ever drawn there.</summary>
        public static void DumpWindowImage(out HObject imageDump, HTuple windowHandle)
        {
            var window = windowHandle.Handle as HWindow ?? throw new ArgumentException("The handle is not a window.", nameof(windowHandle));
            imageDump = new HImage(window.ShownImage ?? throw new InvalidOperationException("The window shows no image."));
        }

        /// <summary>The image scaled to width × height by nearest neighbour, whatever the interpolation named.</summary>
        public static void ZoomImageSize(HObject image, out HObject imageZoom, HTuple width, HTuple height, HTuple interpolation)
        {
            HImage source = AsImage(image);
            int w = width, h = height;
            if (w <= 0 || h <= 0)
            {
                throw new ArgumentOutOfRangeException(nameof(width), "The zoomed size must be positive.");
            }
            imageZoom = Remap(source, w, h, (r, c) => ((int)((long)r * source.Height / h), (int)((long)c * source.Width / w)));
        }

        private static HImage AsImage(HObject obj)
        {
            if (obj is HImage image && image.IsInitialized())
            {
                return image;
            }
            throw new ArgumentException("The object is not an initialized image.", nameof(obj));
        }

        /// <summary>A new width × height image whose pixel (r, c) is the source pixel that sourceOf gives.</summary>
        private static HImage Remap(HImage source, int width, int height, Func<int, int, (int Row, int Column)> sourceOf)
        {
            var planes = new byte[source.Channels][];
            for (int ch = 0; ch < planes.Length; ch++)
            {
                planes[ch] = new byte[width * height];
            }
            for (int r = 0; r < height; r++)
            {
                for (int c = 0; c < width; c++)
                {
                    (int sr, int sc) = sourceOf(r, c);
                    int from = sr * source.Width + sc;
                    for (int ch = 0; ch < planes.Length; ch++)
                    {
                        planes[ch][r * width + c] = source.Plane(ch)[from];
                    }
                }
            }
            return new HImage(width, height, planes);
        }
    }
}
