/*
 * Describes a link from an element's out-point to an element's in-point, with its id, owning
 * layout and deletion flag.
 */
namespace LorviTor
{
	/// <summary>
	/// Summary description for ILink.
	/// </summary>
	public interface ILink
	{
		ulong GetId();
		bool IsConnectedTo(IElement element);
		ILayout GetLayout();
		IElement GetInElement();
		IElement GetOutElement();
		IInPoint GetInPoint();
		IOutPoint GetOutPoint();
		bool MarkedAsDeleted();
		bool IsLinkedTo(IElementPoint point);
	}
}
