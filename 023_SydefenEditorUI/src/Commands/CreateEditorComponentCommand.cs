/*
 * Creates a new component under a parent page or component, as an undoable editor command. Do asks
 * the component model facade to add a component of the stored type and keeps the ID and name it
 * gets back. Redo passes that same ID and name back in, so the recreated component matches the one
 * Undo deleted by ID. Each method logs exceptions to SimpleTrace and returns false instead of
 * throwing, but Undo throws MemberAccessException when no command facade is set.
 */
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.TypeInfo;
using Sydefen.Definitions.IDs;
using Sydefen.Editor.Definitions.Commands;

namespace Sydefen.Editor.UI.Commands
{
	/// <summary>
	/// Summary description for CreateEditorComponentCommand.
	/// </summary>
	public class CreateEditorComponentCommand : IPageCommand
	{
        #region constructor
        private CreateEditorComponentCommand()
        {

        }
		public CreateEditorComponentCommand(int nX, int nY, PPCID ParentID, IComponentTypeInfo ctp)
		{
			_ParentID = ParentID;
			_OriginX = nX;
			_OriginY = nY;
			_ComponentTypePres = ctp;
		}
		#endregion

		/// <summary>
		/// The position given at construction, exposed through X and Y.
		/// </summary>
		int _OriginX, _OriginY;

        #region getter
		public int X { get { return _OriginX; } }

		public int Y { get { return _OriginY; } }
		#endregion

		IComponentTypeInfo _ComponentTypePres = null;
		PPCID _ID;
		PPCID _ParentID;

		public PPCID ID { get { return _ID; } }
		public PPCID ParentID { get { return _ParentID; } }

		string _Text = string.Empty;
		string _ComponentName = string.Empty;

		IEditorCommandFacade _CmdFacade;

        #region EditorCommand Members
		public ulong CommandID { get; set; }
		public string Text { get { return _Text; } }

		public IEditorCommandFacade CmdFacade { set { _CmdFacade = value; } }

		public IComponentTypeInfo ComponentTypePres { get { return _ComponentTypePres; } }

        public string ComponentName
        {
            get{ return _ComponentName;}
        }

		public bool Do(EditorCommandSender CmdSender)
		{
			bool bSuccess = false;

			try
			{
				_ID = ComponentModel.Facade.ComponentModelFacade.Singleton.AddNewComponentConglomerate(_ParentID, _ComponentTypePres);
				SydefenComponent gc = ComponentModel.Facade.ComponentModelFacade.Singleton.GetComponent(_ID);
				// When GetComponent finds nothing, no text is set, no notification is raised and
				// Do returns false.
				if (gc != null)
				{
                    _ComponentName = gc.Name;
					_Text = string.Format("Create component {0} of type {1} with ID: {2}", gc.Name, _ComponentTypePres.ComponentTypeName, gc.ID);

					_CmdFacade.OnNotifyApplicationControllerAfterCommand(CmdSender, this,false);
					bSuccess = true;
				}
			}
			catch (System.Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
			return bSuccess;
		}

		public bool Undo()
		{
			bool bSuccess = false;

			if (_CmdFacade != null)
			{
				try
				{
					// Listeners are told before the deletion, while the component still exists,
					// and again afterwards through the after-command call.
					_CmdFacade.OnNotifyApplicationController(EditorCommandSender.Command, this, true);
					ComponentModel.Facade.ComponentModelFacade.Singleton.DeleteComponentConglomerate(ID);
					_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, true);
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

		public bool Redo()
		{
			bool bSuccess = false;

			try
			{
				// Reuses the ID and name recorded by Do, so the component created here gets the
				// same identity as the first one.
				ComponentModel.Facade.ComponentModelFacade.Singleton.AddNewComponentConglomerate(_ParentID, _ID, _ComponentName, _ComponentTypePres);
				
				_Text = string.Format("Create component {0} of type {1} with ID: {2}", _ComponentName, _ComponentTypePres.ComponentTypeName, _ID);

				_CmdFacade.OnNotifyApplicationControllerAfterCommand(EditorCommandSender.Command, this, false);
				bSuccess = true;
			}
			catch (System.Exception ex)
			{
				Sydefen.Definitions.SimpleTrace.Error(ex.ToString());
			}
			return bSuccess;
		}


		#endregion
	}
}
