namespace Sydefen.ComponentProvider.BasicControls.WPF
{
    /// <summary>
    /// A control whose shape the user draws in the editor (a polygon button): the editor's wrapper
    /// switches its edit mode and takes back or clears the shape.
    /// </summary>
    public interface IHasEditModeControl
    {
        bool IsEditMode { get; set; }

        void UndoShape();

        void CleanShape();
    }
}
