/*
 * Runs an action on the dispatcher thread that owns a WPF object. The action is called inline when
 * the caller already has access; otherwise it is marshalled to that thread, either blocking or
 * queued.
 */
using System;
using System.Windows.Threading;

namespace Dornerix.Common
{
    /// <summary>
    /// 在对象所属的调度线程上执行操作：已在该线程（或对象无调度器）时直接执行
    /// </summary>
    public static class ControlDisplayHelper
    {
        /// <summary>
        /// 同步执行，等待完成
        /// </summary>
        public static void InvokeIfRequired(this DispatcherObject obj, Action action)
        {
            if (obj.CheckAccess())
                action();
            else
                obj.Dispatcher.Invoke(action);
        }

        /// <summary>
        /// 异步排队执行，不等待
        /// </summary>
        public static void BeginInvokeIfRequired(this DispatcherObject obj, Action action)
        {
            // On the owning thread the action still runs before this method returns; only calls
            // made from other threads are deferred.
            if (obj.CheckAccess())
                action();
            else
                obj.Dispatcher.BeginInvoke(action);
        }
    }
}
