/*
 * Decides whether a parameter on a layout element may take a new value. CanSetParameterValue finds
 * the element's type from its template id and passes the call to one per-type method. Each
 * per-type method looks at the parameter name and either refuses with
 * NOT_TO_BE_SET_BUT_CAN_BE_HANDLED and a localized message from the shared static ResourceManager,
 * or grants with VALIDATION_GRANTED_WITH_NO_EVENTS. A rule that recurs is that a data-type
 * parameter is refused while the element's related points are linked. The other IValidator methods
 * grant every request, and values that cannot be parsed make the parse calls throw instead of
 * returning a result.
 */
using System;
using System.Text;
using LorviTor;
using LorviTor.SELDATROValidatorInterfaces;
using System.Resources;
using Definitions;
using System.Xml;

namespace NorneRel.Validators
{
    /// <summary>
    /// A class implementing the IValidator interface, which checks that a parameter 
    /// can be changed to a certain value.
    /// </summary>
    public class ParameterValidator : IValidator
    {
        #region Validation methods

        /// <summary>
        /// Validates a parameter of an arithmetic operator
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateArithmeticOperatorParameter(IParameter parameter, string theValue)
        {
            // Only the data-type parameter is checked here, and any other arithmetic operator
            // parameter falls through to the grant at the end.
            if (parameter.Name == ParameterDefinitions.ArithmeticOperator.ParameterDataTypeName)
            {
                // The new value must be a TypeCode member name such as "Int32"; Enum.Parse is
                // case-sensitive here and throws ArgumentException for an unknown name. Boolean is
                // refused whether or not the points are linked.
                if ((System.TypeCode)Enum.Parse(typeof(System.TypeCode), theValue) == System.TypeCode.Boolean)
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("arithmeticOperator.CantSetTypeBoolean"));
                }
                else
                {
                    // A non-Boolean type is still refused if either operand input or the result
                    // output is linked, so the type only changes on an element with no links at
                    // these three points.
                    IInPoint point1 = parameter.Element.GetInPoint(ParameterDefinitions.ArithmeticOperator.NameOfLeftOperandIn);
                    IInPoint point2 = parameter.Element.GetInPoint(ParameterDefinitions.ArithmeticOperator.NameOfRightOperandIn);
                    IOutPoint point3 = parameter.Element.GetOutPoint(ParameterDefinitions.ArithmeticOperator.NameOfResultOut);

                    if (point1.IsLinked() || point2.IsLinked() || point3.IsLinked())
                    {
                        return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                            s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                    }
                }
            }

            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
            
        }


        /// <summary>
        /// Validates a parameter of a filter element
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateFilterParameter(IParameter parameter, string theValue)
        {
            // The range checks use the element's current data type and filter type, which are read
            // from its other parameters. The new value is used only for the bound comparison.
            if (parameter.Name == ParameterDefinitions.Filter.ParameterRangeHighName ||
                parameter.Name == ParameterDefinitions.Filter.ParameterRangeLowName)
            {
                // Both sibling values are parsed as enum names, so a stored value that is not a
                // member name throws ArgumentException here.
                System.TypeCode theType = (System.TypeCode)Enum.Parse(typeof(System.TypeCode), parameter.Element.GetParameter(ParameterDefinitions.Filter.ParameterDataTypeName).Value);
                ParameterDefinitions.Filter.FilterTypes theFilter = (ParameterDefinitions.Filter.FilterTypes)Enum.Parse(
                    typeof(ParameterDefinitions.Filter.FilterTypes), parameter.Element.GetParameter(ParameterDefinitions.Filter.ParameterFilterTypeName).Value);
                // A HighPass filter refuses a new high range, and a LowPass filter refuses a new
                // low range. Every other combination goes on to the bound check below.
                if (parameter.Name == ParameterDefinitions.Filter.ParameterRangeHighName &&
                    theFilter == ParameterDefinitions.Filter.FilterTypes.HighPass)
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("filter.CantSetHighRangeOnHighPass"));
                }
                else
                    if (parameter.Name == ParameterDefinitions.Filter.ParameterRangeLowName &&
                        theFilter == ParameterDefinitions.Filter.FilterTypes.LowPass)
                    {
                        return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                            s_resources.GetString("filter.CantSetLowRangeOnLowPass"));
                    }
                // The bounds come from the current data type. For example, if they were 0 and 100,
                // the value "100" would pass and "100.5" would be refused, because both limits are
                // inclusive.
                double min = ParameterDefinitions.GetMinValueOfDataType(theType);
                double max = ParameterDefinitions.GetMaxValueOfDataType(theType);
                // XmlConvert uses the culture-independent XML number format, so "12.5" parses,
                // while "12,5" throws FormatException.
                double theValueOfRange = XmlConvert.ToDouble(theValue);
                if (theValueOfRange < min || theValueOfRange > max)
                {
                    // min and max are passed as the format arguments of the localized message, so
                    // the text can show the allowed range.
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        string.Format(s_resources.GetString("filter.RangeValueOutOfRange"), min, max));
                }
            }
            else if (parameter.Name == ParameterDefinitions.Filter.ParameterDataTypeName)
            {
                // Changing a filter's data type is refused if its input or its output is linked.
                IInPoint point1 = parameter.Element.GetInPoint(ParameterDefinitions.Filter.NameOfIn);
                IOutPoint point2 = parameter.Element.GetOutPoint(ParameterDefinitions.Filter.NameOfOut);

                if (point1.IsLinked() || point2.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }
            }
            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
            
        }


        /// <summary>
        /// Validates a parameter of a delay
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateDelayParameter(IParameter parameter, string theValue)
        {
            // Only the delay value and the data type are checked, and any other delay parameter is
            // granted.
            if (parameter.Name == ParameterDefinitions.Delay.ParameterDelayValueName)
            {
                // first validate the input
                long delayInMilliSec = XmlConvert.ToInt64(theValue);

                // The accepted range is 0 to UInt16.MaxValue inclusive. For example, "65535"
                // passes, while "65536" and "-1" are refused. Parsing into a long first lets
                // values above the UInt16 range be compared instead of overflowing.
                if (delayInMilliSec < 0 || delayInMilliSec > UInt16.MaxValue)
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        String.Format(s_resources.GetString("delay.ValueOutOfRange"), 0, UInt16.MaxValue));
                }
            }
            else if (parameter.Name == ParameterDefinitions.Delay.ParameterDataTypeName)
            {
                // As with the other elements, the data type may only change while neither the
                // input nor the output is linked.
                IInPoint point1 = parameter.Element.GetInPoint(ParameterDefinitions.Delay.NameOfIn);
                IOutPoint point2 = parameter.Element.GetOutPoint(ParameterDefinitions.Delay.NameOfOut);

                if (point1.IsLinked() || point2.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }
            }
            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);

        }

        /// <summary>
        /// Validates a parameter of a comparator
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateComparatorParameter(IParameter parameter, string theValue)
        {
            // A comparator's data type is refused if either compared input or its output is
            // linked.
            if (parameter.Name == ParameterDefinitions.Comparator.ParameterDataTypeName)
            {
                IInPoint point1 = parameter.Element.GetInPoint(ParameterDefinitions.Comparator.NameOfLeftSideIn);
                IInPoint point2 = parameter.Element.GetInPoint(ParameterDefinitions.Comparator.NameOfRightSideIn);
                IOutPoint point3 = parameter.Element.GetOutPoint(ParameterDefinitions.Comparator.NameOfOut);

                if (point1.IsLinked() || point3.IsLinked() || point2.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }

            }
            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);

        }

        /// <summary>
        /// Validates a parameter of a converter
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateConverterParameter(IParameter parameter, string theValue)
        {
            // The input and output data types are guarded separately. The input type looks only at
            // the input link, and the output type looks only at the output link, so one side can
            // change while the other side is connected.
            if (parameter.Name == ParameterDefinitions.Converter.ParameterDataTypeInName)
            {
                IInPoint point1 = parameter.Element.GetInPoint(ParameterDefinitions.Converter.NameOfIn);

                if (point1.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }

            }
            else
                if (parameter.Name == ParameterDefinitions.Converter.ParameterDataTypeOutName)
                {
                    IOutPoint point = parameter.Element.GetOutPoint(ParameterDefinitions.Converter.NameOfOut);

                    if (point.IsLinked())
                    {
                        return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                            s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                    }

                }
                else if (parameter.Name == ParameterDefinitions.Converter.ParameterOutValueFalse ||
                    parameter.Name == ParameterDefinitions.Converter.ParameterOutValueTrue)
                {
                    // Both types are read from the element's current parameters and not from
                    // theValue, so the order in which the types were set matters.
                    System.TypeCode inType = (System.TypeCode)Enum.Parse(typeof(System.TypeCode), parameter.Element.GetParameter(ParameterDefinitions.Converter.ParameterDataTypeInName).Value);
                    System.TypeCode outType = (System.TypeCode)Enum.Parse(typeof(System.TypeCode), parameter.Element.GetParameter(ParameterDefinitions.Converter.ParameterDataTypeOutName).Value);
                    // The true/false output values are accepted only when the converter goes from
                    // Boolean to another type. For example, Boolean to Int32 is accepted, while
                    // Int32 to Int32 and Boolean to Boolean are both refused.
                    if (inType != System.TypeCode.Boolean || outType == System.TypeCode.Boolean)
                    {
                        return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                            s_resources.GetString("outTrueFalseOnlyWhenFromBooleanToOther"));
                    }
                }
            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }


        /// <summary>
        /// Validates a parameter of a gate
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateGateParameter(IParameter parameter, string theValue)
        {
            // A gate's data type is refused while its input or output is linked.
            if (parameter.Name == ParameterDefinitions.Gate.ParameterDataTypeName)
            {
                IInPoint point1 = parameter.Element.GetInPoint(ParameterDefinitions.Gate.NameOfIn);
                IOutPoint point2 = parameter.Element.GetOutPoint(ParameterDefinitions.Gate.NameOfOut);
                if (point1.IsLinked() || point2.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }

            }

            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);

        }


        /// <summary>
        /// Validates a parameter of an input
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateInputParameter(IParameter parameter, string theValue)
        {
            // An input element has only an output point to check, so only that link blocks a
            // change of data type.
            if (parameter.Name == ParameterDefinitions.Input.ParameterDataTypeName)
            {
                IOutPoint point = parameter.Element.GetOutPoint(ParameterDefinitions.Input.NameOfOut);

                if (point.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }

            }

            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);

        }

        /// <summary>
        /// Validates a parameter of an output
        /// </summary>
        /// <param name="parameter"></param>
        /// <param name="theValue"></param>
        /// <returns></returns>
        ValidationResult ValidateOutputParameter(IParameter parameter, string theValue)
        {
            // An output element has only an input point to check, so only that link blocks a
            // change of data type.
            if (parameter.Name == ParameterDefinitions.Output.ParameterDataTypeName)
            {
                IInPoint point = parameter.Element.GetInPoint(ParameterDefinitions.Output.NameOfIn);

                if (point.IsLinked())
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("allTypes.CannotChangeTypeWhenLinked"));
                }

            }
            else
                if (parameter.Name == ParameterDefinitions.Output.ParameterBooleanAdditionalSendTypeName)
                {
                    // The additional Boolean send type may only be set while the output's current
                    // data type is Boolean. Any other stored type refuses the change.
                    System.TypeCode type = (System.TypeCode)Enum.Parse(typeof(System.TypeCode), parameter.Element.GetParameter(ParameterDefinitions.Output.ParameterDataTypeName).Value);
                    if (type != System.TypeCode.Boolean)
                    {
                        return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                            s_resources.GetString("cannotChangeAdditionalBooleanOutputParameter"));
                    }
                }
            // no other cases to handle or validation permitted
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);

        }
        #endregion

        #region IValidator methods

        /// <summary>
        /// Returns a ValidationResult stating whether the given element's name can be changed to the given name.
        /// </summary>
        /// <param name="element"></param>
        /// <param name="name"></param>
        /// <returns></returns>
        public ValidationResult CanSetElementName(IElement element, string name)
        {
            // Everything can be done here!!!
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
            // The template id decides which per-type method runs, so the parameter names tested
            // inside each method only need to be unique within that element type.
            TemplateDefinitions.ElementTypes element =
                TemplateDefinitions.GetElementTypeFromTemplateId(parameter.Element.TemplateId);
            switch (element)
            {
                // validate an arithmetic operator
                case TemplateDefinitions.ElementTypes.ArithmeticOperation:
                    {
                        return ValidateArithmeticOperatorParameter(parameter, theValue);
                    }
                // validate a filter
                case TemplateDefinitions.ElementTypes.Filter:
                    {
                        return ValidateFilterParameter(parameter, theValue);
                    }
                // validate a delay
                case TemplateDefinitions.ElementTypes.Delay:
                    {
                        return ValidateDelayParameter(parameter, theValue);
                    }
                // validate a comparator
                case TemplateDefinitions.ElementTypes.Comparator:
                    {
                        return ValidateComparatorParameter(parameter, theValue);
                    }
                // validate a converter
                case TemplateDefinitions.ElementTypes.Converter:
                    {
                        return ValidateConverterParameter(parameter, theValue);
                    }
                // validate a gate
                case TemplateDefinitions.ElementTypes.Gate:
                    {
                        return ValidateGateParameter(parameter, theValue);
                    }
                // validate an input
                case TemplateDefinitions.ElementTypes.Input:
                    {
                        return ValidateInputParameter(parameter, theValue);

                    }
                // The PID controller is handled by its own method below, which checks the sample
                // frequency and the data type but not links.
                case TemplateDefinitions.ElementTypes.PidController:
                    {
                        return ValidatePidControllerParameter(parameter, theValue);

                    }

                // validate an output
                case TemplateDefinitions.ElementTypes.Output:
                    {
                        return ValidateOutputParameter(parameter, theValue);

                    }

                // Element types with no case here, such as Switch or Timer, accept every parameter
                // value.
                default: // no other cases to handle or validation permitted
                    return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
            }
                      
        }

        /// <summary>
        /// The frequency is parsed as an XML duration. For example, "PT0.5S" is refused and "PT1S"
        /// passes, because only values strictly under one second fail. Text that is not a valid
        /// duration throws FormatException.
        /// </summary>
        private ValidationResult ValidatePidControllerParameter(IParameter parameter, string theValue)
        {
            if (parameter.Name == ParameterDefinitions.PidController.ParameterFrequencyName)
            {
                TimeSpan sampleTime = XmlConvert.ToTimeSpan(theValue);
                if (sampleTime < TimeSpan.FromSeconds(1))
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("pidFrequencyLessOneSecond"));
                }
            }
            else if (parameter.Name == ParameterDefinitions.PidController.ParameterDataTypeName)
            {
                // Unlike the other element types, the PID data type is judged only on the new
                // value, and Boolean is the only type refused. Linked points do not block the
                // change.
                System.TypeCode newDataType = (System.TypeCode)Enum.Parse(typeof(System.TypeCode), theValue);
                if (newDataType == System.TypeCode.Boolean)
                {
                    return new ValidationResult(ValidationResult.ResultEnum.NOT_TO_BE_SET_BUT_CAN_BE_HANDLED,
                        s_resources.GetString("dataTypeBoolNotAllowed"));
                }
            }
            // Any other PID parameter, and any accepted frequency or type, is granted.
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
            // Linking is never restricted by this validator.
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }

        /// <summary>
        /// Returns a ValidationResult stating whether the given point can be toggled into the 
        /// given state of inversion.
        /// </summary>
        /// <param name="point">the point to change invertsion state</param>
        /// <param name="inverted">the new invertion state</param>
        /// <returns></returns>
        public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
        {
            // Point inversion is not judged here and is always granted.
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
            // Adding elements is always granted by this validator.
            return new ValidationResult(ValidationResult.ResultEnum.VALIDATION_GRANTED_WITH_NO_EVENTS);
        }

        #endregion
    /// <summary>
    /// One ResourceManager is shared by every instance and looks up the resources tied to this
    /// class's type. Each refusal message is fetched by key only at the moment a refusal is built.
    /// </summary>
    static ResourceManager s_resources = new ResourceManager(typeof(ParameterValidator));
    }
}
