/*
 * Declares callback signatures for work on pages, components, layers, nets and shared properties.
 * Items are addressed by PPCID, shared properties by SharedPropertyID and layers by byte IDs, so
 * at most 256 distinct layer IDs exist. Several of the delegates return a value; when such a
 * delegate holds more than one handler, the invoker gets only the last handler's result.
 */
namespace Sydefen.Editor.Definitions
{
    using Sydefen.Component.Definitions.TypeInfo;
    using Sydefen.Definitions.DragAndDrop;
    using Sydefen.Definitions.IDs;
    using Sydefen.Definitions.Info;
    using Sydefen.Definitions.MakroPanel;
    using System.Windows.Forms;

    public delegate void ComponentStateChangeDelegate(PPCID ComponentOrPageID, byte Flag, bool State);

    /// <summary>
    /// Takes int coordinates and the parent's PPCID, the same shape as
    /// CreateMakroDragAndDropDelegate; the scada variant takes no coordinates.
    /// </summary>
    public delegate void CreateComponentDragAndDropDelegate(int nX, int nY, PPCID ParentID, IComponentTypeInfo ctp);

    public delegate void CreateEmptyNetDelegate(PPCID ComponentID, SharedPropertyID SPID, string GAName);

    public delegate void CreateLayerDelegate(PPCID PageID, string LayerName, byte LayerID, byte State, byte PreviousLayerID);

    public delegate void CreateMakroDragAndDropDelegate(int nX, int nY, PPCID ParentID, MakroComponentInfo mci);

    public delegate void CreateNetDragAndDropDelegate(NetSPPacket sp);

    public delegate void CreateNodeDelegate();

    public delegate void CreateScadaCompDragAndDropDelegate(PPCID ParentID, ScadaCompInfo sci);

    public delegate void DeleteLayerDelegate(byte LayerID, string LayerName, byte LayerState);

    public delegate bool DeleteSPFromNetDelegate(PPCID CompID, SharedPropertyID SPID);

    /// <summary>
    /// The file paths arrive as one string array, together with the parent's PPCID.
    /// </summary>
    public delegate bool FileDragAndDropDelegate(string[] sFiles, PPCID idParent);

    public delegate CommunicationInfo GetComponentSharedPropertyInfoDelegate(PPCID ComponentID);

    public delegate SharedPropertyInfo GetSharedPropertyInfoDelegate(PPCID CompID, SharedPropertyID SPID);

    public delegate SolutionInfo GetSolutionInfoDelegate();

    public delegate void GotoConnectedComponentDelegate(PPCID ComponentID, SharedPropertyID SPID);

    public delegate void LayerRenameDelegate(PPCID ComponentOrPageID, string NewLayerName, byte LayerID);

    /// <summary>
    /// Unlike ComponentStateChangeDelegate, this carries a byte LayerID between the owner ID and
    /// the flag.
    /// </summary>
    public delegate void LayerStateChangeDelegate(PPCID ComponentOrPageID, byte LayerID, byte Flag, bool State);

    public delegate void NotifyPageClickedDelegate(PPCID PageID);

    public delegate string RenameNetDelegate(PPCID ComponentID, SharedPropertyID SPID, string CurrentNetName, bool AllowDuplicateName);

    public delegate char[] RequestSplitChars();

    public delegate int ReturnIntegerNoParamsDelegate();

    public delegate void SelectedLayerChanged(PPCID ComponentOrPageID, byte LayerID, byte PreviousLayerID);

    public delegate void UpdateSingleComponentDelegate(PPCID ComponentID);

}
