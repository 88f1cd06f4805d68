/*
 * Receives element and link edits: additions after they are done, deletions before they are
 * carried out.
 */
namespace LorviTor
{
	/// <summary>
	/// Summary description for ICommandListener.
	/// </summary>
	public interface ICommandListener
	{
		void OnPostExecutedAddElement(IElement newElement);
		void OnPreExecutedDeleteElement(IElement willBeDeleted);
		void OnPostExecutedAddLink(ILink newLink);
		void OnPreExecutedDeleteLink(ILink willBeDeleted);
	}
}
