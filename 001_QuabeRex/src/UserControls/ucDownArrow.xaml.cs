/*
 * Redraws the arrow polygon on every resize from the control's current actual width and height.
 */
using System.Globalization;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// UCDownArrow.xaml 的交互逻辑
    /// </summary>
    public partial class ucDownArrow : UserControl
    {
        public ucDownArrow()
        {
            InitializeComponent();
        }
        private void uc_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The polygon has seven points: a 15-wide shaft runs from the top to 20 above the
            // bottom, a 30-wide head sits there and the tip is at bottom centre. For example,
            // width 100 and height 60 give a shaft from x 42.5 to 57.5, a head at y 40 from x 35
            // to 65, and a tip at 50,60. Invariant culture keeps dot decimals, so Parse can read
            // the comma-separated list.
            var height = (sender as ucDownArrow).ActualHeight;
            var width = (sender as ucDownArrow).ActualWidth;
            (sender as ucDownArrow).polygon.Points =PointCollection.Parse(
                string.Format(CultureInfo.InvariantCulture, " {0},0,{1},{2},{3},{4},{5},{6},{7},{8},{9},{10} ,{11},0",
                width/2-7.5,                            width/2-7.5,          height-20,                                                                                     width/2-15,          height-20,                                                                         width/2,                  height,                                         width/2+15,         height-20,                                                         width/2+7.5,         height-20,        width/2+7.5));
        }
    }
}
