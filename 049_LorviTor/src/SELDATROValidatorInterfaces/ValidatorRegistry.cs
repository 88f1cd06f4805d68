/*
 * Holds one process-wide validator chain in a static field, read and replaced through Validator;
 * it stays null until set.
 */
namespace LorviTor.SELDATROValidatorInterfaces
{
	/// <summary>
	/// Summary description for ValidatorRegistry.
	/// </summary>
	public class ValidatorRegistry
	{
		static IValidatorChain s_validator;

		public ValidatorRegistry()
		{
		}

		public static IValidatorChain Validator 
		{
			get
			{
				return s_validator;
			}
			set 
			{
				s_validator = value;
			}
		}
	}
}
