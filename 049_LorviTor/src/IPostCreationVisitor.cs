namespace LorviTor
{
	/// <summary>
	/// visitors may be registered with the logicregistry. they are to be called
	/// once the elements are fully created in the layout, such as having proper
	/// parameters assigned
	/// </summary>
	public interface IPostCreationVisitor
	{
		/// <summary>
		/// Called after the object has been fully set up, parameters included.
		/// </summary>
		void Visit(IElement newElement);
		void Visit(ILink newLink);
	}
}
