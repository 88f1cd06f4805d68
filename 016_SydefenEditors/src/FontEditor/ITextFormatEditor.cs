using System.Windows;
using System.Windows.Controls;

namespace Sydefen.Editors.FontEditor
{
    /// <summary>
    /// Event signature for ITextFormatEditor.OnSydefenTextFormatDataChanged.
    /// </summary>
    public delegate void TextFormatDataDelegate(SydefenTextFormatData eibaerTextFormatData);
} // end of namespace
