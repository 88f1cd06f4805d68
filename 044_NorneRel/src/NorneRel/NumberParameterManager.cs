/*
 * Gives each newly created element the smallest number not already held by another element of the
 * last loaded layout. As a post-creation visitor, the element overload finds that number, builds a
 * set-parameter command for the number parameter, throws ComandResultException when validation
 * fails and otherwise executes it; the link overload does nothing.
 */
using System;
using System.Xml;
using System.Collections;
using LorviTor;
using Definitions;

namespace NorneRel
{
    /// <summary>
    /// Automatically sets number parameters when an element is added to the layout
    /// </summary>
    public class NumberParameterManager : IPostCreationVisitor
    {

        public NumberParameterManager()
        {
        }

        /// <summary>
        /// is visited after a link has been added to a layout.
        /// </summary>
        public void Visit(ILink newLink)
        {
        }


        void IPostCreationVisitor.Visit(IElement newElement)
        {
            ulong number = FindFirstFreeNumber(newElement);
            
            IParameter numberParameter 
                = newElement.GetParameter(ParameterDefinitions.ParameterNumberName);

            IComand comand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(numberParameter, XmlConvert.ToString(number));
            
            ComandResult result = comand.Validate();

            if (result.Result != ComandResult.ResultEnum.Ok)
            {
                throw new ComandResultException(result);
            }

            comand.Do();
            
        }

        /// <summary>
        /// The new element is skipped so its own current value cannot block a number. Example:
        /// other elements hold 0, 1 and 3, so the loop returns 2.
        /// </summary>
        private ulong FindFirstFreeNumber(IElement excludeThisFromSearch)
        {
            ILayout layout = LogicRegistry.LastLoadedLayout;
            SortedList usedNumbers = new SortedList();

            foreach (IElement element in layout.GetElements())
            {
                if (element != excludeThisFromSearch)
                {
                    // XmlConvert throws on a value that is not an unsigned integer, and
                    // SortedList.Add throws if two other elements share a number.
                    usedNumbers.Add(XmlConvert.ToUInt64(element.GetParameter(ParameterDefinitions.ParameterNumberName).Value), true);
                }
            }

            for (ulong start = 0; start < ulong.MaxValue; ++start)
            {
                if (usedNumbers.ContainsKey(start) == false)
                {
                    return start;
                }
            }

            throw new System.OverflowException("No more free numbers available for elements");
        }

    }
}
