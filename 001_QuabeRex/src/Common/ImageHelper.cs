/*
 * Converts GDI+ bitmaps for display and for HALCON: it resizes them, makes a frozen WPF image
 * copy, and makes three-channel or single-channel HImage copies. The WPF and HALCON conversions
 * lock the bitmap's pixels only while they are copied out.
 */
using System.Drawing;
using System.Drawing.Imaging;
using System.Windows.Media.Imaging;
using HalconDotNet;

namespace Dornerix.Common
{
    /// <summary>
    /// 图像转换：缩放、Bitmap 转 WPF 图像源、Bitmap 转 HALCON 图像
    /// </summary>
    public static class ImageHelper
    {
        /// <summary>
        /// 缩放到指定尺寸
        /// </summary>
        public static Image ResizeImage(Image image, Size size)
        {
            // The new bitmap is stretched to exactly the given size; the aspect ratio is not kept.
            return new Bitmap(image, size);
        }

        /// <summary>
        /// Bitmap 转为冻结的 BitmapSource（Bgra32），可跨线程使用
        /// </summary>
        public static BitmapSource BitmapToBitmapSource(this Bitmap bitmap)
        {
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Cloning into 32-bit ARGB gives the B, G, R, A byte order per pixel that Bgra32
            // expects, whatever the source format.
            using (Bitmap argb = bitmap.Clone(rect, PixelFormat.Format32bppArgb))
            {
                BitmapData data = argb.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format32bppArgb);
                // Create copies the locked pixels, so the temporary clone can be unlocked and
                // disposed right afterwards.
                BitmapSource source = BitmapSource.Create(data.Width, data.Height, 96, 96, System.Windows.Media.PixelFormats.Bgra32, null,
                    data.Scan0, data.Stride * data.Height, data.Stride);
                argb.UnlockBits(data);
                source.Freeze();
                return source;
            }
        }

        /// <summary>
        /// 24 位 RGB 的 Bitmap 转为三通道 HImage
        /// </summary>
        public static HImage Bitmap2HImage_24(this Bitmap bitmap)
        {
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            // Locking with a 24-bit format makes GDI+ convert other source formats into that
            // layout.
            BitmapData data = bitmap.LockBits(rect, ImageLockMode.ReadOnly, PixelFormat.Format24bppRgb);
            try
            {
                // GDI+ rows are BGR triples padded to a multiple of 4 bytes.
                HImage image = new HImage();
                // HALCON splits the interleaved bytes into its own channel buffers, so the bitmap
                // can be unlocked once this call returns.
                image.GenImageInterleaved(data.Scan0, "bgr", bitmap.Width, bitmap.Height, 4, "byte", bitmap.Width, bitmap.Height, 0, 0, 8, 0);
                return image;
            }
            finally
            {
                // Unlocking in finally keeps the bitmap usable even if HALCON throws.
                bitmap.UnlockBits(data);
            }
        }

        /// <summary>
        /// Bitmap（8 位灰度或其他格式）转为单通道灰度 HImage
        /// </summary>
        public static HImage Bitmap2HImage_8(this Bitmap bitmap)
        {
            Rectangle rect = new Rectangle(0, 0, bitmap.Width, bitmap.Height);
            using (Bitmap rgb = bitmap.Clone(rect, PixelFormat.Format24bppRgb))
            {
                // The bitmap is first widened to 24-bit RGB (an 8-bit palette image, for example,
                // goes through its palette), and then the three channels are reduced to one gray
                // channel.
                return rgb.Bitmap2HImage_24().Rgb1ToGray();
            }
        }
    }
}
