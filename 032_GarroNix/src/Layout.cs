/*
 * Holds one layout's elements by id and its links in a list, and hands out new ids from two
 * per-session counters. A new object is built by the logic factory, passed through Populate, then
 * sent to the post-creation visitors. Removal runs the pre-deletion visitors first, then detaches
 * the object and marks it deleted. Populate also takes back a removed object and clears its
 * deleted mark, which is how a removed element or link can be put back.
 */
using System;
using System.Collections;
using LorviTor;
using GarroNixInternalInterfaces;
using LorviTor.SELDATROUndoInterfaces;


namespace GarroNix
{
	/// <summary>
	/// A model of a Layout. This layout holds the complete Elements and Links that describe
	/// the SELDATRO circuit.
	/// </summary>
	[Serializable]
	public class Layout : ILayout, ILayoutInternal
	{
		/// <summary>
		/// Largest element id seen or issued so far; the next new element gets this value plus one.
		/// </summary>
		private	ulong											_highestElementIdInThisSession;
		private	ulong											_highestLinkIdInThisSession;

		private	ElementCollection					_elements = new ElementCollection();
		private	LinkCollection						_links = new LinkCollection();
		private	IUndoManager							_undoManager = new UndoManager(50000);

		public Layout()
		{
		}

		/// <summary>
		/// Returns a list of Element
		/// </summary>
		/// <returns>List of Elements. Each list member is of the type IElement</returns>
		public ICollection GetElements()
		{
			return ((IDictionary) _elements).Values;
		}

		/// <summary>
		/// Populates the layout with a specific element
		/// </summary>
		/// <param name="addElement">the element to add
		/// </param>
		public void Populate(IElement addElement)
		{
			_elements.Add(addElement);
			((IElementInternal) addElement).SetLayout(this);
			// If the id is already present, Add has thrown before the layout reference or this
			// counter is changed.
			RememberHighestId(addElement);
			// An element coming back after RemoveElement still carries its deleted mark, so
			// clearing it and notifying visitors treats it as newly created. A fresh element is
			// notified by AddNewElement instead, so visitors run once either way.
			if(addElement.MarkedAsDeleted())
			{
				((IElementInternal) addElement).ClearMarkedAsDeleted();
				LogicRegistry.NotifyPostCreationVisitors(addElement);
			}
		}

		public IElement AddNewElement(IElementTemplate fromTemplate)
		{
			// Example: after elements 3 and 7 are populated the counter is 7, so the new element
			// gets id 8.
			IElement element = LogicRegistry.LogicFactory.CreateElement(fromTemplate, CalculateUniqueIdForElement());
			Populate(element);
			LogicRegistry.NotifyPostCreationVisitors(element);
			return element;
		}


		/// <summary>
		/// Populates the layout with a specific link
		/// </summary>
		/// <param name="addLink">the link to add
		/// </param>
		public void Populate(ILink addLink)
		{
			_links.Add(addLink);
			((ILinkInternal) addLink).SetLayout(this);
			RememberHighestId(addLink);
			// LinkCollection.Remove marked the link deleted when it was removed. The mark is
			// cleared here, but unlike the element case no post-creation visitors run.
			if(addLink.MarkedAsDeleted())
			{
				((ILinkInternal) addLink).ClearMarkedAsDeleted();
			}
		}


		public ICollection GetLinks()
		{
			return _links;
		}


		/// <summary>
		/// Scans every link and returns a new list of those whose out or in element id matches this
		/// element's id.
		/// </summary>
		public ICollection GetLinks(IElement forThis)
		{
			return _links.ForThis(forThis);
		}


		public ILink AddNewLink(IOutPoint outPoint, IInPoint inPoint)
		{
			// The Link constructor reads the element id through each point, so both points must
			// already belong to elements.
			ILink link =
				LogicRegistry.LogicFactory.CreateLink(
				CalculateUniqueIdForLink(),
				outPoint,
				inPoint);
			Populate(link);
			LogicRegistry.NotifyPostCreationVisitors(link);
			return link;
		}


		public bool HasLink(ulong id)
		{
			return _links.Contains(id);
		}


		public ILink GetLink(ulong id)
		{
			// Throws ArgumentException for an unknown id, whereas GetElement returns null for one.
			return _links.Get(id);
		}

		public bool HasElement(ulong id)
		{
			return _elements.Contains(id);
		}

		public IElement GetElement(ulong id)
		{
			return _elements.Get(id);
		}


		public void RemoveElement(IElement element)
		{
			// Links must be removed first; an element with any link throws HasLinksEx and is left
			// in the layout unchanged.
			if (element.GetLinks().Count > 0) // no elements with links
				throw new HasLinksEx();
			
			// Visitors run while the element is still in the layout and still attached to it.
			LogicRegistry.NotifyPreDeletionVisitors(element);
			_elements.Remove(element.GetId());
			((IElementInternal) element).SetLayout(null);
			((IElementInternal) element).MarkAsDeleted();
		}


		public void RemoveLink(ILink link)
		{
			LogicRegistry.NotifyPreDeletionVisitors(link);
			// LinkCollection.Remove also marks the link deleted, so no separate MarkAsDeleted call
			// is needed here.
			_links.Remove(link.GetId());
			((ILinkInternal) link).SetLayout(null);
		}
		
		
		public ulong NumberOfElementsWithTemplateId(System.Guid idOfElementTemplate)
		{
			ulong ctr = 0;
			foreach (IElement element in GetElements())
			{
				if (element.TemplateId == idOfElementTemplate)
				{
					++ctr;
				}
			}
			return ctr;
		}

		public IUndoManager UndoManager
		{
			get
			{
				return _undoManager;
			}
		}

		/// <summary>
		/// The counter is incremented before it is returned, so an empty layout starts at 1, and
		/// ids are not reused in the session even after removals.
		/// </summary>
		protected ulong CalculateUniqueIdForElement()
		{
			_highestElementIdInThisSession++;
			return _highestElementIdInThisSession;
		}

		protected ulong CalculateUniqueIdForLink()
		{
			_highestLinkIdInThisSession++;
			return _highestLinkIdInThisSession;
		}

		/// <summary>
		/// This only ever raises the counter: populating elements 5 and then 2 leaves it at 5.
		/// </summary>
		protected void RememberHighestId(IElement element)
		{
			if(element.GetId() > _highestElementIdInThisSession)
			{
				_highestElementIdInThisSession = element.GetId();
			}
		}

		protected void RememberHighestId(ILink link)
		{
			if(link.GetId() > _highestLinkIdInThisSession)
			{
				_highestLinkIdInThisSession = link.GetId();
			}
		}
	}
}
