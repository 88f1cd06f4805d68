/*
 * Caps element names at MaxNameLength characters. A longer name gets DisallowedAndFixable with a
 * formatted message; every other check accepts with Ok.
 */
using System.Text;
using LorviTor.SELDATROValidatorInterfaces;
using LorviTor;
using System.Resources;

namespace NorneRel.Validators
{
    public class NamingValidator : IValidator
    {
        private static ResourceManager s_resources = new ResourceManager(typeof(NamingValidator));

        /// <summary>
        /// The limit is 40, exposed as a static property so code outside the validator can read it.
        /// </summary>
        public static int MaxNameLength
        {
            get { return 40; }
        }


        public NamingValidator()
        {
        }


        public ValidationResult CanSetElementName(IElement element, string name)
        {
            // Length counts UTF-16 code units. A 40-character name passes; a 41-character name
            // fails, and the message is formatted with 41 and 40. A null name throws here.
            if (name.Length > MaxNameLength)
            {
                return new ValidationResult(ValidationResult.ResultEnum.DisallowedAndFixable, string.Format(s_resources.GetString("nameTooLong"), name.Length, MaxNameLength));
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
