using System.Drawing;

using LorviTor;						// for logic layer interfaces
using LorviTor.SELDATROUndoInterfaces;	// for undo interfaces
using Definitions;							// for specific element types
using SELDATRO.Editor;								// for graphical elements

namespace SELDATRO.Editor.UndoableActions
{
	/// <summary>
	/// Creational undoable action for any graphical element type.
	/// 
	/// Describes the undoable addition of graphical elements to a LayoutGraphic
	/// that represents the editor view for an element.
	/// </summary>
	/// <responsibility>addition (do) of an element and deletion (undo) of an element</responsibility>
	/// <refactoring>To implement GraphicalElement creational undoable actions don't want
	/// the trouble with implementing the datatype for each element type by hand, use
	/// the interpretation of LayoutGraphic.factory as a bridge and shorten the code
	/// by that manner. Additionally, put all the creational classes into a subdirectory
	/// since they contribute to an important island for editing tasks.</refactoring>
	/// <responsibilityHolder>LayoutGraphic</responsibilityHolder>
	/// <scope>
	/// GarroNix, SELDATRO.Definitions, SELDATRO.Editor
	/// </scope>
	internal class UndoActionAddGraphicalElement : IUndoable
	{
		string _name;
		/// <summary>
		/// A non-null value marks the action as executed. Undo and Redo do nothing until Do has
		/// succeeded.
		/// </summary>
		GraphicalElement _newlyCreatedElement;
		LayoutGraphic _controller;
		IElementTemplate _templateToCreateFrom;
		Point _position;

		/// <summary>
		/// Describes the creation of a new graphical element in the main graphical view
		/// 
		/// </summary>
		/// <param name="controller">subscribing LayoutGraphic view for the command</param>
		/// <param name="template">element template to create from</param>
		/// <param name="name">each created element can contain an unique name, pass it here or empty string</param>
		/// <param name="position">position from where to create the element</param>
		internal UndoActionAddGraphicalElement(LayoutGraphic controller, IElementTemplate template, string name, Point position)
		{
			_templateToCreateFrom = template;
			_position = position;
			_controller = controller;
			_name = name;
		}

		/// <summary>
		/// Executes the creation of a new element based on the provided template object.
		/// The actual element will be added to the list of elements which is accessible
		/// through LayoutGraphic.
		/// 
		/// Uses abstract interpretation of LayoutGraphic.factory.
		/// </summary>
		/// <returns>command specific result</returns>
		/// <exception cref="ComandAlreadyExecutedException">when the command has been executed before</exception>
		public ComandResult Do() 
		{
			// Each instance can be done only once. Later changes go through Undo and Redo.
			if (AlreadyExecuted()) throw new ComandAlreadyExecutedException(); 
			
			IAddElementComand addCommand=
				LogicRegistry.LogicComandFactory.CreateAddElementComand(_controller.LogicLayout, _templateToCreateFrom);
			// The add is validated first. An invalid result is returned without adding anything.
			ComandResult ret=addCommand.Validate();
			if(ret.Result==ComandResult.ResultEnum.ResultOK)
			{
				// renaming & post command
				IElement newElement=addCommand.Add();
				// The rename is validated before it is applied.
				IComand renameCommand=LogicRegistry.LogicComandFactory.CreateRenameElementComand(newElement, _name);
				ret=renameCommand.Validate();
				if(ret.Result==ComandResult.ResultEnum.ResultOK)
				{
					renameCommand.Do();
					// Only this fully validated path creates the graphical element and pushes the
					// action. After a failed Do, AlreadyExecuted stays false and nothing is on the
					// undo stack.
					_newlyCreatedElement = _controller.CreateGraphicalElementForLogicElement(newElement);
					// The position must be set before Populate so the element is placed where the
					// user dropped it.
					_newlyCreatedElement.Position = _position;
					_controller.Populate(_newlyCreatedElement);
					// newly added element might have changed the state of the signals,
					// so we got to recalculate them:
					_controller.UpdateLinksConnectorStates();
					// Push this action onto the Undo/Redo stack
					_controller.LogicLayout.UndoManager.Push(this);
				}
				else
				{
					// The rename is invalid: take the already added element out of the layout again.
					IComand deleteCommand = LogicRegistry.LogicComandFactory.CreateDeleteElementComand(newElement);
					deleteCommand.Validate();
					deleteCommand.Do();
				}
			}

			return ret;
		}

		/// <summary>
		/// Completely removes the element created on the previous call to Do().
		///
		/// Uses abstract interpretation of LayoutGraphic.factory.
		/// </summary>
		public void Undo() 
		{
			if (AlreadyExecuted()) 
			{
				// _newlyCreatedElement is kept after removal, so AlreadyExecuted stays true and
				// Redo can reinsert the same instance.
				_controller.RemoveWithoutCommand(_newlyCreatedElement);
				// newly removed element might have changed the state of the signals,
				// so we got to recalculate them:
				_controller.UpdateLinksConnectorStates();
				// inform the subscribers on the change:
				UndoRedoEventRegistry.FireUndoAddElement(_newlyCreatedElement);
			}
		}

		/// <summary>
		/// Completely creates the element created on the previous call to Do() and removed at
		/// Undo().
		/// 
		/// Uses abstract interpretation of LayoutGraphic.factory.
		/// </summary>
		public void Redo() 
		{
			if (AlreadyExecuted()) 
			{
				// Redo reuses the instance kept from Do instead of creating a new element.
				_controller.Populate(_newlyCreatedElement);
				// newly added element might have changed the state of the signals,
				// so we got to recalculate them:
				_controller.UpdateLinksConnectorStates();
				// inform the subscribers on the change:
				UndoRedoEventRegistry.FireRedoAddElement(_newlyCreatedElement);
			}
		}

		/// <summary>
		/// Determines whether this action is in conflict with the specified other.
		/// </summary>
		/// <param name="other"></param>
		/// <returns></returns>
		public bool RedoConflictsWith(IUndoable other)
		{
			// Adding an element never blocks another action's redo.
			return false;
		}

		/// <summary>
		/// Remember whatever we've done: This state lets us once more have a look at the element.
		/// </summary>
		/// <returns>true when the element has been created.</returns>
		private bool AlreadyExecuted()
		{
			if (_newlyCreatedElement!=null) return true;
			return false;
		}

		/// <summary>
		/// Exposure of the element created on construction
		/// (That is an extension of the intended Undoable pattern)
		/// </summary>
		public GraphicalElement NewlyCreatedGraphicalElement
		{
			// This is null until Do has succeeded.
			get { return _newlyCreatedElement; }
		}
	}
}
