/*
 * Renumbers the elements of a layout so that each one takes the number given by its key in a
 * SortedList. Sort walks the entries in ascending key order and skips elements that already hold
 * their target number. When another element still holds the target number, that element is first
 * pushed to one above the current maximum. Every number change goes through a set-parameter
 * command that is validated before it runs.
 */
using System.Collections;
using LorviTor;

namespace NorneRel.Sorting
{
	/// <summary>
	/// Objects of this class are able to sort the elements on a 
	/// layout using an SortedList as sort order.
	/// Will be used undirect by SortElementsController.
	/// </summary>
	public class ElementSorter
	{
		public ElementSorter(ILayout layout,SortedList newOrderList)
		{
			_layout = layout;
			_newOrderList = newOrderList;
		}

		public void Sort()
		{
			ulong elementNumber;
			IElement element;

			foreach(DictionaryEntry entry in _newOrderList)
			{
				// Keys must be boxed ulong values; this cast throws InvalidCastException for any
				// other key type.
				elementNumber = (ulong)entry.Key;
				element = (IElement)entry.Value;
				// Example: A holds 0, B holds 1, and the order is {0:B, 1:A}. For B, A holds 0 and
				// moves to 2, then B gets 0. For A, no element holds 1 any more, so A gets 1.
				if(NumberHasChanged(elementNumber,element))
				{
					// Moves the element that holds the target number, not the one that is being
					// renumbered.
					IElement holder = GetElementHoldingNumber(elementNumber,element);
					if(holder != null)
					{
						MoveElementToHighestFreeNumber(holder);
					}
					SetElementToNumber(element,elementNumber);
				}
			}
		}

		private ulong GetElementNumber(IElement element)
		{
			return System.Xml.XmlConvert.ToUInt64(element.GetParameter(Definitions.ParameterDefinitions.ParameterNumberName).Value);
		}

		private bool NumberHasChanged(ulong newNumber,IElement element)
		{
			return newNumber != GetElementNumber(element);
		}

		private IElement GetElementHoldingNumber(ulong number,IElement except)
		{
			foreach (IElement layoutElement in _layout.GetElements())
			{
				if(layoutElement != except && GetElementNumber(layoutElement) == number)
				{
					return layoutElement;
				}
			}
			return null;
		}

		/// <summary>
		/// One above the largest number in the layout, or 1 for an empty layout. It scans all
		/// elements again on every read.
		/// </summary>
		private ulong HighestUnusedNumber
		{
			get
			{
				ulong maxUsedNumber = 0;
				ulong currentNumber;

				foreach (IElement element in _layout.GetElements())
				{
					currentNumber = GetElementNumber(element);
					if(currentNumber>maxUsedNumber)
					{
						maxUsedNumber = currentNumber;
					}
				}
				maxUsedNumber+=1;

				return maxUsedNumber;
			}
		}

		private void MoveElementToHighestFreeNumber(IElement element)
		{
			SetElementToNumber(element,HighestUnusedNumber);
		}

		private void SetElementToNumber(IElement element,ulong number)
		{
			IParameter parameter = element.GetParameter(Definitions.ParameterDefinitions.ParameterNumberName);
			
			// The number is written in XML format. A failed validation throws
			// ComandResultException before Do, so the command is not executed.
			IComand cEditNumber = LorviTor.LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter,System.Xml.XmlConvert.ToString(number));
			LorviTor.ComandResult resButton = cEditNumber.Validate();

			if (resButton.Result!=LorviTor.ComandResult.ResultEnum.Success)
				throw new LorviTor.ComandResultException(resButton);

			cEditNumber.Do();
		}

		private LorviTor.ILayout _layout;
		private System.Collections.SortedList _newOrderList;
	}
}
