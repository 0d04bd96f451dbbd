/*
 * A tree item that carries its own image source as a dependency property, so each node's icon can
 * be set and bound like any WPF property.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// 带图标的树节点
    /// </summary>
    public partial class TreeViewWithIcons : TreeViewItem
    {
        /// <summary>
        /// Defaults to null until a value is set or bound.
        /// </summary>
        public static readonly DependencyProperty IconProperty = DependencyProperty.Register(
            nameof(Icon), typeof(ImageSource), typeof(TreeViewWithIcons), new PropertyMetadata(null));

        public TreeViewWithIcons()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 节点图标
        /// </summary>
        public ImageSource Icon
        {
            get => (ImageSource)GetValue(IconProperty);
            set => SetValue(IconProperty, value);
        }
    }
}
