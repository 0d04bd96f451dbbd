/*
 * Lets a checkbox bind to a byte-valued switch. Convert reads the byte for display, and
 * ConvertBack produces the byte that is written back to the source.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// 开关字节与勾选框之间的转换：非0为勾选，勾选写回1，未勾选写回0。
    /// </summary>
    [ValueConversion(typeof(byte), typeof(bool))]
    public class ByteToBoolConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value that is not a byte shows as unchecked.
            return value is byte b && b != 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Null or a value that is not a bool writes back 0.
            return value is bool b && b ? (byte)1 : (byte)0;
        }
    }
}
