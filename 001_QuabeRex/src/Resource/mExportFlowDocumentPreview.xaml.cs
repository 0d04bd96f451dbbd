/*
 * Code-behind for a WPF window; the constructor only loads the window's XAML-defined content and
 * adds no behavior.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Markup;

namespace QuabeRex.Resource
{
    /// <summary>
    /// mExportFlowDocumentPreview.xaml 的交互逻辑
    /// </summary>
    public partial class mExportFlowDocumentPreview : Window
    {
        public mExportFlowDocumentPreview()
        {
            InitializeComponent();
        }
    }
}
