using System;
using System.Text;
using LorviTor;
using LorviTor.SELDATROValidatorInterfaces;
using System.Resources;
using Definitions;

namespace NorneRel.Validators
{
    /// <summary>
    /// A class implementing the IValidator interface, which checks whether point can
    /// be inverted. 
    /// </summary>
    public class PointInversionValidator : IValidator
    {

        public PointInversionValidator()
        {}

        #region IValidator Members

        /// <summary>
        /// Returns a ValidationResult stating whether the given element's name can be changed to the given name.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        public ValidationResult CanSetElementName(IElement element, string name)
        {
            // No restrictions on an element name here
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }

        /// <summary>
        /// Returns a ValidationResult stating whether the given parameter can be set to
        /// the given value.
        /// </summary>
        /// <param name="theValue">the value that will be taken if permitted</param>
        /// <param name="parameter">the parameter to be changed</param>
        public ValidationResult CanSetParameterValue(IParameter parameter, string theValue)
        {
            // no restrictions on a parameter value here
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }

        /// <summary>
        /// Returns a ValidationResult stating whether the given outPoint and the given inPoint 
        /// can be linked.
        /// </summary>
        /// <param name="outPoint"></param>
        /// <param name="inPoint"></param>
        public ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint)
        {
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }

        /// <summary>
        /// Returns a ValidationResult stating whether the given point can be toggled into the 
        /// given state of inversion.
        /// </summary>
        /// <param name="point">the point to change invertsion state</param>
        /// <param name="inverted">the new invertion state</param>
        public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
        {
            // get element and type
            IElement element = point.GetElement();
            // The element kind decides which points may be inverted; kinds not listed below allow
            // inversion on all their points.
            TemplateDefinitions.ElementTypes type =
                TemplateDefinitions.GetElementTypeFromTemplateId(element.TemplateId);

            // Points that are neither out-points nor in-points skip both branches and are always
            // granted.
            if (point is IOutPoint)
            {
                #region switch over the element id - check out points
                // The arithmetic and converter checks come before the general list so that the
                // arithmetic result point gets its own message.
                if (type == TemplateDefinitions.ElementTypes.ArithmeticOperation &&
                       point.GetName() == ParameterDefinitions.ArithmeticOperator.NameOfResultOut)
                {
                    string errMsg = s_resources.GetString("arithemeticOperatorNoInversionOfResultOut");
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }
                if (type == TemplateDefinitions.ElementTypes.Converter &&
                       point.GetName() == ParameterDefinitions.Converter.NameOfOut)
                {
                    string errMsg = s_resources.GetString("noInversionOfOut");
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }
                // For these kinds every out-point is refused, whatever its name.
                if (type == TemplateDefinitions.ElementTypes.Input ||
                    type == TemplateDefinitions.ElementTypes.Delay ||
                    type == TemplateDefinitions.ElementTypes.Filter ||
                    type == TemplateDefinitions.ElementTypes.MinMaxFinder ||
                    type == TemplateDefinitions.ElementTypes.Switch ||
                    type == TemplateDefinitions.ElementTypes.Timer ||
                    type == TemplateDefinitions.ElementTypes.PidController ||
                    type == TemplateDefinitions.ElementTypes.Counter ||
                    type == TemplateDefinitions.ElementTypes.Inverter ||
                    type == TemplateDefinitions.ElementTypes.Gate)
                {
                    string errMsg = s_resources.GetString("noInversionOfOut");
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }

                #endregion
            }
            else if (point is IInPoint)
            {
               #region switch over the element id - check in points
                // The gate's main input is refused with its own message, while its other in-points
                // stay invertible.
                if (type == TemplateDefinitions.ElementTypes.Gate &&
                       point.GetName() == ParameterDefinitions.Gate.NameOfIn)
                {
                    string errMsg = s_resources.GetString("gateNoInversionOfIn");
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }
                // For these kinds no in-point may be inverted, whatever its name.
                if (type == TemplateDefinitions.ElementTypes.Output ||
                    type == TemplateDefinitions.ElementTypes.Converter ||
                    type == TemplateDefinitions.ElementTypes.Comparator ||
                    type == TemplateDefinitions.ElementTypes.MinMaxFinder ||
                    type == TemplateDefinitions.ElementTypes.Delay ||
                    type == TemplateDefinitions.ElementTypes.Filter ||
                    type == TemplateDefinitions.ElementTypes.Counter ||
                    type == TemplateDefinitions.ElementTypes.ArithmeticOperation)
                {
                    string errMsg = s_resources.GetString("noInversionOfIn");
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }
                // A switch refuses inversion only on its two value inputs; its other inputs may
                // still be inverted.
                if (type == TemplateDefinitions.ElementTypes.Switch && 
                    (point.GetName() == ParameterDefinitions.Switch.NameOfValue1In || point.GetName() == ParameterDefinitions.Switch.NameOfValue2In))
                {
                    string errMsg = s_resources.GetString("noInversionOfIn");   
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }

                // On a PID controller only the point named by NameOfRES may be inverted; every
                // other in-point is refused.
                if (type == TemplateDefinitions.ElementTypes.PidController && point.GetName() != ParameterDefinitions.PidController.NameOfRES)
                {
                    string errMsg = s_resources.GetString("noInversionOfIn");
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED, errMsg);
                }
                #endregion
            }
            // Any point not caught above may be toggled, in either direction, since the inverted
            // flag is never examined.
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }

        /// <summary>
        /// Not needed here
        /// </summary>
        /// <param name="layout"></param>
        /// <param name="template"></param>
        /// <returns></returns>
        public ValidationResult CanAddElement(LorviTor.ILayout layout, LorviTor.IElementTemplate template)
        {
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }
        #endregion
    static ResourceManager s_resources = new ResourceManager(typeof(PointInversionValidator));
    }
}
