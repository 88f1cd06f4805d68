using System.Globalization;
using DevExpress.XtraTreeList;

namespace Sydefen.Definitions
{
    /// <summary>
    /// A text of a translation table was edited: ci is the language of the edited column, e the
    /// edited cell (its node names the text, its value is the translation).
    /// </summary>
    public delegate void WriteOrUpdateXmlLanguageFile(CultureInfo ci, CellValueChangedEventArgs e);
}
