namespace LorviTor
{
	/// <summary>
	/// Factory for all IComand-objects.
	/// 
	/// you may want to overload it, in case you need to provide IComands that are not standard
	/// </summary>
	public interface ILogicComandFactory
	{
		/// <summary>
		/// Commands come from here so a replaced factory can supply its own command types.
		/// </summary>
		IAddElementComand CreateAddElementComand(ILayout layout, IElementTemplate template);

		IComand CreateDeleteElementComand(IElement element);

		IComand CreateRenameElementComand(IElement element, string name);

		IAddLinkComand CreateAddLinkComand(IOutPoint outPoint, IInPoint inPoint);

		IComand CreateDeleteLinkComand(ILink link);

		IComand CreateSetParameterComand(IParameter parameter, string theValue);
		IComand CreateSetPointInversionComand(IElementPoint point, bool invert);

		/// <summary>
		/// Without a target layout, the clone presumably goes into the source element's layout.
		/// </summary>
		IComand CreateCloneElementCommand(IElement sourceElement);
		IComand CreateCloneElementCommand(ILayout targetLayout, IElement sourceElement);
	}
}
