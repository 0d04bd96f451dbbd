/*
 * WPF user control whose constructor only loads the layout defined in its XAML.
 */
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ucCodeParamsBase.xaml 的交互逻辑
    /// </summary>
    public partial class ucCodeParamsBase : UserControl
    {
        public ucCodeParamsBase()
        {
            // Builds the XAML-declared children; skipping it leaves the control empty.
            InitializeComponent();
        }
    }
}
