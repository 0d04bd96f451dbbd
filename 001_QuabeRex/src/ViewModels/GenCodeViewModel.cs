using System;
using System.Runtime.InteropServices;
using System.Text;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Drawing;

namespace QuabeRex.ViewModels
{
    class GenCodeViewModel : Microsoft.Toolkit.Mvvm.ComponentModel.ObservableObject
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

        byte[] head = new byte[] { 0x10 };
        byte[] tail = new byte[] { 0x11 };
        string cmdstring = "CFSAXXX|";

        public GenCodeViewModel(string data)
        {
            // Frames the command as 0x10, "CFSAXXX|", data, 0x11; data "ABC" gives
            // "\x10CFSAXXX|ABC\x11".
            string tempStr = Encoding.Default.GetString(head) + cmdstring + data + Encoding.Default.GetString(tail);
            Image = createQRCode(tempStr, 256, 256);
        }

        public GenCodeViewModel(string data,string s)
        {
            title = s;
            string tempStr = Encoding.Default.GetString(head) + cmdstring + data + Encoding.Default.GetString(tail);
            Image = createQRCode(tempStr, 256, 256);
        }

        private ImageSource createQRCode(string content, int width, int height)
        {
            ZXing.Common.EncodingOptions options = null;
            ZXing.BarcodeWriter writer = null;
            // Margin 0 leaves no quiet zone around the code; DisableECI keeps an ECI header out of
            // the symbol.
            options = new ZXing.QrCode.QrCodeEncodingOptions
            {
                DisableECI = true,
                CharacterSet = "UTF-8",
                Width = width,
                Height = height,
                Margin = 0
            };
            writer = new ZXing.BarcodeWriter();
            writer.Format = ZXing.BarcodeFormat.QR_CODE;
            writer.Options = options;
            Bitmap map = writer.Write(content);
            IntPtr intPtr = map.GetHbitmap();
            BitmapSource source = Imaging.CreateBitmapSourceFromHBitmap(intPtr, IntPtr.Zero, System.Windows.Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            // GetHbitmap makes a separate GDI bitmap that the BitmapSource copies from, so it must
            // be freed here or each code leaks a GDI handle.
            DeleteObject(intPtr);
            return source;
        }

        [DllImport("gdi32")]
        private static extern int DeleteObject(IntPtr o);

        public static string readQRCode(Bitmap bmp)
        {
            ZXing.BarcodeReader reader = new ZXing.BarcodeReader();
            ZXing.Result result = reader.Decode(bmp);
            // Null when no QR code is found in the picture.
            return result?.Text;
        }
    }
}
