namespace LorviTor
{
	/// <summary>
	/// Loads a bunch of ElementTemplates and returns them
	/// </summary>
	public interface ITemplateLoader
	{
		/// <summary>
		/// Reads the template set from storage; Save writes the same shape back.
		/// </summary>
		IBuildingBlocks Load();
		void Save(IBuildingBlocks buildingblocks);
	}
}
