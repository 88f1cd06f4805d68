using System.ComponentModel;

namespace Sydefen.ComponentProvider.ViewModelVisible.FaultManagerDisplay
{
    /// <summary>
    /// Item in a tree of checkboxes; null IsChecked means a mixed state.
    /// </summary>
    public interface ICheckableItem
    {
        bool? IsChecked { get; set; }

        /// <summary>
        /// indicates that it is set from a user action.
        /// So that the CheckValue can be gathered and forwarded to the upper path.
        /// If a child is checked, the parent also have to set this flag so that all childs are checked (or not)
        /// In contrast, the parent will (could) click this field, so that the callback on the parent routes to the childs only.
        /// </summary>
        bool IsCheckAll { get; }
    }
    /// <summary>
    /// Editable object that can report whether an edit changed its values.
    /// </summary>
    public interface IChangeAware : IEditableObject
    {
        bool CheckIsChanged();
    }
}
