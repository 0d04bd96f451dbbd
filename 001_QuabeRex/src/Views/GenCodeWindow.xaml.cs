/*
 * Shows a GenCodeViewModel built from the incoming string and optional description, and lets the
 * user print or save its image. Printing passes the view model's Title and Image to a modal
 * PrintPreview owned by this window. Saving asks for a file name, picks a bitmap encoder from that
 * file's extension, and writes the image as a single frame.
 */
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using QuabeRex.ViewModels;

namespace QuabeRex.Views
{
    /// <summary>
    /// GenCodeWindow.xaml 的交互逻辑
    /// </summary>
    public partial class GenCodeWindow : Window
    {
        byte[] head = new byte[] { 0x10 };
        byte[] tail = new byte[] { 0x11 };

        public GenCodeWindow(string data)
        {
            InitializeComponent();
            this.DataContext = new GenCodeViewModel(data);
        }
        public GenCodeWindow(string data,String des)
        {
            InitializeComponent();
            this.DataContext = new GenCodeViewModel(data,des);
        }

        private void btnPrint_Click(object sender, RoutedEventArgs e)
        {
            // Title and Image are read from the DataContext, which each constructor sets to a
            // GenCodeViewModel.
            PrintPreview pp = new PrintPreview((this.DataContext as GenCodeViewModel).Title, (this.DataContext as GenCodeViewModel).Image)
            { Owner = this, ShowInTaskbar = false, WindowStartupLocation = WindowStartupLocation.CenterOwner };
            pp.ShowDialog();
        }

        private void btnSave_Click(object sender, RoutedEventArgs e)
        {
            Microsoft.Win32.SaveFileDialog saveFileDialog = new Microsoft.Win32.SaveFileDialog();
            saveFileDialog.DefaultExt = "png";
            saveFileDialog.Filter = "PNG Files (*.png)|*.png|BMP Files (*.bmp)|*.bmp|JPG Files (*.jpg)|*.jpg|JPEG Files (*.jpeg)|*.jpeg|GIF Files (*.gif)|*.gif";
            if (saveFileDialog.ShowDialog() == true)
            {
                String path = saveFileDialog.FileName;
                // The extension is the text after the last dot and is compared case-sensitively;
                // for example "code.JPG" gives "JPG", matches no case, and falls to the PNG
                // default.
                String encoder = path.Substring(path.LastIndexOf(".")+1);
                BitmapEncoder enc;
                switch (encoder)
                {
                    case "png":
                        enc = new PngBitmapEncoder();
                        break;
                    case "bmp":
                        enc = new BmpBitmapEncoder();
                        break;
                    case "jpg":
                        enc = new JpegBitmapEncoder();
                        break;
                    case "jpeg":
                        enc = new JpegBitmapEncoder();
                        break;
                    case "gif":
                        enc = new GifBitmapEncoder();
                        break;
                    default:
                        enc = new PngBitmapEncoder();
                        break;
                }
                // Image is cast to BitmapSource, so the view model's image must be bitmap-based
                // for this cast to succeed.
                enc.Frames.Add(BitmapFrame.Create((BitmapSource)(this.DataContext as GenCodeViewModel).Image));
                // FileMode.Create replaces any existing file at the chosen path.
                FileStream file = new System.IO.FileStream(path, System.IO.FileMode.Create);
                enc.Save(file);
                file.Close();
            }
        }
    }
}
