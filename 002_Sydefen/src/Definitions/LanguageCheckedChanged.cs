using System.Globalization;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A language was checked (IsChecked) or unchecked in the list of translated languages.
    /// </summary>
    public delegate void LanguageCheckedChanged(CultureInfo ci, bool IsChecked);
}
