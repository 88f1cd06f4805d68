/*
 * Describes a layout: its elements and links, each looked up by ulong id, the links of one
 * element, a count of elements per template Guid, and its undo manager.
 */
namespace LorviTor
{
	using System.Collections;
	using LorviTor.SELDATROUndoInterfaces;

	/// <summary>
	/// Summary description for ILayout.
	/// </summary>
	public interface ILayout
	{
		ICollection GetElements();
		ICollection GetLinks();

		bool HasLink(ulong id);
		ILink GetLink(ulong id);

		bool HasElement(ulong id);
		IElement GetElement(ulong id);

		ICollection GetLinks(IElement forThis);
		ulong NumberOfElementsWithTemplateId(System.Guid idOfElementTemplate);
		IUndoManager UndoManager
		{
			get;
		}
	}
}
