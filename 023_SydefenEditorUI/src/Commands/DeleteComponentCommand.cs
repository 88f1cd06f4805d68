/*
 * Deletes a set of components as an undoable editor command. Do serializes the components to a
 * string before deleting them, and Undo restores them from that string, so the serialization has
 * to come first. Do and Redo notify listeners both before and after the deletion. All three
 * methods log exceptions to SimpleTrace and return false, while Do and Redo throw
 * MemberAccessException if no command facade was set.
 */
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for DeleteComponentCommand.
	/// </summary>
	public class DeleteComponentCommand : IPageCommand
	{
		#region constructor
		public DeleteComponentCommand(PPCIDList componentIDs)
		{
			_ComponentIDs = componentIDs;
		}
		#endregion


		PPCIDList _ComponentIDs;
		PPCID _ID;
		public PPCIDList ComponentIDs { get { return _ComponentIDs; } }
		public PPCID ID { get { return _ID; } }
		string _Text = string.Empty;
		string _XmlRepresentation = string.Empty;

		IEditorCommandFacade _CmdFacade;

        #region EditorCommand members
		public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }

		public ulong CommandID { get; set; }

		public string Text { get { return _Text; } }

		public string XmlRepresentation
		{
			get { return _XmlRepresentation; }
		}

		public bool Do(EditorCommandSender CmdSender)
		{
			bool bSuccess = false;

			if (_CmdFacade != null)
			{
				try
				{
					// Text is set before the first notification so that listeners already see a
					// description during that call.
					_Text = string.Format("Delete component(s)");
					_CmdFacade.OnNotifyApplicationController(CmdSender, this, false);

					// If serialization throws, the catch skips DeleteComponents, so nothing is
					// deleted and Do returns false.
					_XmlRepresentation = ComponentModel.Facade.ComponentModelFacade.Singleton.SerializeToString(_ComponentIDs);
					ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteComponents(_ComponentIDs);
					_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this, false);
					bSuccess = true;
				}
				catch (System.Exception ex)
				{
					Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				}
			}
			else
			{
				throw new System.MemberAccessException("Command Facade is null.");
			}
			return bSuccess;
		}

		public bool Undo()
		{
			bool bSuccess = false;

			try
			{
				// Rebuilds the components from the string saved by Do. Redo never refreshes it, so
				// it still holds the state captured by the first Do.
				ComponentModel.Facade.ComponentModelFacade.Singleton.RestoreFromString(_XmlRepresentation);
				_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
				bSuccess = true;
			}
			catch (System.Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
			return bSuccess;
		}

		public bool Redo()
		{
			bool bSuccess = false;
			if (_CmdFacade != null)
			{
				try
				{
					_CmdFacade.OnNotifyApplicationController(EditorCommandSender.Command, this, false);
					ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteComponents(_ComponentIDs);
					_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
					bSuccess = true;
				}
				catch (System.Exception ex)
				{
					Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
				}
			}
			else
			{
				throw new System.MemberAccessException("Command Facade is null.");
			}

			return bSuccess;
		}
		#endregion

	}
}
