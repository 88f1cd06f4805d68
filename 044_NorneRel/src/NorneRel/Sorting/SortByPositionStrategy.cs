/*
 * Orders a layout's elements by chains of linked elements and by position on the drawing.
 * BuildListOfChains starts a chain from each input not yet visited, then from each remaining
 * element, and collects linked elements through FollowLinks. Each chain is sorted by position, and
 * the chains are sorted by their first position. Sort then numbers the elements chain by chain
 * from 0. The elements come from the layout given through Layout, which must be set before Sort.
 */
using System;
using System.Collections;
using System.Drawing;
using SELDATRO.Editor;
using LorviTor;
using Definitions;

namespace NorneRel.Sorting
{
	public class SortByPositionStrategy : SortStrategyBase,ISortingStrategy
	{
		public SortByPositionStrategy()
		{
		}

		private class PositionComparer:IComparer
		{
			/// <summary>
			/// Orders points by X, then by Y. Equal points give -1 rather than 0, so SortedList.Add
			/// never rejects two elements at the same spot as duplicate keys.
			/// </summary>
			public int Compare(object x,object y)
			{
				Point xPos = (Point)x;
				Point yPos = (Point)y;
				if(xPos.X<yPos.X)
				{
					return -1;
				}
				if(xPos.X>yPos.X)
				{
					return 1;
				}
				if(xPos.Y<yPos.Y)
				{
					return -1;
				}
				if(xPos.Y>yPos.Y)
				{
					return 1;
				}
				return -1;
			}
		}

		public SortedList Sort(ArrayList elements)
		{
			SortedList groupedByChains = BuildListOfChains();

			SortedList finalList = new SortedList();
			ulong elementNumber=0;
			foreach(SortedList currentChain in groupedByChains.Values)
			{
				foreach(SELDATRO.Editor.GraphicalElement element in currentChain.Values)
				{
					// Graphical elements are mapped back to their logic elements and numbered
					// consecutively across chains. For example, a first chain of three takes 0 to
					// 2, and the next chain starts at 3.
					finalList.Add(elementNumber++,element.LogicElement);
				}
			}
			return finalList;
		}

		private SortedList BuildListOfChains()
		{
			SortedList chainList = new SortedList(new PositionComparer());
			ArrayList alreadyAddedElements = new ArrayList();

			foreach(IElement element in _layout.LogicLayout.GetElements())
			{
				if(element.TemplateId == TemplateDefinitions.TemplateIdInput && 
					!alreadyAddedElements.Contains(element.GetId()))
				{
					SortedList sortedChain = new SortedList();
					FollowLinks(element,sortedChain,alreadyAddedElements);

					SortedList sortedChainByPosition = SortChainByPosition(sortedChain);
					// A chain is keyed by its smallest position. Example: with no element left of
					// X 0, a chain whose input is at Y 40 sorts after one whose input is at Y 10.
					chainList.Add(sortedChainByPosition.GetKey(0),sortedChainByPosition);
				}
			}
			// Elements not reached from any input form chains of their own, each starting from the
			// first element not yet visited.
			foreach(IElement element in _layout.LogicLayout.GetElements())
			{
				if(!alreadyAddedElements.Contains(element.GetId()))
				{
					SortedList sortedChain = new SortedList();
					FollowLinks(element,sortedChain,alreadyAddedElements);

					SortedList sortedChainByPosition = SortChainByPosition(sortedChain);
					chainList.Add(sortedChainByPosition.GetKey(0),sortedChainByPosition);
				}
			}

			return chainList;
		}

		private SortedList SortChainByPosition(SortedList chain)
		{
			SortedList positionSortedChain = new SortedList(new PositionComparer());
			
			foreach(IElement logicElem in chain.Values)
			{
				GraphicalElement element = _layout.GetGraphicalElementFromLogicElement(logicElem);
				// Outputs are keyed at X Int32.MaxValue and inputs at X 0, both keeping their Y.
				// So within a chain, inputs come before elements at positive X and outputs after
				// all others. For example, an input at (300, 20) is keyed (0, 20).
				if(logicElem.TemplateId == TemplateDefinitions.TemplateIdOutput)
				{
					positionSortedChain.Add(new Point(Int32.MaxValue,element.Position.Y),element);
				}
				else if(logicElem.TemplateId == TemplateDefinitions.TemplateIdInput)
				{
					positionSortedChain.Add(new Point(0,element.Position.Y),element);
				}
				else
				{
					positionSortedChain.Add(element.Position,element);
				}
			}

			return positionSortedChain;
		}

		private SortedList SortByPosition()
		{
			SortedList orderedByPosition = new SortedList(new PositionComparer());
			
			foreach(IElement logicElem in _layout.LogicLayout.GetElements())
			{
				GraphicalElement element = _layout.GetGraphicalElementFromLogicElement(logicElem);
				if(logicElem.TemplateId == TemplateDefinitions.TemplateIdOutput)
				{
					orderedByPosition.Add(new Point(Int32.MaxValue,element.Position.Y),element);
				}
				else
				{
					orderedByPosition.Add(element.Position,element);
				}
			}

			return orderedByPosition;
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

		private static System.Resources.ResourceManager s_resources = new System.Resources.ResourceManager(typeof(SortByPositionStrategy));

		private SELDATRO.Editor.LayoutGraphic _layout;
		private System.Guid _strategyID = new System.Guid("373E687B-766F-45d0-B365-23BA69A3A4AC");
	}
}
