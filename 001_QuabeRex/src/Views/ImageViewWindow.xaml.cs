/*
 * Image viewer window with a list of ImageModel thumbnails and two HALCON viewers. Dragging the
 * selected list item onto either viewer converts its bitmap into a grayscale HImage and hands it
 * to that viewer's view model. Other buttons choose and persist the folder where decoded images
 * are saved, and delete the .bmp files in it. Closing only hides the window and clears its images,
 * so the same instance can be shown again.
 */
using HalconDotNet;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.UserControls;
using QuabeRex.ViewModels;
using Dornerix.Common;
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.IO;

namespace QuabeRex.Views
{
    /// <summary>
    /// Interaction logic for ImageViewWindow.xaml
    /// </summary>
    /// 
    public partial class ImageViewWindow : Window
    {
        public ImageViewWindow()
        {
            InitializeComponent();

            // The view model receives the window itself, so it can reach the window's controls.
            this.DataContext = new ImageViewModel(this);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Both viewers are switched to simple mode once their templates exist, which is why
            // this happens on Loaded rather than in the constructor.
            imageview1.SetSimple(true);
            imageview2.SetSimple(true);
        }

        private void ListView_PreviewMouseMove(object sender, System.Windows.Input.MouseEventArgs e)
        {

            // A drag starts only while the left button is held and the pointer is over the item
            // that is already selected, so a plain click still just selects.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point currentpoint = e.GetPosition(this.mlistview);
                HitTestResult result = VisualTreeHelper.HitTest(this.mlistview, currentpoint);
                if (result == null)
                    return;
                // The hit element is usually a text or image inside the item's template, so the
                // search walks up to the containing ListBoxItem.
                ListBoxItem lbi = FindVisualParent<ListBoxItem>(result
                    .VisualHit);
                if (lbi == null)
                    return;
                if (lbi.Content != this.mlistview.SelectedItem)
                    return;
                // The payload is keyed by the ImageModel type, which is the key both drop handlers
                // read back.
                DataObject dataObject = new DataObject(lbi.Content as ImageModel);
                DragDrop.DoDragDrop(this.mlistview, dataObject,
                    DragDropEffects.Move);
            }
        }


        private void ListView_Drop1(object sender, DragEventArgs e)
        {
            var dragSource = e.Data.GetData(typeof(ImageModel)) as ImageModel;

            if (dragSource == null || dragSource.IsShowSkeleton) return;   //拖动的是骨架图不处理

            var bmp = dragSource.Image as BitmapSource;

            // The bitmap serves only as an unmanaged pixel buffer. For a 640×480 image the stride
            // is 2560 bytes, so the copy below gets 2560×480 = 1,228,800 bytes.
            Bitmap bitmap = new Bitmap(bmp.PixelWidth, bmp.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var bmpData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);

            bmp?.CopyPixels(System.Windows.Int32Rect.Empty, bmpData.Scan0, bmpData.Height * bmpData.Stride, bmpData.Stride);

            HImage imogj = new HImage();
            // "rgbx" reads four interleaved bytes per pixel and ignores the fourth. This reads
            // straight from Scan0, so it must run before UnlockBits releases the buffer.
            imogj.GenImageInterleaved(bmpData.Scan0, "rgbx", bmp.PixelWidth, bmp.PixelHeight, -1, "byte", 0, 0, 0, 0, -1, 0);
            bitmap.UnlockBits(bmpData);

            (imageview1.DataContext as HalconObjViewModel).SourceImage = imogj.Rgb1ToGray();
        }

        private void ListView_Drop2(object sender, DragEventArgs e)
        {
            var dragSource = e.Data.GetData(typeof(ImageModel)) as ImageModel;

            if (dragSource == null) return;
            var bmp = dragSource.Image as BitmapSource;
            if (dragSource.IsShowSkeleton) return;//拖动的是骨架图不处理
            Bitmap bitmap = new Bitmap(bmp.PixelWidth, bmp.PixelHeight, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            var bmpData = bitmap.LockBits(new System.Drawing.Rectangle(System.Drawing.Point.Empty, bitmap.Size), System.Drawing.Imaging.ImageLockMode.WriteOnly, System.Drawing.Imaging.PixelFormat.Format32bppArgb);
            bmp?.CopyPixels(System.Windows.Int32Rect.Empty, bmpData.Scan0, bmpData.Height * bmpData.Stride, bmpData.Stride);
            HImage imogj = new HImage();
            imogj.GenImageInterleaved(bmpData.Scan0, "rgbx", bmp.PixelWidth, bmp.PixelHeight, -1, "byte", 0, 0, 0, 0, -1, 0);
            bitmap.UnlockBits(bmpData);
            (imageview2.DataContext as HalconObjViewModel).SourceImage = imogj.Rgb1ToGray();
        }


        /// <summary>
        /// Returns obj itself when it is already a T; otherwise it returns the nearest visual
        /// ancestor that is one. It returns null when the root is passed without a match or when
        /// obj is null.
        /// </summary>
        public static T FindVisualParent<T>(DependencyObject obj) where T : class
        {
            while (obj != null)
            {
                if (obj is T)
                    return obj as T;

                obj = VisualTreeHelper.GetParent(obj);
            }
            return null;
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            // A WinForms folder dialog, because WPF has no built-in folder picker.
            System.Windows.Forms.FolderBrowserDialog dlg = new System.Windows.Forms.FolderBrowserDialog();
            dlg.Description = StaticResource.GetAppResourceByKey("ImageView_Dialog_Des1", "选择解码图片保存路径");
            if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                (this.DataContext as ImageViewModel).SavePath = dlg.SelectedPath;
                // Persisted under "ImagePath" so the chosen folder is remembered beyond this
                // window's lifetime.
                StaticResource.Save("ImagePath", (this.DataContext as ImageViewModel).SavePath);
            }
        }

        private void Button_Click1(object sender, RoutedEventArgs e)
        {
            string str1 = StaticResource.GetAppResourceByKey("msg39_1", null);
            string str2 = StaticResource.GetAppResourceByKey("msg39_2", "");
            MessageBoxResult result = MessageBox.Show(str1 + (this.DataContext as ImageViewModel).SavePath + str2, StaticResource.GetAppResourceByKey("title_Delete", "删除"), MessageBoxButton.OKCancel, MessageBoxImage.Question);

            if (result != MessageBoxResult.OK)
                return;

            // Only files directly in the folder are checked, not subfolders. The match is a
            // substring test, so a name like "a.bmp.txt" is deleted too.
            DirectoryInfo dir = new DirectoryInfo((this.DataContext as ImageViewModel).SavePath);
            foreach (var file in dir.GetFiles())
            {
                if (file.Name.Contains(".bmp"))
                {
                    try
                    {
                        file.Delete();
                    }
                    catch (Exception ex)
                    {
                        // A failed delete is logged and the loop moves on to the remaining files.
                        SingleTemplate<NLogHelper>.Instance.Error(ex, "删除图像" + file.Name + "时错误");
                    }
                }
            }
        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // Cancelling the close keeps the window object alive; its images are cleared and it is
            // hidden instead.
            e.Cancel = true;
            (this.DataContext as ImageViewModel).ClearImage();
            this.Hide();
        }
    }
}
