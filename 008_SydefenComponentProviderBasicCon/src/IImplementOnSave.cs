using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// A control whose content the user edits in place (a macro panel): the editor's wrapper
    /// switches its edit mode and has it save its content.
    /// </summary>
    public interface IImplementOnSave
    {
        bool EditMode { get; }

        /// <summary>
        /// Enters or leaves edit mode; ID gets the component's id.
        /// </summary>
        void OnSetEditMode(bool EditMode, ref PPCID ID);

        void OnSave();
    }
}
