using System;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using LorviTor.SELDATROComand;

namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// Action to be stored on the undo stack: deleting a link
	/// </summary>
	internal class UndoActionDeleteLink : IUndoable
	{
		private LayoutGraphic _controller;
		private bool _alreadyExecuted;
		private GraphicalLink _deletedLink;
		internal UndoActionDeleteLink(LayoutGraphic controller, ILink link)
		{
			_controller = controller;
			_deletedLink = GetGraphicalLink(link);
		}

		/// <summary>
		/// The graphical link is removed before validation. If validation fails, it is restored
		/// and no undo entry is pushed.
		/// </summary>
		public ComandResult Do()
		{
			if(!AlreadyExecuted())
			{
				//execute the command that would perform the given operation
				_controller.RemoveWithoutCommand(_deletedLink);

				IComand comand = LogicRegistry.LogicComandFactory.CreateDeleteLinkComand(_deletedLink.LogicLink);
				ComandResult result = comand.Validate();

				if(result.Result == ComandResult.ResultEnum.OK)
				{
					comand.Do();
					_alreadyExecuted = true;
					//now fill in the stack
					_controller.LogicLayout.UndoManager.Push(this);
					_controller.UpdateLinksConnectorStates();
				}
				else
				{
					//validation failed: reestablish the graphical link
					_controller.Populate(_deletedLink);
				}
				return result;
			}
			throw new LorviTor.ComandAlreadyExecutedException();
		}

		public void Undo()
		{
			if(AlreadyExecuted())
			{
				//reestablish the deleted link
				_controller.Populate(_deletedLink);
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireUndoDeleteLink(_deletedLink);
			}
		}

		public void Redo()
		{
		  if(AlreadyExecuted())
			{
				_controller.RemoveWithoutCommand(_deletedLink);
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireRedoDeleteLink(_deletedLink);
			}
		}

		public bool RedoConflictsWith(IUndoable other)
		{
			return false;
		}

		private GraphicalLink GetGraphicalLink(ILink link)
		{
			// Identity match on the logic link; returns null if no graphical link wraps it.
			foreach(GraphicalLink graphicLink in _controller.GraphicLinks)
			{
				if(graphicLink.LogicLink == link)
					return graphicLink;
			}
			return null;
		}

		private bool AlreadyExecuted()
		{
			return _alreadyExecuted;
		}
	}

}
