// Stand-in for SetupGuide, a separate setup-wizard program whose main window this program opens
// as a dialog. It is a plain, empty WPF window with a title; none of the wizard's pages or
// logic are here.

using System.Windows;

namespace SetupGuide
{
    /// <summary>
    /// The wizard's main window: an empty dialog that the user can only close.
    /// </summary>
    public class MainWindow : Window
    {
        public MainWindow()
        {
            Title = "Setup Guide";
            Width = 640;
            Height = 480;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
        }
    }
}
