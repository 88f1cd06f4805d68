/*
 * Carries a command's outcome as an enum value plus a text, both set at construction and readable
 * only afterwards.
 */
namespace LorviTor
{
	public class ComandResult
	{
		/// <summary>
		/// The base members are 0 to 5, and each alias below takes one of those values, so Success
		/// == ok and Error == notActuallyGood.
		/// </summary>
		public enum ResultEnum 
		{
			ok,
			linkToSameElement,
			linkToDifferentPointTypes,
			inPointAlreadyLinked,
			wouldExceedMaximum,
			genericNotValid,
			// the names the commands and editors use for the same results
			OK = ok, Ok = ok, ResultOK = ok, Success = ok, SUCCESS = ok, Yes = ok, good = ok,
			InValid = linkToSameElement,
			Coerced = linkToDifferentPointTypes,
			DoesAlreadyExist = inPointAlreadyLinked,
			Warning = wouldExceedMaximum,
			Error = genericNotValid, notActuallyGood = genericNotValid
		}

		private ResultEnum _result;
		private string _description = "no description available";

		public ComandResult(ResultEnum result, string description)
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
