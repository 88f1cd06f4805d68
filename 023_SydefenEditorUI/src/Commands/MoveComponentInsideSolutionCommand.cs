/*
 * Moves components to a new parent inside the solution as undoable editor commands: one class for
 * a single component and one for a list. Each move goes through the component model facade, which
 * returns the component's new ID and fills a Hashtable that relates new IDs to old ones. Undo
 * hands that ID and table back to MoveComponentBack. Do, Undo and Redo each send one notification
 * before and one after the model call, with the undo flag set only for Undo, so CmdFacade must be
 * set before Do runs.
 */
using System.Collections.Generic;
using System.Collections;
using System.Windows.Forms;

using Sydefen.Definitions;
using Sydefen.Definitions.Constants;
using Sydefen.Definitions.CommonDefinitions;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;

using Sydefen.Editor.Definitions.Commands;


namespace Sydefen.Editor.UI.Commands
{
    /// <summary>
    /// Moves one component from ParentID to NewParentID; NewID and the contents of NewIDsToOldIDs
    /// are set only once Do or Redo has run.
    /// </summary>
    public class MoveComponentInsideSolutionCommand : IPageCommand, IEditorCommand
    {
        #region Implementation of IComponentCommand

		PPCID	_ParentID;
		PPCID	_NewParentID;
		PPCID	_ID;
		PPCID	_NewID;
		IEditorCommandFacade _CmdFacade;

		string _Text = string.Empty;
		public MoveComponentInsideSolutionCommand(PPCID CompID, PPCID Parent, PPCID NewParent)
		{
			_ID	= CompID;
			_ParentID = Parent;
			_NewParentID = NewParent;
		}

        public ulong CommandID
        {
            get; set;
        }

		public PPCID ParentID
		{
			get
			{
				return _ParentID;
			}
		}

		public PPCID NewParentID
		{
			get
			{
				return _NewParentID;
			}
		}

		public PPCID ID
		{
			get
			{
				return _ID;
			}
		}
		public PPCID NewID
		{
			get
			{
				return _NewID;
			}
		}
		public bool SingleCommand = true;
		public IEditorCommandFacade CmdFacade
		{
			set
			{
				_CmdFacade = value;
			}
		}

        public string Text
        {
            get
            {
                return _Text;
            }
        }
		/// <summary>
		/// Filled by MoveComponentTo and read by MoveComponentBack. It stays the same instance for
		/// the life of the command, so a caller holding NewIDsToOldIDs sees its contents change
		/// when Redo clears and refills it.
		/// </summary>
		private Hashtable _NewIDsToOldIDs	= new Hashtable();
		public Hashtable NewIDsToOldIDs
		{
			get
			{
				return _NewIDsToOldIDs;
			}
		}
        #endregion

		#region Implementation of IEditorCommand

		public bool Do(EditorCommandSender CmdSender)
		{
			_Text = "Move component to new parent";
			// One notification goes out before the model call and one after it, both with the same
			// sender and undo flag.
			_CmdFacade.OnNotifyApplicationController(CmdSender, this, false);

			// The returned ID is what Undo later passes as the component's current ID, together
			// with _ID as the ID to restore.
			_NewID = ComponentModelFacade.Singleton.MoveComponentTo(_ID, _ParentID, NewParentID, _NewIDsToOldIDs);

			_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);

			return true;
		}

		public bool Undo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.EditorShare, this, true);
			// The arguments run opposite to Do: the current ID comes first, then the ID to
			// restore, then the parent the component is in now and the parent to return it to,
			// plus the table from the move.
			ComponentModelFacade.Singleton.MoveComponentBack(_NewID, _ID, NewParentID, ParentID, _NewIDsToOldIDs);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, true);
			return true;
		}

		public bool Redo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.EditorShare, this, false);
			// The mapping is cleared so that it holds only this move. The new ID
			// returned here is stored in _NewID.
			_NewIDsToOldIDs.Clear();
			_NewID = ComponentModelFacade.Singleton.MoveComponentTo(_ID, ParentID, NewParentID, _NewIDsToOldIDs);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, false);
			return true;
		}

		#endregion
	}

    /// <summary>
    /// Moves several components, each described by a ComponentMoveInfo holding its old ID, old
    /// parent and target parent. The constructor's NewParent is only exposed through NewParentID;
    /// every move uses the parents stored in its own entry.
    /// </summary>
    public class MoveComponentsInsideSolutionCommand : IPageCommand, IEditorCommand
    {
        #region Implementation of IComponentCommand

		/// <summary>
		/// the Command will Move the Components feom the their actual Parents to their Parents now stored in Move Info list !
		/// </summary>
		public ComponentMoveInfoList MoveInfoList { get; set; }
		private readonly PPCID _NewParentID;
        private PPCID	_ID;
		private IEditorCommandFacade _CmdFacade;
		
		string _Text = string.Empty;
		/// <summary>
		/// External use constructor !! will be passed IDs of Components to be Moved (not Copied) An the new one Must be in the Move Info List !.
		/// </summary>
		public MoveComponentsInsideSolutionCommand(ComponentMoveInfoList CompIDs, PPCID NewParent)
		{
			_NewParentID = NewParent;
            MoveInfoList = CompIDs;
		}
		
        public ulong CommandID
        {
            get; set;
        }
		
		public PPCID NewParentID
		{
			get
			{
				return _NewParentID;
			}
		}

		
		public PPCID ID
		{
			get
			{
				return _ID;
			}
		}
		public IEditorCommandFacade CmdFacade
		{
			set
			{
				_CmdFacade = value;
			}
		}

        public string Text
        {
            get
            {
                return _Text;
            }
        }
		private Hashtable _NewIDsToOldIDs	= new Hashtable();
		public Hashtable NewIDsToOldIDs
		{
			get
			{
				return _NewIDsToOldIDs;
			}
		}
        #endregion

		#region Implementation of IEditorCommand

		public bool Do(EditorCommandSender CmdSender)
		{
			_Text = "Move component to new parent";
			_CmdFacade.OnNotifyApplicationController(CmdSender, this, false);

            // Each entry gets its own table, stored in _NewIDsToOldIDs under that component's new
            // ID, so the outer table maps a new ID to an inner table rather than to an old ID. For
            // example, two moved components yield two keys, each holding the table its own
            // MoveComponentTo call filled.
            for (int i = 0; i < MoveInfoList.Count; i++)
            {
                var nTempIDsToOldIDs = new Hashtable();
                // The entry is read, given its NewID and stored back at index i, so the list
                // itself carries the new IDs that Undo reads.
                ComponentMoveInfo info = MoveInfoList[i];
                info.NewID = ComponentModelFacade.Singleton.MoveComponentTo(info.OldID, info.OldParentID, info.NewParentID, nTempIDsToOldIDs);
                MoveInfoList[i] = info;
                _NewIDsToOldIDs[info.NewID] = nTempIDsToOldIDs;
            }
		    
		
			
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);

			return true;
		}

		public bool Undo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.EditorShare, this, true);

		    // Entries are undone in list order, each looking up its own table by NewID; a NewID
		    // with no stored table passes null to MoveComponentBack, since the Hashtable indexer
		    // returns null for a missing key.
		    foreach (var info in MoveInfoList)
		    {
		        var nTempIDsToOldIDs = (Hashtable) _NewIDsToOldIDs[info.NewID];
		        ComponentModelFacade.Singleton.MoveComponentBack(info.NewID, info.OldID, info.NewParentID,
		            info.OldParentID, nTempIDsToOldIDs);
		    }
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, true);
			return true;
		}

		public bool Redo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.EditorShare, this, false);
			// Clearing first drops the tables keyed by the previous run's new IDs, which the fresh
			// moves might not overwrite.
			_NewIDsToOldIDs.Clear();
		    for (int i = 0; i < MoveInfoList.Count; i++)
		    {
		        var nTempIDsToOldIDs = new Hashtable();
		        ComponentMoveInfo info = MoveInfoList[i];
		        info.NewID = ComponentModelFacade.Singleton.MoveComponentTo(info.OldID, info.OldParentID, info.NewParentID,
		            nTempIDsToOldIDs);
		        MoveInfoList[i] = info;
		        _NewIDsToOldIDs[info.NewID] = nTempIDsToOldIDs;
		    }
		    _CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, false);
			return true;
		}

		#endregion
	}
}
