using System;
using System.Collections;
using System.Xml;

using LorviTor;
using Definitions;

namespace SELDATRO.RuntimeEngine
{
    /// <summary>
    /// Orders components by their number parameter so the simulator can run them in that order.
    /// </summary>
    internal class ComponentSorter : IComparer
    {
        #region IComparer Member

        /// <summary>
        /// Sort function to get a list of the components how are sorted by their position (Feature 150)
        /// </summary>
        /// <param name="x">first component</param>
        /// <param name="y">second component</param>
        /// <returns>-1 if x &lt; y, 0 if x = y, 1 if x &gt; y. If x or y is not of type Component, 0 is returned</returns>
        public int Compare(object x, object y)
        {
            if (x is Component && y is Component)
            {
                IElement xElement = (x as Component).Element;
                IElement yElement = (y as Component).Element;
                // Every element passed here must carry a numeric number parameter; a missing or
                // non-integer value throws.
                ulong num1 = XmlConvert.ToUInt64(xElement.GetParameter(ParameterDefinitions.ParameterNumberName).Value);
                ulong num2 = XmlConvert.ToUInt64(yElement.GetParameter(ParameterDefinitions.ParameterNumberName).Value);

                if (num1 < num2) return -1;
                if (num1 > num2) return 1;
                else return 0;
            }
            // Non-components compare equal instead of throwing.
            return 0;
        }
        #endregion

        /// <summary>
        /// Only OR, AND, XOR and GATE elements count as numbered for GetNumber.
        /// </summary>
        protected static bool IsObjectWithNumber(IElement element)
        {
            TemplateDefinitions.ElementTypes elementType = TemplateDefinitions.GetElementTypeFromTemplateId(element.TemplateId);
            if (elementType == TemplateDefinitions.ElementTypes.LogicalOr || elementType == TemplateDefinitions.ElementTypes.LogicalAnd ||
                elementType == TemplateDefinitions.ElementTypes.LogicalXor || elementType == TemplateDefinitions.ElementTypes.Gate)
                return true;
            return false;
        }

        public static string GetNumber(IElement element)
        {
            if (IsObjectWithNumber(element) == false)
                throw new System.ArgumentException("element has no number: " + element.ToString());
            IParameter parameter = element.GetParameter(ParameterDefinitions.ParameterNumberName);
            return parameter.Value;
        }
    }
}
