/*
 * Orders elements into three groups, keeping their given relative order inside each group. Inputs
 * come first, then every element that is neither an input nor an output, then outputs. The result
 * is a SortedList keyed 0, 1, 2 and so on, which the controller reads in key order.
 */
using System;
using System.Collections;
using LorviTor;

namespace NorneRel.Sorting
{
	public class InputsFirstFollowLinksSortStrategy:SortStrategyBase,ISortingStrategy
	{
		public SortedList Sort(ArrayList elements)
		{
			SortedList sortedList = new SortedList();
			ArrayList alreadyAddedElements = new ArrayList(elements.Count);

			for	(int i = 0;i<elements.Count;++i)
			{
				IElement currentElement = (IElement)elements[i];
				if(currentElement.TemplateId == Definitions.TemplateDefinitions.TemplateIdInput)
				{
					// Keying by the current Count gives consecutive keys, so insertion order
					// becomes sort order. For example, two inputs get 0 and 1, and the first other
					// element gets 2.
					sortedList.Add(sortedList.Count,elements[i]);
					alreadyAddedElements.Add(currentElement.GetId());
				}
			}

			for	(int i = 0;i<elements.Count;++i)
			{
				IElement currentElement = (IElement)elements[i];
				// The id list keeps the inputs from the first pass from being added again, and
				// outputs are left for the last pass.
				if(!alreadyAddedElements.Contains(currentElement.GetId()) && 
					currentElement.TemplateId != Definitions.TemplateDefinitions.TemplateIdOutput)
				{
					sortedList.Add(sortedList.Count,elements[i]);
					alreadyAddedElements.Add(currentElement.GetId());
				}
			}

			for	(int i = 0;i<elements.Count;++i)
			{
				IElement currentElement = (IElement)elements[i];
				if(currentElement.TemplateId == Definitions.TemplateDefinitions.TemplateIdOutput)
				{
					sortedList.Add(sortedList.Count,elements[i]);
					alreadyAddedElements.Add(currentElement.GetId());
				}
			}

			return sortedList;
		}

		public System.Guid StrategyID
		{
			get
			{
				return _strategyID;
			}
		}

		public string Name
		{
			get
			{
				// Name and Description come from this class's resources under the keys name and
				// description.
				return s_resources.GetString("name");
			}
		}

		public string Description
		{
			get
			{
				return s_resources.GetString("description");
			}
		}

		public SELDATRO.Editor.LayoutGraphic Layout
		{
			set
			{
				_layout = value;
			}
		}

		private static System.Resources.ResourceManager s_resources = new System.Resources.ResourceManager(typeof(InputsFirstFollowLinksSortStrategy));

		private SELDATRO.Editor.LayoutGraphic _layout;
		private System.Guid _strategyID = new System.Guid("7A14B6F9-8ADE-4a45-A021-950BE3213201");
	}
}
