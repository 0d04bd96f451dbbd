/*
 * Stops a CheckBox from responding to mouse presses by marking every PreviewMouseDown as handled,
 * so the box cannot be toggled by mouse. The handler is hooked on attach and unhooked on detach,
 * each only when an associated control exists.
 */
using System.Windows;
using System.Windows.Controls;
using Microsoft.Xaml.Behaviors;

namespace QuabeRex.Views
{
    /// <summary>
    /// 阻止复选框响应鼠标点击
    /// </summary>
    internal class CheckboxBehavior : Behavior<CheckBox>
    {
        protected override void OnAttached()
        {
            if (this.AssociatedObject != null)
            {
                base.OnAttached();
                this.AssociatedObject.PreviewMouseDown += AssociatedObject_Click;
            }
        }

        private void AssociatedObject_Click(object sender, RoutedEventArgs e)
        {
            // Handling the tunnelling preview event stops the press before the CheckBox sees it.
            e.Handled = true;
        }

        protected override void OnDetaching()
        {
            if (this.AssociatedObject != null)
            {
                this.AssociatedObject.PreviewMouseDown -= AssociatedObject_Click;
                base.OnDetaching();
            }
        }
    }
}
