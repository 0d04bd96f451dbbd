/*
 * Code-behind for a WPF window that holds no logic beyond a constructor loading its XAML-defined
 * layout.
 */
using System.Printing;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using CommunityToolkit.Mvvm.ComponentModel;
using System.Windows.Resources;
using System.Windows.Xps.Packaging;
using System.Windows.Documents.Serialization;
using System.Windows.Xps.Serialization;
using System.IO.Packaging;
using System.Windows.Markup;
using System.Windows.Xps;

namespace QuabeRex.Resource
{
    /// <summary>
    /// mFlowDocuPreview.xaml 的交互逻辑
    /// </summary>
    public partial class mFlowDocuPreview : Window
    {
        public mFlowDocuPreview()
        {
            // InitializeComponent must run before any other constructor code so that elements
            // named in the XAML exist.
            InitializeComponent();
        }
    }
}
