/*
 * Finds a descendant of a given type in the WPF visual tree.
 */
using System.Windows;
using System.Windows.Media;

namespace QuabeRex.Helper
{
    /// <summary>
    /// 可视树查找
    /// </summary>
    public static class DependencyObjectHelper
    {
        /// <summary>
        /// 深度优先查找第一个类型为 T 的子元素，找不到时返回 null
        /// </summary>
        public static T FindVisualChild<T>(DependencyObject parent) where T : DependencyObject
        {
            if (parent == null) return null;
            // Pre-order search: each child is tested before its own subtree, so an earlier
            // branch's match, even a deep one, wins over a later branch. The parent itself is
            // never tested.
            for (int i = 0; i < VisualTreeHelper.GetChildrenCount(parent); i++)
            {
                DependencyObject child = VisualTreeHelper.GetChild(parent, i);
                if (child is T found) return found;
                T descendant = FindVisualChild<T>(child);
                if (descendant != null) return descendant;
            }
            return null;
        }
    }
}
