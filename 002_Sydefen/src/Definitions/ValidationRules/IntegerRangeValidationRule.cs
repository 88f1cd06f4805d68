using System;
using System.Globalization;
using System.Windows.Controls;
using Sydefen.Resources.ValidationRules;

namespace Sydefen.Definitions.ValidationRules
{
    /// <summary>
    /// Accepts whole numbers from Min to Max (both included), given as a number or as text in the
    /// editor's culture.
    /// </summary>
    public class IntegerRangeValidationRule : ValidationRule
    {
        public long Min { get; set; }

        public long Max { get; set; }

        public IntegerRangeValidationRule(long Min, long Max)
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

            long number;
            try
            {
                number = value is string ? Int64.Parse(((string)value).Trim(), NumberStyles.Integer, cultureInfo) : Convert.ToInt64(value, cultureInfo);
            }
            catch (Exception ex) when (ex is FormatException || ex is InvalidCastException || ex is OverflowException)
            {
                return new ValidationResult(false, RangeValidationMessages.Get(ValidationRulesRes.MSG_WRONG_VALUE_TYPE, cultureInfo));
            }

            if (number < Min || number > Max)
            {
                return new ValidationResult(false, RangeValidationMessages.Get(ValidationRulesRes.MSG_NUMERIC_RANGE_MISMATCH, cultureInfo, Min, Max));
            }
            return ValidationResult.ValidResult;
        }
    }
}
