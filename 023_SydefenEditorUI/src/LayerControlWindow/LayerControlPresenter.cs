/*
 * Shows a page's layers and the components on each layer as a tree, and turns user actions in that
 * tree into editor commands. Create builds the presenter with its view, wires the view's events
 * through Initialize, and sets the docking window ID and title. The UIFacade setter must be called
 * before a layer can be deleted, because the delete handler asks that facade for confirmation.
 * Each view event handler wraps its arguments in a command and raises OnTriggerCommand with the
 * layer control window as sender. Calls from the editor read layer and component data from
 * ComponentModelFacade and rebuild or update tree nodes, mostly between BeginUpdate and EndUpdate.
 * ShowPageLayer records the active page, which CreateLayer and the delete handler use afterwards.
 */
using System;
using System.Windows.Forms;

using Sydefen.ComponentModel.Facade;
using Sydefen.Component.Communication.Facade;

using Sydefen.Definitions;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.Definitions.Report;
using Sydefen.Editor.UI.Commands;
using Sydefen.Editor.Definitions.Report;
using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.EditorItemProvider;

using DevExpress.XtraTreeList.Nodes;

namespace Sydefen.Editor.UI.LayerControlWindow
{
  public class LayerControlPresenter : ILayerControlPresenter, IDockingWindowPresenter, IDisposable
  {
    private IUIFacade _UIFacade;

    /// <summary>
    /// Page last passed to ShowPageLayer. CreateLayer reads its layers from this page, and
    /// DeleteLayerCommand is built with it because the view's delete event carries no page.
    /// </summary>
    private PPCID _ActivePageID;

    /// <summary>
    /// Builds the presenter and a LayerControlUserControl view and connects them through
    /// Initialize. It then assigns the fixed window ID and title that are exposed through
    /// IDockingWindowPresenter.
    /// </summary>
    public static ILayerControlPresenter Create()
    {
      LayerControlPresenter presenter = new LayerControlPresenter();
      ILayerControlPresenter R = presenter;

      ILayerControlView view = new UI.LayerControlWindow.LayerControlUserControl();

      R.Initialize(view);

      presenter.WindowID = UIDefinitions.LAYER_CONTROL_WINDOW_GUID;
      presenter.WindowTitle = Sydefen.UI.Resources.UIElementTitle.LAYER_CONTROL_WINDOW_TITLE;

      return R;
    }

    /// <summary>
    /// Write-only. It is read only in the delete handler, to ask the user for confirmation, so it
    /// must be set before a delete is requested.
    /// </summary>
    public IUIFacade UIFacade
    {
      set { _UIFacade = value; }
    }

    /// <summary>
    /// Every view action reaches the editor through this event. When nothing is subscribed, each
    /// handler logs a warning and drops the action.
    /// </summary>
    public event TriggerCommandDelegate OnTriggerCommand;

    /// <summary>
    /// Passes the 16px icon list to the view along with the indexes of the locked, unlocked,
    /// visible, invisible and plain layer icons. It then subscribes to six view events, and
    /// Uninitialize removes the same six.
    /// </summary>
    public void Initialize(ILayerControlView view)
    {
      _View = view;
      _View.InitializeImageLists(EditorItemsProvider.Singleton.Get16PxIconList(),
                                 EditorItemsProvider.Singleton.GetIconIndex("LAYERICONLOCKED"),
                                 EditorItemsProvider.Singleton.GetIconIndex("LAYERICONUNLOCKED"),
                                 EditorItemsProvider.Singleton.GetIconIndex("LAYERICONVISIBLE"),
                                 EditorItemsProvider.Singleton.GetIconIndex("LAYERICONINVISIBLE"),
                                 EditorItemsProvider.Singleton.GetIconIndex("LAYERICON"));
      _View.OnCreateLayerNode += _View_OnCreateLayerNode;
      _View.OnDeleteLayerNode += _View_OnDeleteLayerNode;
      _View.OnLayerStateChange += _View_OnLayerStateChange;
      _View.OnLayerRename += _View_OnLayerRename;
      _View.OnSelectedLayerChanged += _View_OnSelectedLayerChanged;
      _View.OnComponentStateChange += _View_OnComponentStateChange;
    }

    /// <summary>
    /// A flag change on a component or page becomes a LayerComponentStateChangeCommand.
    /// </summary>
    private void _View_OnComponentStateChange(PPCID ComponentOrPageID, byte Flag, bool State)
    {
      if (OnTriggerCommand != null)
      {
        LayerComponentStateChangeCommand cmd = new LayerComponentStateChangeCommand(ComponentOrPageID, Flag, State);
        OnTriggerCommand(EditorCommandSender.LAYER_CONTROL_WINDOW, cmd);
      }
      else
        SimpleTrace.Warning("Event OnTriggerCommand not connected");
    }

    /// <summary>
    /// The previous layer ID goes into the command together with the new one, so the command holds
    /// both the old and the new selection.
    /// </summary>
    private void _View_OnSelectedLayerChanged(PPCID ComponentOrPageID, byte LayerID, byte PreviousLayerID)
    {
      if (OnTriggerCommand != null)
      {
        SelectLayerCommand cmd = new SelectLayerCommand(ComponentOrPageID, LayerID, PreviousLayerID);
        OnTriggerCommand(EditorCommandSender.LAYER_CONTROL_WINDOW, cmd);
      }
      else
        SimpleTrace.Warning("Event OnTriggerCommand not connected");

    }

    private void _View_OnLayerRename(PPCID ComponentOrPageID, string NewLayerName, byte LayerID)
    {
      if (OnTriggerCommand != null)
      {
        RenameLayerCommand cmd = new RenameLayerCommand(ComponentOrPageID, NewLayerName, LayerID);
        OnTriggerCommand(EditorCommandSender.LAYER_CONTROL_WINDOW, cmd);
      }
      else
        SimpleTrace.Warning("Event OnTriggerCommand not connected");
    }

    private void _View_OnLayerStateChange(PPCID ComponentOrPageID, byte LayerID, byte Flag, bool State)
    {
      if (OnTriggerCommand != null)
      {
        LayerStateChangeCommand cmd = new LayerStateChangeCommand(ComponentOrPageID, LayerID, Flag, State);
        OnTriggerCommand(EditorCommandSender.LAYER_CONTROL_WINDOW, cmd);
      }
      else
        SimpleTrace.Warning("Event OnTriggerCommand not connected");
    }

    /// <summary>
    /// Confirmation is asked only when a subscriber exists. Any answer other than Yes ends the
    /// handler without issuing a command.
    /// </summary>
    private void _View_OnDeleteLayerNode(byte LayerID, String LayerName, byte LayerState)
    {
      if (OnTriggerCommand != null)
      {
        DialogResult res = _UIFacade.AskForDeleteLayer(LayerName);

        if (res == DialogResult.Yes)
        {
          DeleteLayerCommand cmd = new DeleteLayerCommand(_ActivePageID, LayerID, LayerName, LayerState);
          OnTriggerCommand(EditorCommandSender.LAYER_CONTROL_WINDOW, cmd);
        }
      }
      else
      {
        SimpleTrace.Warning("Event OnTriggerCommand not connected");
      }
    }

    /// <summary>
    /// Bundles the create and the select commands into one MacroCommand named after the layer. The
    /// new layer becomes the selected one, and both steps travel as a single command.
    /// </summary>
    private void _View_OnCreateLayerNode(PPCID PageID, string LayerName, byte LayerID, byte LayerState, byte PreviousLayerID)
    {
      if (OnTriggerCommand != null)
      {
        MacroCommand command = new MacroCommand("Create Layer: " + LayerName);   

        CreateLayerCommand cmd = new CreateLayerCommand(PageID, LayerName, LayerID, LayerState);
        command.Add(cmd);

        SelectLayerCommand SelectLayerCommand = new SelectLayerCommand(PageID, LayerID, PreviousLayerID);
        command.Add(SelectLayerCommand);

        OnTriggerCommand(EditorCommandSender.LAYER_CONTROL_WINDOW, command);
      }
      else
      {
        SimpleTrace.Warning("Event OnTriggerCommand not connected");
      }
    }

    /// <summary>
    /// The null check lets this run even if Initialize never assigned a view.
    /// </summary>
    public void Uninitialize()
    {
      if (_View != null)
      {
        _View.OnCreateLayerNode -= _View_OnCreateLayerNode;
        _View.OnDeleteLayerNode -= _View_OnDeleteLayerNode;
        _View.OnLayerStateChange -= _View_OnLayerStateChange;
        _View.OnLayerRename -= _View_OnLayerRename;
        _View.OnSelectedLayerChanged -= _View_OnSelectedLayerChanged;
        _View.OnComponentStateChange -= _View_OnComponentStateChange;
      }
    }

    /// <summary>
    /// Clears the tree and rebuilds it with one node per layer. Only components whose parent is the
    /// page are attached directly to the layer node, and CreateComponentSubnodes2 adds their
    /// descendants beneath them. Layer 0 is selected at the end.
    /// </summary>
    public void ShowPageLayer(PPCID PageID)
    {
      _ActivePageID = PageID;

      _View.BeginUpdate();
      _View.Clear();

      // Every layer node is created with the active page, which was just set from PageID.
      LayerInfoList layerL = ComponentModelFacade.Singleton.GetLayerInfo(_ActivePageID);
      foreach (LayerInfo l in layerL)
      {
        TreeListNode tlnLayer = _View.CreateLayerNode(_ActivePageID, l);

        foreach (ComponentInfo ci in l.CompsInfo)
        {
          if (ci.ParentID.IsPage())
          {
            CreateComponentSubnodes2(tlnLayer, ci, l.CompsInfo);
          }
        }
      }

      _View.SelectActiveLayer(PageID, 0);

      _View.EndUpdate();
    }

    /// <summary>
    /// Adds a node only for the layer whose ID matches. If no layer matches, nothing is added. The
    /// finally block runs EndUpdate even after the early return.
    /// </summary>
    public void CreateLayer(PPCID PageID, byte LayerID, string LayerName, byte LayerState)
    {
      try
      {
        _View.BeginUpdate();

        LayerInfoList layerL = ComponentModelFacade.Singleton.GetLayerInfo(_ActivePageID);
        foreach (LayerInfo l in layerL)
        {
          if (l.LayerID == LayerID)
          {
            TreeListNode tlnLayer = _View.CreateLayerNode(_ActivePageID, l);

            foreach (ComponentInfo ci in l.CompsInfo)
            {
              if (ci.ParentID.IsPage())
              {
                CreateComponentSubnodes2(tlnLayer, ci, l.CompsInfo);
              }
            }
            return;
          }
        }
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    /// <summary>
    /// Removes the layer node inside one update block, so EndUpdate runs even if the view throws.
    /// </summary>
    public void DeleteLayer(PPCID PageID, byte LayerID)
    {
      try
      {
        _View.BeginUpdate();

        _View.DeleteLayer(PageID, LayerID);
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    /// <summary>
    /// The layer state, component state and rename calls are forwarded straight to the view, with
    /// no update block.
    /// </summary>
    public void ChangeLayerState(PPCID PageID, byte LayerID, byte Flag, bool SetFlag)
    {
      _View.ChangeLayerState(PageID, LayerID, Flag, SetFlag);
    }

    public void ChangeComponentState(PPCID ComponentID, byte Flag, bool SetFlag)
    {
      _View.ChangeComponentState(ComponentID, Flag, SetFlag);
    }

    public void RenameLayer(PPCID PageID, byte LayerID, string LayerName)
    {
      _View.RenameLayer(PageID, LayerID, LayerName);
    }

    /// <summary>
    /// Works depth-first. It creates a node for ci under tlnParent, then scans the whole list for
    /// entries whose ParentID equals ci.ID and recurses into each one. For example, with A (parent
    /// page), B (parent A) and C (parent B), the result is A under the layer, B under A, and C
    /// under B. Every level scans the full list.
    /// </summary>
    private void CreateComponentSubnodes2(TreeListNode tlnParent, ComponentInfo ci, System.Collections.Generic.List<ComponentInfo> lst)
    {
      // The icon index is looked up from the component's Type.
      TreeListNode tlnComponent = _View.CreateComponentNode(ci, EditorItemsProvider.Singleton.GetIconIndex(ci.Type), tlnParent);

      foreach (ComponentInfo l in lst)
      {
        if (l.ParentID == ci.ID)
        {
          CreateComponentSubnodes2(tlnComponent, l, lst);
        }
      }
    }

    public void ToggleSimulationMode(bool bSimulationActive)
    {
      _View.ToggleSimulationMode(bSimulationActive);
    }

    #region IDockingWindowPresenter
    
    #region Properties

    /// <summary>
    /// Returns the same view object that Initialize stored.
    /// </summary>
    public IUserControlView UserControlView
    {
      get { return _View; }
    }

    public Guid WindowID
    {
      get { return _WindowID; }
      set { _WindowID = value; }
    }
    public string WindowTitle
    {
      get { return _WindowTitle; }
      set { _WindowTitle = value; }
    }

    private ILayerControlView _View;

    private Guid _WindowID;
    private string _WindowTitle;
    #endregion

    #endregion

    #region IDisposable Members

    /// <summary>
    /// Does nothing. The view's events are unhooked in Uninitialize, not here.
    /// </summary>
    public void Dispose()
    {
    }

    #endregion

    #region ILayerControlPresenter Members
                                        
    public void Clear()
    {
      _View.Clear();
    }

    #endregion

    /// <summary>
    /// Only a change to the "Name" property updates the tree, and every other property is ignored.
    /// A Value that is not a string reaches the view as null because of the as cast.
    /// </summary>
    public void UpdateViewAfterPropertyChange(PPCID CompID, string sInternalPropName, object Value)
    {
      if (sInternalPropName == "Name")
      {
        _View.ChangeItemNodeName(CompID, Value as string);
      }
    }

    public void SelectActiveLayer(PPCID PageID, byte LayerID)
    {
      _View.SelectActiveLayer(PageID, LayerID);
    }

    /// <summary>
    /// Removes only the child nodes of the layer and keeps the layer node. It finds that node again
    /// through GetLayerNodeByLayerID and rebuilds the component hierarchy under it. Unlike
    /// CreateLayer, it reads the layers of the PageID argument.
    /// </summary>
    public void ReloadLayer(PPCID PageID, byte LayerID)
    {
      _View.DeleteSubNotesOfLayer(PageID, LayerID);

      LayerInfoList layerL = ComponentModelFacade.Singleton.GetLayerInfo(PageID);
      foreach (LayerInfo l in layerL)
      {
        if (l.LayerID == LayerID)
        {
          TreeListNode tlnLayer = _View.GetLayerNodeByLayerID(LayerID);

          foreach (ComponentInfo ci in l.CompsInfo)
          {
            if (ci.ParentID.IsPage())
            {
              CreateComponentSubnodes2(tlnLayer, ci, l.CompsInfo);
            }
          }
          return;
        }
      }
    }

    /// <summary>
    /// Components for which the facade returns no info are skipped. The view decides where in the
    /// tree the node goes.
    /// </summary>
    public void AddComponentToLayer(PPCID ComponentID)
    {
      try
      {
        _View.BeginUpdate();

        ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(ComponentID);
        if (ci != null)
        {
          _View.AddComponentToLayer(ci, EditorItemsProvider.Singleton.GetIconIndex(ci.Type));
        }
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    /// <summary>
    /// The whole batch runs inside one update block, so the tree refreshes once rather than once
    /// for each component.
    /// </summary>
    public void AddComponentsToLayer(PPCIDList list)
    {
      try
      {
        _View.BeginUpdate();

        foreach (PPCID id in list)
        {
          ComponentInfo ci = ComponentModelFacade.Singleton.GetComponentInfo(id);
          if (ci != null)
          {
            _View.AddComponentToLayer(ci, EditorItemsProvider.Singleton.GetIconIndex(ci.Type));
          }
        }
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    public void DeleteComponentFromLayer(PPCID ComponentID)
    {
      _View.BeginUpdate();
      _View.DeleteComponentFromLayer(ComponentID);
      _View.EndUpdate();
    }

    /// <summary>
    /// Clears every selection before selecting cpid, so only that one component stays selected.
    /// </summary>
    public void SelectSingleComponent(PPCID cpid)
    {
      try
      {
        _View.BeginUpdate();
        _View.DeselectAll();
        _View.SelectComponent(cpid);
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    /// <summary>
    /// Adds to the current selection without clearing it.
    /// </summary>
    public void SelectAdditionalComponent(PPCID ppcid)
    {
      try
      {
        _View.BeginUpdate();
        _View.SelectComponent(ppcid);
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    public void DeselectAdditionalComponent(PPCID ppcid)
    {
      try
      {
        _View.BeginUpdate();
        _View.DeselectComponent(ppcid);
      }
      finally
      {
        _View.EndUpdate();
      }
    }

    public void DeselectAll()
    {
      try
      {
        _View.BeginUpdate();
        _View.DeselectAll();
      }
      finally
      {
        _View.EndUpdate();
      }
    }


  }
}
