namespace LorviTor
{
	using System.Collections;

	/// <summary>
	/// Summary description for IBuildingBlocks.
	/// </summary>
	public interface IBuildingBlocks
	{
		ICollection GetElementTemplates();
		/// <summary>
		/// Adds a template to this set of building blocks.
		/// </summary>
		void Populate(IElementTemplate addElement);
		/// <summary>
		/// test if a template with the id is known
		/// </summary>
		bool HasTemplate(System.Guid id);

		/// <summary>
		/// returns the template with the id
		/// 
		/// if none can be found, it'll return an unkown templates, with all inpoints and out points unknown
		/// </summary>
		IElementTemplate GetTemplate(System.Guid id);
	}
}
