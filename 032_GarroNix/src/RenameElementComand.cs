/*
 * Renames an element as an undoable command. Validation asks the registered validator whether the
 * new name is allowed. Doing the rename first remembers the current name, and undo puts that
 * remembered name back.
 */
using System;
using LorviTor;
using LorviTor.SELDATROUndoInterfaces;
using LorviTor.SELDATROValidatorInterfaces;
using GarroNixInternalInterfaces;
using LoggingFramework;

namespace GarroNix
{
	/// <summary>
	/// Summary description for RenameElementComand.
	/// </summary>
	[Serializable()]
	public class RenameElementComand: AllComands
	{
		private IElement _element;
		private string _name;
		private string _formerName = "";

		public RenameElementComand(IElement element, string name): base(element.GetLayout())
		{
			_element = element;
			_name = name;
		}

		/// <summary>
		/// With no validator registered, every rename passes; any validator result other than good
		/// becomes notActuallyGood with the validator's description.
		/// </summary>
		protected override ComandResult SpecializedValidate()
		{
			if (ValidatorRegistry.Validator == null)
			{
				return new ComandResult(ComandResult.ResultEnum.good, null);
			}

			ValidationResult r = ValidatorRegistry.Validator.CanSetElementName(_element, _name);
			switch (r.Result)
			{
				case ValidationResult.ResultEnum.good:
					return new ComandResult(ComandResult.ResultEnum.good, null);
				case ValidationResult.ResultEnum.notActuallyGood:
					return new ComandResult(ComandResult.ResultEnum.notActuallyGood, r.Description);
				default:
					return new ComandResult(ComandResult.ResultEnum.notActuallyGood, r.Description);
			}
		}

		protected override object SpecializedDo()
		{
			// Captured here rather than in the constructor, so Undo restores the name the element
			// had just before this rename ran.
			_formerName = _element.GetName();
			(_element as IElementInternal).SetName(_name);
			return null;
		}

		public override void Undo()
		{
			(_element as IElementInternal).SetName(_formerName);
		}

		public override void Redo()
		{
			// Repeats the rename without validating again, and captures the former name afresh.
			SpecializedDo();
		}
	}
}
