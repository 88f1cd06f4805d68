namespace LorviTor
{
	/// <summary>
	/// Loads layouts from a storage medium
	/// </summary>
	public interface ILayoutLoader
	{
		/// <summary>
		/// Reads a layout from its storage medium; Save writes one back.
		/// </summary>
		ILayout Load();
		void Save(ILayout layout);
	}
}
