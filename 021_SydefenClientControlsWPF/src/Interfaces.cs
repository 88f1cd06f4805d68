using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions;

namespace Sydefen.Client.Controls.WPF {
    public interface IEditorWrapperControl : ISelectable
    {
        PPCID ParentID { get; set; }
        PPCID ComponentID { get; }
        bool IsSydefenContainerChild { get; set; }
        event ComponentSelectionDelegate OnSelectSingleComponent;
        event ComponentSelectionDelegate OnDeselectAdditionalComponent;
    }

    /// <summary>
    /// indicates whether a component can be selected or deselected or if it is selected
    /// </summary>
    public interface ISelectable
    {
        bool IsSelected { get; set; }
    }

    public delegate void NotifyRubberbandSelectionFinishedDelegateT(PPCIDList compids);

    public interface IEditorPageView : IDisposable
    {
        void Initialize(PPCID PageID, string sPageName, DateTime LastAccess);

        ContentControl PageControl { get; }
        bool MasterPagePartLoaded { get; set; }
        bool UserPagePartLoaded { get; set; }
        bool IsMasterPage { get; set; }
        PPCID PageID { get; set; }
        int PageZoomValue { get; set; }

        #region "Control access methods"
        /// <summary>
        /// Add a control at the given level.
        /// </summary>
        /// <param name="ParentID">Always PageXX</param>
        /// <param name="ctrl"></param>
        /// <param name="ToMasterPageLayer"></param>
        void AddControl(PPCID ParentID,  Control ctrl, bool ToMasterPageLayer);
        /// <summary>
        /// Clear the content of the control. The master page part controls will be disposed.
        /// </summary>
        /// <param name="MasterPagePart">clear the MasterPagePart content too.</param>
        void Clear(bool MasterPagePart);
        /// <summary>
        /// Unlike UnloadControl, this is meant for controls that are removed for good.
        /// </summary>
        void RemoveControl(PPCID ParentID, Control ctrl, bool FromMasterPageLayer);
        /// <summary>
        /// Remove the control from the visual page layer and not dispose it. The control will be disposed in future.
        /// To save time we won't dispose at the moment.
        /// </summary>
        /// <param name="ParentID"></param>
        /// <param name="ctrl"></param>
        /// <param name="FromMasterPageLayer"></param>
        void UnloadControl(PPCID ParentID, Control ctrl, bool FromMasterPageLayer);

        void ZoomPage(int nValue);

        /// <summary>
        /// Fit the editorpage on the size given. ZOOM is done inside.
        /// </summary>
        /// <param name="ViewSize"></param>
        /// <returns>the percentage zoom factor into range 100 ... 750</returns>
        int FitEditorPageToView(Size ViewSize);

        /// <summary>
        /// get the page canvas if you have direct access to modify it.
        /// </summary>
        /// <param name="GetMasterPageCanvas"></param>
        /// <returns></returns>
        PageCanvas GetPageCanvas(bool GetMasterPageCanvas);

        /// <summary>
        /// Get the complete collection of controls of the page canvas.
        /// </summary>
        /// <param name="MasterPagePart"></param>
        /// <returns></returns>
        UIElementCollection GetControlCollection(bool MasterPagePart);

        /// <summary>
        /// Get a list of directly and indirectly child component ids of the given control.
        /// </summary>
        /// <param name="idComponent"></param>
        /// <returns>All ChildIDs or only DirectChildIDs or empty list</returns>
        PPCIDList GetChildIDs(PPCID idComponent);
        #endregion

        void ActivateSimulationMode(bool Activate);

        List<EditorWrapperControl> GetMasterPartControls();


        event NotifyPageClickedDelegate OnNotifyPageClicked;
        event MouseEventHandler OnPageMouseMove;
        event KeyEventHandler OnPageKeyDown;

    }

    public interface IClientPageView : IDisposable
    {
        /// <summary>
        /// MasterPageID is nullable here, but the MasterPageID property is not nullable.
        /// </summary>
        void Initialize(PPCID PageID, string sPageName, DateTime LastAccess, PPCID? MasterPageID);

        #region "Properties"
        bool IsMasterPage { get; set; }

        PPCID PageID { get; set; }
        PPCID MasterPageID { get; set; }

        /// <summary>
        /// Judging by its name, this marks whether the viewer keeps the page after it is left.
        /// </summary>
        bool HoldInCache { get; set; }

        #endregion

        #region "Control access methods"
        void AddControl(PPCID ParentID, Control ctrl);
        void Clear(bool MasterPagePart);
        void RemoveControl(PPCID ParentID, Control ctrl);
        void UnloadControl(PPCID ParentID, Control ctrl);
        #endregion

    }

}
