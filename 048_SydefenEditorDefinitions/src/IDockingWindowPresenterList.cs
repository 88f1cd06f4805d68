/*
 * A List of IDockingWindowPresenter under its own type name, adding nothing.
 */
using System.Collections.Generic;


using System.Windows.Forms;

namespace Sydefen.Editor.Definitions
{
    public class IDockingWindowPresenterList : List<IDockingWindowPresenter>
    {
    }
}
