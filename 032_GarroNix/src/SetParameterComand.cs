/*
 * Changes a parameter's value as an undoable command. The registered validator may reject the new
 * value. Doing the change saves the current value first, and undo writes that saved value back
 * through the internal parameter interface.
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
	/// Summary description for SetParameterComand.
	/// </summary>
	[Serializable()]
	public class SetParameterComand: AllComands
	{
		private IParameter _parameter;
		private string _value;
		private string _formerValue;

		public SetParameterComand(IParameter parameter, string theValue): base(parameter.Element.GetLayout())
		{
			_parameter = parameter;
			_value = theValue;
		}

		protected override ComandResult SpecializedValidate()
		{
			// With no validator registered, every value is accepted; any result other than good is
			// reported as notActuallyGood with the validator's description.
			if (ValidatorRegistry.Validator == null)
			{
				return new ComandResult(ComandResult.ResultEnum.good, null);
			}

			ValidationResult r = ValidatorRegistry.Validator.CanSetParameterValue(_parameter, _value);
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
			// Saved on each run, so after Undo then Redo the saved value is still the one from
			// before this command, since Undo has just restored it.
			_formerValue = _parameter.Value;
			(_parameter as IParameterInternal).Value = _value;
			return null;
		}

		public override void Undo()
		{
			(_parameter as IParameterInternal).Value = _formerValue;
		}

		public override void Redo()
		{
			SpecializedDo();
		}

		public string Value
		{
			get
			{
				return _value;
			}
		}
	}
}
