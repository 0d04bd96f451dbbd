/*
 * Computes a toolbar's spare width for a one-way binding by subtracting a reserve that depends on
 * the current language from the bound width.
 */
using System;
using System.Globalization;
using System.Windows.Data;

namespace QuabeRex.Converts
{
    /// <summary>
    /// 工具栏宽度转为其中空白占位的宽度：减去其余按钮所占的宽度，按钮文字随语言变化，
    /// 因此所减的宽度按当前语言取（英文文字较宽）。结果不小于 0。
    /// </summary>
    public class WidthConvertMultiLang : IValueConverter
    {
        /// <summary>
        /// 英文、中文界面下其余工具栏按钮大约所占的宽度
        /// </summary>
        public const double ReservedEn = 360;
        public const double ReservedZh = 300;

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value converts to 0, which gives a result of 0.
            double width = System.Convert.ToDouble(value, CultureInfo.InvariantCulture);
            // The language switch sets CurrentUICulture before the binding is rebuilt.
            double reserved = CultureInfo.CurrentUICulture.Name.StartsWith("zh") ? ReservedZh : ReservedEn;
            // Example: a width of 500 gives 140 in English and 200 in Chinese; a width of 250 in
            // English clamps to 0.
            return Math.Max(0, width - reserved);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
