/*
 * Appends timestamped, optionally coloured log lines to one shared text control. Each append is
 * posted to that control's dispatcher, so callers on any thread can log. Lines logged while no
 * control is set are dropped.
 */
using System;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Documents;
using System.Windows.Media;

namespace Dornerix.Common
{
    /// <summary>
    /// 终端窗口的日志输出：每条一行，追加到 SetTextControl 设定的文本控件（在其调度线程上）
    /// </summary>
    public static class LogTerminal
    {
        /// <summary>
        /// Shared by all callers; it stays null until SetTextControl runs.
        /// </summary>
        private static TextBoxBase textControl;

        /// <summary>
        /// 设置输出日志的文本控件（TextBox 或 RichTextBox）
        /// </summary>
        public static void SetTextControl(TextBoxBase control)
        {
            textControl = control;
        }

        /// <summary>
        /// 成功信息（绿色）
        /// </summary>
        public static void Suc(string format, params object[] args)
        {
            // The text always goes through string.Format, so literal braces in a message must be
            // doubled.
            Append(string.Format(format, args), Brushes.Green);
        }

        /// <summary>
        /// 一般信息
        /// </summary>
        public static void Info(string format, params object[] args)
        {
            Append(string.Format(format, args), Brushes.Black);
        }

        private static void Append(string text, Brush brush)
        {
            // Copied to a local so the queued append targets the control seen now, even if another
            // control is set before it runs.
            TextBoxBase control = textControl;
            if (control == null) return;
            // The timestamp is taken on the caller's thread, so it shows when the line was logged,
            // not when it appeared.
            string line = DateTime.Now.ToString("HH:mm:ss.fff") + " " + text;
            control.BeginInvokeIfRequired(() =>
            {
                if (control is RichTextBox rich)
                    rich.Document.Blocks.Add(new Paragraph(new Run(line) { Foreground = brush }) { Margin = new System.Windows.Thickness(0) });
                else if (control is TextBox box)
                    box.AppendText(line + Environment.NewLine);
                control.ScrollToEnd();
            });
        }
    }
}
