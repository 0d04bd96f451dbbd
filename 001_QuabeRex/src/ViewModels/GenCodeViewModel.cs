/*
 * Builds a WPF image of a QR code holding a framed command string, and reads text back from a QR
 * code in a GDI+ bitmap. Each constructor frames the caller's data as head byte, fixed prefix,
 * data, then tail byte, and renders it at 256 by 256 through createQRCode, which goes from ZXing
 * pixel data to a GDI+ bitmap to a WPF BitmapSource. readQRCode is static and shares no state with
 * the rest.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace QuabeRex.ViewModels
{
    class GenCodeViewModel : CommunityToolkit.Mvvm.ComponentModel.ObservableObject
    {
        private ImageSource image;

        public ImageSource Image
        {
            get { return image; }
            set { image = value; OnPropertyChanged("Image"); }
        }
        private string title;

        public string Title
        {
            get { return title; }
            set { title = value; OnPropertyChanged("Title"); }
        }

        /// <summary>
        /// Each frame byte becomes one control character in the encoded text, before and after the
        /// payload.
        /// </summary>
        byte[] head = new byte[] { 0x10 };
        byte[] tail = new byte[] { 0x11 };
        string cmdstring = "CFSAXXX|";

        public GenCodeViewModel(string data)
        {
            // For data "A" the string is the head character, then "CFSAXXX|A", then the tail
            // character.
            string tempStr = Encoding.Default.GetString(head) + cmdstring + data + Encoding.Default.GetString(tail);
            Image = createQRCode(tempStr, 256, 256);
        }

        public GenCodeViewModel(string data,string s)
        {
            // The backing field is set directly, so no change notification is raised for Title
            // here.
            title = s;
            string tempStr = Encoding.Default.GetString(head) + cmdstring + data + Encoding.Default.GetString(tail);
            Image = createQRCode(tempStr, 256, 256);
        }

        private ImageSource createQRCode(string content, int width, int height)
        {
            ZXing.Common.EncodingOptions options = null;
            ZXing.BarcodeWriterPixelData writer = null;
            // No ECI segment is written, and Margin 0 leaves no quiet zone around the symbol.
            options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0
            };
            writer = new ZXing.BarcodeWriterPixelData();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = options;
            ZXing.Rendering.PixelData pixels = writer.Write(content);
            // The writer gives 32-bit BGRA rows without padding, the layout of Format32bppArgb.
            Bitmap map = new Bitmap(pixels.Width, pixels.Height, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            System.Drawing.Imaging.BitmapData bits = map.LockBits(new Rectangle(0, 0, pixels.Width, pixels.Height), System.Drawing.Imaging.ImageLockMode.WriteOnly, map.PixelFormat);
            Marshal.Copy(pixels.Pixels, 0, bits.Scan0, pixels.Pixels.Length);
            map.UnlockBits(bits);
            // GetHbitmap makes a GDI bitmap handle; the BitmapSource copies its pixels, so the
            // handle is deleted right after to free the GDI object.
            IntPtr intPtr = map.GetHbitmap();
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(intPtr, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            DeleteObject(intPtr);
            return source;
        }

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        public static string readQRCode(Bitmap bmp)
        {
            ZXing.BarcodeReaderGeneric reader = new ZXing.BarcodeReaderGeneric();
            // The picture's pixels as 32-bit BGRA rows, 4 bytes per pixel.
            byte[] pixels = new byte[bmp.Width * bmp.Height * 4];
            // Cloning to Format32bppArgb gives one known layout whatever the source format,
            // matching the BGRA32 layout given to the decoder.
            using (Bitmap argb = bmp.Clone(new Rectangle(0, 0, bmp.Width, bmp.Height), System.Drawing.Imaging.PixelFormat.Format32bppArgb))
            {
                System.Drawing.Imaging.BitmapData bits = argb.LockBits(new Rectangle(0, 0, argb.Width, argb.Height), System.Drawing.Imaging.ImageLockMode.ReadOnly, argb.PixelFormat);
                // Rows are copied one at a time because Stride may be wider than Width * 4; at
                // width 256 each row copies 1024 bytes into its packed slot.
                for (int y = 0; y < argb.Height; y++)
                    Marshal.Copy(bits.Scan0 + y * bits.Stride, pixels, y * argb.Width * 4, argb.Width * 4);
                argb.UnlockBits(bits);
            }
            ZXing.Result result = reader.Decode(new ZXing.RGBLuminanceSource(pixels, bmp.Width, bmp.Height, ZXing.RGBLuminanceSource.BitmapFormat.BGRA32));
            // Decode gives null when no code is found, so the method then returns null.
            return result?.Text;
        }
    }
}
