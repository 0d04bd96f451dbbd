/*
 * Dialog for editing a multi-barcode rule on top of a device image. The drawing control reports
 * dragged rectangles, which become the current rule's start and end coordinates. The confirm
 * button checks that the group size matches the expected count before closing with DialogResult
 * true. The caller then reads the edits back through GetParams.
 */
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.ViewModels;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.Views
{
    /// <summary>
    /// Interaction logic for MultiBarCodeRuleWindow.xaml
    /// </summary>
    public partial class MultiBarCodeRuleWindow : Window
    {

        public MultiBarCodeRuleWindow(MultiBarCodeRule multiBarCodeRule, DeviceInfoModel currentItem)
        {
            // With no device the constructor returns before InitializeComponent, so no XAML is
            // loaded and no view model is attached.
            if (currentItem == null) return;

            InitializeComponent();

            this.DataContext = new MultiBarCodeRuleViewModel(multiBarCodeRule, currentItem.ImageWidth, currentItem.ImageHeight, this);
            // The drawing surface is sized to the device image so the reported coordinates are in
            // image pixels.
            bkimage.SetSize(currentItem.ImageWidth, currentItem.ImageHeight);
            bkimage.CallPosX1Y1X2Y2 += Bkimage_CallPosX1Y1X2Y2;

        }

        /// <summary>
        /// The four arguments are the x1, y1, x2, y2 corners. The unchecked ushort cast wraps
        /// values outside 0..65535, so -1 becomes 65535.
        /// </summary>
        private void Bkimage_CallPosX1Y1X2Y2(int arg1, int arg2, int arg3, int arg4)
        {
            (this.DataContext as MultiBarCodeRuleViewModel).CurrRule1.PosXStart = (ushort)arg1;
            (this.DataContext as MultiBarCodeRuleViewModel).CurrRule1.PosYStart = (ushort)arg2;
            (this.DataContext as MultiBarCodeRuleViewModel).CurrRule1.PosXEnd = (ushort)arg3;
            (this.DataContext as MultiBarCodeRuleViewModel).CurrRule1.PosYEnd = (ushort)arg4;
        }

        private void CheckBox_Click(object sender, RoutedEventArgs e)
        {
            // An indeterminate (null) check state counts as unchecked and disables drawing.
            if ((sender as CheckBox).IsChecked == true)
            {
                bkimage.enableDraw = true;
            }
            else
            {
                bkimage.enableDraw = false;
            }
        }

        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //对条码组长度进行检查
            if ((this.DataContext as MultiBarCodeRuleViewModel).Multirule1.Count > 0 && (this.DataContext as MultiBarCodeRuleViewModel).Multirule1.Count != (this.DataContext as MultiBarCodeRuleViewModel).Num
                  && (this.DataContext as MultiBarCodeRuleViewModel).RuleNo == 1)
            {
                var ret = MessageBox.Show(StaticResource.GetAppResourceByKey("msg3"), StaticResource.GetAppResourceByKey("title_SetParameters"), MessageBoxButton.OKCancel, MessageBoxImage.Warning);
                // OK accepts the mismatch and falls through to close. Cancel leaves the dialog
                // open for correction.
                if (ret == MessageBoxResult.OK)
                    ;
                else
                    return;
            }

            this.DialogResult = true;
        }


        /// <summary>
        /// Writes the view model's edited values into the caller's rule object.
        /// </summary>
        public void GetParams(ref MultiBarCodeRule multiBarCodeRule)
        {
            (this.DataContext as MultiBarCodeRuleViewModel).GetParams(ref multiBarCodeRule);
        }

        /// <summary>
        /// Loads the selected rule into the edit fields and shows its position on the image.
        /// </summary>
        private void dg_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            (this.DataContext as MultiBarCodeRuleViewModel)?.CMDSelectedItemChanged.Execute(dg.SelectedItem);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Applies the rule's direction and mode to the drawing control once the window and its
            // bindings have loaded.
            bkimage.SetDirect((this.DataContext as MultiBarCodeRuleViewModel).MultiRule2);
            bkimage.SetMode((this.DataContext as MultiBarCodeRuleViewModel).RuleNo);
        }
    }
}
