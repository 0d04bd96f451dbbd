/*
 * Wraps delegates as an ICommand for the image view's bindings. Execute forwards to the action and
 * CanExecute asks the optional predicate; the owner calls OnCanExecuteChanged so bound controls
 * query CanExecute again.
 */
using System;
using System.Windows.Input;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// 图像视图的命令：执行 Action&lt;object&gt;，可选的 Func&lt;object, bool&gt; 决定能否执行（未给时总能执行）
    /// </summary>
    public class HalconObjViewerCommand : ICommand
    {
        private readonly Action<object> execute;
        private readonly Func<object, bool> canExecute;

        public HalconObjViewerCommand(Action<object> execute) : this(execute, null)
        {
        }

        public HalconObjViewerCommand(Action<object> execute, Func<object, bool> canExecute)
        {
            this.execute = execute;
            this.canExecute = canExecute;
        }

        public event EventHandler CanExecuteChanged;

        public bool CanExecute(object parameter)
        {
            return canExecute == null || canExecute(parameter);
        }

        public void Execute(object parameter)
        {
            // The constructor does no null check, so the action must not be null for Execute to
            // work.
            execute(parameter);
        }

        /// <summary>
        /// 通知绑定重新查询 CanExecute
        /// </summary>
        public void OnCanExecuteChanged(EventArgs e)
        {
            // A null argument is replaced by EventArgs.Empty, so handlers never receive null.
            CanExecuteChanged?.Invoke(this, e ?? EventArgs.Empty);
        }
    }
}
