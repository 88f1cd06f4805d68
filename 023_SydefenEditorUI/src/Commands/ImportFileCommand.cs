/*
 * Imports components into a page or component, from the clipboard when no file path is given or
 * else from a file, as an undoable editor command. Do and Redo call ImportComponents on the
 * component model facade and keep the list of created objects, which Undo deletes. The facade also
 * reports, through an out parameter, whether the paste went from one page to another, and this is
 * stored for PasteFromOnePageToAnother.
 */
using System;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.Commands
{

	/// <summary>
	/// Summary description for ImportFileCommand.
	/// </summary>
	public class ImportFileCommand: IPageCommand
	{
		private PPCIDList _PastedObjects = null;
		string _Text = string.Empty;
		string _FileToPaste;
		bool _PasteFromOnePageToAnother;
		Sydefen.Definitions.Info.PasteInfo _PasteInformation;
		PPCID _ID;
		IEditorCommandFacade _CmdFacade;


		#region constructor
		/// <summary>
		/// ParentID is the target that receives the pasted objects; bAsComponent is only stored in
		/// AsComponent.
		/// </summary>
		public ImportFileCommand(PPCID ParentID, string sFile, Sydefen.Definitions.Info.PasteInfo pi, bool bAsComponent = false)
		{
			_ID = ParentID;
			_FileToPaste = sFile;
			_PasteInformation = pi;
			this.AsComponent = bAsComponent;
		}
		#endregion


		public bool AsComponent
        { get; set; }


		#region Editor Command Members

		public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }
		public ulong CommandID { get; set; }

		public string Text { get { return _Text; } }

		public PPCIDList PastedObjects
		{
			get { return _PastedObjects; }
		}

		public string FileToPaste
		{
			get { return _FileToPaste; }
		}

		public bool PasteFromOnePageToAnother
		{
			get { return _PasteFromOnePageToAnother; }
		}

		public bool Do(EditorCommandSender CmdSender)
		{
			bool bPasted = false;
			// A null path selects the clipboard branch, and that same null is passed on to
			// ImportComponents.
			if (_FileToPaste == null)
			{
				_Text = "External Paste from Clipboard";
				_PastedObjects = ComponentModel.Facade.ComponentModelFacade.Singleton.ImportComponents(_ID, _PasteInformation, _FileToPaste, out _PasteFromOnePageToAnother);
				// A null or empty result makes Do return false without a notification and, unlike
				// the file branch, without a warning.
				if (_PastedObjects != null && _PastedObjects.Count > 0)
				{
					_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
					bPasted = true;
				}
			}
			else if (System.IO.File.Exists(_FileToPaste))
			{
				_Text = "Paste from file: " + _FileToPaste;
				_PastedObjects = ComponentModel.Facade.ComponentModelFacade.Singleton.ImportComponents(_ID, _PasteInformation, _FileToPaste, out _PasteFromOnePageToAnother);
				if (_PastedObjects != null)
				{
					if (_PastedObjects.Count > 0)
					{
						_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
						bPasted = true;
					}
					else
					{
						Sydefen.Definitions.SimpleTrace.Warning("No objects pasted.");
					}
				}
				else
				{
					Sydefen.Definitions.SimpleTrace.Warning("Pasted objects are null");
				}
			}
			else
			{
				// A path that is set but missing on disk throws instead of returning false.
				throw new ArgumentException("File doesnt exist: " + _FileToPaste);
			}
			return bPasted;
		}

		public bool Undo()
		{
			_CmdFacade.OnNotifyApplicationController(EditorCommandSender.Command, this, true);
			ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteComponents(_PastedObjects);
			return true;
		}

		public bool Redo()
		{
			// Redo imports again and replaces the list, so the next Undo deletes the newly created
			// objects.
			_PastedObjects = ComponentModel.Facade.ComponentModelFacade.Singleton.ImportComponents(_ID, _PasteInformation, _FileToPaste, out _PasteFromOnePageToAnother);
			_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);

			return true;
		}
		#endregion

		public PPCID ID
		{
			get { return _ID; }
		}
	}
}
