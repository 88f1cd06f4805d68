/*
 * Rejects an element name that another element in the same layout already uses. Such a result is
 * marked DisallowedAndFixable; every other check accepts with Ok.
 */
using System.Text;
using LorviTor.SELDATROValidatorInterfaces;
using LorviTor;
using System.Resources;

namespace NorneRel.Validators
{
    public class NameUniqueValidator : IValidator
    {
        private static ResourceManager s_resources = new ResourceManager(typeof(NameUniqueValidator));

        public NameUniqueValidator()
        {
        }


        /// <summary>
        /// Scans every element of the layout, skipping the element itself by reference, so keeping
        /// an element's current name passes. Names are compared with ==, which is ordinal and
        /// case-sensitive: "Pump" and "pump" can coexist. The scan returns false at the first clash
        /// and true for an otherwise empty layout.
        /// </summary>
        private bool IsNameUnique(IElement element, string name)
        {
            foreach (IElement elementInLayout in element.GetLayout().GetElements())
            {
                if (elementInLayout != element)
                {
                    if (elementInLayout.GetName() == name)
                    {
                        return false;
                    }
                }
            }

            return true;
        }


        public ValidationResult CanSetElementName(IElement element, string name)
        {
            if (!IsNameUnique(element, name))
            {
                string message = s_resources.GetString("nameNotUnique");
                // The resource text is used as is, with no formatting arguments.
                return new ValidationResult(ValidationResult.ResultEnum.DisallowedAndFixable, message);
            }

            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        public ValidationResult CanSetParameterValue(IParameter parameter, string theValue)
        {
            // Accepts every parameter value.
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        public ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        public ValidationResult CanAddElement(ILayout layout, IElementTemplate template)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }
    }
}
