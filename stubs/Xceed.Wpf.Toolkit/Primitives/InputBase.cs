// Stand-in for the Extended WPF Toolkit (Xceed.Wpf.Toolkit): the InputBase primitive, the base
// of its input controls. Here it only carries the Text property that callers read and write.

using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit.Primitives
{
    /// <summary>
    /// A control whose input is edited as text.
    /// </summary>
    public abstract class InputBase : Control
    {
        public static readonly DependencyProperty TextProperty = DependencyProperty.Register(
            nameof(Text), typeof(string), typeof(InputBase),
            new FrameworkPropertyMetadata(string.Empty, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, OnTextChanged));

        /// <summary>The text shown and edited in the control.</summary>
        public string Text
        {
            get => (string)GetValue(TextProperty);
            set => SetValue(TextProperty, value);
        }

        private static void OnTextChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            ((InputBase)d).OnTextChanged((string)e.OldValue, (string)e.NewValue);
        }

        /// <summary>Called after Text has changed.</summary>
        protected virtual void OnTextChanged(string oldValue, string newValue)
        {
        }
    }
}
