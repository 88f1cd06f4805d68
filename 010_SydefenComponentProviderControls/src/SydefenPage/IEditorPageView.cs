/*
 * Declares the contract for a disposable editor page view that is initialized with a page ID and
 * name. Controls are added, removed, unloaded and listed per parent or component ID, and each of
 * these members takes a flag that chooses between the master-page layer and the normal page layer.
 * GetPageCanvas returns either of the two canvases in the same way. The view also zooms by an
 * integer value, fits itself to a given size, switches simulation mode on or off, and raises
 * events for drag-and-drop of components, macros, nets and files, page clicks, mouse moves and key
 * presses.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage;
using Sydefen.ComponentProvider.ControlsBase.WPF.SelectionManager;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;

namespace Sydefen.ComponentProvider.ControlsBase.WPF.SydefenPage
{
    public interface IEditorPageView : IDisposable
    {
        bool HoldInCache { get; set; }
        void Initialize(PPCID PageID, string sPageName);
        ContentControl PageControl { get; }
        bool IsMasterPage { get; set; }
        PPCID PageID { get; set; }
        int PageZoomValue { get; set; }

        void AddControl(PPCID ParentID, Control ctrl, bool ToMasterPageLayer);
        void Clear(bool MasterPagePart);
        void RemoveControl(PPCID ParentID, Control ctrl, bool FromMasterPageLayer);
        void UnloadControl(PPCID ParentID, Control ctrl, bool FromMasterPageLayer);
        void ZoomPage(int nValue);
        int FitEditorPageToView(Size ViewSize);
        PageCanvas GetPageCanvas(bool GetMasterPageCanvas);
        UIElementCollection GetControlCollection(bool MasterPagePart);
        EditorWrapperControlList GetCompleteControlCollectionParentChildOrdered(bool bMasterPagePart);
        EditorWrapperControlList GetControlCollectionFromComponent(PPCID idComponent, bool bMasterPagePart);
        PPCIDList GetChildIDs(PPCID idComponent);
        void ActivateSimulationMode(bool Activate);
        // EVENTS
        event CreateComponentDragAndDropDelegate OnCreateComponentDragAndDrop;
        event CreateMakroDragAndDropDelegate OnCreateMakroDragAndDrop;
        event CreateScadaCompDragAndDropDelegate OnCreateScadaCompDragAndDrop;
        event CreateNetDragAndDropDelegate OnCreateNetDragAndDrop;
        event GetComponentSharedPropertyInfoDelegate OnGetSharedPropertyInfo;
        event NotifyPageClickedDelegate OnNotifyPageClicked;
        event MouseEventHandler OnPageMouseMove;
        event KeyEventHandler OnPageKeyDown;
        event FileDragAndDropDelegate OnFileDragAndDrop;
    }
}
