/*
 * Declares the editor wrapper contract: a selectable control with a component ID, a settable
 * parent ID and a container-child flag, plus events for move, resize, rotate and selection. The
 * move and resize delegates take System.Drawing.Point, so position and size changes travel as
 * integer coordinates rather than WPF points.
 */
using Sydefen.Definitions.IDs;
using System.Drawing;

namespace Sydefen.ComponentProvider.ControlsBase.WPF
{
    public delegate void ComponentMoveDelegate(Point PositionChange);
    public delegate void ComponentResizedDelegate(Point PositionChange, Point HeightWidthChange);
    public delegate void ComponentRotateDelegate(double OldAngle, double NewAngle);
    public delegate void ComponentSelectionDelegate(PPCID ComponentID);
    public delegate void NotifyRubberbandSelectionFinishedDelegateT(PPCIDList compids);
    public delegate void ClearPageSelectionDelegate(PPCID PageID);

    public interface IEditorWrapperControl : ISelectable
    {
        PPCID ParentID
        {
            get;
            set;
        }
        PPCID ComponentID
        {
            get;
        }
        bool IsSydefenContainerChild
        {
            get;
            set;
        }
        /// <summary>
        /// Each of move, resize and rotate has two events sharing one delegate type.
        /// </summary>
        event ComponentMoveDelegate OnComponentMoved;
        event ComponentMoveDelegate OnComponentMove;
        event ComponentResizedDelegate OnComponentResized;
        event ComponentResizedDelegate OnComponentResize;
        event ComponentRotateDelegate OnComponentRotated;
        event ComponentRotateDelegate OnComponentRotate;
        event ComponentSelectionDelegate OnSelectSingleComponent;        
        event ComponentSelectionDelegate OnSelectAdditionalComponent;
        event ComponentSelectionDelegate OnDeselectAdditionalComponent;
    }
}
