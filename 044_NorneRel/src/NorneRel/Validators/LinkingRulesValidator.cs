/*
 * Decides whether an outpoint may be linked to an inpoint. The link is refused if the inpoint
 * already has a link; otherwise the data types of the two ends must match. Each end's type comes
 * from the element that owns the point, whose element type is looked up from its template id. Some
 * element kinds and some named points have a fixed Boolean or UInt16 type; the rest parse a data
 * type name, stored in one of the element's parameters, into a TypeCode. Every other IValidator
 * check in the class accepts, returning Ok with a null message.
 */
using System;
using System.Text;
using LorviTor.SELDATROValidatorInterfaces;
using LorviTor;
using System.Resources;
using Definitions;

namespace NorneRel.Validators
{
    public class LinkingRulesValidator : IValidator
    {
        /// <summary>
        /// Shared by all instances; message texts are looked up by key only when a failing result
        /// is built.
        /// </summary>
        private static ResourceManager s_resources = new ResourceManager(typeof(LinkingRulesValidator));

        public LinkingRulesValidator()
        {
        }


        /// <summary>
        /// Accepts any name; the Ok result carries no message.
        /// </summary>
        public ValidationResult CanSetElementName(IElement element, string name)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        public ValidationResult CanSetParameterValue(IParameter parameter, string theValue)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        /// <summary>
        /// Occupancy is tested first, so an inpoint that already has a link gives Error without any
        /// type lookup, and none of the lookup's exceptions can arise for it. Only a free inpoint
        /// goes on to the type comparison.
        /// </summary>
        public ValidationResult CanBeLinked(IOutPoint outPoint, IInPoint inPoint)
        {
            if (inPoint.IsLinked())
            {
                return new ValidationResult(ValidationResult.ResultEnum.Error, s_resources.GetString("inPointAlreadyLinked"));
            }

            return ValidateDataTypesOfInAndOut(outPoint, inPoint);
        }

        
        public ValidationResult CanSetPointInversion(IElementPoint point, bool inverted)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }

        
        public ValidationResult CanAddElement(ILayout layout, IElementTemplate template)
        {
            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        /// <summary>
        /// TypeCodes must be equal, with no widening, so an Int16 outpoint into an Int32 inpoint
        /// gives Disallowed. The inpoint's type is passed to the message format before the
        /// outpoint's. Exceptions from either lookup are not caught here and pass out of
        /// CanBeLinked.
        /// </summary>
        private ValidationResult ValidateDataTypesOfInAndOut(IOutPoint outPoint, IInPoint inPoint)
        {
            // The outpoint's type is worked out before the inpoint's, so an exception from the
            // outpoint side is the one that surfaces.
            TypeCode outPointDataType = GetDataTypeOfOutPoint(outPoint);
            TypeCode inPointDataType = GetDataTypeOfInPoint(inPoint);

            if (outPointDataType != inPointDataType)
            {
                return new ValidationResult(ValidationResult.ResultEnum.Disallowed, 
                    string.Format(s_resources.GetString("linkingOfDifferentTypes"), 
                    inPointDataType.ToString(),
                    outPointDataType.ToString()));
            }

            return new ValidationResult(ValidationResult.ResultEnum.Ok, null);
        }


        /// <summary>
        /// Parameter values must be the exact name of a TypeCode member: "Double" parses to
        /// TypeCode.Double. Enum.Parse is case-sensitive in this overload and throws
        /// ArgumentException for a name it does not know.
        /// </summary>
        private TypeCode GetDataTypeOfOutPoint(IOutPoint outPoint)
        {
            TemplateDefinitions.ElementTypes elementType = TemplateDefinitions.GetElementTypeFromTemplateId(outPoint.GetElement().TemplateId);

            switch (elementType)
            {
                case TemplateDefinitions.ElementTypes.Switch:
                    // Every switch outpoint carries the switch's configured type.
                    string switchParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.Switch.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), switchParameterDataTypeName);

                // Timer and activator outs are fixed at Boolean, whatever their parameters hold.
                case TemplateDefinitions.ElementTypes.Timer:
                    return TypeCode.Boolean;

                case TemplateDefinitions.ElementTypes.Activator:
                    return TypeCode.Boolean;

                case TemplateDefinitions.ElementTypes.ArithmeticOperation:
                    // The error out of an arithmetic operation is always Boolean, whatever the type of its
                    // other outs.
                    if (outPoint.GetName() == ParameterDefinitions.ArithmeticOperator.NameOfErrorOut)
                    {
                        return TypeCode.Boolean;
                    }
                    else
                    {
                        // Non-error outs follow the operator's configured type, so an Int32
                        // operation sends Int32 on its result out.
                        string arithmeticOperatorTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterDataTypeName).Value;
                        return (TypeCode)Enum.Parse(typeof(TypeCode), arithmeticOperatorTypeName);
                    }

                case TemplateDefinitions.ElementTypes.MinMaxFinder:
                    string minMaxFinderParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.MinMaxFinder.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), minMaxFinderParameterDataTypeName);

                // Only the overflow out is fixed at Boolean. Other outs read the converter's out
                // type parameter, which is separate from the in type read in GetDataTypeOfInPoint,
                // so a converter is the element whose two sides can carry different types.
                case TemplateDefinitions.ElementTypes.Converter:
                    if (outPoint.GetName() == ParameterDefinitions.Converter.NameOfOverflowOut)
                    {
                        return TypeCode.Boolean;
                    }
                    else
                    {
                        string converterParameterDataTypeOutName = outPoint.GetElement().GetParameter(ParameterDefinitions.Converter.ParameterDataTypeOutName).Value;
                        return (TypeCode)Enum.Parse(typeof(TypeCode), converterParameterDataTypeOutName);
                    }                    

                case TemplateDefinitions.ElementTypes.Delay:
                    string delayParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.Delay.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), delayParameterDataTypeName);

                case TemplateDefinitions.ElementTypes.Filter:
                    string filterParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.Filter.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), filterParameterDataTypeName);

                case TemplateDefinitions.ElementTypes.Gate:
                    string gateParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.Gate.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), gateParameterDataTypeName);

                case TemplateDefinitions.ElementTypes.Input:
                    string inputParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.Input.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), inputParameterDataTypeName);

                case TemplateDefinitions.ElementTypes.LogicalOr:
                case TemplateDefinitions.ElementTypes.LogicalAnd:
                case TemplateDefinitions.ElementTypes.LogicalXor:
                case TemplateDefinitions.ElementTypes.Comparator:
                case TemplateDefinitions.ElementTypes.Counter:
                    return TypeCode.Boolean; // will be overwritten anyway when passed on

                case TemplateDefinitions.ElementTypes.PidController:
                    string pidControllerParameterDataTypeName = outPoint.GetElement().GetParameter(ParameterDefinitions.PidController.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), pidControllerParameterDataTypeName);

                // The flip-flop and the inverter send Boolean on their outpoints, as their
                // calculators do.
                case TemplateDefinitions.ElementTypes.RsFlipFlop:
                case TemplateDefinitions.ElementTypes.Inverter:
                    return TypeCode.Boolean;

                case TemplateDefinitions.ElementTypes.Oscillator:
                    return TypeCode.Boolean;

                // An Output has no outpoint, so this request is a caller error and throws instead
                // of returning a result.
                case TemplateDefinitions.ElementTypes.Output:
                    throw new ArgumentException("Outputs does not have an outpoint");

                // Any element type without a case here throws. A new element type needs a case
                // here and in GetDataTypeOfInPoint, or linking from or to it throws.
                default:
                    throw new ArgumentException(string.Format("ElementType '{0}' does not exist", elementType.ToString()));
            }
        }


        /// <summary>
        /// The in side does not always mirror the out side. Comparator ins follow its parameter
        /// while its outs are Boolean. Counter is Boolean on both sides. Several elements single
        /// out one named in as Boolean.
        /// </summary>
        private TypeCode GetDataTypeOfInPoint(IInPoint inPoint)
        {
            TemplateDefinitions.ElementTypes elementType = TemplateDefinitions.GetElementTypeFromTemplateId(inPoint.GetElement().TemplateId);

            switch (elementType)
            {
                case TemplateDefinitions.ElementTypes.Switch:
                    // The in with the selector name is Boolean; every other switch in takes the
                    // switch's configured type.
                    if (inPoint.GetName() == ParameterDefinitions.Switch.NameOfSelectorIn)
                    {
                        return TypeCode.Boolean;
                    }
                    else
                    {
                        string switchParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Switch.ParameterDataTypeName).Value;
                        return (TypeCode)Enum.Parse(typeof(TypeCode), switchParameterDataTypeName);
                    }

                case TemplateDefinitions.ElementTypes.Timer:
                    return TypeCode.Boolean;

                // These kinds take Boolean on every inpoint, with no parameter read.
                case TemplateDefinitions.ElementTypes.Activator:
                case TemplateDefinitions.ElementTypes.RsFlipFlop:
                case TemplateDefinitions.ElementTypes.Inverter:
                case TemplateDefinitions.ElementTypes.Counter:
                    return TypeCode.Boolean;

                // Every arithmetic operation inpoint uses the operator's data type. Only its error out is
                // singled out as Boolean.
                case TemplateDefinitions.ElementTypes.ArithmeticOperation:
                    string arithmeticOperatorTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), arithmeticOperatorTypeName);

                case TemplateDefinitions.ElementTypes.MinMaxFinder:
                    string minMaxFinderParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.MinMaxFinder.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), minMaxFinderParameterDataTypeName);

                // Comparator ins take the configured type, while GetDataTypeOfOutPoint gives
                // Boolean for its outs. A comparator therefore accepts typed values and sends
                // Boolean.
                case TemplateDefinitions.ElementTypes.Comparator:
                    string comparatorParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Comparator.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), comparatorParameterDataTypeName);

                // This reads the converter's in type parameter, not the out type parameter used
                // for its outpoints.
                case TemplateDefinitions.ElementTypes.Converter:
                    string converterParameterDataTypeInName = inPoint.GetElement().GetParameter(ParameterDefinitions.Converter.ParameterDataTypeInName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), converterParameterDataTypeInName);

                case TemplateDefinitions.ElementTypes.Delay:
                    string delayParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Delay.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), delayParameterDataTypeName);

                case TemplateDefinitions.ElementTypes.Filter:
                    string filterParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Filter.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), filterParameterDataTypeName);

                case TemplateDefinitions.ElementTypes.Gate:
                    // The control in is Boolean. Data ins follow the gate's parameter, as do all
                    // of its outs.
                    if (inPoint.GetName() == ParameterDefinitions.Gate.NameOfControlIn)
                    {
                        return TypeCode.Boolean;
                    }
                    else
                    {
                        string gateParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Gate.ParameterDataTypeName).Value;
                        return (TypeCode)Enum.Parse(typeof(TypeCode), gateParameterDataTypeName);
                    }

                case TemplateDefinitions.ElementTypes.Input:
                    // An Input has no inpoint; this mirrors the Output case for outpoints.
                    throw new ArgumentException("Inputs does not have an inpoint");

                case TemplateDefinitions.ElementTypes.LogicalOr:
                case TemplateDefinitions.ElementTypes.LogicalAnd:
                case TemplateDefinitions.ElementTypes.LogicalXor:
                    return TypeCode.Boolean;

                case TemplateDefinitions.ElementTypes.PidController:
                    // The in with the RES name is Boolean. Every other in parses the data type
                    // name read from the element's parameter.
                    if (inPoint.GetName() == ParameterDefinitions.PidController.NameOfRES)
                    {
                        return TypeCode.Boolean;
                    }
                    else
                    {
                        string pidControllerParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Gate.ParameterDataTypeName).Value;
                        return (TypeCode)Enum.Parse(typeof(TypeCode), pidControllerParameterDataTypeName);
                    }

                case TemplateDefinitions.ElementTypes.Output:
                    // A link into an Output passes only when the source out has exactly this
                    // parsed TypeCode.
                    string outputParameterDataTypeName = inPoint.GetElement().GetParameter(ParameterDefinitions.Output.ParameterDataTypeName).Value;
                    return (TypeCode)Enum.Parse(typeof(TypeCode), outputParameterDataTypeName);

                // An Oscillator takes UInt16 on every inpoint, yet its outpoints are Boolean.
                case TemplateDefinitions.ElementTypes.Oscillator:
                    return TypeCode.UInt16;

                default:
                    // Element types with no case here throw, as on the outpoint side.
                    throw new ArgumentException(string.Format("ElementType '{0}' does not exist", elementType.ToString()));
            }
        }
    }
}
