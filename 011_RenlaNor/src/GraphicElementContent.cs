/*
 * Supplies the text the graphical editor draws for logic elements: short labels for connection
 * points, a symbol or parameter summary inside an element's body, a caption for each template, and
 * a unique default name for a new element. Every public member picks its answer by comparing a
 * template Guid against the constants in TemplateDefinitions in one long if/else chain, and
 * unmatched ids fall back to the Guid's string form. The element-level methods read the element's
 * parameters as strings and convert them with Enum.Parse, Convert or XmlConvert, so a missing or
 * malformed parameter value surfaces as an exception from those calls. DefaultName depends on the
 * static LogicRegistry.LastLoadedLayout having been set before it is called. Localized pieces come
 * from ParameterDefinitions, except the numbered-name format, which comes from this class's own
 * resources.
 */
using System;
using System.CodeDom;
using System.Diagnostics;
using System.Text;
using System.Windows.Forms;
using System.Xml;
using System.Resources;

using SELDATRO.Editor.Interfaces;
using LorviTor;
using Definitions;
using SELDATRO.Editor;

namespace RenlaNor
{
	public class GraphicElementContent: IGraphicalElementContent
	{
        /// <summary>
        /// One ResourceManager shared by all instances, keyed to this type so it looks up the
        /// resources compiled alongside GraphicElementContent; only MakeNameWithNumberFor reads
        /// from it, for the "nameWithNumberText" format.
        /// </summary>
        private static ResourceManager s_resources = new ResourceManager(typeof(GraphicElementContent));

		public GraphicElementContent()
		{
			return;
		}

		/// <summary>
		/// Builds the element's display name by pairing its number parameter with its name through
		/// a localized format string, so the resource decides the order and separators of the two
		/// parts.
		/// </summary>
		private string MakeNameWithNumberFor(IElement element)
		{
			// Convert.ToUInt64 parses the parameter's string value: a null string yields 0, a
			// non-numeric string throws FormatException, and a negative or too-large value throws
			// OverflowException.
			ulong number = Convert.ToUInt64( element.GetParameter(ParameterDefinitions.ParameterNumberName).Value );

			// The number fills placeholder {0} and the name fills {1}; with a resource format such
			// as "{0}: {1}", number 7 and name "Pump" would give "7: Pump".
			return String.Format(s_resources.GetString("nameWithNumberText"), number.ToString(), element.GetName());
		}


		/// <summary>
		/// Returns the short label printed next to a connection point, chosen first by the owning
		/// element's template and then, for most templates, by comparing the point's name with the
		/// known point names; in each multi-way branch the final else catches every name not
		/// matched earlier, so an unexpected name gets that last label instead of an error.
		/// </summary>
		public string ShortPointName(IElementPoint point)
		{
			Guid id = point.GetElement().TemplateId;

			// All 2- to 16-input variants of And, Or and Xor share one labelling scheme, so the
			// input count does not change how a point is named.
			if (   id == TemplateDefinitions.TemplateIdAnd2Input || id == TemplateDefinitions.TemplateIdAnd3Input
				|| id == TemplateDefinitions.TemplateIdAnd4Input || id == TemplateDefinitions.TemplateIdAnd5Input
				|| id == TemplateDefinitions.TemplateIdAnd6Input || id == TemplateDefinitions.TemplateIdAnd7Input
				|| id == TemplateDefinitions.TemplateIdAnd8Input || id == TemplateDefinitions.TemplateIdAnd9Input
				|| id == TemplateDefinitions.TemplateIdAnd10Input || id == TemplateDefinitions.TemplateIdAnd11Input
				|| id == TemplateDefinitions.TemplateIdAnd12Input || id == TemplateDefinitions.TemplateIdAnd13Input
				|| id == TemplateDefinitions.TemplateIdAnd14Input || id == TemplateDefinitions.TemplateIdAnd15Input
				|| id == TemplateDefinitions.TemplateIdAnd16Input
				|| id == TemplateDefinitions.TemplateIdOr2Input || id == TemplateDefinitions.TemplateIdOr3Input
				|| id == TemplateDefinitions.TemplateIdOr4Input || id == TemplateDefinitions.TemplateIdOr5Input
				|| id == TemplateDefinitions.TemplateIdOr6Input || id == TemplateDefinitions.TemplateIdOr7Input
				|| id == TemplateDefinitions.TemplateIdOr8Input || id == TemplateDefinitions.TemplateIdOr9Input
				|| id == TemplateDefinitions.TemplateIdOr10Input || id == TemplateDefinitions.TemplateIdOr11Input
				|| id == TemplateDefinitions.TemplateIdOr12Input || id == TemplateDefinitions.TemplateIdOr13Input
				|| id == TemplateDefinitions.TemplateIdOr14Input || id == TemplateDefinitions.TemplateIdOr15Input
				|| id == TemplateDefinitions.TemplateIdOr16Input
				|| id == TemplateDefinitions.TemplateIdXor2Input || id == TemplateDefinitions.TemplateIdXor3Input
				|| id == TemplateDefinitions.TemplateIdXor4Input || id == TemplateDefinitions.TemplateIdXor5Input
				|| id == TemplateDefinitions.TemplateIdXor6Input || id == TemplateDefinitions.TemplateIdXor7Input
				|| id == TemplateDefinitions.TemplateIdXor8Input || id == TemplateDefinitions.TemplateIdXor9Input
				|| id == TemplateDefinitions.TemplateIdXor10Input || id == TemplateDefinitions.TemplateIdXor11Input
				|| id == TemplateDefinitions.TemplateIdXor12Input || id == TemplateDefinitions.TemplateIdXor13Input
				|| id == TemplateDefinitions.TemplateIdXor14Input || id == TemplateDefinitions.TemplateIdXor15Input
				|| id == TemplateDefinitions.TemplateIdXor16Input
			   )
			{
				// Inputs are told apart by type rather than by name because the number of input
				// points differs between variants; the name is then handed to
				// GetLocalizedShortNameOfIn to produce the per-input label.
				if (point is IInPoint)
				{
					// The cast to IPoint is needed to reach GetName; it throws
					// InvalidCastException for a point object that does not implement IPoint, and
					// the same applies to every cast below.
					return ParameterDefinitions.LogicElement.GetLocalizedShortNameOfIn(((IPoint)point).GetName());
				}
				else
				{
					// Every non-input point of a logic gate gets the single output label.
					return ParameterDefinitions.LogicElement.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdComparator)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Comparator.NameOfLeftSideIn)
				{
					return ParameterDefinitions.Comparator.LocalizedShortNameOfLeftSideIn;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Comparator.NameOfRightSideIn)
				{
					return ParameterDefinitions.Comparator.LocalizedShortNameOfRightSideIn;
				}
				else
				{
					// Any point that is neither the left nor the right input, normally the output,
					// lands here.
					return ParameterDefinitions.Comparator.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdConverter)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Converter.NameOfIn)
				{
					return ParameterDefinitions.Converter.LocalizedShortNameOfIn;
				}
				else
				{
					// The overflow output must be tested before the plain output, because the
					// plain output label is the fallback for every other name.
					if (((IPoint)point).GetName() == ParameterDefinitions.Converter.NameOfOverflowOut)
					{
						return ParameterDefinitions.Converter.LocalizedShortNameOfOverflowOut;
					}
					else
					{
						return ParameterDefinitions.Converter.LocalizedShortNameOfOut;
					}
				}
			}
			else if (id == TemplateDefinitions.TemplateIdDelay)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Delay.NameOfIn)
				{
					return ParameterDefinitions.Delay.LocalizedShortNameOfIn;
				}
				else
				{
					return ParameterDefinitions.Delay.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdTimer)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Timer.NameOfIn)
				{
					return ParameterDefinitions.Timer.LocalizedShortNameOfIn;
				}
				else
				{
					return ParameterDefinitions.Timer.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdFilter)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Filter.NameOfIn)
				{
					return ParameterDefinitions.Filter.LocalizedShortNameOfIn;
				}
				else
				{
					return ParameterDefinitions.Filter.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdGate)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Gate.NameOfIn)
				{
					return ParameterDefinitions.Filter.LocalizedShortNameOfIn;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Gate.NameOfControlIn)
				{
					return ParameterDefinitions.Gate.LocalizedShortNameOfControlIn;
				}
				else
				{
					return ParameterDefinitions.Gate.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdInput)
			{
				// An Input element gets the output label regardless of which point is asked about;
				// no name comparison is made.
				return ParameterDefinitions.Input.LocalizedShortNameOfOut;
			}
			else if (id == TemplateDefinitions.TemplateIdOutput)
			{
				// Likewise an Output element always gets the input label.
				return ParameterDefinitions.Output.LocalizedShortNameOfIn;
			}
			else if (id == TemplateDefinitions.TemplateIdArithmeticOperation)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.ArithmeticOperator.NameOfLeftOperandIn)
				{
					return ParameterDefinitions.ArithmeticOperator.LocalizedShortNameOfLeftOperandIn;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.ArithmeticOperator.NameOfRightOperandIn)
				{
					return ParameterDefinitions.ArithmeticOperator.LocalizedShortNameOfRightOperandIn;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.ArithmeticOperator.NameOfResultOut)
				{
					return ParameterDefinitions.ArithmeticOperator.LocalizedShortNameOfResultOut;
				}
				else
				{
					return ParameterDefinitions.ArithmeticOperator.LocalizedShortNameOfErrorOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdMinMaxFinder)
			{
				// As with the logic gates, MinMaxFinder inputs are recognized by type because
				// there are several of them; outputs are then split by name, and any output not
				// named as the minimum receives the maximum label.
				if (point is IInPoint)
				{
					return ParameterDefinitions.MinMaxFinder.GetLocalizedShortNameOfInput(((IPoint)point).GetName());
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.MinMaxFinder.NameOfMinOut)
				{
					return ParameterDefinitions.MinMaxFinder.LocalizedShortNameOfMinOut;
				}
				else
				{
					return ParameterDefinitions.MinMaxFinder.LocalizedShortNameOfMaxOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdInverter)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Inverter.NameOfIn)
				{
					return ParameterDefinitions.Inverter.LocalizedShortNameOfIn;
				}
				else
				{
					return ParameterDefinitions.Inverter.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdSwitch)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Switch.NameOfValue1In)
				{
					return ParameterDefinitions.Switch.LocalizedShortNameOfValue1In;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Switch.NameOfValue2In)
				{
					return ParameterDefinitions.Switch.LocalizedShortNameOfValue2In;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Switch.NameOfSelectorIn)
				{
					return ParameterDefinitions.Switch.LocalizedShortNameOfSelectorIn;
				}
				else
				{
					return ParameterDefinitions.Switch.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdCounter)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Counter.NameOfCLK)
				{
					return ParameterDefinitions.Counter.LocalizedShortNameOfCLK;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Counter.NameOfDirection)
				{
					return ParameterDefinitions.Counter.LocalizedShortNameOfAUFW;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Counter.NameOfOut)
				{
					return ParameterDefinitions.Counter.LocalizedShortNameOfOut;
				}
				else
				{
					// The reset label is the catch-all, so every point name other than clock,
					// direction and output ends up here.
					return ParameterDefinitions.Counter.LocalizedShortNameOfRES;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdRsFlipFlop)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.RsFlipFlop.NameOfSET)
				{
					return ParameterDefinitions.RsFlipFlop.LocalizedShortNameOfSET;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.RsFlipFlop.NameOfReset)
				{
					return ParameterDefinitions.RsFlipFlop.LocalizedShortNameOfRES;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.RsFlipFlop.NameOfOut)
				{
					return ParameterDefinitions.RsFlipFlop.LocalizedShortNameOfOut;
				}
				else
				{
					// The inverted-output label is the catch-all after set, reset and output.
					return ParameterDefinitions.RsFlipFlop.LocalizedShortNameOfOutInv;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdPidController)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.PidController.NameOfE)
				{
					return ParameterDefinitions.PidController.LocalizedShortNameOfE;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.PidController.NameOfPFAK)
				{
					return ParameterDefinitions.PidController.LocalizedShortNameOfPFAK;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.PidController.NameOfTTC)
				{
					return ParameterDefinitions.PidController.LocalizedShortNameOfTTC;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.PidController.NameOfRES)
				{
					return ParameterDefinitions.PidController.LocalizedShortNameOfRES;
				}
				else
				{
					// The output label is the catch-all after the four named inputs.
					return ParameterDefinitions.PidController.LocalizedShortNameOfOut;
				}
			}
			else if (id == TemplateDefinitions.TemplateIdOscillator)
			{
				if (((IPoint)point).GetName() == ParameterDefinitions.Oscillator.NameOfCyclaTimeIn)
				{
					return ParameterDefinitions.Oscillator.LocalizedShortNameOfCycleTimeIn;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Oscillator.NameOfPulseWidthIn)
				{
					return ParameterDefinitions.Oscillator.LocalizedShortNameOfPulseWidthIn;
				}
				else if (((IPoint)point).GetName() == ParameterDefinitions.Oscillator.NameOfOut)
				{
					return ParameterDefinitions.Oscillator.LocalizedShortNameOfOut;
				}
				else
				{
					// The inverted-output label is the catch-all after cycle time, pulse width and
					// output.
					return ParameterDefinitions.Oscillator.LocalizedShortNameOfOutInverted;
				}
			}
			else
			{
				// Unknown templates fall back to the Guid in its default hyphenated 36-character
				// form, so the point still gets some visible text.
				return id.ToString();
			}
		}

		/// <summary>
		/// Builds the text drawn inside an element's body, mostly a bracketed data type on the
		/// first line followed by a parameter summary, with lines separated by "\r\n"; parameters
		/// are parsed on every call, so the element must carry each parameter its branch reads.
		/// </summary>
		private string GetLogicalSymbolFor(IElement element)
		{
			Guid id = element.TemplateId;

			if (   id == TemplateDefinitions.TemplateIdAnd2Input || id == TemplateDefinitions.TemplateIdAnd3Input
				|| id == TemplateDefinitions.TemplateIdAnd4Input || id == TemplateDefinitions.TemplateIdAnd5Input
				|| id == TemplateDefinitions.TemplateIdAnd6Input || id == TemplateDefinitions.TemplateIdAnd7Input
				|| id == TemplateDefinitions.TemplateIdAnd8Input || id == TemplateDefinitions.TemplateIdAnd9Input
				|| id == TemplateDefinitions.TemplateIdAnd10Input || id == TemplateDefinitions.TemplateIdAnd11Input
				|| id == TemplateDefinitions.TemplateIdAnd12Input || id == TemplateDefinitions.TemplateIdAnd13Input
				|| id == TemplateDefinitions.TemplateIdAnd14Input || id == TemplateDefinitions.TemplateIdAnd15Input
				|| id == TemplateDefinitions.TemplateIdAnd16Input
			   )
			{
				return "&";
			}
			else if (   id == TemplateDefinitions.TemplateIdOr2Input || id == TemplateDefinitions.TemplateIdOr3Input
					 || id == TemplateDefinitions.TemplateIdOr4Input || id == TemplateDefinitions.TemplateIdOr5Input
					 || id == TemplateDefinitions.TemplateIdOr6Input || id == TemplateDefinitions.TemplateIdOr7Input
					 || id == TemplateDefinitions.TemplateIdOr8Input || id == TemplateDefinitions.TemplateIdOr9Input
					 || id == TemplateDefinitions.TemplateIdOr10Input || id == TemplateDefinitions.TemplateIdOr11Input
					 || id == TemplateDefinitions.TemplateIdOr12Input || id == TemplateDefinitions.TemplateIdOr13Input
					 || id == TemplateDefinitions.TemplateIdOr14Input || id == TemplateDefinitions.TemplateIdOr15Input
					 || id == TemplateDefinitions.TemplateIdOr16Input
			   )
			{
				return ">=";
			}
			else if (id == TemplateDefinitions.TemplateIdComparator)
			{
				// Enum.Parse turns the stored type name, for example "Int32", into TypeCode.Int32;
				// it also accepts a numeric string, and throws ArgumentException for a name that
				// is not a member, since no ignoreCase flag is given.
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Comparator.ParameterDataTypeName).Value);
				ParameterDefinitions.Comparator.ComparatorTypes comparatorType = (ParameterDefinitions.Comparator.ComparatorTypes)Enum.Parse(typeof(ParameterDefinitions.Comparator.ComparatorTypes), element.GetParameter(ParameterDefinitions.Comparator.ParameterComparatorTypeName).Value);

				// Produces two lines, the data type in brackets and then an expression such as "A
				// < B" built from the left-input label, the comparator symbol and the right-input
				// label.
				return String.Format("[{0}]\r\n{1} {2} {3}",
									 ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType), ParameterDefinitions.Comparator.LocalizedShortNameOfLeftSideIn,
									 ParameterDefinitions.Comparator.GetComparatorTypeSymbol(comparatorType),
									 ParameterDefinitions.Comparator.LocalizedShortNameOfRightSideIn);
			}
			else if (id == TemplateDefinitions.TemplateIdConverter)
			{
				TypeCode paramDataTypeIn = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Converter.ParameterDataTypeInName).Value);
				TypeCode paramDataTypeOut = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Converter.ParameterDataTypeOutName).Value);

				// A single line showing the input and output data types joined by an arrow.
				return String.Format("{0} -> {1}", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataTypeIn),
									 ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataTypeOut));
			}
			else if (id == TemplateDefinitions.TemplateIdDelay)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Delay.ParameterDataTypeName).Value);
				ParameterDefinitions.Delay.DelayTypes paramDelayType = (ParameterDefinitions.Delay.DelayTypes)Enum.Parse(typeof(ParameterDefinitions.Delay.DelayTypes), element.GetParameter(ParameterDefinitions.Delay.ParameterDelayTypeName).Value);
				// XmlConvert parses with XML Schema lexical rules, independent of the current
				// culture, and throws FormatException or OverflowException for text that is not a
				// valid 32-bit integer.
				Int32 paramDelayValue = XmlConvert.ToInt32(element.GetParameter(ParameterDefinitions.Delay.ParameterDelayValueName).Value);

				// The second line is the delay value followed by the symbol of its delay type.
				return String.Format("[{0}]\r\n{1} {2}", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType), paramDelayValue.ToString(), ParameterDefinitions.Delay.GetDelayTypeSymbol(paramDelayType));
			}
			else if (id == TemplateDefinitions.TemplateIdTimer)
			{
				// Each timer parameter is treated as a count of seconds and split into hours,
				// minutes and seconds; for 3725 this gives 3725/3600 = 1 hour, (3725/60)%60 = 2
				// minutes and 3725%60 = 5 seconds.
				Int64 tmpDelayTime = XmlConvert.ToInt64(element.GetParameter(ParameterDefinitions.Timer.ParameterDelayOnName).Value);
				// Hours are not reduced modulo 24, so 90000 seconds shows as 25:00:00.
				Int64 onHours = tmpDelayTime / 3600;
				Int64 onMinutes = (tmpDelayTime / 60) % 60;
				Int64 onSeconds = tmpDelayTime % 60;

				tmpDelayTime = XmlConvert.ToInt64(element.GetParameter(ParameterDefinitions.Timer.ParameterDelayOffName).Value);
				Int64 offHours = tmpDelayTime / 3600;
				Int64 offMinutes = (tmpDelayTime / 60) % 60;
				Int64 offSeconds = tmpDelayTime % 60;


				tmpDelayTime = XmlConvert.ToInt64(element.GetParameter(ParameterDefinitions.Timer.ParameterPulseDurationName).Value);
				Int64 pulseHours = tmpDelayTime / 3600;
				Int64 pulseMinutes = (tmpDelayTime / 60) % 60;
				Int64 pulseSeconds = tmpDelayTime % 60;

				// D2 pads each part to at least two digits, so 1, 2, 5 prints as "01:02:05"; an
				// hour count of 100 or more prints with three or more digits.
				return String.Format("on={0:D2}:{1:D2}:{2:D2}\r\noff={3:D2}:{4:D2}:{5:D2}\r\npulse={6:D2}:{7:D2}:{8:D2}",
									 onHours, onMinutes, onSeconds, offHours, offMinutes, offSeconds, pulseHours, pulseMinutes, pulseSeconds);
			}
			else if (id == TemplateDefinitions.TemplateIdText)
			{
				// Text elements show their text parameter exactly as stored, with no data-type
				// line.
				return element.GetParameter(ParameterDefinitions.TextElement.ParameterTextName).Value;
			}
			else if (id == TemplateDefinitions.TemplateIdFilter)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Filter.ParameterDataTypeName).Value);
				ParameterDefinitions.Filter.FilterTypes paramFilterType = (ParameterDefinitions.Filter.FilterTypes)Enum.Parse(typeof(ParameterDefinitions.Filter.FilterTypes), element.GetParameter(ParameterDefinitions.Filter.ParameterFilterTypeName).Value);

				// The first part ends in ": " so the range appended below reads as "type name:
				// range".
				string returnedString = String.Format("[{0}]\r\n{1}: ", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType),
											  ParameterDefinitions.Filter.GetFilterTypeName(paramFilterType));

				// Both bounds are parsed before the filter type is examined, so each must be a
				// valid XML double even when only one of them is shown.
				Double rangeLow = XmlConvert.ToDouble(element.GetParameter(ParameterDefinitions.Filter.ParameterRangeLowName).Value);
				Double rangeHigh = XmlConvert.ToDouble(element.GetParameter(ParameterDefinitions.Filter.ParameterRangeHighName).Value);

				// Only these three filter types append a range; for any other value the text stops
				// after the trailing ": ".
				switch (paramFilterType)
				{
				case ParameterDefinitions.Filter.FilterTypes.BandPass:
					// Double.ToString uses the current culture, so the decimal separator follows
					// the user's settings; with an invariant culture, 1.5 and 10 give "1.5 - 10".
					returnedString += String.Format("{0} - {1}", rangeLow.ToString(),   rangeHigh.ToString());
					break;

				case ParameterDefinitions.Filter.FilterTypes.HighPass:
					returnedString += String.Format(">= {0}", rangeLow.ToString());
					break;

				case ParameterDefinitions.Filter.FilterTypes.LowPass:
					returnedString += String.Format("<= {0}", rangeHigh.ToString());
					break;
				}

				return returnedString;
			}
			else if (id == TemplateDefinitions.TemplateIdGate)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Gate.ParameterDataTypeName).Value);

				// The gate's additional-function parameter is parsed inline and shown by its short
				// name on the second line.
				return String.Format("[{0}]\r\n{1}", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType),
									 ParameterDefinitions.Gate.GetShortAdditionalFunctionName((ParameterDefinitions.Gate.AdditionalFunction)Enum.Parse(typeof(ParameterDefinitions.Gate.AdditionalFunction), element.GetParameter(ParameterDefinitions.Gate.ParameterAdditionalFunctionName).Value)));
			}
			else if (id == TemplateDefinitions.TemplateIdInput)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Input.ParameterDataTypeName).Value);

				return String.Format("[{0}]", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType));
			}
			else if (id == TemplateDefinitions.TemplateIdOutput)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Output.ParameterDataTypeName).Value);

				return String.Format("[{0}]", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType));
			}
			else if (id == TemplateDefinitions.TemplateIdSwitch)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Switch.ParameterDataTypeName).Value);

				return String.Format("[{0}]", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType));
			}
			else if (id == TemplateDefinitions.TemplateIdArithmeticOperation)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Output.ParameterDataTypeName).Value);
				ParameterDefinitions.ArithmeticOperator.OperatorTypes operatorType = (ParameterDefinitions.ArithmeticOperator.OperatorTypes)Enum.Parse(typeof(ParameterDefinitions.ArithmeticOperator.OperatorTypes), element.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterOperatorTypeName).Value);

				// Same two-line layout as the comparator, with the arithmetic operator symbol
				// between the left and right operand labels.
				return String.Format("[{0}]\r\n{1} {2} {3}",
									 ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType), ParameterDefinitions.ArithmeticOperator.LocalizedShortNameOfLeftOperandIn,
									 ParameterDefinitions.ArithmeticOperator.GetOperatorTypeSymbol(operatorType),
									 ParameterDefinitions.ArithmeticOperator.LocalizedShortNameOfRightOperandIn);
			}
			else if (id == TemplateDefinitions.TemplateIdMinMaxFinder)
			{
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.Output.ParameterDataTypeName).Value);

				return String.Format("[{0}]", ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType));
			}
			else if (   id == TemplateDefinitions.TemplateIdXor2Input || id == TemplateDefinitions.TemplateIdXor3Input
					 || id == TemplateDefinitions.TemplateIdXor4Input || id == TemplateDefinitions.TemplateIdXor5Input
					 || id == TemplateDefinitions.TemplateIdXor6Input || id == TemplateDefinitions.TemplateIdXor7Input
					 || id == TemplateDefinitions.TemplateIdXor8Input || id == TemplateDefinitions.TemplateIdXor9Input
					 || id == TemplateDefinitions.TemplateIdXor10Input || id == TemplateDefinitions.TemplateIdXor11Input
					 || id == TemplateDefinitions.TemplateIdXor12Input || id == TemplateDefinitions.TemplateIdXor13Input
					 || id == TemplateDefinitions.TemplateIdXor14Input || id == TemplateDefinitions.TemplateIdXor15Input
					 || id == TemplateDefinitions.TemplateIdXor16Input
			   )
			{
				return ">";
			}
			else if (id == TemplateDefinitions.TemplateIdActivator)
			{
				return "";
			}
			else if (id == TemplateDefinitions.TemplateIdInverter || id == TemplateDefinitions.TemplateIdRsFlipFlop)
			{
				// Inverter and RS flip-flop read no parameters and always show the Boolean type
				// label.
				return String.Format("[{0}]", ParameterDefinitions.GetLocalizedDataTypeShortName(TypeCode.Boolean));
			}
			else if (id == TemplateDefinitions.TemplateIdCounter)
			{
				// Counter reads no parameters and always shows the Int16 type label.
				return String.Format("[{0}]", ParameterDefinitions.GetLocalizedDataTypeShortName(TypeCode.Int16));
			}
			else if (id == TemplateDefinitions.TemplateIdPidController)
			{
				// XmlConvert.ToTimeSpan reads an XML Schema duration such as "PT0.5S"; the value
				// is later printed with TimeSpan's default format, which gives "00:00:00.5000000"
				// for that input.
				TimeSpan paramFrequency = XmlConvert.ToTimeSpan(element.GetParameter(ParameterDefinitions.PidController.ParameterFrequencyName).Value);
				TypeCode paramDataType = (TypeCode)Enum.Parse(typeof(TypeCode), element.GetParameter(ParameterDefinitions.PidController.ParameterDataTypeName).Value);
				// This is the only Enum.Parse here that passes ignoreCase, so the controller type
				// may be stored in any letter case.
				ParameterDefinitions.PidController.ControllerType paramControllerType = (ParameterDefinitions.PidController.ControllerType)Enum.Parse(typeof(ParameterDefinitions.PidController.ControllerType), element.GetParameter(ParameterDefinitions.PidController.ParameterControllerTypeName).Value, true);

				return String.Format("[{0}]\r\n{1}\r\n{2}",
									 ParameterDefinitions.GetLocalizedDataTypeShortName(paramDataType),
									 ParameterDefinitions.PidController.GetLocalizedControllerTypeShortName(paramControllerType),
									 paramFrequency);
			}
			else if (id == TemplateDefinitions.TemplateIdOscillator)
			{
				// Both values are parsed as unsigned 16-bit numbers, so anything outside 0 to
				// 65535 or negative throws OverflowException.
				UInt16 paramCycleTime = XmlConvert.ToUInt16(element.GetParameter(ParameterDefinitions.Oscillator.ParameterCycleTimeName).Value);
				UInt16 paramPulseWidth = XmlConvert.ToUInt16(element.GetParameter(ParameterDefinitions.Oscillator.ParameterPulseWidthName).Value);

				// Pulse width is listed first and cycle time second, each as "label=value", for
				// example "PW=10\r\nCT=100" if those were the labels.
				return String.Format("{0}={1}\r\n{2}={3}",
									 ParameterDefinitions.Oscillator.LocalizedShortNameOfPulseWidthIn, paramPulseWidth,
									 ParameterDefinitions.Oscillator.LocalizedShortNameOfCycleTimeIn, paramCycleTime);
			}
			else
			{
				// Unknown templates show their Guid as the body text.
				return id.ToString();
			}
		}

		private string GetLogicalSymbolFor(Guid id)
		{
			return "";
		}

		/// <summary>
		/// Returns a template's caption from its id alone, so it needs no element and no
		/// parameters; several captions embed "\n" and padding spaces to lay out a header line with
		/// pin letters beneath, and these use "\n" rather than the "\r\n" used in
		/// GetLogicalSymbolFor.
		/// </summary>
		private string GetLogicalTextFor(Guid id)
		{
			if (   id == TemplateDefinitions.TemplateIdAnd2Input || id == TemplateDefinitions.TemplateIdAnd3Input
				|| id == TemplateDefinitions.TemplateIdAnd4Input || id == TemplateDefinitions.TemplateIdAnd5Input
				|| id == TemplateDefinitions.TemplateIdAnd6Input || id == TemplateDefinitions.TemplateIdAnd7Input
				|| id == TemplateDefinitions.TemplateIdAnd8Input || id == TemplateDefinitions.TemplateIdAnd9Input
				|| id == TemplateDefinitions.TemplateIdAnd10Input || id == TemplateDefinitions.TemplateIdAnd11Input
				|| id == TemplateDefinitions.TemplateIdAnd12Input || id == TemplateDefinitions.TemplateIdAnd13Input
				|| id == TemplateDefinitions.TemplateIdAnd14Input || id == TemplateDefinitions.TemplateIdAnd15Input
				|| id == TemplateDefinitions.TemplateIdAnd16Input
			   )
			{
				return "AND";
			}
			else if (   id == TemplateDefinitions.TemplateIdOr2Input || id == TemplateDefinitions.TemplateIdOr3Input
					 || id == TemplateDefinitions.TemplateIdOr4Input || id == TemplateDefinitions.TemplateIdOr5Input
					 || id == TemplateDefinitions.TemplateIdOr6Input || id == TemplateDefinitions.TemplateIdOr7Input
					 || id == TemplateDefinitions.TemplateIdOr8Input || id == TemplateDefinitions.TemplateIdOr9Input
					 || id == TemplateDefinitions.TemplateIdOr10Input || id == TemplateDefinitions.TemplateIdOr11Input
					 || id == TemplateDefinitions.TemplateIdOr12Input || id == TemplateDefinitions.TemplateIdOr13Input
					 || id == TemplateDefinitions.TemplateIdOr14Input || id == TemplateDefinitions.TemplateIdOr15Input
					 || id == TemplateDefinitions.TemplateIdOr16Input
			   )
			{
				return "OR";
			}
			else if (id == TemplateDefinitions.TemplateIdComparator)
			{
				// String.Format with no arguments returns the format text unchanged only while it
				// contains no braces; adding a "{" or "}" to one of these captions would make it
				// throw FormatException.
				return String.Format("    COMP    \nA\nB");
			}
			else if (id == TemplateDefinitions.TemplateIdConverter)
			{
				return "CONV";
			}
			else if (id == TemplateDefinitions.TemplateIdDelay)
			{
				return "DELAY";
			}
			else if (id == TemplateDefinitions.TemplateIdTimer)
			{
				return "TIMER";
			}
			else if (id == TemplateDefinitions.TemplateIdFilter)
			{
				return "FILTER";
			}
			else if (id == TemplateDefinitions.TemplateIdGate)
			{
				return String.Format("    GATE     \nE\nS");
			}
			else if (id == TemplateDefinitions.TemplateIdInput)
			{
				return "IN";
			}
			else if (id == TemplateDefinitions.TemplateIdOutput)
			{
				return "OUT";
			}
			else if (id == TemplateDefinitions.TemplateIdArithmeticOperation)
			{
				return String.Format("    MATH     \nA\nB        O/U");
			}
			else if (id == TemplateDefinitions.TemplateIdMinMaxFinder)
			{
				// The caption lists the first and last input label with a dash between them to
				// stand for the whole range of inputs.
				return String.Format("    MIN/MAX  \nI1\n-\nI10");
			}
			else if (   id == TemplateDefinitions.TemplateIdXor2Input || id == TemplateDefinitions.TemplateIdXor3Input
					 || id == TemplateDefinitions.TemplateIdXor4Input || id == TemplateDefinitions.TemplateIdXor5Input
					 || id == TemplateDefinitions.TemplateIdXor6Input || id == TemplateDefinitions.TemplateIdXor7Input
					 || id == TemplateDefinitions.TemplateIdXor8Input || id == TemplateDefinitions.TemplateIdXor9Input
					 || id == TemplateDefinitions.TemplateIdXor10Input || id == TemplateDefinitions.TemplateIdXor11Input
					 || id == TemplateDefinitions.TemplateIdXor12Input || id == TemplateDefinitions.TemplateIdXor13Input
					 || id == TemplateDefinitions.TemplateIdXor14Input || id == TemplateDefinitions.TemplateIdXor15Input
					 || id == TemplateDefinitions.TemplateIdXor16Input
			   )
			{
				return "XOR";
			}
			else if (id == TemplateDefinitions.TemplateIdActivator)
			{
				return String.Format("    ACTIV    ");
			}
			else if (id == TemplateDefinitions.TemplateIdInverter)
			{
				return "INV";
			}
			else if (id == TemplateDefinitions.TemplateIdSwitch)
			{
				return "SWITCH";
			}
			else if (id == TemplateDefinitions.TemplateIdText)
			{
				return "TEXT";
			}
			else if (id == TemplateDefinitions.TemplateIdCounter)
			{
				return "COUNTER";
			}
			else if (id == TemplateDefinitions.TemplateIdRsFlipFlop)
			{
				return "RS-Flip-Flop";
			}
			else if (id == TemplateDefinitions.TemplateIdPidController)
			{
				return "PID";
			}
			else if (id == TemplateDefinitions.TemplateIdOscillator)
			{
				return "OSCI";
			}
			else
			{
				// Unknown templates are captioned with their Guid string.
				return id.ToString();
			}
		}

		/// <summary>
		/// Proposes a name for a new element of the given template: each known template has a base
		/// name in ParameterDefinitions, and NameManager.MakeNameUnique adjusts it against the
		/// layout so it does not collide with names already there.
		/// </summary>
		public string DefaultName(IElementTemplate template)
		{
			// The layout comes from the static LogicRegistry.LastLoadedLayout rather than from a
			// parameter, so uniqueness is checked against whichever layout was loaded most
			// recently, and that must be set before this method runs.
			ILayout layout = LogicRegistry.LastLoadedLayout;
			Guid id = template.GetId();

			if (   id == TemplateDefinitions.TemplateIdAnd2Input || id == TemplateDefinitions.TemplateIdAnd3Input
				|| id == TemplateDefinitions.TemplateIdAnd4Input || id == TemplateDefinitions.TemplateIdAnd5Input
				|| id == TemplateDefinitions.TemplateIdAnd6Input || id == TemplateDefinitions.TemplateIdAnd7Input
				|| id == TemplateDefinitions.TemplateIdAnd8Input || id == TemplateDefinitions.TemplateIdAnd9Input
				|| id == TemplateDefinitions.TemplateIdAnd10Input || id == TemplateDefinitions.TemplateIdAnd11Input
				|| id == TemplateDefinitions.TemplateIdAnd12Input || id == TemplateDefinitions.TemplateIdAnd13Input
				|| id == TemplateDefinitions.TemplateIdAnd14Input || id == TemplateDefinitions.TemplateIdAnd15Input
				|| id == TemplateDefinitions.TemplateIdAnd16Input
			   )
			{
				// Every And variant asks for the same LogicalAnd base name, so a 2-input and an
				// 8-input And gate draw their names from one shared sequence; Or and Xor below do
				// the same.
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.LogicElement.GetDefaultName(TemplateDefinitions.ElementTypes.LogicalAnd));
			}
			else if (   id == TemplateDefinitions.TemplateIdOr2Input || id == TemplateDefinitions.TemplateIdOr3Input
					 || id == TemplateDefinitions.TemplateIdOr4Input || id == TemplateDefinitions.TemplateIdOr5Input
					 || id == TemplateDefinitions.TemplateIdOr6Input || id == TemplateDefinitions.TemplateIdOr7Input
					 || id == TemplateDefinitions.TemplateIdOr8Input || id == TemplateDefinitions.TemplateIdOr9Input
					 || id == TemplateDefinitions.TemplateIdOr10Input || id == TemplateDefinitions.TemplateIdOr11Input
					 || id == TemplateDefinitions.TemplateIdOr12Input || id == TemplateDefinitions.TemplateIdOr13Input
					 || id == TemplateDefinitions.TemplateIdOr14Input || id == TemplateDefinitions.TemplateIdOr15Input
					 || id == TemplateDefinitions.TemplateIdOr16Input
			   )
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.LogicElement.GetDefaultName(TemplateDefinitions.ElementTypes.LogicalOr));
			}
			else if (id == TemplateDefinitions.TemplateIdComparator)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Comparator.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdConverter)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Converter.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdDelay)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Delay.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdTimer)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Timer.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdFilter)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Filter.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdGate)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Gate.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdInput)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Input.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdOutput)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Output.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdArithmeticOperation)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.ArithmeticOperator.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdMinMaxFinder)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.MinMaxFinder.DefaultName);
			}
			else if (   id == TemplateDefinitions.TemplateIdXor2Input || id == TemplateDefinitions.TemplateIdXor3Input
					 || id == TemplateDefinitions.TemplateIdXor4Input || id == TemplateDefinitions.TemplateIdXor5Input
					 || id == TemplateDefinitions.TemplateIdXor6Input || id == TemplateDefinitions.TemplateIdXor7Input
					 || id == TemplateDefinitions.TemplateIdXor8Input || id == TemplateDefinitions.TemplateIdXor9Input
					 || id == TemplateDefinitions.TemplateIdXor10Input || id == TemplateDefinitions.TemplateIdXor11Input
					 || id == TemplateDefinitions.TemplateIdXor12Input || id == TemplateDefinitions.TemplateIdXor13Input
					 || id == TemplateDefinitions.TemplateIdXor14Input || id == TemplateDefinitions.TemplateIdXor15Input
					 || id == TemplateDefinitions.TemplateIdXor16Input
			   )
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.LogicElement.GetDefaultName(TemplateDefinitions.ElementTypes.LogicalXor));
			}
			else if (id == TemplateDefinitions.TemplateIdActivator)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Activator.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdInverter)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Inverter.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdSwitch)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Switch.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdText)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.TextElement.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdCounter)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Counter.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdRsFlipFlop)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.RsFlipFlop.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdPidController)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.PidController.DefaultName);
			}
			else if (id == TemplateDefinitions.TemplateIdOscillator)
			{
				return NameManager.MakeNameUnique(layout, ParameterDefinitions.Oscillator.DefaultName);
			}
			else
			{
				// The fallback returns the bare Guid string without passing it through
				// MakeNameUnique, so two elements of the same unknown template receive identical
				// names.
				return id.ToString();
			}
		}

		/// <summary>
		/// Public entry point for the body text of a placed element; all the per-template parsing
		/// happens in the private overload taking an IElement.
		/// </summary>
		public string LogicalSymbolFor(IElement element)
		{
			return GetLogicalSymbolFor(element);
		}

		/// <summary>
		/// For a placed element the text is its numbered name, whereas the template overload below
		/// returns the fixed caption of the element kind.
		/// </summary>
		public string TextFor(IElement element)
		{
			return MakeNameWithNumberFor(element);
		}

		/// <summary>
		/// Only the template's id is used, so all templates sharing an id, such as every And
		/// variant mapped to "AND", get the same caption.
		/// </summary>
		public string TextFor(IElementTemplate template)
		{
			return GetLogicalTextFor(template.GetId());
		}

		/// <summary>
		/// Uses the Guid overload of GetLogicalSymbolFor, so unlike the element overload nothing is
		/// parsed and no parameter values are read.
		/// </summary>
		public string LogicalSymbolFor(IElementTemplate template)
		{
			return GetLogicalSymbolFor(template.GetId());
		}
	}
}
