namespace LorviTor.SELDATROValidatorInterfaces
{
	/// <summary>
	/// Summary description for IValidatorChain.
	/// </summary>
	public interface IValidatorChain : IValidator
	{
		void Add(IValidator validator);
		void Remove(IValidator validator);
		/// <summary>
		/// Pairs with ResumeValidation; while suspended, checks may be skipped, for example during
		/// a bulk load.
		/// </summary>
		void SuspendValidation();
		void ResumeValidation();
	}
}
