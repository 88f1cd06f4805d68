using System;
using System.Globalization;
using System.Windows.Controls;
using Sydefen.Resources.ValidationRules;

namespace Sydefen.Definitions.ValidationRules
{
    /// <summary>
    /// Accepts numbers from Min to Max (both included), given as a number or as text in the
    /// editor's culture.
    /// </summary>
    public class DoubleRangeValidationRule : ValidationRule
    {
        public double Min { get; set; }

        public double Max { get; set; }

        public DoubleRangeValidationRule(double Min, double Max)
        {
            this.Min = Min;
            this.Max = Max;
        }

        public override ValidationResult Validate(object value, CultureInfo cultureInfo)
        {
            if (value == null)
            {
                return new ValidationResult(false, RangeValidationMessages.Get(ValidationRulesRes.MSG_UNEXPECTED_NULL_VALUE, cultureInfo));
            }

            double number;
            try
            {
                number = value is string ? Double.Parse(((string)value).Trim(), NumberStyles.Float | NumberStyles.AllowThousands, cultureInfo) : Convert.ToDouble(value, cultureInfo);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return new ValidationResult(false, RangeValidationMessages.Get(ValidationRulesRes.MSG_WRONG_VALUE_TYPE, cultureInfo));
            }

            if (Double.IsNaN(number) || number < Min || number > Max)
            {
                return new ValidationResult(false, RangeValidationMessages.Get(ValidationRulesRes.MSG_NUMERIC_RANGE_MISMATCH, cultureInfo, Min, Max));
            }
            return ValidationResult.ValidResult;
        }
    }
}
