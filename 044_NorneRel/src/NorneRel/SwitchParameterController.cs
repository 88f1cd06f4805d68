/*
 * Edits a switch element by staging the selector input's inversion flag and, through
 * DataTypeParameterController, the data type. Nothing is applied to the element until Commit. The
 * constructor reads the current inversion, and NegateControl and IsControlNegated work on that
 * copy. Commit compares the copy with the element before sending a validated command.
 */
using System;
using LorviTor;

namespace NorneRel
{
	/// <summary>
	/// This class implements the controll functionality
	/// for a switch element.
	/// </summary>
	public class SwitchParameterController:ParameterControllerBase
	{
		#region CONSTRUCTION

		public SwitchParameterController(IElement theElement):base(theElement)
		{
			_element = theElement;
			// DataType, CanSetDataType and the data type commit all go through this controller.
			_dataTypeController = new DataTypeParameterController(theElement,Definitions.ParameterDefinitions.Switch.ParameterDataTypeName);

			_negateControl = ((IElementPoint)theElement.GetInPoint(Definitions.ParameterDefinitions.Switch.NameOfSelectorIn)).Inverted;
		}
		#endregion

		#region METHODES

		/// <summary>
		/// Commit the changes done to the layout element.
		/// </summary>
		public void Commit()
		{
			// Name and data type are committed before the inversion, so a failed inversion
			// validation throws after those two have already run.
			CommitName();
			_dataTypeController.CommitDataType();

			
			// commit inversions
			IInPoint pointControl = _element.GetInPoint(Definitions.ParameterDefinitions.Switch.NameOfSelectorIn);
			// No command is created when the staged flag equals the element's current one.
			if(_negateControl != pointControl.Inverted)
			{
				IComand cSetNegate = LorviTor.LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(pointControl,_negateControl);
				LorviTor.ComandResult resButton = cSetNegate.Validate();
			
				if (resButton.Result!=LorviTor.ComandResult.ResultEnum.Success)
					throw new LorviTor.ComandResultException(resButton);

				cSetNegate.Do();
			}
		}

		public bool CanSetDataType(System.TypeCode datatype)
		{
			return _dataTypeController.CanSetDataType(datatype);
		}

		public bool IsControlNegated()
		{
			return _negateControl;
		}

		public void NegateControl(bool negated)
		{
			if(_negateControl!=negated)
			{
				_negateControl = negated;
			}
		}
		#endregion
		
		#region PROPERTIES

		/// <summary>
		/// If this value is true the value input and
		/// the output can be changed to another data
		/// type.
		/// </summary>
		public bool IsDataTypeChangeAllowed
		{
			// Data type changes are refused while either value input or the output has a link. The
			// selector input is not checked.
			get
			{
				IInPoint valueInPoint1 = LogicElement.GetInPoint(Definitions.ParameterDefinitions.Switch.NameOfValue1In);
				IInPoint valueInPoint2 = LogicElement.GetInPoint(Definitions.ParameterDefinitions.Switch.NameOfValue2In);
				IOutPoint outPoint = LogicElement.GetOutPoint(Definitions.ParameterDefinitions.Switch.NameOfOut);

				if(valueInPoint1.IsLinked() || valueInPoint2.IsLinked() || outPoint.IsLinked())
				{
					return false;
				}
				else
				{
					return true;
				}

			}
		}
		public System.TypeCode DataType
		{
			get
			{
				return _dataTypeController.DataType;
			}
			set
			{
				_dataTypeController.DataType = value;
			}
		}
		#endregion // PROPERTIES

		#region VARIABLES

		IElement _element;
		bool _negateControl;

		DataTypeParameterController _dataTypeController;

		#endregion
	}
}
