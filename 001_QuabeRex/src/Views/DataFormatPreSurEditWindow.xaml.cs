/*
 * Edits one barcode type's prefix and suffix in a dialog bound to DataFormatPreSurEditViewModel.
 * The first constructor serves adding and offers only types not yet in the given list. The second
 * serves editing: it locks the type and works on a copy of the item. Input handlers cap each box
 * by byte length and reject some characters. The view model's isPreFocus flag remembers which box,
 * prefix or suffix, later clicks and type changes send focus back to.
 */
using Dornerix.Common;
using QuabeRex.Models;
using QuabeRex.Resource;
using QuabeRex.ViewModels;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text.RegularExpressions;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace QuabeRex.Views
{
    /// <summary>
    /// DataFormatPreSurEditWindow.xaml 的交互逻辑
    /// </summary>
    public partial class DataFormatPreSurEditWindow : Window
    {
        private DataFormatPreSurEditViewModel vm;

        public DataFormatPreSurEditWindow(ObservableCollection<DataFormatterPreSur> items)
        {
            InitializeComponent();
            cbxDateType.DisplayMemberPath = "Value";
            cbxDateType.SelectedValuePath = "Key";

            // Copies the shared type table so removals leave it untouched, then drops each type
            // already used. For example, keys 1, 2, 3 with one item using 2 leave 1 and 3.
            // Removing an absent key does nothing.
            Dictionary<byte, string> temp = new Dictionary<byte, string>(StaticResource.BarCodeTypePreSuff);
            for (int i = 0; i < items.Count; i++)
            {
                temp.Remove(items[i].Smboslog);
            }
            cbxDateType.ItemsSource = temp;
            vm = new DataFormatPreSurEditViewModel(this);
            DataContext = vm;
        }


        public DataFormatPreSurEditWindow(DataFormatterPreSur item)
        {
            InitializeComponent();
            btnConfirm.Content = "确定";
            cbxDateType.DisplayMemberPath = "Value";
            cbxDateType.SelectedValuePath = "Key";
            cbxDateType.ItemsSource = StaticResource.BarCodeTypePreSuff;
            cbxDateType.IsEnabled = false;
            // A new DataFormatterPreSur built from the item's fields is given to the view model,
            // so edits land on that object rather than on the passed item.
            vm = new DataFormatPreSurEditViewModel(this, new DataFormatterPreSur(item.Smboslog, item.Prefix, item.Suffix));
            DataContext = vm;
        }

        private void TextBox_PreviewTextInput(object sender, TextCompositionEventArgs e)
        {
            Console.WriteLine("mark");
            // Blocks typing once the byte form from stringToBytes reaches 31. The checks below
            // still apply after this: backspace is let through, and the pipe and ideograph-only
            // input are always blocked.
            if (SpecialCharListHepler.stringToBytes((sender as TextBox).Text).Length >= 31)
                e.Handled = true;

            if (e.Text == "\b")
            {
                e.Handled = false;
            }
            if (e.Text == "|")
            {
                e.Handled = true;
            }
            //中文检查
            Regex regex = new Regex("^[一-龥]+$");
            // The pattern covers the CJK ideograph range U+4E00 to U+9FA5, so input made only of
            // such characters is rejected.
            if (regex.IsMatch(e.Text))
            {
                e.Handled = true;
            }
        }

        /// <summary>
        /// 焦点状态，设置要插入的文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBox_LostFocus(object sender, RoutedEventArgs e)
        {
            // Records the box being left only when the other box does not hold focus. Moving to a
            // button or the combo box therefore keeps the last box as the target.
            if ((sender as TextBox).Name == "tbxPre" && !this.tbxSur.IsFocused)
            {
                vm.isPreFocus = true;
            }
            if ((sender as TextBox).Name == "tbxSur" && !this.tbxPre.IsFocused)
            {
                vm.isPreFocus = false;
            }
        }

        /// <summary>
        /// 焦点返回到要插入的文本框
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void Button_Click(object sender, RoutedEventArgs e)
        {
            //导航到文本框
            if (vm.isPreFocus)
            {
                this.tbxPre.Focus();
            }
            else
            {
                this.tbxSur.Focus();
            }
        }
        /// <summary>
        /// 选择条码类型后转焦点
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void cbxDateType_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            //导航到文本框
            if (vm.isPreFocus)
            {
                this.tbxPre.Focus();
            }
            else
            {
                this.tbxSur.Focus();
            }
        }

        private void Button_Click_1(object sender, RoutedEventArgs e)
        {
            // Confirming with no type selected shows the msg20 resource message and keeps the
            // dialog open.
            if (cbxDateType.SelectedIndex < 0)
            {
                MessageBox.Show(StaticResource.GetAppResourceByKey("msg20"));
            }
            else
                this.DialogResult = true;
        }

        private void Button_Click_2(object sender, RoutedEventArgs e)
        {
            this.DialogResult = false;
        }

        private void tbxPre_PreviewKeyDown(object sender, KeyEventArgs e)
        {
            // Backspace always passes, so an over-long text can still be shortened. Every other
            // key, navigation keys included, is blocked once the text reaches 31 bytes.
            if (e.Key == Key.Back)
            {
                e.Handled = false;
            }
            else if (SpecialCharListHepler.stringToBytes((sender as TextBox).Text).Length >= 31)
                e.Handled = true;
        }

        
    }
}
