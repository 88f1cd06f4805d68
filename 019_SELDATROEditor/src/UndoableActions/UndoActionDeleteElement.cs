/*
 * Records deleting an element as an undoable action on the LayoutGraphic. Do validates the logic
 * delete command and, only when it is OK, first deletes every link touching the element through
 * its own UndoActionDeleteLink, then removes the graphical element, pushes this action and finally
 * runs the logic delete. Undo re-adds the same GraphicalElement object and Redo removes it again;
 * the links come back through their own undo entries, not through this action.
 */
using System.Collections;

using LorviTor;
using LorviTor.SELDATROComand;
using LorviTor.SELDATROUndoInterfaces;


namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// action to be stored on undo stack: deleting an element
	/// </summary>
	internal class UndoActionDeleteElement : IUndoable
	{
		private GraphicalElement _elementToDelete;
		private bool _alreadyExecuted = false;
		private LayoutGraphic _controller;
		/// <summary>
		/// The graphical element is resolved once here by reference search, so it must already be
		/// shown in the controller; otherwise the field stays null.
		/// </summary>
		internal UndoActionDeleteElement(LayoutGraphic controller, IElement element)
		{
			_controller = controller;
			_elementToDelete = GetElementOfLogicElement(element);
		}

		public ComandResult Do()
		{
			if(!AlreadyExecuted())
			{
				IComand deleteComand = LogicRegistry.LogicComandFactory.CreateDeleteElementComand(_elementToDelete.LogicElement);
				ComandResult cr = deleteComand.Validate();
				if(cr.Result == ComandResult.ResultEnum.OK)
				{
					// Links are deleted first, each pushing its own undo entry, so they sit on the
					// undo stack before this action.
					RemoveAffectedLinks();
					_controller.RemoveWithoutCommand(_elementToDelete);
					_controller.UpdateLinksConnectorStates();

					//connect to the undo mechanism
					_controller.LogicLayout.UndoManager.Push(this);

					deleteComand.Do();
					_alreadyExecuted = true;
				}
				return cr;
			}
			throw new LorviTor.ComandAlreadyExecutedException();
		}

		public void Undo()
		{
			if(AlreadyExecuted())
			{
				//reestablish graphical element
				_controller.Populate(_elementToDelete);
				IElement element = _elementToDelete.LogicElement;
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireUndoDeleteElement(_elementToDelete);
			}
		}

		public void Redo()
		{
			if(AlreadyExecuted())
			{
				_controller.RemoveWithoutCommand(_elementToDelete);
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireRedoDeleteElement(_elementToDelete);
			}

		}

		public bool RedoConflictsWith(IUndoable other)
		{
			return false;
		}

		/// <summary>
		/// Matching links are collected in a first pass and deleted only after the foreach over
		/// GraphicLinks ends, since each deletion removes a link from the controller. For example,
		/// an element wired to two links queues both, then two UndoActionDeleteLink actions run in
		/// that order.
		/// </summary>
		private void RemoveAffectedLinks()
		{
			Queue linkQueue = new Queue();
			IElement ie = this._elementToDelete.LogicElement;
			foreach(GraphicalLink graphicLink in _controller.GraphicLinks)
			{
				//affecty means here: element is part of the link
				if(IsLinkOfElement(graphicLink.LogicLink, ie))
				{
					linkQueue.Enqueue(graphicLink);
				}
			}
			while(linkQueue.Count > 0)
			{
				UndoActionDeleteLink undoLinkremove = new UndoActionDeleteLink(_controller, ((GraphicalLink)linkQueue.Dequeue()).LogicLink);
				undoLinkremove.Do();
			}
		}

		private bool IsLinkOfElement(ILink link, IElement element)
		{
			if(link.GetInElement() == element || link.GetOutElement() == element)
				return true;
			return false;
		}
		private GraphicalElement GetElementOfLogicElement(IElement element)
		{
			foreach(GraphicalElement graphElement in _controller.GraphicElements)
			{
				if(graphElement.LogicElement == element)
					return graphElement;
			}
			return null;
		
		}

		private bool AlreadyExecuted()
		{
			return _alreadyExecuted;
		}

	}	
}
