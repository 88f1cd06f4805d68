/*
 * Shared base for sorting strategies, providing a depth-first walk over linked elements.
 */
using System;
using System.Collections;
using LorviTor;

namespace NorneRel.Sorting
{
	public class SortStrategyBase
	{
		protected SortStrategyBase()
		{
		}

		/// <summary>
		/// Appends the element under key list.Count and records its id. Unless the element is an
		/// output, it then recurses into both ends of each link whose end is not yet recorded.
		/// Outputs therefore end a walk, and the current element, already recorded, is skipped as
		/// its own link end.
		/// </summary>
		protected void FollowLinks(IElement currentElement,SortedList list,ArrayList alreadyAddedElements)
		{
			list.Add(list.Count,currentElement);
			alreadyAddedElements.Add(currentElement.GetId());

			if(currentElement.TemplateId == Definitions.TemplateDefinitions.TemplateIdOutput)
			{
				return;
			}

			ICollection linksOfElement = currentElement.GetLinks();
			foreach(ILink aLink in linksOfElement)
			{
				IElement inElement = aLink.GetInElement();
				IElement outElement = aLink.GetOutElement();

				if(alreadyAddedElements.Contains(inElement.GetId()))
				{
					inElement = null;
				}
				if(alreadyAddedElements.Contains(outElement.GetId()))
				{
					outElement = null;
				}
				if(inElement != null)
				{
					FollowLinks(inElement,list,alreadyAddedElements);
				}
				if(outElement != null)
				{
					FollowLinks(outElement,list,alreadyAddedElements);
				}
			}
		}

	}
}
