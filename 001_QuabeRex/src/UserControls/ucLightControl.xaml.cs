/*
 * Lays out twelve buttons over the image mImage so that each one covers a region of the picture,
 * and the layout depends on a device type. Every coordinate is stored in pixels of the image
 * source. It is divided by the ratio of source size to displayed size, so the buttons follow the
 * image when it is resized. Each constructor sets a ucLightControlViewModel as DataContext and
 * then calls UpdateDev, which stores the device type in the view model and in devType and reruns
 * the layout at once. mImage_SizeChanged does the work: for each device type it sets every
 * button's style, Canvas position, z-order, size and visibility. X5Mini draws six circles from
 * centre-and-radius fields, Scan4 uses the _X4 rectangles, and Scan8 and all other types share one
 * rectangle set and differ only in whether the four edge buttons show.
 */
using Dornerix.MiraLin.Model;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ucLightControl.xaml 的交互逻辑
    /// </summary>
    public partial class ucLightControl : UserControl
    {
        /// <summary>
        /// This is the source-pixel rectangle for btnLeft in the Scan8 and default layouts: a tall
        /// strip 30 wide and 1081 high that starts at (203, 328). Sets 1 to 4 feed btnLeft, btnTop,
        /// btnBottom and btnRight in that order, so set 3 is the bottom strip and set 4 the right
        /// one.
        /// </summary>
        const int x1 = 203;
        const int y1 = 328;
        const int width1 = 30;
        const int height1 = 1081;

        /// <summary>
        /// Rectangle for btnTop, a wide strip 31 pixels high along the upper edge that starts at
        /// (309, 218).
        /// </summary>
        const int x2 = 309;
        const int y2 = 218;
        const int width2 = 637;
        const int height2 = 31;

        /// <summary>
        /// Rectangle for btnBottom, a strip near the lower edge that starts at y 1487.
        /// </summary>
        const int x3 = 311;
        const int y3 = 1487;
        const int width3 = 634;
        const int height3 = 29;

        /// <summary>
        /// Rectangle for btnRight, level with set 1 but at x 1025 and one pixel shorter.
        /// </summary>
        const int x4 = 1025;
        const int y4 = 328;
        const int width4 = 30;
        const int height4 = 1080;

        /// <summary>
        /// Sets 51 and 52 place btnLeftBottom1 and btnLeftBottom2. Sets 61/62, 71/72 and 81/82
        /// follow the same pattern for the btnLeftTop, btnRightBottom and btnRightTop pairs, and
        /// each pad is about 82 by 77 source pixels.
        /// </summary>
        const int x51 = 442;
        const int y51 = 1256;
        const int width51 = 82;
        const int height51 = 78;

        const int x52 = 292;
        const int y52 = 1014;
        const int width52 = 83;
        const int height52 = 76;

        const int x61 = 442;
        const int y61 = 401;
        const int width61 = 82;
        const int height61 = 78;

        const int x62 = 292;
        const int y62 = 640;
        const int width62 = 82;
        const int height62 = 76;

        const int x71 = 882;
        const int y71 = 1014;
        const int width71 = 82;
        const int height71 = 76;

        const int x72 = 732;
        const int y72 = 1256;
        const int width72 = 83;
        const int height72 = 78;

        const int x81 = 732;
        const int y81 = 401;
        const int width81 = 82;
        const int height81 = 78;

        const int x82 = 882;
        const int y82 = 640;
        const int width82 = 82;
        const int height82 = 76;

        const int offset = 5;

        //scan4

        const int x1_X4 = 91;
        /// <summary>
        /// Only the Scan4 branch reads the _X4 sets. Sets 1 to 4 here are 42-pixel squares at the
        /// corners of the area from x 91 to 280 and y 80 to 366, and that branch mixes their x and
        /// y fields when it places the four edge buttons.
        /// </summary>
        const int y1_X4 = 80;
        const int width1_X4 = 42;
        const int height1_X4 = 42;

        const int x2_X4 = 280;
        const int y2_X4 = 80;
        const int width2_X4 = 42;
        const int height2_X4 = 42;

        const int x3_X4 = 280;
        const int y3_X4 = 366;
        const int width3_X4 = 42;
        const int height3_X4 = 42;

        const int x4_X4 = 91;
        const int y4_X4 = 366;
        const int width4_X4 = 42;
        const int height4_X4 = 42;

        /// <summary>
        /// Sets 51 to 82 here are the eight 43-by-45 pads of the Scan4 layout, with the same button
        /// mapping as the large sets.
        /// </summary>
        const int x51_X4 = 95;
        const int y51_X4 = 309;
        const int width51_X4 = 43;
        const int height51_X4 = 45;

        const int x52_X4 = 155;
        const int y52_X4 = 351;
        const int width52_X4 = 43;
        const int height52_X4 = 45;

        const int x61_X4 = 92;
        const int y61_X4 = 140;
        const int width61_X4 = 43;
        const int height61_X4 = 45;

        const int x62_X4 = 155;
        const int y62_X4 = 104;
        const int width62_X4 = 43;
        const int height62_X4 = 45;

        const int x71_X4 = 221;
        const int y71_X4 = 348;
        const int width71_X4 = 43;
        const int height71_X4 = 45;

        const int x72_X4 = 281;
        const int y72_X4 = 307;
        const int width72_X4 = 43;
        const int height72_X4 = 45;

        const int x81_X4 = 222;
        const int y81_X4 = 105;
        const int width81_X4 = 43;
        const int height81_X4 = 45;

        const int x82_X4 = 280;
        const int y82_X4 = 142;
        const int width82_X4 = 43;
        const int height82_X4 = 45;

        /// <summary>
        /// Switches the layout to devType and applies it at once. DataContext must already hold a
        /// ucLightControlViewModel, because the cast result is used without a check, and both
        /// constructors set it before they call here. Passing a null event argument to the size
        /// handler works because the handler reads only the sender.
        /// </summary>
        public void UpdateDev(DeviceType devType = DeviceType.Scan2)
        {
            (this.DataContext as ucLightControlViewModel).DevType = devType;
            // The field has to be set before the relayout below, because mImage_SizeChanged
            // switches on this field and not on the view model.
            this.devType = devType;

            // Runs the layout now instead of waiting for the image to change size.
            mImage_SizeChanged(mImage, null);
        }
        /// <summary>
        /// Centre of the btnTop circle in X5Mini mode, in source pixels. X5mini_r is the radius
        /// that all six circles share.
        /// </summary>
        private double X5mini_x1 = 189.8;
        private double X5mini_y1 = 484.1;
        private double X5mini_r = 62.8;

        /// <summary>
        /// Pairs 2 to 6 are the centres of btnRight, btnLeftBottom1, btnLeftTop1, btnRightBottom1
        /// and btnRightTop1. The two left circles share x 180 and the two right circles share x
        /// 444.
        /// </summary>
        private double X5mini_x2 = 437;
        private double X5mini_y2 = 484.1;

        private double X5mini_x3 = 180;
        private double X5mini_y3 = 715;

        private double X5mini_x4 = 180;
        private double X5mini_y4 = 257;

        private double X5mini_x5 = 444;
        private double X5mini_y5 = 715;

        private double X5mini_x6 = 444;
        private double X5mini_y6 = 257;

        /// <summary>
        /// Selects the layout in mImage_SizeChanged; only UpdateDev writes it.
        /// </summary>
        DeviceType devType;
        /// <summary>
        /// Builds a view model with its own defaults and lays the buttons out for Scan2.
        /// </summary>
        public ucLightControl()
        {
            InitializeComponent();
            // DataContext has to be assigned before UpdateDev, which casts it to
            // ucLightControlViewModel.
            this.DataContext = new ucLightControlViewModel();
            UpdateDev();
        }


        /// <summary>
        /// Builds the control with a view model seeded from light and lays it out for devType. This
        /// control passes light on to the view model and does not read it itself.
        /// </summary>
        public ucLightControl(byte light, DeviceType devType = DeviceType.Scan2)
        {
            InitializeComponent();
            this.DataContext = new ucLightControlViewModel(light);
            UpdateDev( devType);
        }

        /// <summary>
        /// Recomputes every button's geometry from the image's current displayed size. Canvas.Left
        /// and Canvas.Top take effect only while the buttons sit in a Canvas, and ZIndex 1 raises
        /// them above elements left at the default 0.
        /// </summary>
        private void mImage_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            Image image1 = sender as Image;
            // If the sender is not an Image or has no source yet, nothing is laid out and the
            // buttons keep their last geometry. A zero ActualWidth or ActualHeight, as before the
            // first layout pass, makes the ratio infinite, so every scaled value becomes 0.
            if (image1 == null || image1.Source == null) return;
            // The ratio is source pixels per displayed unit. For example, a source 1260 wide shown
            // 630 wide gives appx 2, and x1 203 becomes Canvas.Left 101.5.
            double appx = image1.Source.Width / image1.ActualWidth;
            double appy = image1.Source.Height / image1.ActualHeight;

            // Switches on the field, not on the view model, so UpdateDev must keep the two in
            // step.
            switch (devType)
            {
                // X5Mini shows six circular buttons. Each centre is scaled and the scaled radius
                // subtracted, so Canvas.Left and Canvas.Top mark the corner of the circle's
                // bounding box. The radius is scaled by appy on both axes, which keeps width equal
                // to height. With appx = appy = 2, btnTop gets diameter 62.8, Left 94.9 - 31.4 =
                // 63.5 and Top 242.05 - 31.4 = 210.65.
                case DeviceType.X5Mini:

                    // btnLeft gets a fixed, unscaled 50-by-50 slot at the origin and is then
                    // hidden, so it takes no input in this mode.
                    btnLeft.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnLeft.SetValue(Canvas.LeftProperty, (double)0);
                    btnLeft.SetValue(Canvas.TopProperty, (double)0);
                    btnLeft.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeft.Height = 50;
                    btnLeft.Width = 50;

                    btnLeft.Visibility = Visibility.Hidden;

                    btnTop.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnTop.SetValue(Canvas.LeftProperty, X5mini_x1 / appx - X5mini_r / appy);
                    btnTop.SetValue(Canvas.TopProperty, X5mini_y1 / appy - X5mini_r / appy);
                    btnTop.SetValue(Canvas.ZIndexProperty, 1);
                    btnTop.Height = X5mini_r / appy * 2;
                    btnTop.Width = X5mini_r / appy * 2;
                    btnTop.Visibility = Visibility.Visible;

                    btnRight.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnRight.SetValue(Canvas.LeftProperty, X5mini_x2 / appx - X5mini_r / appy);
                    btnRight.SetValue(Canvas.TopProperty, X5mini_y2 / appy - X5mini_r / appy);
                    btnRight.SetValue(Canvas.ZIndexProperty, 1);
                    btnRight.Height = X5mini_r / appy * 2;
                    btnRight.Width = X5mini_r / appy * 2;
                    btnRight.Visibility = Visibility.Visible;

                    btnBottom.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    // Like btnLeft, btnBottom is parked at the fixed, unscaled point (150, 150)
                    // before it is hidden.
                    btnBottom.SetValue(Canvas.LeftProperty, (double)150);
                    btnBottom.SetValue(Canvas.TopProperty, (double)150);
                    btnBottom.SetValue(Canvas.ZIndexProperty, 1);
                    btnBottom.Height = 50;
                    btnBottom.Width = 50;

                    btnBottom.Visibility = Visibility.Hidden;

                    btnLeftBottom1.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnLeftBottom1.SetValue(Canvas.LeftProperty, X5mini_x3 / appx - X5mini_r / appy);
                    btnLeftBottom1.SetValue(Canvas.TopProperty, X5mini_y3 / appy - X5mini_r / appy);
                    btnLeftBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom1.Height = X5mini_r / appy * 2;
                    btnLeftBottom1.Width = X5mini_r / appy * 2;
                    btnLeftBottom1.Visibility = Visibility.Visible;

                    // The second button of each pair is only hidden here and keeps the position
                    // and style an earlier layout gave it.
                    btnLeftBottom2.Visibility = Visibility.Hidden;

                    btnLeftTop1.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnLeftTop1.SetValue(Canvas.LeftProperty, (X5mini_x4 / appx - X5mini_r / appy));
                    btnLeftTop1.SetValue(Canvas.TopProperty, (X5mini_y4 / appy - X5mini_r / appy));
                    btnLeftTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop1.Height = X5mini_r / appy * 2;
                    btnLeftTop1.Width = X5mini_r / appy * 2;
                    btnLeftTop1.Visibility = Visibility.Visible;

                    btnLeftTop2.Visibility = Visibility.Hidden;

                    btnRightBottom1.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnRightBottom1.SetValue(Canvas.LeftProperty, (X5mini_x5 / appx - X5mini_r / appy));
                    btnRightBottom1.SetValue(Canvas.TopProperty, (X5mini_y5 / appy - X5mini_r / appy));
                    btnRightBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom1.Height = X5mini_r / appy * 2;
                    btnRightBottom1.Width = X5mini_r / appy * 2;
                    btnRightBottom1.Visibility = Visibility.Visible;
                    btnRightBottom2.Visibility = Visibility.Hidden;


                    btnRightTop1.SetValue(Button.StyleProperty, this.Resources["cirButton"]);
                    btnRightTop1.SetValue(Canvas.LeftProperty, X5mini_x6 / appx - X5mini_r / appy);
                    btnRightTop1.SetValue(Canvas.TopProperty, X5mini_y6 / appy - X5mini_r / appy);
                    btnRightTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop1.Height = X5mini_r / appy * 2;
                    btnRightTop1.Width = X5mini_r / appy * 2;
                    btnRightTop1.Visibility = Visibility.Visible;

                    btnRightTop2.Visibility = Visibility.Hidden;


                    break;
                // Scan4 places all twelve buttons from the _X4 rectangles without the extra two
                // units. The edge buttons become corner squares made from mixed set fields: btnTop
                // at (x1, y2), btnRight at (x2, y2), btnBottom at (x2, y3) and btnLeft at (x1,
                // y4), which are the source points (91, 80), (280, 80), (280, 366) and (91, 366).
                case DeviceType.Scan4:
                    btnLeft.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeft.SetValue(Canvas.LeftProperty, (double)x1_X4 / appx);
                    // btnLeft takes its vertical position from set 4, which puts it in the
                    // lower-left corner.
                    btnLeft.SetValue(Canvas.TopProperty, (double)y4_X4 / appy);
                    btnLeft.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeft.Height = (double)height1_X4 / appy;
                    btnLeft.Width = (double)width1_X4 / appx;

                    btnTop.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    // btnTop shares btnLeft's x but takes set 2's y, which puts it in the
                    // upper-left corner.
                    btnTop.SetValue(Canvas.LeftProperty, (double)x1_X4 / appx);
                    btnTop.SetValue(Canvas.TopProperty, (double)y2_X4 / appy);
                    btnTop.SetValue(Canvas.ZIndexProperty, 1);
                    btnTop.Height = (double)height2_X4 / appy;
                    btnTop.Width = (double)width2_X4 / appx;

                    btnRight.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRight.SetValue(Canvas.LeftProperty, (double)x2_X4 / appx);
                    btnRight.SetValue(Canvas.TopProperty, (double)y2_X4 / appy);
                    btnRight.SetValue(Canvas.ZIndexProperty, 1);
                    btnRight.Height = (double)height2_X4 / appy;
                    btnRight.Width = (double)width2_X4 / appx;

                    btnBottom.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    // btnBottom shares btnRight's x and takes set 3's y, the lower-right corner.
                    // It takes set 1's size, and every corner square is 42 by 42.
                    btnBottom.SetValue(Canvas.LeftProperty, (double)x2_X4 / appx);
                    btnBottom.SetValue(Canvas.TopProperty, (double)y3_X4 / appy);
                    btnBottom.SetValue(Canvas.ZIndexProperty, 1);
                    btnBottom.Height = (double)height1_X4 / appy;
                    btnBottom.Width = (double)width1_X4 / appx;

                    btnLeftBottom1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    // The eight pads map one-to-one onto sets 51 to 82.
                    btnLeftBottom1.SetValue(Canvas.LeftProperty, (double)x51_X4 / appx);
                    btnLeftBottom1.SetValue(Canvas.TopProperty, (double)y51_X4 / appy);
                    btnLeftBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom1.Height = (double)height51_X4 / appy;
                    btnLeftBottom1.Width = (double)width51_X4 / appx;

                    btnLeftBottom2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftBottom2.SetValue(Canvas.LeftProperty, (double)x52_X4 / appx);
                    btnLeftBottom2.SetValue(Canvas.TopProperty, (double)y52_X4 / appy);
                    btnLeftBottom2.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom2.Height = (double)height52_X4 / appy;
                    btnLeftBottom2.Width = (double)width52_X4 / appx;

                    btnLeftTop1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftTop1.SetValue(Canvas.LeftProperty, (double)x61_X4 / appx);
                    btnLeftTop1.SetValue(Canvas.TopProperty, (double)y61_X4 / appy);
                    btnLeftTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop1.Height = (double)height61_X4 / appy;
                    btnLeftTop1.Width = (double)width61_X4 / appx;

                    btnLeftTop2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftTop2.SetValue(Canvas.LeftProperty, (double)x62_X4 / appx);
                    btnLeftTop2.SetValue(Canvas.TopProperty, (double)y62_X4 / appy);
                    btnLeftTop2.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop2.Height = (double)height62_X4 / appy;
                    btnLeftTop2.Width = (double)width62_X4 / appx;

                    btnRightBottom1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightBottom1.SetValue(Canvas.LeftProperty, (double)x71_X4 / appx);
                    btnRightBottom1.SetValue(Canvas.TopProperty, (double)y71_X4 / appy);
                    btnRightBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom1.Height = (double)height71_X4 / appy;
                    btnRightBottom1.Width = (double)width71_X4 / appx;

                    btnRightBottom2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightBottom2.SetValue(Canvas.LeftProperty, (double)x72_X4 / appx);
                    btnRightBottom2.SetValue(Canvas.TopProperty, (double)y72_X4 / appy);
                    btnRightBottom2.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom2.Height = (double)height72_X4 / appy;
                    btnRightBottom2.Width = (double)width72_X4 / appx;

                    btnRightTop1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightTop1.SetValue(Canvas.LeftProperty, (double)x81_X4 / appx);
                    btnRightTop1.SetValue(Canvas.TopProperty, (double)y81_X4 / appy);
                    btnRightTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop1.Height = (double)height81_X4 / appy;
                    btnRightTop1.Width = (double)width81_X4 / appx;

                    btnRightTop2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightTop2.SetValue(Canvas.LeftProperty, (double)x82_X4 / appx);
                    btnRightTop2.SetValue(Canvas.TopProperty, (double)y82_X4 / appy);
                    btnRightTop2.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop2.Height = (double)height82_X4 / appy;
                    btnRightTop2.Width = (double)width82_X4 / appx;

                    // Visibility is set after the geometry, so buttons hidden by an earlier X5Mini
                    // or Scan8 layout show again.
                    btnLeft.Visibility = Visibility.Visible;
                    btnTop.Visibility = Visibility.Visible;
                    btnRight.Visibility = Visibility.Visible;
                    btnBottom.Visibility = Visibility.Visible;
                    btnLeftBottom1.Visibility = Visibility.Visible;
                    btnLeftBottom2.Visibility = Visibility.Visible;
                    btnLeftTop1.Visibility = Visibility.Visible;
                    btnLeftTop2.Visibility = Visibility.Visible;
                    btnRightBottom1.Visibility = Visibility.Visible;
                    btnRightBottom2.Visibility = Visibility.Visible;
                    btnRightTop1.Visibility = Visibility.Visible;
                    btnRightTop2.Visibility = Visibility.Visible;
                    break;
                // Scan8 uses the same rectangles and extra units as the default layout, but the
                // four edge strips are hidden after they are positioned, which leaves only the
                // eight pads.
                case DeviceType.Scan8:


                    // Every button is restyled with btnEnable, so switching away from X5Mini
                    // removes the circular style.
                    btnLeft.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnTop.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRight.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnBottom.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftBottom1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftBottom2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftTop1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftTop2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightBottom1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightBottom2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightTop1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightTop2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);

                    btnLeft.SetValue(Canvas.LeftProperty, (double)x1 / appx);
                    btnLeft.SetValue(Canvas.TopProperty, (double)y1 / appy);
                    btnLeft.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeft.Height = (double)height1 / appy;
                    // Two display units are added after scaling, on each strip's thin side and on
                    // each pad's height. With appx 2, width1 30 gives 15 + 2 = 17.
                    btnLeft.Width = (double)width1 / appx + 2;

                    btnTop.SetValue(Canvas.LeftProperty, (double)x2 / appx);
                    btnTop.SetValue(Canvas.TopProperty, (double)y2 / appy);
                    btnTop.SetValue(Canvas.ZIndexProperty, 1);
                    btnTop.Height = (double)height2 / appy + 2;
                    btnTop.Width = (double)width2 / appx;

                    // btnBottom reads set 3 and btnRight reads set 4, the reverse of their order
                    // in the constant list.
                    btnBottom.SetValue(Canvas.LeftProperty, (double)x3 / appx);
                    btnBottom.SetValue(Canvas.TopProperty, (double)y3 / appy);
                    btnBottom.SetValue(Canvas.ZIndexProperty, 1);
                    btnBottom.Height = (double)height3 / appy + 2;
                    btnBottom.Width = (double)width3 / appx;

                    btnRight.SetValue(Canvas.LeftProperty, (double)x4 / appx);
                    btnRight.SetValue(Canvas.TopProperty, (double)y4 / appy);
                    btnRight.SetValue(Canvas.ZIndexProperty, 1);
                    btnRight.Height = (double)height4 / appy;
                    btnRight.Width = (double)width4 / appx + 2;

                    btnLeftBottom1.SetValue(Canvas.LeftProperty, (double)x51 / appx);
                    btnLeftBottom1.SetValue(Canvas.TopProperty, (double)y51 / appy);
                    btnLeftBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom1.Height = (double)height51 / appy + 2;
                    btnLeftBottom1.Width = (double)width51 / appx;

                    btnLeftBottom2.SetValue(Canvas.LeftProperty, (double)x52 / appx);
                    btnLeftBottom2.SetValue(Canvas.TopProperty, (double)y52 / appy);
                    btnLeftBottom2.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom2.Height = (double)height52 / appy + 2;
                    btnLeftBottom2.Width = (double)width52 / appx;

                    btnLeftTop1.SetValue(Canvas.LeftProperty, (double)x61 / appx);
                    btnLeftTop1.SetValue(Canvas.TopProperty, (double)y61 / appy);
                    btnLeftTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop1.Height = (double)height61 / appy + 2;
                    btnLeftTop1.Width = (double)width61 / appx;

                    btnLeftTop2.SetValue(Canvas.LeftProperty, (double)x62 / appx);
                    btnLeftTop2.SetValue(Canvas.TopProperty, (double)y62 / appy);
                    btnLeftTop2.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop2.Height = (double)height62 / appy + 2;
                    btnLeftTop2.Width = (double)width62 / appx;

                    btnRightBottom1.SetValue(Canvas.LeftProperty, (double)x71 / appx);
                    btnRightBottom1.SetValue(Canvas.TopProperty, (double)y71 / appy);
                    btnRightBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom1.Height = (double)height71 / appy + 2;
                    btnRightBottom1.Width = (double)width71 / appx;

                    btnRightBottom2.SetValue(Canvas.LeftProperty, (double)x72 / appx);
                    btnRightBottom2.SetValue(Canvas.TopProperty, (double)y72 / appy);
                    btnRightBottom2.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom2.Height = (double)height72 / appy + 2;
                    btnRightBottom2.Width = (double)width72 / appx;

                    btnRightTop1.SetValue(Canvas.LeftProperty, (double)x81 / appx);
                    btnRightTop1.SetValue(Canvas.TopProperty, (double)y81 / appy);
                    btnRightTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop1.Height = (double)height81 / appy + 2;
                    btnRightTop1.Width = (double)width81 / appx;

                    btnRightTop2.SetValue(Canvas.LeftProperty, (double)x82 / appx);
                    btnRightTop2.SetValue(Canvas.TopProperty, (double)y82 / appy);
                    btnRightTop2.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop2.Height = (double)height82 / appy + 2;
                    btnRightTop2.Width = (double)width82 / appx;

                    // Hidden takes the strips out of view and out of input but keeps their layout
                    // space, while the pads stay visible.
                    btnLeft.Visibility = Visibility.Hidden;
                    btnTop.Visibility = Visibility.Hidden;
                    btnRight.Visibility = Visibility.Hidden;
                    btnBottom.Visibility = Visibility.Hidden;
                    btnLeftBottom1.Visibility = Visibility.Visible;
                    btnLeftBottom2.Visibility = Visibility.Visible;
                    btnLeftTop1.Visibility = Visibility.Visible;
                    btnLeftTop2.Visibility = Visibility.Visible;
                    btnRightBottom1.Visibility = Visibility.Visible;
                    btnRightBottom2.Visibility = Visibility.Visible;
                    btnRightTop1.Visibility = Visibility.Visible;
                    btnRightTop2.Visibility = Visibility.Visible;
                    break;
                // Handles Scan2, the default of both constructors, and any device type not matched
                // above. It uses the large rectangle sets and shows all twelve buttons.
                default:
                    //scan 2
                    btnLeft.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnTop.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRight.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnBottom.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftBottom1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftBottom2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftTop1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnLeftTop2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightBottom1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightBottom2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightTop1.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);
                    btnRightTop2.SetValue(Button.StyleProperty, this.Resources["btnEnable"]);

                    // The geometry here repeats the Scan8 branch exactly, extra units included, so
                    // the two layouts differ only in visibility.
                    btnLeft.SetValue(Canvas.LeftProperty, (double)x1 / appx);
                    btnLeft.SetValue(Canvas.TopProperty, (double)y1 / appy);
                    btnLeft.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeft.Height = (double)height1 / appy;
                    btnLeft.Width = (double)width1 / appx + 2;

                    btnTop.SetValue(Canvas.LeftProperty, (double)x2 / appx);
                    btnTop.SetValue(Canvas.TopProperty, (double)y2 / appy);
                    btnTop.SetValue(Canvas.ZIndexProperty, 1);
                    btnTop.Height = (double)height2 / appy + 2;
                    btnTop.Width = (double)width2 / appx;

                    btnBottom.SetValue(Canvas.LeftProperty, (double)x3 / appx);
                    btnBottom.SetValue(Canvas.TopProperty, (double)y3 / appy);
                    btnBottom.SetValue(Canvas.ZIndexProperty, 1);
                    btnBottom.Height = (double)height3 / appy + 2;
                    btnBottom.Width = (double)width3 / appx;

                    btnRight.SetValue(Canvas.LeftProperty, (double)x4 / appx);
                    btnRight.SetValue(Canvas.TopProperty, (double)y4 / appy);
                    btnRight.SetValue(Canvas.ZIndexProperty, 1);
                    btnRight.Height = (double)height4 / appy;
                    btnRight.Width = (double)width4 / appx + 2;

                    // With appx = appy = 2, btnLeftBottom1 lands at (221, 628) and is 41 wide and
                    // 39 + 2 = 41 high.
                    btnLeftBottom1.SetValue(Canvas.LeftProperty, (double)x51 / appx);
                    btnLeftBottom1.SetValue(Canvas.TopProperty, (double)y51 / appy);
                    btnLeftBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom1.Height = (double)height51 / appy + 2;
                    btnLeftBottom1.Width = (double)width51 / appx;

                    btnLeftBottom2.SetValue(Canvas.LeftProperty, (double)x52 / appx);
                    btnLeftBottom2.SetValue(Canvas.TopProperty, (double)y52 / appy);
                    btnLeftBottom2.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftBottom2.Height = (double)height52 / appy + 2;
                    btnLeftBottom2.Width = (double)width52 / appx;

                    btnLeftTop1.SetValue(Canvas.LeftProperty, (double)x61 / appx);
                    btnLeftTop1.SetValue(Canvas.TopProperty, (double)y61 / appy);
                    btnLeftTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop1.Height = (double)height61 / appy + 2;
                    btnLeftTop1.Width = (double)width61 / appx;

                    btnLeftTop2.SetValue(Canvas.LeftProperty, (double)x62 / appx);
                    btnLeftTop2.SetValue(Canvas.TopProperty, (double)y62 / appy);
                    btnLeftTop2.SetValue(Canvas.ZIndexProperty, 1);
                    btnLeftTop2.Height = (double)height62 / appy + 2;
                    btnLeftTop2.Width = (double)width62 / appx;

                    btnRightBottom1.SetValue(Canvas.LeftProperty, (double)x71 / appx);
                    btnRightBottom1.SetValue(Canvas.TopProperty, (double)y71 / appy);
                    btnRightBottom1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom1.Height = (double)height71 / appy + 2;
                    btnRightBottom1.Width = (double)width71 / appx;

                    btnRightBottom2.SetValue(Canvas.LeftProperty, (double)x72 / appx);
                    btnRightBottom2.SetValue(Canvas.TopProperty, (double)y72 / appy);
                    btnRightBottom2.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightBottom2.Height = (double)height72 / appy + 2;
                    btnRightBottom2.Width = (double)width72 / appx;

                    btnRightTop1.SetValue(Canvas.LeftProperty, (double)x81 / appx);
                    btnRightTop1.SetValue(Canvas.TopProperty, (double)y81 / appy);
                    btnRightTop1.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop1.Height = (double)height81 / appy + 2;
                    btnRightTop1.Width = (double)width81 / appx;

                    btnRightTop2.SetValue(Canvas.LeftProperty, (double)x82 / appx);
                    btnRightTop2.SetValue(Canvas.TopProperty, (double)y82 / appy);
                    btnRightTop2.SetValue(Canvas.ZIndexProperty, 1);
                    btnRightTop2.Height = (double)height82 / appy + 2;
                    btnRightTop2.Width = (double)width82 / appx;

                    // All twelve buttons are shown, which undoes any hiding left by an earlier
                    // X5Mini or Scan8 layout.
                    btnLeft.Visibility = Visibility.Visible;
                    btnTop.Visibility = Visibility.Visible;
                    btnRight.Visibility = Visibility.Visible;
                    btnBottom.Visibility = Visibility.Visible;
                    btnLeftBottom1.Visibility = Visibility.Visible;
                    btnLeftBottom2.Visibility = Visibility.Visible;
                    btnLeftTop1.Visibility = Visibility.Visible;
                    btnLeftTop2.Visibility = Visibility.Visible;
                    btnRightBottom1.Visibility = Visibility.Visible;
                    btnRightBottom2.Visibility = Visibility.Visible;
                    btnRightTop1.Visibility = Visibility.Visible;
                    btnRightTop2.Visibility = Visibility.Visible;
                    break;
            }


        }

    }
}
