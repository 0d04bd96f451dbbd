/*
 * Shows a loading window whose public BackgroundWorker runs caller-supplied work and closes the
 * window when that work completes. Callers must attach DoWork before the window loads, because
 * Window_Loaded starts the worker. The work reports text through SetProgressText.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using System.ComponentModel;

namespace QuabeRex.UserControls.LoadingWindow
{
    /// <summary>
    /// Interaction logic for LoadingView.xaml 
    /// </summary>
    public partial class LoadingView : Window
    {
        public BackgroundWorker backgroundWorker1;

        public LoadingView()
        {
            InitializeComponent();
            backgroundWorker1 = new BackgroundWorker();
            backgroundWorker1.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorker1_RunWorkerCompleted);
        }
        private void backgroundWorker1_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            // Raised on the UI thread, because the worker was started from Window_Loaded, so Close
            // needs no dispatching.
            Close();
        }


        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
            // Calling RunWorkerAsync while the worker is already running would throw; the IsBusy
            // guard prevents that.
            if (!backgroundWorker1.IsBusy)
            {
                // Start the asynchronous operation.
                backgroundWorker1.RunWorkerAsync();
            }
        }
        public void SetProgressText(string desc)
        {
            // Invoke is synchronous, so a worker thread calling this waits until the label has
            // been updated.
            this.Dispatcher.Invoke(() =>{
                message.Content = desc;
            });
            
        }
    }
}
