/*
 * Deletes a stored collection of links from a layout graphic, then runs an optional chained
 * command, so link deletion and further steps happen in one Execute call.
 */
using System.Collections;
using LorviTor;

namespace SELDATRO.Editor.Commands
{
    /// <summary>
    /// Deletes the given links from the layout graphic.
    /// </summary>
    public class DeleteLinksCommand : SELDATRO.Editor.Interfaces.ICommand
    {
        private LayoutGraphic _graphic;
        private ICollection _links;
        private SELDATRO.Editor.Interfaces.ICommand _next;

        public DeleteLinksCommand(LayoutGraphic graphic, ICollection links,
            SELDATRO.Editor.Interfaces.ICommand next)
        {
            _next = next;
            _graphic = graphic;
            _links = links;
        }

        bool SELDATRO.Editor.Interfaces.ICommand.Execute()
        {
            // operation must be performed for each selected link
            foreach (ILink link in _links)
            {
                // foreach casts each item to ILink, so an item that is not a link throws
                // InvalidCastException.
                _graphic.DeleteLink(link);
            }

            if (_next != null)
            {
                // Its return value is discarded; this method returns true regardless.
                _next.Execute();
            }
            return true;
        }
    }
}
