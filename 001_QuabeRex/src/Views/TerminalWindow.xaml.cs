/*
 * Hosts the terminal view. The constructors build a TerminalViewModel, with or without this window
 * and the scanner, and hand the log text box to LogTerminal. Closing is turned into hiding, so the
 * same instance stays in the application's window list and can be shown again. Before hiding, both
 * closing callbacks are asked and their answers go to the view model. Picking an item in the combo
 * box fills the command box and the view model's send string, and the terminal grid's columns get
 * minimum widths that scale with the grid's width.
 */
using Dornerix.Common;
using QuabeRex.Resource;
using QuabeRex.ViewModels;
using MiraLin;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Automation.Peers;
using System.Windows.Automation;
using Xceed.Wpf.Toolkit;

namespace QuabeRex.Views
{
    /// <summary>
    /// TerminalWindow.xaml 的交互逻辑
    /// </summary>
    public partial class TerminalWindow : Window
    {
        private DornerixScanner scanner;
        /// <summary>
        /// When several handlers are attached, Invoke returns only the last handler's result. With
        /// none attached, the null-conditional call yields null, which the callers treat as false.
        /// </summary>
        public event Func<bool> CbOnClosing;
        public event Func<bool> CbOnClosing1;
        public bool IsShow
        {
            get
            {
                bool flage = false;
                foreach (Window win in Application.Current.Windows)
                {
                    if (win.GetType() == typeof(TerminalWindow))
                    {
                        flage = true;
                        break;
                    }
                }
                // True only when at least one TerminalWindow is in the application's window list
                // and this instance is visible. Because closing only hides the window, it stays in
                // that list, so the visibility check decides the result.
                return this != null && flage && Visibility == Visibility.Visible;
            }
        }

        public TerminalWindow()
        {
            InitializeComponent();
            DataContext = new TerminalViewModel();

            LogTerminal.SetTextControl(mloggertbx);

            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }

        /// <summary>
        /// The view model gets this window and the scanner here, unlike the parameterless
        /// constructor.
        /// </summary>
        public TerminalWindow(DornerixScanner scanner)
        {
            InitializeComponent();
            DataContext = new TerminalViewModel(this, scanner);

            LogTerminal.SetTextControl(mloggertbx);

            WindowStartupLocation = WindowStartupLocation.CenterOwner;
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            var onCanSave = CbOnClosing?.Invoke();
            var onCanSave1 = CbOnClosing1?.Invoke();
            (DataContext as TerminalViewModel).OnCloseing(onCanSave==true, onCanSave1==true);
            // Cancelling the close and hiding keeps this instance usable for later Show calls,
            // because a closed WPF window cannot be shown again.
            e.Cancel = true;
            this.Hide();
        }

        /// <summary>
        /// 是否可以返回
        /// </summary>
        /// <returns></returns>
        public bool CANTON()
        {
            var onCanSave1 = CbOnClosing1?.Invoke();
            // Only the second callback is consulted here; having no handler and getting a false
            // answer both give false.
            return onCanSave1 == true;
        }

        private void ComboBox_SelectionChanged(object sender, System.Windows.Controls.SelectionChangedEventArgs e)
        {
            tbxCommand.Text = (sender as ComboBox).SelectedItem.ToString();
            (DataContext as TerminalViewModel).SendCMDString = (sender as ComboBox).SelectedItem.ToString();
            (DataContext as TerminalViewModel).CMDSendCommand.NotifyCanExecuteChanged();
        }

        private void dgTerminal_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Example: a grid 1000 wide gives minimum widths of 52.6, 157.8, 263 and 500, so the
            // last column always claims at least half the width.
            col1.MinWidth = dgTerminal.ActualWidth * 0.0526;
            col2.MinWidth = dgTerminal.ActualWidth * 0.0526 * 3;
            col3.MinWidth = dgTerminal.ActualWidth * 0.0526 * 5;
            col4.MinWidth = dgTerminal.ActualWidth * 0.5;
        }

        /// <summary>
        /// Buttons rest at 0.2 opacity and become fully opaque while hovered.
        /// </summary>
        private void Button_MouseEnter(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as System.Windows.Controls.Button).Opacity = 1;
        }

        private void Button_MouseLeave(object sender, System.Windows.Input.MouseEventArgs e)
        {
            (sender as System.Windows.Controls.Button).Opacity = 0.2;
        }
    }
}
