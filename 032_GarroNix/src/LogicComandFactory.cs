/*
 * Builds the command objects for layout edits. Each method only passes its arguments to the
 * matching command's constructor and does no checking or execution itself. The add commands come
 * back through their own interfaces; all others come back as plain IComand.
 */
using LorviTor;


namespace GarroNix
{
	public class LogicComandFactory : ILogicComandFactory
	{
		public LogicComandFactory()
		{
		}

		public IAddElementComand CreateAddElementComand(ILayout layout,
			IElementTemplate template)
		{
			return new AddElementComand(layout, template);
		}

		public IComand CreateDeleteElementComand(IElement element)
		{
			return new DeleteElementComand(element);
		}

		public IComand CreateRenameElementComand(IElement element, string name)
		{
			return new RenameElementComand(element, name);
		}

		public IAddLinkComand CreateAddLinkComand(IOutPoint outPoint,
			IInPoint inPoint)
		{
			return new AddLinkComand(outPoint, inPoint);
		}

		public IComand CreateDeleteLinkComand(ILink link)
		{
			return new DeleteLinkComand(link);
		}

		public IComand CreateSetParameterComand(IParameter parameter, string theValue)
		{
			return new SetParameterComand(parameter, theValue);
		}

		public IComand CreateSetPointInversionComand(IElementPoint point, bool invert)
		{
			return new SetPointInversionComand(point, invert);
		}

		/// <summary>
		/// There are two overloads: one takes only the source element, and one also names the
		/// layout the clone is made for.
		/// </summary>
		public IComand CreateCloneElementCommand(IElement sourceElement)
		{
			return new CloneElementCommand(sourceElement);
		}

		public IComand CreateCloneElementCommand(ILayout targetLayout, IElement sourceElement)
		{
			return new CloneElementCommand(targetLayout, sourceElement);
		}
	}
}
