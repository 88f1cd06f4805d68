/*
 * Carries a validator's verdict as an enum value plus a text, both fixed at construction; the
 * one-argument constructor leaves the default text.
 */
namespace LorviTor.SELDATROValidatorInterfaces
{
	/// <summary>
	/// Summary description for ValidationResult.
	/// </summary>
	public class ValidationResult
	{
		/// <summary>
		/// The base members are 0 to 5, matching ComandResult.ResultEnum member for member, so
		/// casting between the two keeps the same name. Each alias equals a base member:
		/// Disallowed, DisallowedAndFixable and NOT_TO_BE_SET_BUT_CAN_BE_HANDLED are all
		/// genericNotValid (5), so comparisons cannot tell them apart.
		/// </summary>
		public enum ResultEnum 
		{
			ok,
			linkToSameElement,
			linkToDifferentPointTypes,
			inPointAlreadyLinked,
			wouldExceedMaximum,
			genericNotValid,
			// the names the validators and commands use for the same results
			OK = ok, Ok = ok, Success = ok, Valid = ok, good = ok, VALIDATION_GRANTED_WITH_NO_EVENTS = ok,
			InValid = linkToSameElement, SAME_ELEMENT = linkToSameElement,
			Coerced = linkToDifferentPointTypes, POINTS_DIFFERENT_TYPE = linkToDifferentPointTypes,
			DoesAlreadyExist = inPointAlreadyLinked, ALREADY_LINKED = inPointAlreadyLinked,
			Warning = wouldExceedMaximum, ParameterValueError = wouldExceedMaximum,
			Error = genericNotValid, notActuallyGood = genericNotValid, Disallowed = genericNotValid,
			DisallowedAndFixable = genericNotValid, NOT_TO_BE_SET_BUT_CAN_BE_HANDLED = genericNotValid
		}

		private ResultEnum _result;
		private string _description = "no description available";

		public ValidationResult(ResultEnum result) : this(result, null)
		{
		}

		public ValidationResult(ResultEnum result, string description)
		{
			_result = result;
			// A null description keeps the default text.
			if(description != null)
			{
				_description = description;
			}
		}


		public ResultEnum Result 
		{
			get
			{
				return _result;
			}
		}

		public string Description 
		{
			get
			{
				return _description;
			}
		}
	}
}
