/*
 * Supplies the built-in link rule for a validator chain. CanBeLinked rejects a pair whose points
 * differ in type, belong to the same element, or whose in point is already linked, checking in
 * that order and taking each message from the class's resources. The other checks always return
 * OK.
 */
namespace GarroNix.SELDATROValidators
{
    using LorviTor;
    using LorviTor.SELDATROValidatorInterfaces;
    using System;
    using System.Resources;

    public class Validator : IValidator
    {
        /// <summary>
        /// Messages come from the resources tied to the Validator type; a missing key gives a null
        /// message.
        /// </summary>
        private ResourceManager _resources = new ResourceManager(typeof(Validator));

        public Validator()
        {
        }

        /// <summary>
        /// The first failing rule wins: linking two points of different types on the same element
        /// reports POINTS_DIFFERENT_TYPE, not SAME_ELEMENT.
        /// </summary>
        public ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint)
        {
            if (!outPoint.HasSameType(inPoint))
            {
                return new ValidationResult(ValidationResult.ResultEnum.POINTS_DIFFERENT_TYPE, this._resources.GetString("notAllowedPointsDifferentType"));
            }
            if (outPoint.GetElement().Equals(inPoint.GetElement()))
            {
                return new ValidationResult(ValidationResult.ResultEnum.SAME_ELEMENT, this._resources.GetString("notAllowedLinkSameElement"));
            }
            if (inPoint.IsLinked())
            {
                return new ValidationResult(ValidationResult.ResultEnum.ALREADY_LINKED, this._resources.GetString("inpointAlreadyLinked"));
            }
            return new ValidationResult(ValidationResult.ResultEnum.OK, null);
        }

        public ValidationResult CanSetElementName(IElement element, string name)
        {
            return new ValidationResult(ValidationResult.ResultEnum.OK, null);
        }

        public ValidationResult CanSetParameterValue(IParameter parameter, string theValue)
        {
            return new ValidationResult(ValidationResult.ResultEnum.OK, null);
        }

        public ValidationResult CanAddElement(ILayout layout, IElementTemplate template)
        {
            return new ValidationResult(ValidationResult.ResultEnum.OK, null);
        }

        public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
        {
            return new ValidationResult(ValidationResult.ResultEnum.OK, null);
        }
    }
}
