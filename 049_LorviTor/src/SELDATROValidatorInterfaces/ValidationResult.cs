namespace LorviTor.SELDATROValidatorInterfaces
{
	/// <summary>
	/// Summary description for ValidationResult.
	/// </summary>
	public class ValidationResult
	{
		/// <summary>
		/// Mirrors ComandResult.ResultEnum value for value; keep the two enums in the same order if
		/// one changes.
		/// </summary>
		public enum ResultEnum 
		{
			ok,
			linkToSameElement,
			linkToDifferentPointTypes,
			inPointAlreadyLinked,
			wouldExceedMaximum,
			genericNotValid
		}

		private ResultEnum _result;
		/// <summary>
		/// Kept when the constructor gets a null description, so Description never returns null.
		/// </summary>
		private string _description = "no description available";

		public ValidationResult(ResultEnum result, string description)
		{
			_result = result;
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
