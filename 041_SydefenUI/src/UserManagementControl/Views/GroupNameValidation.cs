/*
 * Binding validation rule: accepts any value whose string form has at least one character and
 * rejects an empty one with the empty-name message.
 */
using System.Windows.Controls;
using Sydefen.UI.UserManagementControl.Resources;

namespace Sydefen.UI.UserManagementControl.Views
{
    public class GroupNameValidation : ValidationRule
    {
        public override ValidationResult Validate(object value, System.Globalization.CultureInfo cultureInfo)
        {
            if (value.ToString().Length >= 1)
                return new ValidationResult(true, null);
            return new ValidationResult(false, StringResources.Error_EmptyName);
        }
    }
}
