/*
 * Creates the model's objects: elements, templates, links, points, parameters, building blocks and
 * layouts. Every element and link is given its ulong id by the caller instead of making one up.
 */
namespace LorviTor
{
	using System;

	/// <summary>
	/// Summary description for ILogicFactory.
	/// </summary>
	public interface ILogicFactory
	{
		IElement CreateElement(IElementTemplate template, ulong id);
		IElement CreateElement(ulong id, Guid idOfTemplate);
		IElementTemplate CreateElementTemplate(Guid id);
		/// <summary>
		/// Links come either from two elements plus point names, or from the two points themselves
		/// in the overload below.
		/// </summary>
		ILink CreateLink(ulong id, IElement outElement, string nameOfOutPoint, IElement inElement, string nameOfInPoint);
		ILink CreateLink(ulong id, IOutPoint outPoint, IInPoint inPoint);
		IBuildingBlocks CreateBuildingBlocks();

		IInPoint CreateInPoint(string sName, ulong lTypeId, bool inverted);
		IOutPoint CreateOutPoint(string sName, ulong lTypeId, bool inverted);

		IInPointTemplate CreateInPointTemplate(string sName, ulong lTypeId);
		IOutPointTemplate CreateOutPointTemplate(string sName, ulong lTypeId);

		ILayout CreateLayout();
		IParameter CreateParameter(string name, string theValue, ParameterType type);
		IParameterTemplate CreateParameterTemplate(string name, string theValue, ParameterType type);
	}
}
