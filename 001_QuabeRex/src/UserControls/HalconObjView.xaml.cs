using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// HalconObjView.xaml 的交互逻辑
    /// The view model draws into hSmartWindowControlWPF1; an ROI is drawn with the mouse on Canvas
    /// and handed to the view model in image coordinates.
    /// </summary>
    public partial class HalconObjView : UserControl
    {
        private Point drawStart;
        private bool isDragging;

        public HalconObjView()
        {
            InitializeComponent();
            // The view model draws into this view, so it is built with it.
            DataContext = new HalconObjViewModel(this);
        }

        private HalconObjViewModel ViewModel => DataContext as HalconObjViewModel;

        /// <summary>
        /// 显示区域改变后刷新窗口
        /// </summary>
        public void UpdataPart()
        {
            hSmartWindowControlWPF1.InvalidateVisual();
        }

        /// <summary>
        /// 结束ROI的绘制和编辑
        /// </summary>
        public void EndDraw()
        {
            isDragging = false;
            drawRect.Visibility = Visibility.Collapsed;
            Canvas.Visibility = Visibility.Collapsed;
            ViewModel.DetachROI(hSmartWindowControlWPF1);
            ViewModel.IsOnDrawing = false;
        }

        public void NotifyCMDs()
        {
            ViewModel.NotifyCMDs();
        }

        /// <summary>
        /// 简洁模式：只显示图像，不显示工具栏
        /// </summary>
        public void SetSimple(bool isSimple)
        {
            toolPanel.Visibility = isSimple ? Visibility.Collapsed : Visibility.Visible;
            statusPanel.Visibility = isSimple ? Visibility.Collapsed : Visibility.Visible;
        }

        private void hSmartWindowControlWPF1_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (ViewModel.ImageSize != null)
            {
                ViewModel.UpdataImagePart();
            }
        }

        private void hSmartWindowControlWPF1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!ToImage(e.GetPosition(hSmartWindowControlWPF1), out double row, out double column)) return;
            ViewModel.CurPositation = new System.Drawing.PointF((float)column, (float)row);
            ViewModel.RefreshPixelValue();
            tbkPixel.Text = string.Format("({0:F0},{1:F0}) {2}", column, row,
                ViewModel.PixelValues == null ? "" : string.Join(",", ViewModel.PixelValues));
        }

        private void Canvas_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            drawStart = e.GetPosition(Canvas);
            isDragging = true;
            Canvas.CaptureMouse();
            UpdateRect(drawStart);
            drawRect.Visibility = Visibility.Visible;
        }

        private void Canvas_MouseMove(object sender, MouseEventArgs e)
        {
            if (isDragging)
            {
                UpdateRect(e.GetPosition(Canvas));
            }
        }

        /// <summary>
        /// The drawn rectangle goes to the view model in image rows and columns, then drawing ends.
        /// </summary>
        private void Canvas_MouseLeftButtonUp(object sender, MouseButtonEventArgs e)
        {
            if (!isDragging) return;
            isDragging = false;
            Canvas.ReleaseMouseCapture();
            Point end = e.GetPosition(Canvas);
            if (ToImage(drawStart, out double r1, out double c1) && ToImage(end, out double r2, out double c2)
                && Math.Abs(r2 - r1) >= 1 && Math.Abs(c2 - c1) >= 1)
            {
                ViewModel.UpdataROI(Math.Min(r1, r2), Math.Min(c1, c2), Math.Max(r1, r2), Math.Max(c1, c2));
            }
            EndDraw();
        }

        private void UpdateRect(Point p)
        {
            Canvas.SetLeft(drawRect, Math.Min(p.X, drawStart.X));
            Canvas.SetTop(drawRect, Math.Min(p.Y, drawStart.Y));
            drawRect.Width = Math.Abs(p.X - drawStart.X);
            drawRect.Height = Math.Abs(p.Y - drawStart.Y);
        }

        /// <summary>
        /// Maps a point of the window to image coordinates. The view model always shows the whole
        /// image centred in the window (see ImageSize), so the same fit is undone here. False when
        /// no image size is known yet.
        /// </summary>
        private bool ToImage(Point p, out double row, out double column)
        {
            row = column = 0;
            ImageSize size = ViewModel.ImageSize;
            double w = hSmartWindowControlWPF1.ActualWidth;
            double h = hSmartWindowControlWPF1.ActualHeight;
            if (size == null || size.Width <= 0 || size.Height <= 0 || w <= 0 || h <= 0) return false;
            double scale = Math.Min(w / size.Width, h / size.Height);
            column = (p.X - (w - size.Width * scale) / 2) / scale;
            row = (p.Y - (h - size.Height * scale) / 2) / scale;
            return true;
        }
    }
}
