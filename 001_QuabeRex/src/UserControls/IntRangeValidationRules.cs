using System;
using System.Globalization;
using System.Windows.Controls;

namespace QuabeRex.UserControls
{
    /// <summary>
    /// 整数不小于最小值的校验规则。
    /// The IntBox_Error handlers recognise a failed rule by the text of its type name, so the
    /// name must stay. An empty box passes.
    /// </summary>
    public class IsGreaterThanOrEqualToMinRule : ValidationRule
    {
        public int Min { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IntRule.TryGetInt(value, cultureInfo, out long v) && v < Min)
            {
                return new ValidationResult(false, string.Format("最小值为{0}", Min));
            }
            return ValidationResult.ValidResult;
        }
    }

    /// <summary>
    /// 整数不大于最大值的校验规则。
    /// Recognised by its type name, like <see cref="IsGreaterThanOrEqualToMinRule"/>.
    /// </summary>
    public class IsLessThanOrEqualToMaxRule : ValidationRule
    {
        public int Max { get; set; }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (IntRule.TryGetInt(value, cultureInfo, out long v) && v > Max)
            {
                return new ValidationResult(false, string.Format("最大值为{0}", Max));
            }
            return ValidationResult.ValidResult;
        }
    }

    static class IntRule
    {
        /// <summary>
        /// Reads the proposed value (a number, or the text of one); false when it is empty or not
        /// a number.
        /// </summary>
        internal static bool TryGetInt(object value, CultureInfo cultureInfo, out long v)
        {
            v = 0;
            if (value == null) return false;
            if (value is string s)
            {
                return long.TryParse(s.Trim(), NumberStyles.Integer, cultureInfo, out v);
            }
            try
            {
                v = Convert.ToInt64(value, cultureInfo);
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }
    }
}
