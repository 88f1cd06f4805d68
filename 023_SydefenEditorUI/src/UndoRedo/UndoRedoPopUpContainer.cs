/*
 * Hosts an auto-scrolling list of editor commands inside a DevExpress popup and reports which
 * commands the user picks. Initialize must run first: it creates the list control and wires its
 * events, and every later member reads that control. AddCommand fills the list with each command's
 * ID and text, and Clear empties it. While the popup is open, the list's timer runs, started in
 * OnPopup and stopped in OnCloseUp. A selection made in the list comes back as a list of command
 * IDs and is raised again as OnTriggerSelectedCommands.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

using DevExpress.Utils;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Controls;
using DevExpress.XtraEditors;

using Sydefen.Editor.Definitions;
using Sydefen.Editor.Definitions.CommandManagers;
using Sydefen.Editor.Definitions.Commands;
using Sydefen.UI.AutoScrollableListView;
using Sydefen.Definitions;

namespace Sydefen.Editor.UI.UndoRedo
{
	/// <summary>
	/// This is the control of the pop up content
	/// </summary>
	public class UndoRedoPopUpContainer : PopupControlContainer , IUndoRedoView
	{
        /// <summary>
        /// Stays null until Initialize runs; AddCommand or Clear before that throws, as neither
        /// catches errors.
        /// </summary>
        Sydefen.UI.AutoScrollableListView.AutoScrollableListView _asvControl = null;

        #region Constructors

        /// <summary>
		/// Set the standard constructor for the user control
		/// </summary>
		public UndoRedoPopUpContainer()
			: base()
		{
		}

		/// <summary>
		/// Set the standard constructor for the user control
		/// </summary>
		/// <param name="container">Assoziation to the Container</param>
		public UndoRedoPopUpContainer(System.ComponentModel.IContainer container)
			: base(container)
		{
		}

		#endregion constructor

        /// <summary>
        /// Each call creates and adds a new list view, and the field then refers only to the newest
        /// one.
        /// </summary>
        public void Initialize(string sTitle)
        {
            _asvControl = new Sydefen.UI.AutoScrollableListView.AutoScrollableListView();
            _asvControl.SetTypeName(sTitle);
            _asvControl.OnTriggerSelectedCommands += asv_Selected_Event;
            _asvControl.HideControl_Event += asv_HideControl_Event;
            _asvControl.Dock = DockStyle.Fill;
            this.Controls.Add(_asvControl);
        }

        #region Event Handler

        protected override void OnPopup()
        {
            try
            {
                base.OnPopup();
                // Sized after the base popup logic, so the window fits the list's own maximum size
                // for its current entries.
                ClientSize = _asvControl.GetMaxSize();
                // Paired with StopTimer in OnCloseUp, so the timer runs only while the popup is
                // shown.
                _asvControl.StartTimer();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        protected override void OnCloseUp(CustomPopupBarControl prevControl)
        {
            try
            {
                base.OnCloseUp(prevControl);
                _asvControl.StopTimer();
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Event Handler

        #region Public Event

        public event Sydefen.UI.AutoScrollableListView.AutoScrollableListView.TriggerSelectedCommandsDelegate OnTriggerSelectedCommands;

        #endregion Public Event

        #region Public Methods

        public void AddCommand(Sydefen.Editor.Definitions.Commands.IEditorCommand ec)
        {
            // Only the ID and text are passed on; a selection later reports these same IDs.
            _asvControl.AddAction(ec.CommandID, ec.Text);
        }

        public void Clear()
        {
            _asvControl.Clear();
        }

        #endregion IUndoRedoView

        #region Event Handler

        private void asv_HideControl_Event()
        {
        }

        private void asv_Selected_Event(List<ulong> CommandIDs)
        {
            try
            {
                // Subscriber exceptions are logged here rather than passed back into the list
                // control.
                if (OnTriggerSelectedCommands != null)
                {
                    OnTriggerSelectedCommands(CommandIDs);
                }                    
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Event Handler

        #region IDisposable Members

        /// <summary>
        /// overridden dispose
        /// </summary>
        /// <param name="disposing"></param>
		protected override void Dispose(bool disposing)
		{
            if (_asvControl != null)
                {
                    // Handlers are removed before base disposal.
                    _asvControl.OnTriggerSelectedCommands -= asv_Selected_Event;
                    _asvControl.HideControl_Event -= asv_HideControl_Event;
                }
            
			base.Dispose(disposing);
		}

		#endregion

        private void InitializeComponent()
        {
            ((System.ComponentModel.ISupportInitialize)(this)).BeginInit();
            this.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
