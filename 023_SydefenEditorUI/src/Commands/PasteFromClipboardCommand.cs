/*
 * Pastes components from clipboard text below a parent page or component as an undoable editor
 * command. Do reads the clipboard once and keeps the text in PastedString, so Redo pastes the same
 * content even if the clipboard has changed since. The paste itself is done by the component model
 * facade, which also reports whether it went from one page to another. Undo deletes the IDs
 * recorded in PastedObjects, and Redo replaces them with the IDs of the new paste.
 */
using System;
using System.Windows.Forms;

using Sydefen.Editor.Definitions.Commands;
using Sydefen.Definitions;
using Sydefen.Definitions.Constants;
using Sydefen.Definitions.CommonDefinitions;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.IDs;
using Sydefen.ComponentModel.Facade;

namespace Sydefen.Editor.UI.Commands
{
    public class PasteFromClipboardCommand : IPageCommand
    {
        #region Implementation of IComponentCommand

		PPCIDList	_PastedObjects;
		PasteInfo	_PasteInformation;
		bool	_PasteFromOnePageToAnother;
		

		PPCID		_ID;
		string _Text = string.Empty;
		string _PastedString = string.Empty;
		public PasteFromClipboardCommand(PPCID ParentID, PasteInfo pi)
		{
			_ID			= ParentID;
			_PasteInformation	= pi;
		}

        public ulong CommandID
        {
            get; set;
        }

        public string Text
        {
            get
            {
                return _Text;
            }
        }

		public PPCIDList	PastedObjects
		{
			get
			{
				return _PastedObjects;
			}
		}

		public PasteInfo PasteInformation
		{
			get
			{
				return _PasteInformation;
			}
		}

		public string PastedString
		{
			get
			{
				return _PastedString;
			}
		}
		public bool PasteFromOnePageToAnother
		{
			get
			{
				return _PasteFromOnePageToAnother;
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
        #endregion

		#region IComponentCommand Members
		/// <summary>
		/// Returns true only when at least one object was pasted, and only then notifies the
		/// application controller. A clipboard without text, or with empty text, throws
		/// ArgumentException; a null or empty paste result only logs a warning and returns false.
		/// Windows Forms requires the Clipboard calls to run on an STA thread.
		/// </summary>
		public bool Do(EditorCommandSender CmdSender)
		{
			bool bRetVal = false;
			if ( Clipboard.ContainsText() )
			{
				_Text = string.Format("Paste {0} times from clipboard", _PasteInformation.PasteNTimes );
				_PastedString = Clipboard.GetText();
				if ( ! string.IsNullOrEmpty(_PastedString) )
				{

					_PastedObjects = ComponentModelFacade.Singleton.PasteFromString(ID, _PasteInformation, _PastedString, false, out _PasteFromOnePageToAnother);
					if (_PastedObjects != null)
					{
						if (_PastedObjects.Count > 0)
						{
							_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
							bRetVal = true;
						}
						else
						{
							SimpleTrace.Warning("No objects pasted.");
						}
					}
					else
					{
						SimpleTrace.Warning("Pasted objects are null");
					}
				}
				else
				{
					throw new ArgumentException("Clipboard is empty or the application doesnt have enough memory to retrieve the clipboard data.");
				}
			}
			else
			{
				throw new ArgumentException("Wrong clipboard format.");
			}
			return bRetVal;
		}

		public bool Undo()
		{
			// The notification goes out before DeleteComponents is called, so listeners are told
			// while the pasted objects are still in the model.
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.EditorShare, this, true);
			ComponentModelFacade.Singleton.DeleteComponents(_PastedObjects);
			return true;
		}

		public bool Redo()
		{
			// PastedObjects is overwritten with the new IDs, so a later Undo deletes the objects
			// created by this Redo rather than those from the first paste.
			_PastedObjects = ComponentModelFacade.Singleton.PasteFromString(ID, _PasteInformation, _PastedString, false, out _PasteFromOnePageToAnother);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.EditorShare, this, false);
			return true;
		}
		#endregion
		IEditorCommandFacade _CmdFacade;
	}
}
