/*
 * Imports a makro file as components below a parent page or component, as one editor command. The
 * constructor keeps the parent ID, the makro info and its file name. Do checks that the file
 * exists, asks the component model facade to import it and notifies the application controller
 * through the command facade when anything was created. CmdFacade must therefore be set before Do
 * runs. Undo and Redo do nothing and return false.
 */
using System;
using System.IO;
using System.Windows.Forms;

using Sydefen.Editor.Definitions.Commands;
using Sydefen.Editor.Definitions.Constants;
using Sydefen.Definitions;
using Sydefen.Definitions.CommonDefinitions;
using Sydefen.ComponentModel.Facade;
using Sydefen.Definitions.Info;
using Sydefen.Definitions.MakroPanel;
using Sydefen.Definitions.IDs;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Expect complete filename + path of makro to import.
	/// Import the makro as components below the given parent.
	/// </summary>
	public class CreateEditorMakroCommand : IPageCommand
	{
		/// <summary>
		/// The file name is read from mci once, here, so Do always imports the file named at
		/// construction; the info object is kept for its Name, which goes into Text.
		/// </summary>
		public CreateEditorMakroCommand(int nX, int nY, PPCID ParentID, MakroComponentInfo mci)
		{
			_ID	= ParentID;
			_OriginX	= nX;
			_OriginY	= nY;
			_MakroFile = mci.FileName;
			_MakroInfo = mci;
		}
		#region Implementation of IEditorCommand

		PPCID _ID;
		int		_OriginX;
		int		_OriginY;
		string _Text = string.Empty;
		private string _ComponentName = string.Empty;
		MakroComponentInfo _MakroInfo;
		public PPCID ID
		{
			get
			{
				return _ID;
			}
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

		public string ComponentName
		{
			get
			{
				return _ComponentName;
			}
		}

		PPCIDList	_PastedObjects;
		public PPCIDList PastedObjects
		{
			get
			{
				return _PastedObjects;
			}
		}

		string	_MakroFile;
		public string MakroFile
		{
			get
			{
				return _MakroFile;
			}
		}

		bool	_PasteFromOnePageToAnother;
		public bool PasteFromOnePageToAnother
		{
			get
			{
				return _PasteFromOnePageToAnother;
			}
		}

		IEditorCommandFacade _CmdFacade;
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
		/// Returns true only when the import produced at least one object, and only then notifies
		/// the application controller. A null or empty result logs a warning and returns false. A
		/// missing file throws ArgumentException before the model is touched, leaving Text and
		/// PastedObjects as they were.
		/// </summary>
		public bool Do(EditorCommandSender CmdSender)
		{
			bool bRetVal = false;
			if ( File.Exists(_MakroFile) )
			{
				_Text = string.Format("Import Makro: {0}", _MakroInfo.Name);
				// Each import is a single paste marked as a makro import; the returned ID list is
				// stored in PastedObjects, where the notified listeners can read it through this
				// command.
				_PastedObjects = ComponentModelFacade.Singleton.ImportMakro(_ID, _MakroFile, 
					new PasteInfo() {IsMakroImport = true, nX = -1, nY = -1, NetCopyOptions = NetCopyOptions.NewAndCreateDuringRuntime, PasteNTimes = 1});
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
				throw new ArgumentException("File doesnt exist: " + _MakroFile);
			}
			return bRetVal;
		}

		public bool Redo()
		{
			return false;
		}

		public bool Undo()
		{
			return false;
		}
		#endregion
	}
}
