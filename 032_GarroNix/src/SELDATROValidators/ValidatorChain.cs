/*
 * Puts several validators behind the single IValidator interface. Each check asks every registered
 * validator in turn and returns the first result that is not OK, or returns OK when all pass or
 * none are registered. A suspension flag is set by SuspendValidation and cleared by
 * ResumeValidation. While it is set, every check returns OK with the message "validation
 * suspended" without calling any validator.
 */
using System.Collections;
using LorviTor.SELDATROValidatorInterfaces;
using LorviTor;
using GarroNix.SELDATROValidators;

namespace GarroNix.SELDATROValidators
{
	public class ValidatorChain : IValidatorChain, IValidator
	{
		/// <summary>
		/// Validators are keyed by GetHashCode, so Add ignores a validator whose hash code is
		/// already a key, and Remove drops whichever entry has that key. Hashtable enumeration
		/// order is unspecified, so validators do not necessarily run in the order they were added.
		/// </summary>
		private Hashtable	_validators = new Hashtable();

		private bool	_suspendValidation = false;

		public ValidatorChain()
		{
		}


		#region Implementation of ILinkVAlidator

		public void Add(IValidator validator)
			{
			if(_validators.ContainsKey(validator.GetHashCode()) == false)
				_validators.Add(validator.GetHashCode(), validator);
		}

		public void Remove(IValidator validator)
			{
			if(_validators.ContainsKey(validator.GetHashCode()) == true)
				_validators.Remove(validator.GetHashCode());
		}

		#endregion

		#region Implementation of IValidator

		/// <summary>
		/// With a chain holding Validator, linking two points of different types returns that
		/// validator's POINTS_DIFFERENT_TYPE result unchanged, and any validators not yet asked are
		/// skipped.
		/// </summary>
		public ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint)
			{
			if(this.ValidationSuspended == true)
				return new ValidationResult(ValidationResult.ResultEnum.OK, "validation suspended");

			foreach(IValidator validator in _validators.Values)
				{
				ValidationResult	result = validator.CanBeLinked(outPoint, inPoint);
				if(result.Result != ValidationResult.ResultEnum.OK)
					{
					return result;
					}
				}

			return new ValidationResult(ValidationResult.ResultEnum.OK, null);
			}

		public ValidationResult CanSetParameterValue(IParameter parameter, string theValue)
			{
			if(this.ValidationSuspended == true)
				return new ValidationResult(ValidationResult.ResultEnum.OK, "validation suspended");

			foreach(IValidator validator in _validators.Values)
				{
				ValidationResult	result = validator.CanSetParameterValue(parameter, theValue);
				if(result.Result != ValidationResult.ResultEnum.OK)
					{
					return result;
					}
				}

			return new ValidationResult(ValidationResult.ResultEnum.OK, null);
			}

		public ValidationResult CanAddElement(ILayout layout, IElementTemplate template)
			{
			if(this.ValidationSuspended == true)
				return new ValidationResult(ValidationResult.ResultEnum.OK, "validation suspended");

			foreach(IValidator validator in _validators.Values)
				{
				ValidationResult	result = validator.CanAddElement(layout, template);
				if(result.Result != ValidationResult.ResultEnum.OK)
					{
					return result;
					}
				}

			return new ValidationResult(ValidationResult.ResultEnum.OK, null);
			}

		public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
			{
			if(this.ValidationSuspended == true)
				return new ValidationResult(ValidationResult.ResultEnum.OK, "validation suspended");

			foreach(IValidator validator in _validators.Values)
				{
				ValidationResult	result = validator.CanSetPointInversion(point, inverted);
				if(result.Result != ValidationResult.ResultEnum.OK)
					{
					return result;
					}
				}

			return new ValidationResult(ValidationResult.ResultEnum.OK, null);
			}

		public ValidationResult CanSetElementName(IElement element, string name)
			{
			if(this.ValidationSuspended == true)
				return new ValidationResult(ValidationResult.ResultEnum.OK, "validation suspended");

			foreach(IValidator validator in _validators.Values)
				{
				ValidationResult	result = validator.CanSetElementName(element, name);
				if(result.Result != ValidationResult.ResultEnum.OK)
					{
					return result;
					}
				}

			return new ValidationResult(ValidationResult.ResultEnum.OK, null);
			}

		/// <summary>
		/// Suspension lasts until ResumeValidation. Calls do not nest, so one ResumeValidation ends
		/// any number of SuspendValidation calls.
		/// </summary>
		public void SuspendValidation()
			{
			_suspendValidation = true;
			}
		
		public void ResumeValidation()
			{
			_suspendValidation = false;
			}

		public bool ValidationSuspended 
			{
			get { return _suspendValidation; }
			}

		#endregion
	}
}
