/*
 * Keeps an editable display order for a layout's elements and writes it back as element numbers.
 * The constructor reads the number parameter of every element and lists the elements in ascending
 * number order. The move methods and OrderByStrategy then rearrange that list in memory only.
 * Commit turns list positions into the numbers 0, 1, 2 and so on and hands them to ElementSorter,
 * which changes the layout.
 */
using System;
using System.Collections;
using NorneRel.Sorting;
using LorviTor;

namespace NorneRel
{
	public class SortElementsController
	{
		#region ENUMS

		public enum Strategies
		{
			StandardSort = 0
		}

		#endregion

		#region CONSTRUCTION

		public SortElementsController(SELDATRO.Editor.LayoutGraphic layout)
		{
			_layout = layout;

			SortedList sortedList = new SortedList();

			// SortedList.Add throws if two elements carry the same number, and each number's text
			// must parse as an unsigned 64-bit integer.
			foreach (IElement element in _layout.LogicLayout.GetElements())
			{
				ulong theNumber = System.Xml.XmlConvert.ToUInt64(element.GetParameter(Definitions.ParameterDefinitions.ParameterNumberName).Value);
				sortedList.Add(theNumber,element);
			}

			// The SortedList enumerates its keys in ascending order, so _orderList starts with the
			// lowest-numbered element.
			foreach	(ulong theNumber in sortedList.Keys)
			{
				_orderList.Add(sortedList[theNumber]);
			}
		}
		#endregion

		#region PROPERTIES

		public ArrayList OrderList
		{
			get
			{
				return _orderList;
			}
		}

		#endregion

		#region METHODES

		/// <summary>
		/// Save the order to the layout.
		/// </summary>
		public void Commit()
		{
			ElementSorter sorter = new ElementSorter(_layout.LogicLayout,BuildSortedList());

			sorter.Sort();
		}

		/// <summary>
		/// The element must be in the list and not first. CanMoveUp reports the second condition.
		/// </summary>
		public void MoveUp(IElement element)
		{
			int index = _orderList.IndexOf(element);
			_orderList.RemoveAt(index);
			--index;
			_orderList.Insert(index,element);
		}

		/// <summary>
		/// Removing the element and reinserting it one slot later swaps it with its successor. For
		/// example, index 2 of 5 ends at 3. The element must not be last, which CanMoveDown
		/// reports.
		/// </summary>
		public void MoveDown(IElement element)
		{
			int index = _orderList.IndexOf(element);
			_orderList.RemoveAt(index);
			++index;
			_orderList.Insert(index,element);
		}

		public void MoveTop(IElement element)
		{
			_orderList.Remove(element);
			_orderList.Insert(0,element);
		}

		public void MoveBottom(IElement element)
		{
			_orderList.Remove(element);
			_orderList.Insert(_orderList.Count,element);
		}

		#region CAN-METHODES

		public bool CanMoveUp(IElement element)
		{
			return _orderList.IndexOf(element)!=0;
		}

		public bool CanMoveDown(IElement element)
		{
			return _orderList.IndexOf(element)!=(_orderList.Count-1);
		}

		public bool CanMoveTop(IElement element)
		{
			return _orderList.IndexOf(element)!=0;
		}

		public bool CanMoveBottom(IElement element)
		{
			return _orderList.IndexOf(element)!=(_orderList.Count-1);
		}
		#endregion

		#region SORTING-STRATEGIES

		/// <summary>
		/// The strategy's SortedList is read in key order, so its keys decide the new positions.
		/// </summary>
		public void OrderByStrategy(ISortingStrategy strategy)
		{
			_orderList = new ArrayList(strategy.Sort(_orderList).Values);
		}
		#endregion

		/// <summary>
		/// Keys are list positions, so the first element in the list gets number 0 on Commit.
		/// </summary>
		private SortedList BuildSortedList()
		{
			SortedList sortedList = new SortedList();
			int index = 0;
			foreach	(IElement element in _orderList)
			{
				sortedList.Add(Convert.ToUInt64(index),element);
				++index;
			}
			return sortedList;

		}
		#endregion

		#region VATIABLES

		private SELDATRO.Editor.LayoutGraphic _layout;
		private ArrayList _orderList = new ArrayList();
		#endregion
	}
}
