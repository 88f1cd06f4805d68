/*
 * Deletes a stored collection of elements from a layout graphic, then runs an optional chained
 * command; the constructor only stores its arguments and Execute does the work.
 */
using System.Collections;
using LorviTor;

namespace SELDATRO.Editor.Commands
{
    /// <summary>
    /// Deletes the given elements from the layout graphic.
    /// </summary>
    public class DeleteElementsCommand : SELDATRO.Editor.Interfaces.ICommand
    {
        private LayoutGraphic _graphic;
        private ICollection _elements;
        private SELDATRO.Editor.Interfaces.ICommand _next;

        public DeleteElementsCommand(LayoutGraphic graphic, ICollection elements,
            SELDATRO.Editor.Interfaces.ICommand next)
        {
            _next = next;
            _graphic = graphic;
            _elements = elements;
        }

        bool SELDATRO.Editor.Interfaces.ICommand.Execute()
        {
            // operation must be performed for each selected element
            foreach (IElement element in _elements)
            {
                // foreach casts each item to IElement, so an item of any other type throws
                // InvalidCastException.
                _graphic.DeleteElement(element);
            }

            if (_next != null)
            {
                _next.Execute();
            }
            // Returns true unconditionally; the chained command's result is ignored.
            return true;
        }
    }
}
