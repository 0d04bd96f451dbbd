// Stand-in for HalconDotNet (outside machine-vision engine): HImage. An image is a set of
// byte channels of one size, always with the full image as its domain. Making one from memory
// or a file, converting to grey, and the pixel copies behind mirroring, quarter-turn rotation
// and nearest-neighbour zooming are done here; only the "byte" pixel type is supported.

using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace HalconDotNet
{
    /// <summary>
    /// An image of Width × Height pixels with one byte plane per channel (three for colour,
    /// in the order red, green, blue).
    /// </summary>
    public class HImage : HObject
    {
        private byte[][] planes;

        /// <summary>An empty, uninitialized image.</summary>
        public HImage()
        {
        }

        /// <summary>The same image as <paramref name="obj"/>, or an empty one if it is not an image.</summary>
        public HImage(HObject obj)
        {
            if (obj is HImage image && image.IsInitialized())
            {
                Set(image.Width, image.Height, image.planes);
            }
        }

        /// <summary>Reads an image file: grey files give one channel, all others three.</summary>
        public HImage(string fileName)
        {
            var decoder = BitmapDecoder.Create(new Uri(Path.GetFullPath(fileName)), BitmapCreateOptions.None, BitmapCacheOption.OnLoad);
            BitmapSource frame = decoder.Frames[0];
            bool grey = frame.Format == PixelFormats.Gray8;
            BitmapSource source = grey ? frame : new FormatConvertedBitmap(frame, PixelFormats.Rgb24, null, 0);

            int width = source.PixelWidth, height = source.PixelHeight, channels = grey ? 1 : 3;
            var pixels = new byte[width * height * channels];
            source.CopyPixels(pixels, width * channels, 0);
            Set(width, height, Deinterleave(pixels, width * channels, channels, 0, 0, width, height, grey ? new[] { 0 } : new[] { 0, 1, 2 }));
        }

        internal HImage(int width, int height, byte[][] planes)
        {
            Set(width, height, planes);
        }

        internal int Width { get; private set; }

        internal int Height { get; private set; }

        internal int Channels => planes?.Length ?? 0;

        internal byte[] Plane(int channel) => planes[channel];

        public override bool IsInitialized()
        {
            return planes != null;
        }

        /// <summary>
        /// Replaces this image by a copy of interleaved colour bytes. The colour format names
        /// the bytes of one pixel ("rgb", "bgr", "rgbx", "bgrx", "xrgb", "xbgr"); rows are
        /// packed, or padded to a multiple of <paramref name="alignment"/> bytes when it is
        /// positive. imageWidth/imageHeight of 0 take the whole image from startRow/startColumn.
        /// </summary>
        public void GenImageInterleaved(IntPtr pixelPointer, string colorFormat, int originalWidth, int originalHeight,
            int alignment, string type, int imageWidth, int imageHeight, int startRow, int startColumn, int bitsPerChannel, int bitShift)
        {
            if (type != "byte")
            {
                throw new NotSupportedException("Only the pixel type \"byte\" is supported.");
            }
            string format = colorFormat.ToLowerInvariant();
            int bytesPerPixel = format.Length;
            int[] offsets = { format.IndexOf('r'), format.IndexOf('g'), format.IndexOf('b') };
            if ((bytesPerPixel != 3 && bytesPerPixel != 4) || Array.IndexOf(offsets, -1) >= 0)
            {
                throw new NotSupportedException($"The colour format \"{colorFormat}\" is not supported.");
            }

            int stride = originalWidth * bytesPerPixel;
            if (alignment > 0)
            {
                stride = (stride + alignment - 1) / alignment * alignment;
            }
            var buffer = new byte[stride * originalHeight];
            Marshal.Copy(pixelPointer, buffer, 0, buffer.Length);

            int width = imageWidth > 0 ? imageWidth : originalWidth - startColumn;
            int height = imageHeight > 0 ? imageHeight : originalHeight - startRow;
            Set(width, height, Deinterleave(buffer, stride, bytesPerPixel, startRow, startColumn, width, height, offsets));
        }

        /// <summary>A one-channel grey copy: 0.299 R + 0.587 G + 0.114 B, or the only channel.</summary>
        public HImage Rgb1ToGray()
        {
            RequireData();
            if (Channels < 3)
            {
                return new HImage(Width, Height, new[] { planes[0] });
            }
            var grey = new byte[Width * Height];
            for (int i = 0; i < grey.Length; i++)
            {
                grey[i] = (byte)Math.Round(0.299 * planes[0][i] + 0.587 * planes[1][i] + 0.114 * planes[2][i]);
            }
            return new HImage(Width, Height, new[] { grey });
        }

        /// <summary>The image with its full domain; the domain is always full here.</summary>
        public HImage FullDomain()
        {
            RequireData();
            return new HImage(this);
        }

        /// <summary>The domain: the rectangle of the whole image.</summary>
        public HRegion GetDomain()
        {
            RequireData();
            return new HRegion(0.0, 0.0, Height - 1.0, Width - 1.0);
        }

        protected override void Clear()
        {
            planes = null;
            Width = Height = 0;
        }

        /// <summary>
        /// Splits interleaved bytes into planes: plane i takes byte offsets[i] of each pixel in
        /// the width × height window starting at (startRow, startColumn).
        /// </summary>
        private static byte[][] Deinterleave(byte[] buffer, int stride, int bytesPerPixel, int startRow, int startColumn,
            int width, int height, int[] offsets)
        {
            var result = new byte[offsets.Length][];
            for (int ch = 0; ch < offsets.Length; ch++)
            {
                result[ch] = new byte[width * height];
                for (int r = 0; r < height; r++)
                {
                    int from = (startRow + r) * stride + startColumn * bytesPerPixel + offsets[ch];
                    for (int c = 0; c < width; c++)
                    {
                        result[ch][r * width + c] = buffer[from + c * bytesPerPixel];
                    }
                }
            }
            return result;
        }

        internal void RequireData()
        {
            if (!IsInitialized())
            {
                throw new InvalidOperationException("The image holds no data.");
            }
        }

        private void Set(int width, int height, byte[][] planes)
        {
            Width = width;
            Height = height;
            this.planes = planes;
        }
    }
}
