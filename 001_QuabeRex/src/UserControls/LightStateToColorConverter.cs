/*
 * Turns a light-state value into a WPF brush for one-way bindings. The converter parameter serves
 * both as the state mask to test and, through its name, as the colour choice.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Windows.Media;

namespace QuabeRex.UserControls
{
    //声明一个特性标注，以“LightState”为源类型，SolidColorBrush颜色画刷为目标类型。
    [ValueConversion(typeof(MiraLin.LightState), typeof(SolidColorBrush))]
    class LightStateToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null) return new SolidColorBrush(Colors.Transparent);
            MiraLin.LightState lampState = (MiraLin.LightState)value;
            // The parameter must be a boxed LightState, or this cast throws.
            MiraLin.LightState showValue = (MiraLin.LightState)parameter;
            // The parameter's name picks the colour, with Red checked before Blue. The brush is
            // coloured only when every bit of the mask is also set in the bound value; otherwise
            // it is transparent.
            if (parameter.ToString().Contains("Red"))
                if ((lampState & showValue) == showValue)
                {
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#FF575B"));

                }
                else
                    return new SolidColorBrush(Colors.Transparent);
            else if (parameter.ToString().Contains("Blue"))
                if ((lampState & showValue) == showValue)
                {
                    return new SolidColorBrush((Color)ColorConverter.ConvertFromString("#3A5ECA"));

                }
                else
                    return new SolidColorBrush(Colors.Transparent);
            else
            {
                // A parameter whose name contains neither text gives a transparent brush.
                return new SolidColorBrush(Colors.Transparent);
            }

        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only source-to-target conversion is supported.
            throw new NotSupportedException();
        }
    }
}
