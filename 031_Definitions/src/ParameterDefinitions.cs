/*
 * Supplies fixed identifiers, localized display strings and numeric ranges for a number of element
 * kinds. The outer class holds a list of eleven supported value types, and maps each one to a
 * localized long name, a localized short name, and a minimum and maximum expressed as double. Each
 * nested class groups the names for one element kind. It pairs constant point and parameter names,
 * which are the same in every culture, with getters that read localized text from that nested
 * class's own resource set. No field changes after type initialization. Every localized getter
 * does a new resource lookup, so its result follows the UI culture current at the time of the
 * call.
 */
using System;
using System.Text;
using System.Resources;
using System.Xml;

namespace Definitions
{
    /// <summary>
    /// Static-only container. The outer s_resources serves the data-type names, while each nested
    /// class declares its own s_resources, which hides this one inside that nested class.
    /// </summary>
    public class ParameterDefinitions
    {
        /// <summary>
        /// Fixed, unlocalized key. Like every NameOf and Parameter string below, it is returned
        /// unchanged whatever the current UI culture is.
        /// </summary>
        public static string ParameterNumberName { get { return "Number"; } }

        /// <summary>
        /// Filled once by the static constructor with eleven TypeCode values. SupportedDataTypes
        /// hands out this same instance.
        /// </summary>
        static System.TypeCode[] s_supportedTypes;
        /// <summary>
        /// Resource set named after ParameterDefinitions. Only the two data-type name methods read
        /// it, using the key prefixes "datatype" and "datatypeShort" followed by the TypeCode name.
        /// </summary>
        static ResourceManager s_resources;
        
        /// <summary>
        /// Runs once before any static member of ParameterDefinitions is first used, so
        /// SupportedDataTypes is set before any caller can read it.
        /// </summary>
        static ParameterDefinitions()
        {
            // ResourceManager(Type) looks for resources named after the type's full name in that
            // type's assembly. GetString returns null for a key the resource set lacks, and throws
            // MissingManifestResourceException if no resource set can be found at all.
            s_resources = new ResourceManager(typeof(ParameterDefinitions));
            
            // The order here is the order callers see: Boolean, the four unsigned integers, the
            // four signed integers, then Single and Double. Adding a type means enlarging the
            // array and adding a case to each of the four switch methods, because they throw for
            // any TypeCode they do not list.
            s_supportedTypes = new TypeCode[11];
            s_supportedTypes[0] = TypeCode.Boolean;
            s_supportedTypes[1] = TypeCode.Byte;
            s_supportedTypes[2] = TypeCode.UInt16;
            s_supportedTypes[3] = TypeCode.UInt32;
            s_supportedTypes[4] = TypeCode.UInt64;
            s_supportedTypes[5] = TypeCode.SByte;
            s_supportedTypes[6] = TypeCode.Int16;
            s_supportedTypes[7] = TypeCode.Int32;
            s_supportedTypes[8] = TypeCode.Int64;
            s_supportedTypes[9] = TypeCode.Single;
            s_supportedTypes[10] = TypeCode.Double;
        }

        /// <summary>
        /// Returns the array instance built in the static constructor itself, not a copy.
        /// </summary>
        public static TypeCode[] SupportedDataTypes { get { return s_supportedTypes; } }

        /// <summary>
        /// Maps each of the eleven supported TypeCodes to a key such as "datatypeInt32" and returns
        /// its text for the current UI culture. Any other TypeCode, for example String or Decimal,
        /// throws ArgumentException naming the parameter "type".
        /// </summary>
        public static string GetLocalizedDataTypeName(TypeCode type)
        {
            switch (type)
            {
                case TypeCode.Byte:
                    return s_resources.GetString("datatypeByte");
                case TypeCode.Boolean:
                    return s_resources.GetString("datatypeBoolean");
                case TypeCode.UInt16:
                    return s_resources.GetString("datatypeUInt16");
                case TypeCode.UInt32:
                    return s_resources.GetString("datatypeUInt32");
                case TypeCode.UInt64:
                    return s_resources.GetString("datatypeUInt64");
                case TypeCode.SByte:
                    return s_resources.GetString("datatypeSByte");
                case TypeCode.Int16:
                    return s_resources.GetString("datatypeInt16");
                case TypeCode.Int32:
                    return s_resources.GetString("datatypeInt32");
                case TypeCode.Int64:
                    return s_resources.GetString("datatypeInt64");
                case TypeCode.Single:
                    return s_resources.GetString("datatypeSingle");
                case TypeCode.Double:
                    return s_resources.GetString("datatypeDouble");
                default:
                    throw new ArgumentException(string.Format("Unknown TypeCode '{0}'", type), "type");
            }
        }
        /// <summary>
        /// Same mapping as GetLocalizedDataTypeName but with the "datatypeShort" prefix, so
        /// TypeCode.Double reads "datatypeShortDouble". It accepts the same TypeCodes and throws
        /// the same exception for all others.
        /// </summary>
        public static string GetLocalizedDataTypeShortName(TypeCode type)
        {
            switch (type)
            {
                case TypeCode.Byte:
                    return s_resources.GetString("datatypeShortByte");
                case TypeCode.Boolean:
                    return s_resources.GetString("datatypeShortBoolean");
                case TypeCode.UInt16:
                    return s_resources.GetString("datatypeShortUInt16");
                case TypeCode.UInt32:
                    return s_resources.GetString("datatypeShortUInt32");
                case TypeCode.UInt64:
                    return s_resources.GetString("datatypeShortUInt64");
                case TypeCode.SByte:
                    return s_resources.GetString("datatypeShortSByte");
                case TypeCode.Int16:
                    return s_resources.GetString("datatypeShortInt16");
                case TypeCode.Int32:
                    return s_resources.GetString("datatypeShortInt32");
                case TypeCode.Int64:
                    return s_resources.GetString("datatypeShortInt64");
                case TypeCode.Single:
                    return s_resources.GetString("datatypeShortSingle");
                case TypeCode.Double:
                    return s_resources.GetString("datatypeShortDouble");
                default:
                    throw new ArgumentException(string.Format("Unknown TypeCode '{0}'", type), "type");
            }
        }

        /// <summary>
        /// Gives the lowest value of each supported type as a double. It accepts the same eleven
        /// TypeCodes as the name methods.
        /// </summary>
        public static double GetMinValueOfDataType(TypeCode type)
        {
            switch (type)
            {
                // Boolean and the unsigned types all start at 0. Together with
                // GetMaxValueOfDataType, Boolean is handled as the range 0 to 1.
                case TypeCode.Boolean:
                case TypeCode.Byte:
                case TypeCode.UInt16:
                case TypeCode.UInt32:
                case TypeCode.UInt64:
                    return (double)0;
                case TypeCode.SByte:
                    return Convert.ToDouble(SByte.MinValue);
                case TypeCode.Int16:
                    return Convert.ToDouble(Int16.MinValue);
                case TypeCode.Int32:
                    return Convert.ToDouble(Int32.MinValue);
                case TypeCode.Int64:
                    return Convert.ToDouble(Int64.MinValue);
                case TypeCode.Single:
                    // Single.MinValue and Double.MinValue are the most negative finite values,
                    // about -3.4e38 and -1.8e308, not the smallest positive ones. Widening Single
                    // to double is exact.
                    return Convert.ToDouble(Single.MinValue);
                case TypeCode.Double:
                    return Convert.ToDouble(Double.MinValue);
                default:
                    throw new ArgumentException(string.Format("Unknown TypeCode '{0}'", type), "type");
            }
        }
        /// <summary>
        /// Upper-bound counterpart of GetMinValueOfDataType. It accepts the same eleven TypeCodes
        /// and throws ArgumentException for any other.
        /// </summary>
        public static double GetMaxValueOfDataType(TypeCode type)
        {
            switch (type)
            {
                case TypeCode.Byte:
                    return Convert.ToDouble(Byte.MaxValue);
                // Boolean's upper bound is 1, so with its minimum of 0 the range holds exactly two
                // values.
                case TypeCode.Boolean:
                    return Convert.ToDouble(1);
                case TypeCode.UInt16:
                    return Convert.ToDouble(UInt16.MaxValue);
                case TypeCode.UInt32:
                    return Convert.ToDouble(UInt32.MaxValue);
                case TypeCode.UInt64:
                    // A double cannot hold UInt64.MaxValue exactly, so it rounds to 2^64
                    // (18446744073709551616), one above the real maximum. Int64.MaxValue likewise
                    // becomes 2^63. Comparisons right at these bounds are therefore inexact.
                    return Convert.ToDouble(UInt64.MaxValue);
                case TypeCode.SByte:
                    return Convert.ToDouble(SByte.MaxValue);
                case TypeCode.Int16:
                    return Convert.ToDouble(Int16.MaxValue);
                case TypeCode.Int32:
                    return Convert.ToDouble(Int32.MaxValue);
                case TypeCode.Int64:
                    return Convert.ToDouble(Int64.MaxValue);
                case TypeCode.Single:
                    return Convert.ToDouble(Single.MaxValue);
                case TypeCode.Double:
                    return Convert.ToDouble(Double.MaxValue);
                default:
                    throw new ArgumentException(string.Format("Unknown TypeCode '{0}'", type), "type");
            }
        }

        /// <summary>
        /// Fixed point names SET, RES, A and Ainv, and their localized labels read from this
        /// class's own resource set.
        /// </summary>
        public class RsFlipFlop
        {
            /// <summary>
            /// The key "defaultName" is repeated in every nested class. Each class reads it from a
            /// different resource set, so the text can differ per class.
            /// </summary>
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string NameOfSET { get { return "SET"; } }
            public static string NameOfReset { get { return "RES"; } }
            public static string NameOfOutInv { get { return "Ainv"; } }
            public static string NameOfOut { get { return "A"; } }

            /// <summary>
            /// These label keys carry "Input" and "Output" in their names, unlike Counter's
            /// "shortNameRES". A key only has to exist in the resource set of the class that reads
            /// it.
            /// </summary>
            public static string LocalizedShortNameOfSET { get { return s_resources.GetString("shortNameInputSet"); } }
            public static string LocalizedShortNameOfRES { get { return s_resources.GetString("shortNameInputRES"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOutput"); } }
            public static string LocalizedShortNameOfOutInv { get { return s_resources.GetString("shortNameOutputInv"); } }


            /// <summary>
            /// Static field initializer. The class has no static constructor, so this runs before
            /// the field is first accessed and every getter above finds it set.
            /// </summary>
            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.RsFlipFlop));
        }

        public class PidController
        {
            /// <summary>
            /// The values are explicit, and Both (3) equals Integrate (1) combined bitwise with
            /// Differentiate (2). The enum has no Flags attribute, so ToString of an undefined
            /// value such as 5 gives "5".
            /// </summary>
            public enum ControllerType:int {None=0, Integrate=1, Differentiate=2, Both=3};

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.PidController));

            public static string GetLocalizedControllerTypeName(ControllerType type)
            {
                // The key is the prefix plus the enum's ToString text, so ControllerType.Both
                // reads "pidControllerTypeBoth". An undefined value such as 5 reads
                // "pidControllerType5", and GetString returns null if that key is absent.
                return s_resources.GetString(string.Format("pidControllerType{0}", type.ToString()));
            }
            /// <summary>
            /// Same scheme with the prefix "pidControllerTypeShortName", so None reads
            /// "pidControllerTypeShortNameNone".
            /// </summary>
            public static string GetLocalizedControllerTypeShortName(ControllerType type)
            {
                return s_resources.GetString(string.Format("pidControllerTypeShortName{0}", type.ToString()));
            }

            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string ParameterDataTypeName { get { return "DataType"; } }
            public static string ParameterControllerTypeName { get { return "ControllerType"; } }
            /// <summary>
            /// Fixed point names. Of these, only E, PFAK, TTC, RES and A have a localized label
            /// below; Y has none.
            /// </summary>
            public static string NameOfE { get { return "E"; } }
            public static string NameOfPFAK { get { return "PFAK"; } }
            public static string NameOfTTC { get { return "TTC"; } }
            public static string NameOfY { get { return "Y"; } }
            public static string NameOfRES { get { return "RES"; } }
            public static string NameOfOut { get { return "A"; } }

            public static string LocalizedShortNameOfE { get { return s_resources.GetString("shortNameInputE"); } }
            public static string LocalizedShortNameOfPFAK { get { return s_resources.GetString("shortNameInputPFAK"); } }
            public static string LocalizedShortNameOfTTC { get { return s_resources.GetString("shortNameInputTTC"); } }
            public static string LocalizedShortNameOfRES { get { return s_resources.GetString("shortNameInputRES"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOutput"); } }

            public static string ParameterFrequencyName { get { return "Frequency"; } }
        }
        public class Counter
        {
            /// <summary>
            /// The member names become resource keys in GetLocalizedCounterType, so renaming a
            /// member also means renaming its resource entry.
            /// </summary>
            public enum CounterTypes { EdgeTriggered, PulseTriggered }
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string NameOfCLK { get { return "CLK"; } }
            public static string NameOfReset { get { return "RES"; } }
            public static string NameOfDirection { get { return "AUFW"; } }
            public static string NameOfOut { get { return "A"; } }

            public static string LocalizedShortNameOfCLK { get { return s_resources.GetString("shortNameCLK"); } }
            public static string LocalizedShortNameOfRES { get { return s_resources.GetString("shortNameRES"); } }
            public static string LocalizedShortNameOfAUFW { get { return s_resources.GetString("shortNameAUFW"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }

            public static string ParameterCounterTypeName { get { return "CounterType"; } }

            /// <summary>
            /// For example, CounterTypes.PulseTriggered reads "counterTypePulseTriggered" from
            /// Counter's own resource set.
            /// </summary>
            public static string GetLocalizedCounterType(CounterTypes type)
            {
                return s_resources.GetString(string.Format("counterType{0}", type.ToString()));
            }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Counter));
        }
        /// <summary>
        /// Names for ControlIn, In and Out points, plus DataType and AdditionalFunction parameter
        /// keys, each with localized labels where defined.
        /// </summary>
        public class Gate
        {
            public enum AdditionalFunction { None, SaveLocked, SendTrigger };
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string NameOfControlIn { get { return "ControlIn"; } }
            public static string NameOfIn { get { return "In"; } }
            public static string NameOfOut { get { return "Out"; } }

            public static string ParameterDataTypeName { get { return "DataType"; } }
            public static string ParameterAdditionalFunctionName { get { return "AdditionalFunction"; } }


            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }
            public static string LocalizedShortNameOfControlIn { get { return s_resources.GetString("shortNameControlIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }

            public static string GetAdditionalFunctionName(AdditionalFunction type)
            {
                // Enum.GetName gives the member name, so SendTrigger builds
                // "additionalFunctionTypeSendTrigger". For a value that is not a defined member,
                // GetName returns null, and the key is just the prefix.
                string resName = 
                    string.Format("additionalFunctionType{0}", System.Enum.GetName(typeof(AdditionalFunction), type));

                return s_resources.GetString(resName);
            }

            /// <summary>
            /// Same lookup with the prefix "shortAdditionalFunctionType", so None reads
            /// "shortAdditionalFunctionTypeNone".
            /// </summary>
            public static string GetShortAdditionalFunctionName(AdditionalFunction type)
            {
                string resName =
                    string.Format("shortAdditionalFunctionType{0}", System.Enum.GetName(typeof(AdditionalFunction), type));

                return s_resources.GetString(resName);
            }



            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Gate));
        }
        /// <summary>
        /// Names for two inputs and one output, plus ComparatorType and DataType parameter keys.
        /// </summary>
        public class Comparator
        {
            public enum ComparatorTypes {Less, Greater, Equal, LessOrEqual, GreaterOrEqual, Inequal}
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            
            public static string NameOfLeftSideIn { get { return "LeftSide"; } }
            public static string NameOfRightSideIn { get { return "RightSide"; } }
            public static string NameOfOut { get { return "Out"; } }

            public static string LocalizedShortNameOfLeftSideIn { get { return s_resources.GetString("shortNameLeftSideIn"); } }
            public static string LocalizedShortNameOfRightSideIn { get { return s_resources.GetString("shortNameRightSideIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }

            public static string ParameterComparatorTypeName { get { return "ComparatorType"; } }
            public static string ParameterDataTypeName { get { return "DataType"; } }

            /// <summary>
            /// Reads the long name, so LessOrEqual reads "comparatorTypeLessOrEqual".
            /// GetComparatorTypeSymbol below reads "comparatorTypeSymbol" plus the same member name
            /// from the same resource set.
            /// </summary>
            public static string GetComparatorTypeName(ComparatorTypes type)
            {
                string resName =
                    string.Format("comparatorType{0}", System.Enum.GetName(typeof(ComparatorTypes), type));

                return s_resources.GetString(resName);
            }
            public static string GetComparatorTypeSymbol(ComparatorTypes type)
            {
                return s_resources.GetString(
                    string.Format("comparatorTypeSymbol{0}", System.Enum.GetName(typeof(ComparatorTypes), type)));
            }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Comparator));
        }
        /// <summary>
        /// Names for one input, a normal output and an overflow output, each with a fixed name and
        /// a localized label.
        /// </summary>
        public class Converter
        {
            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }
            public static string LocalizedShortNameOfOverflowOut { get { return s_resources.GetString("shortNameOverflowOut"); } }

            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfIn { get { return "In"; } }
            public static string NameOfOut { get { return "Out"; } }
            public static string NameOfOverflowOut { get { return "Overflow"; } }


            /// <summary>
            /// Two data-type parameter keys, one for the input side and one for the output side, in
            /// place of the single "DataType" key the other classes use.
            /// </summary>
            public static string ParameterDataTypeInName { get { return "DataTypeIn"; } }
            public static string ParameterDataTypeOutName { get { return "DataTypeOut"; } }
            public static string ParameterOutValueTrue { get { return "OutValueTrue"; } }
            public static string ParameterOutValueFalse { get { return "OutValueFalse"; } }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Converter));
        }

        /// <summary>
        /// Same pattern as Comparator: constant point and parameter names, plus name and symbol
        /// lookups keyed by the enum member name.
        /// </summary>
        public class ArithmeticOperator
        {
            public enum OperatorTypes { Addition, Subtraction, Multiplication, Division };
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string LocalizedShortNameOfLeftOperandIn { get { return s_resources.GetString("shortNameLeftOperandIn"); } }
            public static string LocalizedShortNameOfRightOperandIn { get { return s_resources.GetString("shortNameRightOperandIn"); } }
            public static string LocalizedShortNameOfResultOut { get { return s_resources.GetString("shortNameResultOut"); } }
            public static string LocalizedShortNameOfErrorOut { get { return s_resources.GetString("shortNameErrorOut"); } }

            public static string NameOfLeftOperandIn { get { return "LeftOperand"; } }
            public static string NameOfRightOperandIn { get { return "RightOperand"; } }
            public static string NameOfResultOut { get { return "ResultOut"; } }
            public static string NameOfErrorOut { get { return "Error"; } }

            public static string ParameterOperatorTypeName { get { return "OperatorType"; } }
            public static string ParameterDataTypeName { get { return "DataType"; } }
            public static string ParameterUseValue2OnlyIfValue1IsNewName { get { return "UseValue2OnlyIfValue1IsNew"; } }


            /// <summary>
            /// For example, Division reads "operatorTypeDivision", and GetOperatorTypeSymbol reads
            /// "operatorTypeSymbolDivision".
            /// </summary>
            public static string GetOperatorTypeName(OperatorTypes type)
            {
                string resName =
                    string.Format("operatorType{0}", System.Enum.GetName(typeof(OperatorTypes), type));

                return s_resources.GetString(resName);
            }
            public static string GetOperatorTypeSymbol(OperatorTypes type)
            {
                return s_resources.GetString(
                    string.Format("operatorTypeSymbol{0}", System.Enum.GetName(typeof(OperatorTypes), type)));
            }
            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.ArithmeticOperator));
        }

        /// <summary>
        /// The inputs are numbered rather than fixed. GetNameOfLeftInput builds a point name, and
        /// the two GetLocalizedShortNameOfInput overloads turn either a number or such a name into
        /// a localized label.
        /// </summary>
        public class MinMaxFinder
        {
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string GetLocalizedShortNameOfInput(int index) 
            { 
                // Appends the index to the localized label with no separator or padding, so index
                // 3 gives the "shortNameInput" text followed by "3". There is no range check, so 0
                // and negative numbers pass straight through.
                return string.Format("{0}{1}", s_resources.GetString("shortNameInput"), index); 
            }
            
            /// <summary>
            /// Inverse of GetNameOfLeftInput. It takes everything from the first digit to the end
            /// of the name, so "Input12" gives startPos 5 and number 12, then returns the int
            /// overload's label for 12.
            /// </summary>
            public static string GetLocalizedShortNameOfInput(string nameOfInPoint)
            {
                // If there is no digit, IndexOfAny returns -1 and Substring throws
                // ArgumentOutOfRangeException. A null name throws NullReferenceException here.
                int startPos = nameOfInPoint.IndexOfAny(new char[] { '0', '1', '2', '3', '4', '5', '6', '7', '8', '9' });
                // XmlConvert.ToInt32 parses invariant XML integer syntax. Leading zeros are
                // accepted, so "Input07" gives 7, but non-numeric characters after the first
                // digit, as in "In1x", throw FormatException.
                int inPointNumber = XmlConvert.ToInt32(nameOfInPoint.Substring(startPos));
                return GetLocalizedShortNameOfInput(inPointNumber);

            }

            public static string LocalizedShortNameOfMinOut { get { return s_resources.GetString("shortNameMinOut"); } }
            public static string LocalizedShortNameOfMaxOut { get { return s_resources.GetString("shortNameMaxOut"); } }

            /// <summary>
            /// Point name "Input" plus the unpadded index, so 12 gives "Input12". Unlike
            /// LogicElement, there is no upper limit and no zero padding.
            /// </summary>
            public static string GetNameOfLeftInput(int index) { return string.Format("Input{0}", index); }
            public static string NameOfMinOut { get { return "MinOut"; } }
            public static string NameOfMaxOut { get { return "MaxOut"; } }

            public static string ParameterDataTypeName { get { return "DataType"; } }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.MinMaxFinder));
        }

        /// <summary>
        /// Names for a single Out point, plus parameter keys for data type, initialization type,
        /// initial value, mapping type and the no-trigger option.
        /// </summary>
        public class Input
        {
            public enum InitializationTypes { InitialValueWithTrigger, ReadValue, InitialValueWithoutTrigger, WaitForNewValue }
            public static string GetLocalizedInitializationType(InitializationTypes type)
            {
                // The key is "initializationType" plus the member's ToString text, so
                // WaitForNewValue reads "initializationTypeWaitForNewValue".
                return s_resources.GetString(string.Format("initializationType{0}", type.ToString()));
            }

            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }

            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfOut { get { return "Out"; } }
            public static string ParameterDataTypeName { get { return "DataType"; } }
            public static string ParameterInitializationTypeName { get { return "InitializationType"; } }
            public static string ParameterInitialValueName { get { return "InitialValue"; } }
            public static string ParameterMappingTypeName { get { return "MappingType"; } }
            public static string ParameterNoTriggerOnNewValueName { get { return "NoTriggerOnNewValue"; } }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Input));
        }

        public class Output
        {
            /// <summary>
            /// Both enums are turned into resource keys through ToString, so member names must
            /// match the resource entries. For example, OnEveryCalculation reads
            /// "sendTypeOnEveryCalculation" and OnlyTrue reads "additionalBooleanSendTypeOnlyTrue".
            /// </summary>
            public enum SendTypes { OnlyOnValueChange, OnEveryCalculation };
            public enum AdditionalBooleanSendTypes { TrueFalse, OnlyTrue, OnlyFalse };
            public static string GetLocalizedSendType(SendTypes type)
            {
                return s_resources.GetString(string.Format("sendType{0}", type.ToString()));
            }
            public static string GetLocalizedAdditionalBooleanSendType(AdditionalBooleanSendTypes type)
            {
                return s_resources.GetString(string.Format("additionalBooleanSendType{0}", type.ToString()));
            }

            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }

            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfIn { get { return "In"; } }
            public static string ParameterDataTypeName { get { return "DataType"; } }
            public static string ParameterSendTypeName { get { return "SendType"; } }
            public static string ParameterBooleanAdditionalSendTypeName { get { return "BooleanAdditionalSendType"; } }
            public static string ParameterMappingTypeName { get { return "MappingType"; } }
            public static string ParameterAlwaysSendOnStartup { get { return "AlwaysSendOnStartup"; } }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Output));
        }

        /// <summary>
        /// Names shared by the And, Or and Xor kinds. Unlike the other classes, its inputs are
        /// numbered up to a fixed maximum of 16 and use zero-padded names.
        /// </summary>
        public class LogicElement
        {
            public enum LogicElementTypes { And, Or, Xor }
            /// <summary>
            /// Only LogicalAnd, LogicalOr and LogicalXor of TemplateDefinitions.ElementTypes have a
            /// default name. Every other member throws ArgumentException.
            /// </summary>
            public static string GetDefaultName(TemplateDefinitions.ElementTypes type)
            {
                switch (type)
                {
                    case TemplateDefinitions.ElementTypes.LogicalAnd: return s_resources.GetString("defaultNameAnd");
                    case TemplateDefinitions.ElementTypes.LogicalOr: return s_resources.GetString("defaultNameOr");
                    case TemplateDefinitions.ElementTypes.LogicalXor: return s_resources.GetString("defaultNameXor");
                    default: throw new ArgumentException(string.Format("Invalid type '{0}'for logic element", type.ToString()), "type");
                }
            }
            /// <summary>
            /// Upper bound checked by GetNameOfIn. The value 16 still fits that method's two-digit
            /// format.
            /// </summary>
            public static int MaxInPoints { get { return 16; } }

            public static string GetNameOfIn(int number)
            {
                // Accepts 1 to 16 inclusive. Zero, negative numbers and anything above 16 throw
                // ArgumentOutOfRangeException with the parameter name "Index".
                if (number <= 0 || number > MaxInPoints)
                    throw new ArgumentOutOfRangeException("Index", number, string.Format("index out of range. must be in range of 1 to {0}", MaxInPoints));

                // "d2" pads to two digits, so 3 gives "In03" and 16 gives "In16". Within the
                // allowed range, the names therefore sort as text in numeric order.
                return "In" + number.ToString("d2");
            }

            public static string NameOfOut { get { return "Out"; } }

            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOfOut"); } }

            public static string GetLocalizedShortNameOfIn(string nameOfIn)
            {
                // Reverses GetNameOfIn by skipping the first two characters without checking them:
                // "In03" parses "03" as 3 and returns "E3". The label is built from a literal, not
                // from the resource set. A name shorter than two characters throws
                // ArgumentOutOfRangeException, and non-numeric text after the first two characters
                // throws FormatException.
                int ix = int.Parse(nameOfIn.Substring(2));
                return "E" + ix.ToString();
            }
            /// <summary>
            /// Returns exactly what GetDefaultName returns, including its exception for non-logic
            /// element types.
            /// </summary>
            public static String GetLogicElementTypeName(TemplateDefinitions.ElementTypes type)
            {
                return GetDefaultName(type);
            }

            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.LogicElement));
        }
        public class Delay
        {
            public enum DelayTypes { Milliseconds, Seconds, Minutes, Hours, Days };
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfIn { get { return "In"; } }
            public static string NameOfOut { get { return "Out"; } }

            public static string ParameterDelayTypeName { get { return "DelayType"; } }
            public static string ParameterDelayValueName { get { return "DelayValue"; } }
            public static string ParameterDataTypeName { get { return "DataType"; } }

            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }

            /// <summary>
            /// The key is "delayType" plus the member name, so Seconds reads "delayTypeSeconds",
            /// and GetDelayTypeSymbol reads "delayTypeSymbolSeconds".
            /// </summary>
            public static string GetDelayTypeName(DelayTypes type)
            {
                string usedResName =
                    string.Format("delayType{0}", System.Enum.GetName(typeof(DelayTypes), type));

                return s_resources.GetString(usedResName);
            }

            public static string GetDelayTypeSymbol(DelayTypes type)
            {
                return s_resources.GetString(
                    string.Format("delayTypeSymbol{0}", System.Enum.GetName(typeof(DelayTypes), type)));
            }


            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Delay));
        }
        /// <summary>
        /// Only fixed names, parameter keys and two labels. Unlike Delay and Filter, it declares no
        /// enum and has no lookup method.
        /// </summary>
        public class Timer
        {
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfIn { get { return "In"; } }
            public static string NameOfOut { get { return "Out"; } }

            public static string ParameterDelayOnName { get { return "DelayOn"; } }
            public static string ParameterDelayOffName { get { return "DelayOff"; } }
            public static string ParameterPulseDurationName { get { return "PulseDuration"; } }
            public static string ParameterFilterTypeName { get { return "FilterType"; } }
            public static string ParameterRetriggerName { get { return "Retrigger"; } }

            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }


            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Timer));
        }

        public class Filter
        {
            public enum FilterTypes { HighPass, LowPass, BandPass }

            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfIn { get { return "In"; } }
            public static string NameOfOut { get { return "Out"; } }

            public static string ParameterFilterTypeName { get { return "FilterType"; } }
            public static string ParameterRangeLowName { get { return "RangeLow"; } }
            public static string ParameterRangeHighName { get { return "RangeHigh"; } }
            public static string ParameterDataTypeName { get { return "DataType"; } }
                       

            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }

            /// <summary>
            /// For example, BandPass reads "filterTypeBandPass", and GetFilterTypeSymbol reads
            /// "filterTypeSymbolBandPass" from the same Filter resource set.
            /// </summary>
            public static string GetFilterTypeName(FilterTypes type)
            {
                string usedResName =
                    string.Format("filterType{0}", System.Enum.GetName(typeof(FilterTypes), type));

                return s_resources.GetString(usedResName);
            }

            public static string GetFilterTypeSymbol(FilterTypes type)
            {
                return s_resources.GetString(
                    string.Format("filterTypeSymbol{0}", System.Enum.GetName(typeof(FilterTypes), type)));
            }


            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Filter));
        }
        public class Activator
        {
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            
            public static string ParameterDefaultBehaviourName { get { return "DefaultBehaviour"; } }

            /// <summary>
            /// Maps the bool to one of two keys: true reads "defaultBehaviorOn" and false reads
            /// "defaultBehaviorOff".
            /// </summary>
            public static string GetDefaultBehaviour(bool theValue)
            {
                if (theValue)
                    return s_resources.GetString("defaultBehaviorOn");
                else
                    return s_resources.GetString("defaultBehaviorOff");
            }



            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Activator));
        }
        /// <summary>
        /// Names and localized labels for two value inputs, a selector input and one output, plus a
        /// DataType parameter key.
        /// </summary>
        public class Switch
        {
            public static string ParameterDataTypeName { get { return "DataType"; } }

            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string NameOfValue1In { get { return "Value1In"; } }
            public static string NameOfValue2In { get { return "Value2In"; } }
            public static string NameOfSelectorIn { get { return "Selector"; } }
            public static string NameOfOut { get { return "Out"; } }

            public static string LocalizedShortNameOfValue1In { get { return s_resources.GetString("shortNameValue1In"); } }
            public static string LocalizedShortNameOfValue2In { get { return s_resources.GetString("shortNameValue2In"); } }
            public static string LocalizedShortNameOfSelectorIn { get { return s_resources.GetString("shortNameSelectorIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }


            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Switch));
        }
        /// <summary>
        /// One input name and one output name with their localized labels, plus a default name.
        /// </summary>
        public class Inverter
        {
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            public static string NameOfIn { get { return "In"; } }
            public static string NameOfOut { get { return "Out"; } }
            public static string LocalizedShortNameOfIn { get { return s_resources.GetString("shortNameIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }


            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Inverter));
        }
        public class Oscillator
        {
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }
            /// <summary>
            /// The point names are short literals and are never localized. The matching labels
            /// below come from this class's own resource set.
            /// </summary>
            public static string NameOfCyclaTimeIn { get { return "CYCL"; } }
            public static string NameOfPulseWidthIn { get { return "PW"; } }
            public static string NameOfOut { get { return "A"; } }
            public static string NameOfOutInverted { get { return "Ainv"; } }

            public static string LocalizedShortNameOfCycleTimeIn { get { return s_resources.GetString("shortNameCycleTimeIn"); } }
            public static string LocalizedShortNameOfPulseWidthIn { get { return s_resources.GetString("shortNamePulseWidthIn"); } }
            public static string LocalizedShortNameOfOut { get { return s_resources.GetString("shortNameOut"); } }
            public static string LocalizedShortNameOfOutInverted { get { return s_resources.GetString("shortNameOutInverted"); } }

            public static string ParameterCycleTimeName { get { return "CycleTime"; } }
            public static string ParameterPulseWidthName { get { return "PulseWidth"; } }


            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.Oscillator));
        }
        /// <summary>
        /// Only a default name and the "Text" parameter key. Unlike the other classes, it defines
        /// no point names.
        /// </summary>
        public class TextElement
        {
            public static string DefaultName { get { return s_resources.GetString("defaultName"); } }

            public static string ParameterTextName { get { return "Text"; } }
        
            static ResourceManager s_resources = new ResourceManager(typeof(ParameterDefinitions.TextElement));
        }
    }
}
