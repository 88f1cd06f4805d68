/*
 * Records adding a link from a logic out point to a logic in point as an undoable action. Do
 * creates and validates the logic add-link command, builds the matching GraphicalLink on the
 * LayoutGraphic and pushes the action onto the layout's undo manager. Undo and Redo then remove
 * and re-add that same GraphicalLink object. The lookup helpers map logic elements and points to
 * their graphical counterparts by reference equality over the controller's collections.
 */
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;

using Definitions;


namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// action to be stored on undo stack: adding a link to the layout
	/// </summary>
	internal class UndoActionAddGraphicalLink : IUndoable
	{
		private LinkRouter _linkRouter = null;
		private IInPoint _inPoint;
		private IOutPoint _outPoint;
		private bool _alreadyExecuted;
		private GraphicalLink _link;
		private LayoutGraphic _controller;

		/// <summary>
		/// The router is built over the controller's current element and link collections and is
		/// handed to the GraphicalLink created in Do.
		/// </summary>
		internal UndoActionAddGraphicalLink(LayoutGraphic controller, 
			IInPoint inPoint,IOutPoint outPoint)
		{
			_inPoint = inPoint;
			_outPoint = outPoint;
			_controller = controller;
			_linkRouter = new LinkRouter(controller.GraphicElements, controller.GraphicLinks);
		}

		/// <summary>
		/// The action is pushed before validation, and _alreadyExecuted is set whatever the
		/// validation result, so any second call throws ComandAlreadyExecutedException; the
		/// command's result is returned to the caller unchanged.
		/// </summary>
		public ComandResult Do()
		{
			if(!_alreadyExecuted)
			{
				_controller.LogicLayout.UndoManager.Push(this);

				//add the logic link and return its number
				IAddLinkComand linkComand = LogicRegistry.LogicComandFactory.CreateAddLinkComand(_outPoint, _inPoint);
				ComandResult comandResult = linkComand.Validate();
				//link things up
				if(comandResult.Result == ComandResult.ResultEnum.OK)
				{
					ILink link = linkComand.Add();
					CreateGraphicalLink(link);
					_controller.UpdateLinksConnectorStates();
				}

				_alreadyExecuted = true;

				return comandResult;
			}
			throw new LorviTor.ComandAlreadyExecutedException();
		}

		public void Undo()
		{
			if(_alreadyExecuted)
			{
				_controller.RemoveWithoutCommand(_link);
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireUndoAddLink(_link);
			}
		}

		public void Redo()
		{
			if(_alreadyExecuted)
			{
				_controller.Populate(_link);
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireRedoAddLink(_link);
			}
		}

		public bool RedoConflictsWith(IUndoable other)
		{
			return false;
		}

		/// <summary>
		/// Finds the graphical element owning each end of the new logic link, then the graphical
		/// points on them matching the stored _inPoint and _outPoint; the link is added to the
		/// controller before ReRoute lays out its path.
		/// </summary>
		private void CreateGraphicalLink(ILink link)
		{
			GraphicalElement inElement = GetElementOfLogicElement(link.GetInElement());
			GraphicalElement outElement = GetElementOfLogicElement(link.GetOutElement());
			GraphicalElement.InPoint inPoint = GetGraphicalInPoint(inElement);
			GraphicalElement.OutPoint outPoint = GetGraphicalOutPoint(outElement);     
			_link = new GraphicalLink(link, inPoint, outPoint, _linkRouter);
			_controller.Populate(_link);
			_link.ReRoute();
		}

		/// <summary>
		/// Returns the first in point whose LogicInPoint is the same object as _inPoint, or null
		/// when none matches; GetGraphicalOutPoint and GetElementOfLogicElement follow the same
		/// pattern.
		/// </summary>
		private GraphicalElement.InPoint  GetGraphicalInPoint(GraphicalElement graphicElement)
		{
			foreach(GraphicalElement.InPoint point in graphicElement.GraphicalInPoints)
			{
				if(point.LogicInPoint == _inPoint)
					return point;
			}
			return null;
		}

		private GraphicalElement.OutPoint GetGraphicalOutPoint(GraphicalElement graphicElement)
		{
			foreach(GraphicalElement.OutPoint point in graphicElement.GraphicalOutPoints)
			{
				if(point.LogicOutPoint == _outPoint)
					return point;
			}
			return null;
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

	}
}
