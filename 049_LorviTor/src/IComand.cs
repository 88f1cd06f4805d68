namespace LorviTor
{
	/// <summary>
	/// Comands wrap layout functionality
	/// </summary>
	public interface IComand
	{
		/// <summary>
		/// Call Validate first; implementations may throw ComandNotValidatedExeption or
		/// ComandAlreadyExecutedException.
		/// </summary>
		void Do();
		/// <summary>
		/// Reports whether Do may proceed; anything other than ok means it should not.
		/// </summary>
		ComandResult Validate();
	}
}
