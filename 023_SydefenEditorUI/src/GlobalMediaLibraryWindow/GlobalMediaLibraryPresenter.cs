/*
 * Wraps a media library view behind the presenter interface so a docking host can show it. Create
 * builds the presenter and its user control, binds them through Initialize, then sets a window ID
 * and title. The view reference set in Initialize is the only shared state: UserControlView, Clear
 * and ToggleSimulationMode all read it, so they need an instance that went through Initialize.
 * Uninitialize and Dispose do nothing.
 */
using System;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions;
using Sydefen.UI.Resources;
using Sydefen.ComponentModel;
using Sydefen.Editor.Definitions.ComponentElementTypeInfoProviding;


namespace Sydefen.Editor.UI.GlobalMediaLibraryWindow
{
    public class GlobalMediaLibraryPresenter : IGlobalMediaLibraryPresenter
    {

        #region Factory

        /// <summary>
        /// The concrete and interface-typed references point to the same object: Initialize is
        /// called through the interface, and the window properties are set through the concrete
        /// type.
        /// </summary>
        public static IGlobalMediaLibraryPresenter Create()
        {
            GlobalMediaLibraryPresenter retVal = new GlobalMediaLibraryPresenter();

            IGlobalMediaLibraryPresenter presenter = retVal;
            IGlobalMediaLibraryView view = new GlobalMediaLibraryUserControl(); 
            presenter.Initialize(view);

            retVal.WindowID = UIDefinitions.COMPONENT_PROPERTIES_WINDOW_GUID;
            retVal.WindowTitle = UIElementTitle.COMPONENT_PROPERTIES_WINDOW_TITLE;

            return presenter;
        }

        #endregion 


        #region IPresenter implementation

        public void Initialize(IGlobalMediaLibraryView view)
        {
            _View = view;
        }

        public event TriggerCommandDelegate OnTriggerCommand;

        public void Uninitialize()
        {
        }

        #endregion IPresenter implementation


        #region IDockingWindowPresenter implementation

        private IGlobalMediaLibraryView _View;

        private Guid _WindowID;
        public Guid WindowID
        {
            get { return _WindowID; }
            set { _WindowID = value; }
        }

        private string	_WindowTitle;    
        public string WindowTitle
        {
            get { return _WindowTitle; }
            set { _WindowTitle = value; }
        }


        /// <summary>
        /// Hands the bound view to the docking host as the control to embed; it is null until
        /// Initialize runs.
        /// </summary>
        public Editor.Definitions.IUserControlView     UserControlView { get { return _View; } }


        #endregion IDockingWindowPresenter implementation


        #region IDisposable Members

        public void Clear()
        { 
            _View.Clear();
        }

        public void Dispose() 
        { 
        }
        #endregion IDisposable Members


        #region ICommandExecutionObserver implementation

        /// <summary>
        /// Ignores the command, the undo flag and the error details, and returns false in every
        /// case.
        /// </summary>
        public bool NotifiedByCommandFacadeWithError(IEditorCommand pcmd, bool Undo, bool bError, string ErrorMessage)
        {
            bool bRetVal = false;

            return bRetVal;
        }

        #endregion ICommandExecutionObserver implementation


        #region IGlobalMediaLibraryPresenter Members

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            _View.ToggleSimulationMode(bSimulationActive);
        }

        #endregion
    }
}
