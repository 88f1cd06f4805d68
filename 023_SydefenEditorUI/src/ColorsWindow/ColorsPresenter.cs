/*
 * A presenter that connects a colour-list view to three colour tables and exposes it as a docking
 * window. Create builds the presenter and attaches a new ColorsUserControl through Initialize,
 * which fills custom, web and system colours in that order. It then sets the window id and title.
 * The view is held in _View, returned as UserControlView, and receives forwarded simulation
 * toggles.
 */
using System;
using Sydefen.Editor.Definitions;
using Sydefen.Utils.ColorTools;
using Sydefen.UI.Resources;

namespace Sydefen.Editor.UI.ColorsWindow
{
    public class ColorsPresenter : IColorsPresenter
    {
        private IColorsView _View;

        public static IColorsPresenter Create()
        {
            ColorsPresenter cp = new ColorsPresenter();

            cp.Initialize(new ColorsUserControl());
            cp.WindowID = UIDefinitions.COLORS_WINDOW_GUID;
            cp.WindowTitle = UIElementTitle.COLORS_WINDOW_TITLE;
            return cp;
        }

        public void Initialize(IColorsView view)
        {
            // _View must be set before FillColors runs, because every Fill method calls into it.
            _View = view;
            FillColors();
        }

        public void Uninitialize()
        {
        }

        private void FillColors()
        {
            FillCustomColors();
            FillWebColors();
            FillSystemColors();
        }

        private void FillCustomColors()
        {
            // The custom table starts empty, so the custom tab opens with no entries.
            System.Collections.Hashtable htCustomColors = new System.Collections.Hashtable();

            // Every table, including this one, is handed to the view with the read-only flag set
            // to true.
            _View.InitializeCustomColors(htCustomColors, true);
        }

        private void FillWebColors()
        {
            // Web and system tables come ready-built from ColorFunctionsDrawing; the presenter
            // passes them on unchanged.
            System.Collections.Hashtable htWebColors = ColorFunctionsDrawing.GetWebColors();

            _View.InitializeWebColors(htWebColors, true);
        }

        private void FillSystemColors()
        {
            System.Collections.Hashtable htSystemColors = ColorFunctionsDrawing.GetSystemColors();

            _View.InitializeSystemColors(htSystemColors, true);
        }

        #region IDockingWindowPresenter Members

        private Guid _WindowID;
        public System.Guid WindowID
        {
            get { return _WindowID; }
            set { _WindowID = value; }
        }
        private string _WindowTitle;

        public string WindowTitle
        {
            get { return _WindowTitle; }
            set { _WindowTitle = value; }
        }
        
        public IUserControlView UserControlView
        {
            get { return _View; }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases nothing, including the view held in _View.
        /// </summary>
        public void Dispose()
        {            
        }

        #endregion

        #region IColorsPresenter Members

        public void ToggleSimulationMode(bool bSimulationActive)
        {
            // A pure pass-through: the view decides what simulation mode means for its controls.
            _View.ToggleSimulationMode(bSimulationActive);
        }

        #endregion
    }
}
