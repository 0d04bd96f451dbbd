/*
 * Confines the mouse pointer to a rectangle in screen coordinates through the Win32 ClipCursor
 * call. LimitMouse sets the confinement and Default lifts it again.
 */
using System;
using System.Runtime.InteropServices;

namespace Dornerix.Common
{
    /// <summary>
    /// 限制鼠标的移动范围（屏幕坐标）
    /// </summary>
    public static class ClipCursorHelper
    {
        /// <summary>
        /// The four ints are laid out in sequence so the struct matches the Win32 RECT that the
        /// native call reads.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        private struct RECT
        {
            public int Left;
            public int Top;
            public int Right;
            public int Bottom;
        }

        [DllImport("user32.dll")]
        private static extern bool ClipCursor(ref RECT rect);

        /// <summary>
        /// This pointer overload exists because a ref argument cannot be null, and passing null is
        /// how the call removes the clip.
        /// </summary>
        [DllImport("user32.dll")]
        private static extern bool ClipCursor(IntPtr rect);

        /// <summary>
        /// 把鼠标限制在 (left, top) 到 (right, bottom) 的矩形内
        /// </summary>
        public static void LimitMouse(int left, int top, int right, int bottom)
        {
            RECT rect = new RECT { Left = left, Top = top, Right = right, Bottom = bottom };
            ClipCursor(ref rect);
        }

        /// <summary>
        /// 取消限制
        /// </summary>
        public static void Default()
        {
            ClipCursor(IntPtr.Zero);
        }
    }
}
