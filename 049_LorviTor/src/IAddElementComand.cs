namespace LorviTor
{
	/// <summary>
	/// adds an element to a layout
	/// </summary>
	public interface IAddElementComand : IComand
	{
		/// <summary>
		/// Returns the element that was created, so callers get the new object after it runs.
		/// </summary>
		IElement Add();
	}
}
