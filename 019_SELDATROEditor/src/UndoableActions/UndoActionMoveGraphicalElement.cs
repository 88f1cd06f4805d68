using System.Drawing;

using LorviTor;
using LorviTor.SELDATROUndoInterfaces;

namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// action to be stored on undo stack: moving element across the layout
	/// </summary>
	internal class UndoActionMoveGraphicalElement : IUndoable
	{
		private GraphicalElement _element;
		private Point _oldPosition;
		private Point _positionToMoveTo;
		private LinkRouter _linkRouter = null;
		private LayoutGraphic _controller = null;
		bool _alreadyExecuted = false; 
		/// <summary>
		/// Captures the current position as the undo target at construction, so the action must be
		/// built before the element is moved.
		/// </summary>
		internal UndoActionMoveGraphicalElement(LayoutGraphic controller, 
			GraphicalElement element, Point newPosition)
		{
			_element = element;
			_oldPosition = element.Position;
			_positionToMoveTo = newPosition;
			_controller = controller;
			_linkRouter = new LinkRouter(controller.GraphicElements, controller.GraphicLinks);
		}

		/// <summary>
		/// Can run only once; a second call throws. The flag is set in the finally block, so even a
		/// failed first attempt blocks any retry.
		/// </summary>
		public ComandResult Do()
		{
			try 
			{
				if(!AlreadyExecuted)
				{
					// The position must be set before rerouting, because the links are routed from
					// the element's new location.
					_element.Position = _positionToMoveTo;
					ReRouteLinks();
					//add to undo stack
					_controller.LogicLayout.UndoManager.Push(this);
					//report back
					return new ComandResult(ComandResult.ResultEnum.OK,null);
				} 
				else 
				{
					throw new LorviTor.ComandAlreadyExecutedException();
				}
			}
			finally
			{
				AlreadyExecuted = true;
			}
		}

		public void Undo()
		{
			if(AlreadyExecuted)
			{
				TogglePosition();
				ReRouteLinks();
				UndoRedoEventRegistry.FireUndoMoveElement(_element);
			}			
		}

		public void Redo()
		{
			if(AlreadyExecuted)
			{
				TogglePosition();
				ReRouteLinks();
				UndoRedoEventRegistry.FireRedoMoveElement(_element);
			}
		}

		public bool RedoConflictsWith(IUndoable other)
		{
			return false;
		}

		/// <summary>
		/// Swaps the stored position with the current one, so one method serves both undo and redo.
		/// After an undo, the old-position field holds the moved-to position.
		/// </summary>
		private void TogglePosition()
		{
			//swap pos
			Point tempPos = _element.Position;
			_element.Position = _oldPosition;
			_oldPosition = tempPos;
		}

		private GraphicalElement.InPoint GetGraphicalInPointFromLogicInPoint(IInPoint inPoint)
		{
			GraphicalElement element = GetGraphicalElementOfLogicElement(inPoint.GetElement());
			foreach(GraphicalElement.InPoint point in element.GraphicalInPoints)
			{
				if(point.LogicInPoint == inPoint)
					return point;
			}
			return null;
		}

		private GraphicalElement.OutPoint GetGraphicalOutPointFromLogicOutPoint(IOutPoint outPoint)
		{
			GraphicalElement element = GetGraphicalElementOfLogicElement(outPoint.GetElement());
			foreach(GraphicalElement.OutPoint point in element.GraphicalOutPoints)
			{
				if(point.LogicOutPoint == outPoint)
					return point;
			}
			return null;
		}

		private GraphicalElement GetGraphicalElementOfLogicElement(IElement logicElement)
		{
			foreach(GraphicalElement element in _controller.GraphicElements)
			{
				if(element.LogicElement == logicElement)
					return element;
			}
			return null;
		}

		#region properties
		/// <summary>
		/// which element has been moved
		/// </summary>
		public GraphicalElement MovedElement
		{
			get
			{
				return _element;
			}
		}

		private bool AlreadyExecuted
		{
			get
			{
				return _alreadyExecuted;
			}
			set
			{
				_alreadyExecuted = value;
			}
		}

		#endregion

		/// <summary>
		/// Reroutes every link whose in-point or out-point belongs to the moved element. Then it
		/// refreshes connector states, which can depend on the new routes.
		/// </summary>
		private void ReRouteLinks()
		{
			//get all in-points of element
			foreach(GraphicalLink link in _controller.GraphicLinks)
			{
				//iterate all links, find the ones we need to change
				IInPoint inPoint = link.LogicLink.GetInPoint();
				IOutPoint outPoint = link.LogicLink.GetOutPoint();

				foreach(IInPoint point in _element.LogicElement.GetInPoints())
				{
					//in point of element is found as in point of link?
					if(point == inPoint)
					{
						link.ReRoute();
					}

				}
			}
			
			//get all out-points of element
			foreach(GraphicalLink link in _controller.GraphicLinks)
			{
				//iterate all links, find the ones we need to change
				IOutPoint outPoint = link.LogicLink.GetOutPoint();
				IInPoint inPoint = link.LogicLink.GetInPoint();
				
				foreach(IOutPoint point in _element.LogicElement.GetOutPoints())
				{
					//out point of element is found as out point of link?
					if(point == outPoint)
					{
						link.ReRoute();
					}
					
				}
			}
			// Runs once after all links are rerouted rather than once per link.
			_controller.UpdateLinksConnectorStates();
		}
	}
}
