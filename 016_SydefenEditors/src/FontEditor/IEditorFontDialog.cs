using System;
using Sydefen.Definitions;
using System.Windows.Forms;

namespace Sydefen.Editors.FontEditor
{
    /// <summary>
    /// Action Delegate für ein OnDataChanged-Event
    /// </summary>
    public delegate void SydefenFontDataDelegate(SydefenTextFormatData Data);

    /// <summary>
    /// Uses TextFormatDataDelegate, which is declared in ITextFormatEditor.cs.
    /// </summary>
    interface ITextFormatEditor
    {
        event TextFormatDataDelegate OnSydefenTextFormatDataChanged;

        void Initialize(SydefenTextFormatData sydefenTextFormatData);

        SydefenTextFormatData GetTextFormat();
    }

        
    /// <summary>
    /// Shares SydefenTextFormatData with ITextFormatEditor but reports changes through
    /// SydefenFontDataDelegate.
    /// </summary>
    interface IEditorFontDialog
    {
        event SydefenFontDataDelegate OnDataChanged;

        void Initialize(SydefenTextFormatData data);

        SydefenTextFormatData GetFont();
    }
}
