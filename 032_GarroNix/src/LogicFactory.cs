using System;
using LorviTor;


namespace GarroNix
{
	public class LogicFactory : ILogicFactory
	{
		public LogicFactory()
		{
		}


		/// <summary>
		/// Creates an element from a template.
		/// </summary>
		/// <param name="template">template the element is created from</param>
		/// <param name="id">Unique id for the element</param>
		/// <returns>The new element</returns>
		public IElement CreateElement(IElementTemplate template,
			ulong id)
		{
			// The template id is read from the template itself, so the element stays tied to its
			// source.
			return new Element(template, id, template.GetId());
		}


		/// <summary>
		/// Makes an empty element; the caller must populate points and parameters, and the template
		/// is not consulted.
		/// </summary>
		public IElement CreateElement(ulong id, System.Guid idOfTemplate)
		{
			return new Element(id, idOfTemplate);
		}


		/// <summary>
		/// Creates an element template for use in an element. The element
		/// template is shared between all its elements and any cloned
		/// elements. After creation it needs to be
		/// <list type="bullet">
		///		<item>
		///			<description>populated with in and out points</description>
		///		</item>
		///		<item>
		///			<description>populated with subtemplates and results</description>
		///		</item>
		///		<item>
		///			<description>populated with a formula</description>
		///		</item>
		/// </list>
		/// </summary>
		/// <param name="id">Id of the template. Only valid once.</param>
		/// <returns>An IElementTemplate instance.</returns>
		public IElementTemplate CreateElementTemplate(System.Guid id)
		{
			return new ElementTemplate(id);
		}


		public ILink CreateLink(ulong id, IElement outElement, string nameOfOutPoint, IElement inElement, string nameOfInPoint)
		{
			// The point names are not validated against the elements.
			return new Link(id, outElement, nameOfOutPoint, inElement, nameOfInPoint);
		}


		public ILink CreateLink(ulong id, IOutPoint outPoint, IInPoint inPoint)
		{
			return new Link(id, outPoint, inPoint);
		}


		public IBuildingBlocks CreateBuildingBlocks()
		{
			// Only constructs the building blocks object; nothing is registered here.
			return new BuildingBlocks();
		}


		public IInPoint CreateInPoint(string sName, ulong lTypeId, bool inverted)
		{
			return new InPoint(sName, lTypeId, inverted);
		}


		public IOutPoint CreateOutPoint(string sName, ulong lTypeId, bool inverted)
		{
			return new OutPoint(sName, lTypeId, inverted);
		}


		public ILayout CreateLayout()
		{
			// Each new layout becomes the registry's last loaded layout, replacing the previous
			// one.
			ILayout layout = new Layout();
			LogicRegistry.LastLoadedLayout = layout;
			return layout;
		}


		public IInPointTemplate CreateInPointTemplate(string sName, ulong lTypeId)
		{
			return new InPointTemplate(sName, lTypeId);
		}


		public IOutPointTemplate CreateOutPointTemplate(string sName, ulong lTypeId)
		{
			return new OutPointTemplate(sName, lTypeId);
		}


		public IParameter CreateParameter(string name, string theValue, ParameterType type)
		{
			// The value is held as a string, and its type is given separately.
			return new Parameter(name, theValue, type);
		}


		public IParameterTemplate CreateParameterTemplate(string name, string theValue, ParameterType type)
		{
			return new ParameterTemplate(name, theValue, type);
		}
	}
}
