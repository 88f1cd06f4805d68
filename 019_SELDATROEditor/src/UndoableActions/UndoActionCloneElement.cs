using System.Drawing;

using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using LorviTor.SELDATROComand;

using Definitions;


namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// action to be stored on undo stack: cloning an element
	/// </summary>
	internal class UndoActionCloneElement : IUndoable
	{
		private GraphicalElement _elementToClone;
		private GraphicalElement _newlyCreatedElement = null;
		private bool _alreadyExecuted = false;
		private LayoutGraphic _controller;
		private Point _insertionPoint = Point.Empty;

		/// <summary>
		/// Creates the undoable action for undoing a clon operation.
		/// </summary>
		/// <param name="graphic">the currently used graphic</param>
		/// <param name="elementToClone">the element that is to be cloned</param>
		/// <param name="insertionPoint">the point where the clone is to be inserted</param>
		public UndoActionCloneElement(LayoutGraphic graphic, GraphicalElement elementToClone, Point insertionPoint)
		{
			_elementToClone = elementToClone;
			_controller = graphic;
			_insertionPoint = insertionPoint;
		}

		/// <summary>
		/// Undoes the cloning operation.
		/// </summary>
		public void Undo()
		{
			if(_alreadyExecuted)
			{
				_controller.RemoveWithoutCommand(_newlyCreatedElement);	
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireUndoAddElement(_newlyCreatedElement);
			}
		}

		/// <summary>
		/// Checks wether a undo conflicts with an action.
		/// NOT IMPLEMENTED.
		/// </summary>
		/// <param name="other">the undoable to be checked for conflicts</param>
		/// <returns>true it they are conflicting, otherwise false</returns>
		public  bool RedoConflictsWith(IUndoable other)
		{
			return false;
		}

		/// <summary>
		/// Redoes the cloning operation.
		/// </summary>
		public void Redo()
		{
			if(_alreadyExecuted)
			{
				_controller.Populate(_newlyCreatedElement);	
				_controller.UpdateLinksConnectorStates();
				UndoRedoEventRegistry.FireRedoAddElement(_newlyCreatedElement);
			}

		}

		/// <summary>
		/// Executes the cloning operation.
		/// </summary>
		/// <returns>the ComandResult, indicating wether the operation was valid</returns>
		public ComandResult Do()
		{
			if(!_alreadyExecuted)
			{
				IAddElementComand clonedElement = (IAddElementComand)LogicRegistry.LogicComandFactory.CreateCloneElementCommand(_controller.LogicLayout, _elementToClone.LogicElement);
				ComandResult result = clonedElement.Validate();
				if(result.Result == ComandResult.ResultEnum.OK)
				{
					//add the element...									
					IElement newElement = clonedElement.Add();
					//... rename it...
					IComand renComand = LogicRegistry.LogicComandFactory.CreateRenameElementComand(newElement, NameManager.MakeNameUnique(_controller.LogicLayout, _elementToClone.LogicElement.GetName()));
                    result = renComand.Validate();
					if(result.Result == ComandResult.ResultEnum.OK)
					{
						renComand.Do();
						//... set spare parameters...
						//... and set its position
						if(CanSetNumberToNumberOfSource(newElement))
						{
							//get number of source element
							//set number of new element
							IParameter number = GetNumberParameter(newElement);
							string sNumToSet = GetNumberOfSource().ToString();
							IComand setNumComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(number, sNumToSet);
							// A rejected set-number command is ignored, and the clone is still
							// placed and pushed.
							result = setNumComand.Validate();
							if(result.Result == ComandResult.ResultEnum.OK)
							{
								setNumComand.Do();
							}
						}
						_newlyCreatedElement = _controller.CreateGraphicalElementForLogicElement(newElement);
						// Position is set before Populate so the element first appears at the
						// insertion point.
						_newlyCreatedElement.Position = _insertionPoint;
						_controller.Populate(_newlyCreatedElement);
						_controller.UpdateLinksConnectorStates();
						

						//now fill in stack
						_controller.LogicLayout.UndoManager.Push(this);
						_alreadyExecuted = true;
					}
				}
				return result;	
			}
			throw new LorviTor.ComandAlreadyExecutedException();
		}

		/// <summary>
		/// Gets the number-parameter of the given element.
		/// </summary>
		/// <param name="element">the element whose number parameter is to be retrieved</param>
		/// <returns>the number parameter of the given element</returns>
		private IParameter GetNumberParameter(IElement element)
		{
			return element.GetParameter(ParameterDefinitions.ParameterNumberName);
		}

		/// <summary>
		/// Gets the number of the element to be cloned.
		/// </summary>
		/// <returns>the number of the element to be cloned</returns>
		private ulong GetNumberOfSource()
		{
			return GetNumber(this._elementToClone.LogicElement);
		}

		/// <summary>
		/// Gets the number of the given element.
		/// </summary>
		/// <param name="element">the element whose number is to be retrieved</param>
		/// <returns>the number of the given element</returns>
		private ulong GetNumber(IElement element)
		{						
			string sValue = GetNumberParameter(element).Value;
			return System.Xml.XmlConvert.ToUInt64(sValue);
		}
		
		/// <summary>
		/// Checks wether another element with the same number as the element to be cloned exists.
		/// </summary>
		/// <param name="element"></param>
		/// <returns>false if such other element is found, otherwise true</returns>
		private bool CanSetNumberToNumberOfSource(IElement element)
		{
			//get number of source element, which is to be cloned
			ulong number = GetNumberOfSource();
			//iterate all existing elements of layout and check numbers
			foreach(IElement layoutElement in element.GetLayout().GetElements())
			{
				if(GetNumber(layoutElement) == number)
					return false;
			}
			return true;
		}

		#region properties
		public GraphicalElement NewlyCreatedElement
		{
			get
			{
				return _newlyCreatedElement;
			}
		}

		public bool AlreadyExecuted
		{
			get
			{
				return _alreadyExecuted;
			}
		}
		#endregion
	}
}
