/*
 * Code-behind for a WPF control that edits code-type parameters. Each constructor builds a
 * ucCodeParamsViewModel from the code type, with or without existing parameters, and makes it the
 * DataContext. The XAML bindings then work against that view model. A validation-error handler
 * repairs out-of-range values typed into Xceed IntegerUpDown boxes.
 */
using QuabeRex.Models;
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// ucCodeParamsControl.xaml 的交互逻辑
    /// </summary>
    public partial class ucCodeParamsControl : UserControl
    {
        public ucCodeParamsControl(byte codetype)
        {
            InitializeComponent();
            // The view model must be set after InitializeComponent so the bindings created there
            // resolve against it.
            this.DataContext = new ucCodeParamsViewModel(codetype);

        }
        public ucCodeParamsControl(byte codetype, CodeTypeParams codeparms)
        {
            InitializeComponent();
            // Same as the other constructor, except the view model also receives the existing
            // parameters to edit.
            this.DataContext = new ucCodeParamsViewModel(codetype, codeparms);
        }



        /// <summary>
        /// Runs when a bound IntegerUpDown reports a validation error. It clamps the box to its
        /// limit and shows that limit in the tooltip, so the user sees why the entry changed.
        /// </summary>
        private void IntBox_Error(object sender, ValidationErrorEventArgs e)
        {
            Console.WriteLine(e.Error.RuleInError.ToString());
            // The failed rule is recognised by a substring of its type name. A rule matching
            // neither name falls to the last branch, which only redisplays the current Value.
            if (e.Error.RuleInError.ToString().Contains("IsLessThanOrEqualToMaxRule"))
            {

                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Value = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Maximum;
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Text = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Maximum.ToString();
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).ToolTip = string.Format("最大值为{0}", (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Maximum);
            }
            else if (e.Error.RuleInError.ToString().Contains("IsGreaterThanOrEqualToMinRule"))
            {
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Value = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Minimum;
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Text = (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Minimum.ToString();
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).ToolTip = string.Format("最小值为{0}", (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Minimum);
            }
            else
            {
                (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Text =
                    (sender as Xceed.Wpf.Toolkit.IntegerUpDown).Value.ToString();
            }

        }
    }
}
