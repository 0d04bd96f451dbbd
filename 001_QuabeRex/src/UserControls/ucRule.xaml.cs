/*
 * Shows an image inside horizontal and vertical rulers labelled in image pixels, and lets the user
 * drag a green rectangle over it. The rectangle is stored as whole percentages of canvas1, so
 * UcRule_SizeChanged can rescale it after a resize. It is converted back to image pixels with the
 * width and height fields when CallPosX1Y1X2Y2 is raised. A drag runs as mouse-down, then repeated
 * moves through r2 and info, then a confirmation on the first move after the button is released. A
 * new frame is accepted only after MenuItem_Click sets needImage and raises CallOneImage; the next
 * SetImage call then consumes it once.
 */
using Dornerix.Common;
using QuabeRex.Resource;
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Shapes;
using System.Windows.Threading;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ucRule.xaml 的交互逻辑
    /// </summary>
    public partial class ucRule : UserControl
    {
        /// <summary>
        /// Image size in pixels, used for ruler labels and for converting between percentages and
        /// pixels; SetImage, SetSize, MWidth and MHeight replace it.
        /// </summary>
        private int width = 1920;
        private int height = 1080;
        /// <summary>
        /// Set on mouse-down only when enableDraw is true, and cleared by the first move that
        /// arrives without the left button pressed.
        /// </summary>
        private bool _started;
        private System.Windows.Point _downPoint;
        /// <summary>
        /// The one rectangle shape on canvas1; every redraw removes it and adds a freshly built
        /// Path.
        /// </summary>
        private System.Windows.Shapes.Path path = null;
        /// <summary>
        /// Checked only by the mouse-down and mouse-move handlers, so DisplayObj still draws while
        /// this is false.
        /// </summary>
        public bool enableDraw = false;
        /// <summary>
        /// Committed region corners as percentages of canvas1 (for example 25 means a quarter of
        /// the width or height), read by UcRule_SizeChanged and by the confirmation step.
        /// </summary>
        private int left = 0; //上左
        private int top = 0;
        private int right = 0;//下右
        private int bottom = 0;
        /// <summary>
        /// One-shot flag: MenuItem_Click sets it and SetImage clears it, so only one frame per
        /// request is shown.
        /// </summary>
        private bool needImage=false;

        /// <summary>
        /// Pending corners: info fills them during a drag, and the confirmation in
        /// canvas1_MouseMove copies them into left..bottom.
        /// </summary>
        private int _left = 0;
        private int _top= 0;
        private int _right= 0;
        private int _bottom= 0;
        /// <summary>
        /// 请求一帧
        /// </summary>
        public event Action CallOneImage;

        /// <summary>
        /// 截图后通知主窗口
        /// </summary>
        public event Action<int,int,int,int> CallPosX1Y1X2Y2;
        public ucRule()
        {            
            InitializeComponent();
            // Every size change rebuilds the rulers and rescales the stored rectangle.
            this.SizeChanged += UcRule_SizeChanged;            
        }

        /// <summary>
        /// 设置方向指示线
        /// </summary>
        /// <param name="directNum"></param>
        public void SetDirect(int directNum)
        {
            // Bits 16 and 32 drive line1 and line2, bits 1 and 2 drive line3 and line4; for
            // example, 17 shows line1 and line3 only.
            line1.Visibility = (directNum & 16) == 16 ? Visibility.Visible : Visibility.Collapsed;
            line2.Visibility = (directNum & 32) == 32 ? Visibility.Visible : Visibility.Collapsed;
            line3.Visibility = (directNum & 1) == 1 ? Visibility.Visible : Visibility.Collapsed;
            line4.Visibility = (directNum & 2) == 2 ? Visibility.Visible : Visibility.Collapsed;
        }

        /// <summary>
        /// 设置显示模式
        /// </summary>
        /// <param name="ruleno"></param>
        public void SetMode(int ruleno)
        {
            // For example, 3 shows both canvases, while 4 keeps the control visible with both
            // canvases collapsed.
            canvas1.Visibility = (ruleno & 1) == 1 ? Visibility.Visible : Visibility.Collapsed;
            canvas2.Visibility = (ruleno & 2) == 2 ? Visibility.Visible : Visibility.Collapsed;
            this.Visibility = ruleno > 0 ? Visibility.Visible : Visibility.Collapsed;
        }

        private void UcRule_SizeChanged(object sender, RoutedEventArgs e)
        {
            DrawRule();
            // The rectangle is rebuilt from percentages: left = 25 on an 800-wide canvas gives x =
            // 200.
            if(path!=null&&path.Data!=null)
            {
                //重绘矩形
                Point p1 = new Point((left / 100.00) * canvas1.ActualWidth, (top / 100.00) * canvas1.ActualHeight);
                Point p2 = new Point((right / 100.00) * canvas1.ActualWidth, (bottom / 100.00) * canvas1.ActualHeight);
                (path.Data as RectangleGeometry).Rect = new Rect(p1,p2);
            }
        }
        /// <summary>
        /// 更新Image图片内容
        /// </summary>
        /// <param name="bmp"></param>
        public void SetImage(System.Drawing.Bitmap bmp)
        {
           // Frames that arrive without a pending request are ignored.
           if(needImage)
            {
                needImage = false;
                mImage.Source = ImageHelper.BitmapToBitmapSource(bmp);
                width = bmp.Width;
                height = bmp.Height;
                //实际上重新画布
                UcRule_SizeChanged(null, null);
            }       
        }
        /// <summary>
        /// 设置图像宽高
        /// </summary>
        /// <param name="w"></param>
        /// <param name="h"></param>
        public void SetSize(int w,int h)
        {
            // Nothing is redrawn here; the ruler labels keep the old size until the next resize or
            // SetImage.
            width = w;
            height = h;
        }
        private void DrawRule()
        {
            //清除画布
            if (cvRulerHor.Children != null)
            {
                cvRulerHor.Children.Clear();
            }
            //实际像素            
            Line line;
            TextBlock tb;
            // Integer division happens before the conversion to double: width 1366 gives 341, so
            // labels read 0, 341, 682, 1023, 1364.
            double valueEach = (width / 4);//要测出多少像素           
            //横标尺
            double cvActualWidth = (this.cvRulerHor.ActualWidth*1.0 / 4);
            int i = 0;
            double cvTmp1 = cvRulerHor.ActualWidth ;

            //每次线间距
            double each1 = cvActualWidth /5;
            // The ruler width is split into 4 major parts of 5 ticks each; the extra 10 lets the
            // final tick survive floating-point accumulation in j.
            for (double j = 0; j <= cvTmp1+10; j = j + each1)
            {
                line = new Line();
                // Every fifth tick is a long black major tick carrying a label; the rest are short
                // gray ticks.
                if (i % 5 == 0)
                {
                    line.Stroke = Brushes.Black;
                    line.StrokeThickness = 1;
                    line.X1 = j;
                    line.Y1 = 0;
                    line.X2 = j;
                    line.Y2 = 18;
                    //画文字
                    tb = new TextBlock();
                    tb.Text = (valueEach * (i / 5)).ToString();
                    tb.FontSize = 8;
                    tb.HorizontalAlignment = HorizontalAlignment.Left;
                    tb.VerticalAlignment = VerticalAlignment.Top;
                    // The fifth label (i / 5 == 4) sits at the right edge, so it is pulled 15
                    // units left instead of 5 to stay readable.
                    if (i / 5 == 4)
                    {
                        tb.Margin = new Thickness(j - 15, 20, 0, 0);
                    }
                    else
                    {
                        tb.Margin = new Thickness(j - 5, 20, 0, 0);
                    }

                    cvRulerHor.Children.Add(tb);
                }
                else
                {
                    line.Stroke = Brushes.DimGray;
                    line.StrokeThickness = 1;
                    line.X1 = j;
                    line.Y1 = 0;
                    line.X2 = j;
                    line.Y2 = 12;
                }
                this.cvRulerHor.Children.Add(line);
                i = i + 1;
            }
            //纵标尺
            if (cvRulerVer.Children != null)//清空原始数据
            {
                cvRulerVer.Children.Clear();
            }
            // The vertical ruler repeats the same layout against height and ActualHeight.
            valueEach = (height / 4);
            cvActualWidth = (this.cvRulerVer.ActualHeight * 1.0 / 4);
            i = 0;
            var cvTmp2 = cvRulerVer.ActualHeight;
            each1 = cvActualWidth / 5;
            for (double j = 0; j <= cvTmp2 + 10; j = j + each1)
            {
                line = new Line();
                if (i % 5 == 0)
                {
                    line.Stroke = Brushes.Black;
                    line.StrokeThickness = 1;
                    line.X1 = 0;
                    line.Y1 = j;
                    line.X2 = 18;
                    line.Y2 = j;
                    //画文字
                    tb = new TextBlock();
                    tb.Text = (valueEach * (i / 5)).ToString();
                    tb.FontSize = 8;
                    tb.HorizontalAlignment = HorizontalAlignment.Left;
                    tb.VerticalAlignment = VerticalAlignment.Top;
                    // Labels are shifted left by their length so they end beside the tick: "1080"
                    // gives a left margin of -4 * 4.5 - 3 = -21.
                    tb.Margin = new Thickness((-tb.Text.Length) * 4.5 - 3, j - 5, 0, 0);
                    cvRulerVer.Children.Add(tb);
                }
                else
                {
                    line.Stroke = Brushes.DimGray;
                    line.StrokeThickness = 1;
                    line.X1 = 4;
                    line.Y1 = j;
                    line.X2 = 18;
                    line.Y2 = j;
                }
                this.cvRulerVer.Children.Add(line);
                i = i + 1;
            }
        }

        private void canvas1_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            // The press point is the fixed anchor that r2 measures every later move against.
            if (!enableDraw) return;
            _started = true;
            _downPoint = e.GetPosition(canvas1);
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // The flag is set before raising the event, so a handler that calls SetImage
            // synchronously is still accepted.
            needImage = true;
            if(CallOneImage!=null)
            {
                CallOneImage();
            }
        }

        /// <summary>
        /// Gives the hovered button a fixed cyan background; nothing shown here restores the
        /// previous one.
        /// </summary>
        private void Button_MouseEnter(object sender, MouseEventArgs e)
        {
            (sender as Button).Background = new SolidColorBrush((System.Windows.Media.Color)System.Windows.Media.ColorConverter.ConvertFromString("#FF00E2FF"));            
        }

        /// <summary>
        /// These set the size without redrawing, unlike SetImage.
        /// </summary>
        public int MWidth { get => width; set => width = value; }
        public int MHeight { get => height; set => height = value; }

        private void canvas1_MouseMove(object sender, MouseEventArgs e)
        {
            if (!enableDraw) return;
            // While the left button is held, the cursor is confined to canvas1's screen rectangle
            // and the rectangle is rebuilt on each move.
            if (_started && e.LeftButton == MouseButtonState.Pressed)
            {
                System.Windows.Point pointInScreen = canvas1.PointToScreen(new System.Windows.Point(0, 0));//canvas1左上角窗口坐标
                System.Windows.Point point = canvas1.PointToScreen(new System.Windows.Point(canvas1.ActualWidth, canvas1.ActualHeight));//canvas1右下角窗口坐标                
                ClipCursorHelper.LimitMouse((int)pointInScreen.X, (int)pointInScreen.Y, (int)point.X, (int)point.Y);//鼠标移动范围限制在canvas1
                r2(e);
                info();
            }
            else if (_started)
            {
                // The first move after release ends the drag and releases the cursor clip before
                // asking for confirmation.
                _started = false;
                //切换成正常模式
                ClipCursorHelper.Default();
                //创建新的裁剪区域
                if (MessageBox.Show(StaticResource.GetAppResourceByKey("msg2"), StaticResource.GetAppResourceByKey("title_Confirm"), MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                {
                    // Yes commits the percentages info produced on the last dragged move.
                    left = _left; top = _top; right = _right; bottom = _bottom;

                    System.Console.WriteLine($"2-{left},{top},{right},{bottom}");
                }
                else
                {
                    // No clears the region and removes the rectangle, so the event below reports
                    // all zeros.
                    left = 0; top = 0; right = 0; bottom = 0;
                    canvas1.Children.Remove(path);
                }
                // Percentages become image pixels: left 25 with width 1920 gives 480.
                CallPosX1Y1X2Y2((int)Math.Round(left / 100.00 * width), (int)Math.Round(top / 100.00 * height), (int)Math.Round(right / 100.00 * width), (int)Math.Round(bottom / 100.00 * height));
            }
        }
        /// <summary>
        /// The arguments are image pixels; the same rectangle is stored as rounded percentages and
        /// drawn at the exact canvas scale.
        /// </summary>
        public void DisplayObj(int left, int top, int right, int bottom)
        {
            canvas1.Children.Remove(path);
            path = new Path();
            path.Stroke = Brushes.Green;
            path.StrokeThickness = 2;

            _left = left;
            _top = top;
            _right = right;
            _bottom = bottom;
            // For example, left 480 with width 1920 stores 25, and on an 800-wide canvas x1
            // becomes 200.
            this.left = (int)Math.Round(left * 100.0 / width);
            this.top = (int)Math.Round(top * 100.0 / height);
            this.right = (int)Math.Round(right * 100.0 / width);
            this.bottom = (int)Math.Round(bottom * 100.0 / height);

            double x1 = (_left/1.0)/(width*1.0)*canvas1.ActualWidth;
            double y1 = (_top/1.0)/(height*1.0)*canvas1.ActualHeight;
            double x2 = (_right /1.0)/(width*1.0)*canvas1.ActualWidth;
            double y2 = (_bottom /1.0)/(height*1.0)*canvas1.ActualHeight;
            RectangleGeometry rectangleGeometry = new RectangleGeometry();

            double x = x1;
            double y = y1;
            double w = x2 - x1;
            double h = y2 - y1;

            rectangleGeometry.Rect = new Rect(x, y, w, h);
            path.Data = rectangleGeometry;
            canvas1.Children.Add(path);

        }

        /// <summary>
        /// Builds a rectangle with non-negative size from the anchor to the pointer, clamped to
        /// canvas1's edges in each direction.
        /// </summary>
        private void r2(MouseEventArgs e)
        {
            canvas1.Children.Remove(path);
            //实例话对象
            path = new System.Windows.Shapes.Path();
            path.Stroke = System.Windows.Media.Brushes.Green;
            path.StrokeThickness = 2;
            RectangleGeometry rectangleGeometry = new RectangleGeometry();
            double x1 = _downPoint.X, y1 = _downPoint.Y;
            double x2 = 0;
            double y2 = 0;
            var temp = false;
            bool temp2 = false;

            // Above the anchor, temp moves the origin up by the extent; beyond the top edge the
            // extent is the anchor's own Y, so the top becomes 0.
            if (e.GetPosition(canvas1).Y < 0)
            {
                y2 = Math.Abs(0 + _downPoint.Y);
                temp = true;
            }
            else if (e.GetPosition(canvas1).Y < _downPoint.Y)
            {
                y2 = Math.Abs(-e.GetPosition(canvas1).Y + _downPoint.Y);
                temp = true;
            }
            else if (e.GetPosition(canvas1).Y > canvas1.ActualHeight)
            {
                y2 = Math.Abs(canvas1.ActualHeight - _downPoint.Y);
            }
            else
            {
                y2 = Math.Abs(e.GetPosition(canvas1).Y - _downPoint.Y);
            }
            if (e.GetPosition(canvas1).X < 0)
            {
                x2 = Math.Abs(0 + _downPoint.X);
                temp2 = true;
            }
            else if (e.GetPosition(canvas1).X < _downPoint.X)
            {
                x2 = Math.Abs(-e.GetPosition(canvas1).X + _downPoint.X);
                temp2 = true;
            }
            else if (e.GetPosition(canvas1).X > canvas1.ActualWidth)
            {
                x2 = Math.Abs(canvas1.ActualWidth - _downPoint.X);
            }
            else
            {
                x2 = Math.Abs(e.GetPosition(canvas1).X - _downPoint.X);
            }
            // Example: anchor (100,100) and pointer (40,150) give x2 = 60 with temp2 set, so the
            // result is Rect(40,100,60,50).
            double x = temp2 ? x1 - x2 : x1;//draw the X coordinate
            double y = temp ? y1 - y2 : y1;//draw the Y coordinate
            // These locals shadow the image-size fields, which this method leaves unchanged.
            double width = x2;
            double height = y2;
            rectangleGeometry.Rect = new Rect(x, y, width, height);
            path.Data = rectangleGeometry;
            canvas1.Children.Add(path);
        }

        private void info()
        {        
            //绘制完成
            _left = (int)Math.Round((path.Data as RectangleGeometry).Rect.Left / canvas1.ActualWidth * 100);//x1
            _top = (int)Math.Round((path.Data as RectangleGeometry).Rect.Top / canvas1.ActualHeight * 100);//y1
            _right = (int)Math.Round((path.Data as RectangleGeometry).Rect.Right / canvas1.ActualWidth * 100);//x2
            _bottom = (int)Math.Round((path.Data as RectangleGeometry).Rect.Bottom / canvas1.ActualHeight * 100);//y2
            Console.WriteLine($"1-{_left},{_top},{_right},{_bottom}");
        }
    }
}
