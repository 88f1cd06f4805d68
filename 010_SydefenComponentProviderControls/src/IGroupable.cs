/*
 * Declares a grouping contract: a read-only ID, a settable parent ID and a settable group flag.
 */
using Sydefen.Definitions.IDs;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public interface IGroupable
    {
        PPCID ID
        {
            get;
        }

        PPCID ParentID
        {
            get;
            set;
        }

        bool IsGroup
        {
            get;
            set;
        }
    }
}
