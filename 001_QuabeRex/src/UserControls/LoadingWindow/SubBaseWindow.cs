/*
 * Runs a delegate behind a modal LoadingView that shows the message. The delegate is attached to
 * the view's background worker, and ShowDialog keeps the caller waiting until the window closes.
 */
namespace QuabeRex.UserControls.LoadingWindow
{
    /// <summary>
    /// 等待窗口：显示带提示文字的 LoadingView，在后台线程执行委托，完成后关闭窗口；
    /// NonParmAndNonReturnMethod 阻塞到委托执行完
    /// </summary>
    public class SubBaseWindow
    {
        public delegate void DelegateNonParmAndNonReturn();

        private readonly string message;

        public SubBaseWindow(string message)
        {
            this.message = message;
        }

        public void NonParmAndNonReturnMethod(DelegateNonParmAndNonReturn method)
        {
            LoadingView view = new LoadingView();
            view.SetProgressText(message);
            view.backgroundWorker1.DoWork += (sender, e) => method();
            view.ShowDialog();
        }
    }
}
