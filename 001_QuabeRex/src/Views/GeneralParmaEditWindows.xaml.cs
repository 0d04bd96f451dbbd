/*
 * Edit dialog for a GeneralParma. The parameterized constructor loads the XAML and binds a view
 * model built from the given object. Cancel and Confirm close the modal dialog by setting
 * DialogResult to false or true.
 */
using QuabeRex.Models;
using QuabeRex.ViewModels;
using System.Windows;

namespace QuabeRex.Views
{
    /// <summary>
    /// Interaction logic for GeneralParmaEditWindows.xaml
    /// </summary>
    public partial class GeneralParmaEditWindows : Window
    {
        public GeneralParmaEditWindows()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Chains to the parameterless constructor so the XAML is loaded before the view model
        /// becomes the DataContext.
        /// </summary>
        public GeneralParmaEditWindows(GeneralParma p) :this()
        {
            this.DataContext = new GeneralParmaEditViewModel(p);
        }

        private void Cancel(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void Confirm(object sender, RoutedEventArgs e)
        {
            this.DialogResult = true;
        }

    }
}
