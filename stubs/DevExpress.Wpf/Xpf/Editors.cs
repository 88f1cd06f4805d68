// Stand-in for DevExpress.Xpf.Editors, written from the project's calls: the editors are the WPF input controls.
using System.Windows.Controls;

namespace DevExpress.Xpf.Editors
{
    public enum MaskType { None, Simple, Regular, RegEx, Numeric, DateTime }

    /// <summary>A text box whose validation state is read through HasValidationError.</summary>
    public class TextEdit : TextBox
    {
        public bool HasValidationError { get { return Validation.GetHasError(this); } }
    }
}
