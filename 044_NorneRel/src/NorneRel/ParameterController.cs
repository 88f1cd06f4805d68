/*
 * Wraps a logic element in per-kind controllers that hold editable copies of its settings and
 * write them back through commands. Each controller reads the element's parameters and point
 * inversions into private fields when it is constructed. Callers then change those fields through
 * properties, and nothing touches the element until Commit. Commit compares each cached value with
 * what the element currently holds; for each one that differs it asks
 * LogicRegistry.LogicComandFactory for a command, validates it, throws ComandResultException
 * unless the result is Yes, and otherwise runs it. The CanSet and IsChangeAllowed members let a
 * caller test a value or the link state beforehand without changing anything.
 */
using System;
using LorviTor;
using NorneRel.Validators;
using Definitions;
using System.Xml;

namespace NorneRel
{
    /// <summary>
    /// Shared part of every controller: holds the element, its cached name and its number, and
    /// provides the rename and point-inversion steps that subclasses call from their Commit
    /// methods.
    /// </summary>
    public class ParameterControllerBase
    {
        /// <summary>
        /// Element that all reads and commands go through; it is set once in the constructor and
        /// exposed as LogicElement.
        /// </summary>
        private IElement _theElement;
        /// <summary>
        /// Read once from the element's number parameter and never written back; no member here
        /// changes it.
        /// </summary>
        private ulong _number;
        /// <summary>
        /// Pending name, which can differ from the element's name until CommitName runs.
        /// </summary>
        private string _name;
        
        /// <summary>
        /// The element must already carry a number parameter whose text parses as an unsigned
        /// 64-bit integer, otherwise construction throws.
        /// </summary>
        public ParameterControllerBase(IElement theElement)
        {
            _theElement = theElement;
            _name = _theElement.GetName();
            // XmlConvert.ToUInt64 accepts invariant digit text, so "42" gives 42, while "-1" or
            // "4.2" makes XmlConvert throw and no controller is created.
            _number = XmlConvert.ToUInt64(_theElement.GetParameter(ParameterDefinitions.ParameterNumberName).Value);
        }

        /// <summary>
        /// Renames the element to the pending name. When the names already match, no command is
        /// built, so two calls in a row issue at most one rename.
        /// </summary>
        public void CommitName() 
        {
            if (_name != _theElement.GetName())
            {
                IComand renameComand = LogicRegistry.LogicComandFactory.CreateRenameElementComand(_theElement, _name);
                // Validation runs before Do, so a rejected name leaves the element untouched; the
                // ComandResultException carries the rejecting result for the caller to inspect.
                ComandResult result = renameComand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                    throw new ComandResultException(result);
                else
                    renameComand.Do();
            }
        }

        /// <summary>
        /// Same validate-then-run pattern as CommitName, applied to one point's inversion flag;
        /// nothing happens when the point already has the requested state.
        /// </summary>
        protected void CommitInvertPoint(IElementPoint point, bool inverted) 
        {
            if (point.Inverted != inverted)
            {
                IComand setInversion =
                        LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(point,
                        inverted);
                ComandResult result = setInversion.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                    throw new ComandResultException(result);

                setInversion.Do();
            }
        }

        /// <summary>
        /// Builds a rename command only to validate it. The command is never run, so this changes
        /// neither the element nor the pending name.
        /// </summary>
        public bool CanSetName(string name) 
        {
            IComand namecomand = LogicRegistry.LogicComandFactory.CreateRenameElementComand(_theElement, name);
            return namecomand.Validate().Result == ComandResult.ResultEnum.Yes;
        }

        /// <summary>
        /// Validation-only counterpart of CommitInvertPoint; it reports whether the factory's
        /// command would accept the given state for the point.
        /// </summary>
        public bool CanInvertPoint(IElementPoint point, bool inverted) 
        {
            IComand setInversion =
                    LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(point,
                    inverted);
            return setInversion.Validate().Result == ComandResult.ResultEnum.Yes;
        }

        /// <summary>
        /// The limit comes from NamingValidator rather than from the element, so it is the same for
        /// every controller.
        /// </summary>
        public int MaxNameLength
        {
            get { return NamingValidator.MaxNameLength; }
        }
        
        public IElement LogicElement
        {
            get { return _theElement; }
        }

        public ulong Number
        {
            get { return _number; }
        }

        /// <summary>
        /// The setter stores any string without checking it. The rename is only validated when
        /// CommitName runs, so callers can check with CanSetName first.
        /// </summary>
        public string Name
        {
            get { return _name; }
            set { _name = value; }
        }
    }
    
    /// <summary>
    /// Controller for an element that has a boolean default-behaviour parameter in addition to the
    /// name.
    /// </summary>
    public class ActivatorParameterController : ParameterControllerBase
    {
        /// <summary>
        /// Pending value of the default-behaviour parameter, initialised from the element in the
        /// constructor.
        /// </summary>
        private bool _defaultBehaviour;

        public ActivatorParameterController(IElement theElement) : 
            base(theElement) 
        {
            _defaultBehaviour = GetDefaultBehaviourFromElement();
        }

        /// <summary>
        /// Reads the parameter text fresh on each call, so CommitDefaultBehaviour compares against
        /// the element's current state rather than a snapshot. XmlConvert.ToBoolean accepts "true",
        /// "false", "1" and "0" and throws on anything else.
        /// </summary>
        private bool GetDefaultBehaviourFromElement() 
        {
            return XmlConvert.ToBoolean(LogicElement.GetParameter(ParameterDefinitions.Activator.ParameterDefaultBehaviourName).Value);
        }

        /// <summary>
        /// The name is committed first. If the rename throws, the default behaviour is not
        /// attempted; if the default behaviour throws, the rename has already been applied.
        /// </summary>
        public void Commit() 
        {
            CommitName();
            CommitDefaultBehaviour();
        }

        private void CommitDefaultBehaviour() 
        {
            if (_defaultBehaviour != GetDefaultBehaviourFromElement())
            {
                IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.Activator.ParameterDefaultBehaviourName);
                // XmlConvert.ToString writes the boolean as lowercase "true" or "false", which
                // GetDefaultBehaviourFromElement parses back to the same value.
                IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(
                    parameter,
                    XmlConvert.ToString(_defaultBehaviour));

                ComandResult isok = setCommand.Validate();
                if (isok.Result != ComandResult.ResultEnum.Yes)
                    throw new ComandResultException(isok);
                setCommand.Do();
            }
        }

        public bool DefaultBehaviour
        {
            get { return _defaultBehaviour; }
            set { _defaultBehaviour = value; }
        }
    }
    
    /// <summary>
    /// Controller for an arithmetic operator element: operator type, inversion of the error output,
    /// the value-2 option, and the data type, which is held by a DataTypeParameterController.
    /// </summary>
    public class ArithmeticOperatorParameterController : ParameterControllerBase
    {
        /// <summary>
        /// Reads, validates and commits the data type parameter; this class only forwards to it.
        /// </summary>
        private DataTypeParameterController _dataTypeController;
        private bool _errorInverted;
        /// <summary>
        /// Pending boolean for the element's use-value-2-only-if-value-1-is-new parameter.
        /// </summary>
        private bool _useValue2OnlyIfValue1IsNew;

        private ParameterDefinitions.ArithmeticOperator.OperatorTypes _type;

        /// <summary>
        /// Each field is read from the element here, so a missing parameter or point, or parameter
        /// text that does not parse, makes the constructor throw.
        /// </summary>
        public ArithmeticOperatorParameterController(IElement theElement) :
            base(theElement)
        {
            _dataTypeController = new DataTypeParameterController(theElement,
                ParameterDefinitions.ArithmeticOperator.ParameterDataTypeName);

            _type = GetTypeFromElement();
            _errorInverted = GetErrorOutInvertedFromElement();
            _useValue2OnlyIfValue1IsNew = GetUseValue2OnlyIfValue1IsNewFromElement();
        }

        /// <summary>
        /// Commits run in a fixed order, and each step stops the sequence by throwing when its
        /// command is rejected; steps before the failing one stay applied. The data type goes last,
        /// after the other settings.
        /// </summary>
        public void Commit()
        {
            CommitName();
            CommitOperatorType();
            CommitInvertErrorOut();
            CommitUseValue2OnlyIfValue1IsNew();

            _dataTypeController.CommitDataType();
        }

        /// <summary>
        /// Forwards to the data type controller, which validates a set-parameter command for the
        /// type name without running it.
        /// </summary>
        public bool CanSetDataType(TypeCode datatype)
        {
            return _dataTypeController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Writes the operator type only when it differs from the value currently parsed from the
        /// element.
        /// </summary>
        private void CommitOperatorType()
        {
            if (_type != GetTypeFromElement())
            {
                IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterOperatorTypeName);
                IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(
                    parameter, _type.ToString());
                ComandResult isok = setCommand.Validate();
                if (isok.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(isok);
                }
                setCommand.Do();
            }
        }

        /// <summary>
        /// The error output's inversion is stored on the point itself, not in a parameter, so this
        /// uses a point-inversion command.
        /// </summary>
        private void CommitInvertErrorOut()
        {
            if (_errorInverted != GetErrorOutInvertedFromElement())
            {
                IOutPoint errorOut = LogicElement.GetOutPoint(ParameterDefinitions.ArithmeticOperator.NameOfErrorOut);

                IComand setErrorOutComand = LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(
                    errorOut,
                    _errorInverted);
                ComandResult isok = setErrorOutComand.Validate();
                if (isok.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(isok);
                }
                setErrorOutComand.Do();
            }
        }
        
        /// <summary>
        /// Mirrors CommitDefaultBehaviour in the activator controller: compare, build a
        /// set-parameter command with XmlConvert text, validate, then run.
        /// </summary>
        private void CommitUseValue2OnlyIfValue1IsNew()
        {
            if (_useValue2OnlyIfValue1IsNew != GetUseValue2OnlyIfValue1IsNewFromElement())
            {
                IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterUseValue2OnlyIfValue1IsNewName);
                IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(
                    parameter, XmlConvert.ToString(_useValue2OnlyIfValue1IsNew));
                ComandResult isok = setCommand.Validate();
                if (isok.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(isok);
                }
                setCommand.Do();
            }
        }

        /// <summary>
        /// Enum.Parse without an ignore-case flag is case-sensitive, so the stored text must match
        /// a member name exactly; an unknown name throws ArgumentException.
        /// </summary>
        private ParameterDefinitions.ArithmeticOperator.OperatorTypes GetTypeFromElement()
        {
            String typestring = LogicElement.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterOperatorTypeName).Value;
            return (ParameterDefinitions.ArithmeticOperator.OperatorTypes)Enum.Parse(typeof(ParameterDefinitions.ArithmeticOperator.OperatorTypes), typestring);
        }

        private bool GetErrorOutInvertedFromElement()
        {
            IOutPoint errorOutElement = LogicElement.GetOutPoint(ParameterDefinitions.ArithmeticOperator.NameOfErrorOut);
            return errorOutElement.Inverted;
        }

        private bool GetUseValue2OnlyIfValue1IsNewFromElement() 
        {
            String value = LogicElement.GetParameter(ParameterDefinitions.ArithmeticOperator.ParameterUseValue2OnlyIfValue1IsNewName).Value;
            return XmlConvert.ToBoolean(value);
        }

        /// <summary>
        /// A data type change is refused while either operand input or the result output has a
        /// link; for example, a linked result output alone gives false. The error output is not
        /// checked.
        /// </summary>
        public bool IsDataTypeChangeAllowed
        {
            get 
            {
                IInPoint leftInPoint = this.LogicElement.GetInPoint(ParameterDefinitions.ArithmeticOperator.NameOfLeftOperandIn);
                IInPoint rightInPoint = this.LogicElement.GetInPoint(ParameterDefinitions.ArithmeticOperator.NameOfRightOperandIn);
                IOutPoint resultOutPoint = this.LogicElement.GetOutPoint(ParameterDefinitions.ArithmeticOperator.NameOfResultOut);

                if (leftInPoint.IsLinked() ||
                    rightInPoint.IsLinked() ||
                    resultOutPoint.IsLinked())
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Setting this only changes the pending value in the data type controller; CommitDataType
        /// writes it.
        /// </summary>
        public TypeCode DataType
        {
            get { return _dataTypeController.DataType; }
            set { _dataTypeController.DataType = value; }
        }

        public bool ErrorOutInverted 
        {
            get { return _errorInverted; }
            set { _errorInverted = value; }
        }

        public bool UseValue2OnlyIfValue1IsNew 
        {
            get { return _useValue2OnlyIfValue1IsNew; }
            set { _useValue2OnlyIfValue1IsNew = value; }
        }

        public ParameterDefinitions.ArithmeticOperator.OperatorTypes OperatorType 
        {
            get { return _type; }
            set { _type = value; }
        }
    }
    
    /// <summary>
    /// Controller for a comparator element: comparator type, negation of its output point, and its
    /// data type.
    /// </summary>
    public class ComparatorParameterController : ParameterControllerBase
    {
        private DataTypeParameterController _dataTypeController;
        /// <summary>
        /// Pending inversion state of the comparator's output point, exposed as OutputNegated.
        /// </summary>
        private bool _outputNegated;

        private ParameterDefinitions.Comparator.ComparatorTypes _type;

        public ComparatorParameterController(IElement theElement) :
            base(theElement)
        {
            _dataTypeController = new DataTypeParameterController(theElement,
                ParameterDefinitions.Comparator.ParameterDataTypeName);

            _type = GetTypeFromElement();
            _outputNegated = GetControllerNegatedFromElement();
        }

        /// <summary>
        /// Runs name, comparator type, output negation, then data type; a rejected command throws
        /// and leaves the later settings uncommitted.
        /// </summary>
        public void Commit()
        {
            CommitName();
            CommitComparatorType();
            CommitOutputNegated();

            _dataTypeController.CommitDataType();
        }

        public bool CanSetDataType(TypeCode datatype)
        {
            return _dataTypeController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Writes the comparator type parameter only when the pending type differs from the one
        /// parsed from the element.
        /// </summary>
        private void CommitComparatorType()
        {
            if (_type != GetTypeFromElement())
            {
                IParameter parameter = LogicElement.GetParameter(
                    ParameterDefinitions.Comparator.ParameterComparatorTypeName);
                IComand setParameterCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(
                    parameter, _type.ToString());
                ComandResult result = setParameterCommand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(result);
                }
                setParameterCommand.Do();
            }
        }

        private ParameterDefinitions.Comparator.ComparatorTypes GetTypeFromElement()
        {
            String typestring = LogicElement.GetParameter(
                ParameterDefinitions.Comparator.ParameterComparatorTypeName).Value;
            return (ParameterDefinitions.Comparator.ComparatorTypes)Enum.Parse(
                typeof(ParameterDefinitions.Comparator.ComparatorTypes), typestring);
        }

        /// <summary>
        /// Negation is read from the output point's Inverted flag rather than from a parameter.
        /// </summary>
        private bool GetControllerNegatedFromElement()
        {
            IOutPoint outElement = LogicElement.GetOutPoint(ParameterDefinitions.Comparator.NameOfOut);
            return outElement.Inverted;
        }

        /// <summary>
        /// Compares with the point's current flag on each call, so repeated commits issue no
        /// command once the point matches.
        /// </summary>
        private void CommitOutputNegated()
        {
            if (_outputNegated != GetControllerNegatedFromElement())
            {
                IOutPoint outElement = LogicElement.GetOutPoint(ParameterDefinitions.Comparator.NameOfOut);
                IComand changeInvertedComand = 
                    LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(
                        outElement, _outputNegated);
                ComandResult result = changeInvertedComand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(result);
                }
                changeInvertedComand.Do();
            }
        }

        /// <summary>
        /// Same rule as the arithmetic operator: a link on either input or on the output blocks a
        /// data type change.
        /// </summary>
        public bool IsDataTypeChangeAllowed
        {
            get 
            {
                IInPoint inPoint1 = this.LogicElement.GetInPoint(ParameterDefinitions.Comparator.NameOfLeftSideIn);
                IInPoint inPoint2 = this.LogicElement.GetInPoint(ParameterDefinitions.Comparator.NameOfRightSideIn);
                IOutPoint outPoint = this.LogicElement.GetOutPoint(ParameterDefinitions.Comparator.NameOfOut);

                if (inPoint1.IsLinked()  ||
                    inPoint2.IsLinked()  ||
                    outPoint.IsLinked())
                    return false;

                return true;
            }
        }

        public TypeCode DataType
        {
            get { return _dataTypeController.DataType; }
            set { _dataTypeController.DataType = value; }
        }

        public bool OutputNegated
        {
            get { return _outputNegated; }
            set { _outputNegated = value; }
        }

        public ParameterDefinitions.Comparator.ComparatorTypes ComparatorType
        {
            get { return _type; }
            set { _type = value; }
        }
    }
    
    /// <summary>
    /// Controller for a converter element with separate input and output data types, two numeric
    /// output values and an inverted-overflow flag.
    /// </summary>
    public class ConverterParameterController : ParameterControllerBase
    {
        /// <summary>
        /// Two independent data type controllers, one per parameter, so the input and output types
        /// are validated and committed separately.
        /// </summary>
        private DataTypeParameterController _dataTypeInController;
        private DataTypeParameterController _dataTypeOutController;

        /// <summary>
        /// Pending numbers for the true and false output values; they are written only when
        /// CanSetOutValues holds at commit time.
        /// </summary>
        private double _outValueTrue;
        private double _outValueFalse;
        private bool _overflowOutInverted;

        /// <summary>
        /// Unlike the other controllers, this constructor reads the overflow point and the output
        /// values directly instead of through helper methods.
        /// </summary>
        public ConverterParameterController(IElement theElement) :
            base(theElement)
        {
            _dataTypeInController = new DataTypeParameterController(theElement, ParameterDefinitions.Converter.ParameterDataTypeInName);
            _dataTypeOutController = new DataTypeParameterController(theElement, ParameterDefinitions.Converter.ParameterDataTypeOutName);

            _overflowOutInverted = theElement.GetOutPoint(ParameterDefinitions.Converter.NameOfOverflowOut).Inverted;
            _outValueTrue = XmlConvert.ToDouble(theElement.GetParameter(ParameterDefinitions.Converter.ParameterOutValueTrue).Value);
            _outValueFalse = XmlConvert.ToDouble(theElement.GetParameter(ParameterDefinitions.Converter.ParameterOutValueFalse).Value);
        }

        /// <summary>
        /// Both data types are committed before CanSetOutValues is checked. That check reads the
        /// pending types, which match the element once both type commits have succeeded.
        /// </summary>
        public void Commit() 
        {
            CommitName();
            _dataTypeInController.CommitDataType();
            _dataTypeOutController.CommitDataType();
            CommitOverflowOutInverted();
            // Output values are skipped unless the input is Boolean and the output is not, so
            // values set through the properties are not written in other combinations.
            if (CanSetOutValues)
            {
                CommitOutValues();
            }
        }

        /// <summary>
        /// The false value is written before the true value; if the false value is rejected, the
        /// true value is not attempted.
        /// </summary>
        private void CommitOutValues()
        {
            CommitOutValue(ParameterDefinitions.Converter.ParameterOutValueFalse, _outValueFalse);
            CommitOutValue(ParameterDefinitions.Converter.ParameterOutValueTrue, _outValueTrue);
        }

        /// <summary>
        /// Unlike the other commit helpers, this does not compare with the element's current value,
        /// so it builds, validates and runs a set-parameter command on every call.
        /// </summary>
        private void CommitOutValue(string parameterName,  double outValue)
        {
            IParameter parameterOutValue = LogicElement.GetParameter(parameterName);
            IComand changeValue = LogicRegistry.LogicComandFactory.
                CreateSetParameterComand(
                    parameterOutValue,
                    XmlConvert.ToString(outValue));
            ComandResult result = changeValue.Validate();
            if (result.Result != ComandResult.ResultEnum.Yes)
            {
                throw new ComandResultException(result);
            }
            changeValue.Do();
        }
        
        /// <summary>
        /// The input type can change only while the input point has no link; the output point is
        /// checked separately.
        /// </summary>
        public bool IsDataTypeInChangeAllowed
        {
            get 
            {
                IInPoint inPoint = this.LogicElement.GetInPoint(ParameterDefinitions.Converter.NameOfIn);
                if (inPoint.IsLinked())
                    return false;
                return true;
            }
        }

        /// <summary>
        /// The output type can change only while the output point has no link.
        /// </summary>
        public bool IsDataTypeOutChangeAllowed
        {
            get
            {
                IOutPoint outPoint = this.LogicElement.GetOutPoint(ParameterDefinitions.Converter.NameOfOut);
                if (outPoint.IsLinked())
                    return false;
                return true;
            }
        }

        /// <summary>
        /// Uses the pending types, not the element's. Input Boolean with output Int32 gives true;
        /// Boolean on both sides, or input Int32 with output Boolean, gives false.
        /// </summary>
        public bool CanSetOutValues
        {
            get
            {
                return _dataTypeInController.DataType == TypeCode.Boolean &&
                    _dataTypeOutController.DataType != TypeCode.Boolean;
            }
        }

        public bool CanSetDataTypeIn(TypeCode datatype)
        {
            return _dataTypeInController.CanSetDataType(datatype);
        }

        public bool CanSetDataTypeOut(TypeCode datatype)
        {
            return _dataTypeOutController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Fetches the overflow point once and uses it for both the comparison and the command.
        /// </summary>
        private void CommitOverflowOutInverted()
        {
            IOutPoint overflowOut = LogicElement.GetOutPoint(ParameterDefinitions.Converter.NameOfOverflowOut);
            if (_overflowOutInverted != overflowOut.Inverted)
            {
                IComand invertOverflowComand = LogicRegistry.LogicComandFactory.
                    CreateSetPointInversionComand(overflowOut, _overflowOutInverted);
                ComandResult result = invertOverflowComand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(result);
                }
                invertOverflowComand.Do();
            }
        }

        public double OutValueTrue
        {
            get { return _outValueTrue; }
            set { _outValueTrue = value; }
        }

        public double OutValueFalse
        {
            get { return _outValueFalse; }
            set { _outValueFalse = value; }
        }

        public bool IsOverflowOutInverted
        {
            get { return _overflowOutInverted; }
            set { _overflowOutInverted = value; }
        }

        public TypeCode DataTypeIn
        {
            get { return _dataTypeInController.DataType; }
            set { _dataTypeInController.DataType = value; }
        }

        public TypeCode DataTypeOut
        {
            get { return _dataTypeOutController.DataType; }
            set { _dataTypeOutController.DataType = value; }
        }
    }
    
    /// <summary>
    /// Controller for a counter element: counter type plus the inversion flags of its clock,
    /// direction and reset inputs.
    /// </summary>
    public class CounterParameterController : ParameterControllerBase
    {
        /// <summary>
        /// Pending inversion flags of the three input points, read from each point's Inverted
        /// property in the constructor.
        /// </summary>
        private bool _clkInverted;
        private bool _directionInverted;
        private bool _resetInverted;

        private ParameterDefinitions.Counter.CounterTypes _counterType;

        public CounterParameterController(IElement theElement) :
            base(theElement)
        {
            _clkInverted = theElement.GetInPoint(ParameterDefinitions.Counter.NameOfCLK).Inverted;
            _directionInverted = theElement.GetInPoint(ParameterDefinitions.Counter.NameOfDirection).Inverted;
            _resetInverted = theElement.GetInPoint(ParameterDefinitions.Counter.NameOfReset).Inverted;
            _counterType = GetCounterType(theElement);
        }

        /// <summary>
        /// Each point is looked up again by name at commit time and compared with its pending flag,
        /// in the order clock, direction, reset. A rejected command throws and stops the remaining
        /// steps.
        /// </summary>
        public void Commit()
        {
            CommitName();
            CommitCounterType();
            CommitPointInverted(LogicElement.GetInPoint(
                ParameterDefinitions.Counter.NameOfCLK), _clkInverted);
            CommitPointInverted(LogicElement.GetInPoint(
                ParameterDefinitions.Counter.NameOfDirection), _directionInverted);
            CommitPointInverted(LogicElement.GetInPoint(
                ParameterDefinitions.Counter.NameOfReset), _resetInverted);
        }

        /// <summary>
        /// Takes the element as an argument so the constructor can call it. It parses
        /// case-sensitively and throws ArgumentException on an unknown name.
        /// </summary>
        private ParameterDefinitions.Counter.CounterTypes GetCounterType(IElement theElement)
        {
            return (ParameterDefinitions.Counter.CounterTypes)Enum.Parse(
                typeof(ParameterDefinitions.Counter.CounterTypes), 
                theElement.GetParameter(ParameterDefinitions.Counter.ParameterCounterTypeName).Value);
        }

        private void CommitCounterType()
        {
            if (_counterType != GetCounterType(LogicElement))
            {
                IComand setComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(
                    LogicElement.GetParameter(ParameterDefinitions.Counter.ParameterCounterTypeName),
                    _counterType.ToString());
                ComandResult result = setComand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(result);
                }
                setComand.Do();
            }
        }

        /// <summary>
        /// Input-point version of the base class's CommitInvertPoint, with the same compare,
        /// validate and run steps.
        /// </summary>
        private void CommitPointInverted(IInPoint point, bool inverted)
        {
            if (inverted != point.Inverted)
            {
                IComand commit = LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(point, inverted);
                ComandResult result = commit.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                {
                    throw new ComandResultException(result);
                }
                commit.Do();
            }
        }

        public ParameterDefinitions.Counter.CounterTypes CounterType 
        {
            get { return _counterType; }
            set { _counterType = value; }
        }

        public bool ClkInverted 
        {
            get { return _clkInverted; }
            set { _clkInverted = value; }
        }

        public bool DirectionInverted 
        {
            get { return _directionInverted; }
            set { _directionInverted = value; }
        }

        public bool ResetInverted 
        {
            get { return _resetInverted; }
            set { _resetInverted = value; }
        }
    }
    
    /// <summary>
    /// Reads, checks and commits one data type parameter of an element, named by the string given
    /// to the constructor. The other controllers own one or two instances and forward to them.
    /// </summary>
    internal class DataTypeParameterController 
    {
        /// <summary>
        /// Name of the parameter that holds the type, which lets one element have several
        /// instances, as the converter's input and output types do.
        /// </summary>
        private string _nameOfDataTypeParameter;
        private IElement _element;

        /// <summary>
        /// Pending type, compared with the element's parsed value when CommitDataType runs.
        /// </summary>
        private TypeCode _datatype;

        public DataTypeParameterController(IElement element, string nameOfDataTypeParameter)
        {
            _element = element;
            _nameOfDataTypeParameter = nameOfDataTypeParameter;
            _datatype = GetDataTypeFromElement();
        }
    
        /// <summary>
        /// Parses with ignoreCase true, so stored text "int32" gives TypeCode.Int32; text that
        /// names no TypeCode member throws.
        /// </summary>
        private TypeCode GetDataTypeFromElement()
        {
            String datatypestring = _element.GetParameter(_nameOfDataTypeParameter).Value;
            return (TypeCode)Enum.Parse(typeof(TypeCode), datatypestring, true);
        }

        /// <summary>
        /// Validates a set-parameter command holding the type's member name, such as "Double" for
        /// TypeCode.Double, without running it.
        /// </summary>
        public bool CanSetDataType(TypeCode datatype)
        {
            IParameter parameter = _element.GetParameter(_nameOfDataTypeParameter);
            IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(
                parameter, datatype.ToString());
            return setCommand.Validate().Result == ComandResult.ResultEnum.Yes;
        }

        /// <summary>
        /// Compares parsed values, so a stored "int32" against a pending Int32 issues no command.
        /// Once a change is written, the text becomes the member name, for example "Int32".
        /// </summary>
        public void CommitDataType()
        {
            if (_datatype != GetDataTypeFromElement())
            {
                IParameter parameter = _element.GetParameter(_nameOfDataTypeParameter);
                IComand setDataTypeComand =
                        LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter,
                        _datatype.ToString());
                ComandResult result = setDataTypeComand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                    throw new ComandResultException(result);

                setDataTypeComand.Do();
            }
        }

        public TypeCode DataType
        {
            get { return _datatype; }
            set { _datatype = value; }
        }
    }
    
    /// <summary>
    /// Controller for a delay element: delay type, a 16-bit delay value, and the data type of its
    /// input and output.
    /// </summary>
    public class DelayParameterController : ParameterControllerBase
    {
        private DataTypeParameterController _dataTypeController;
        /// <summary>
        /// Pending delay value; the ushort type limits it to 0 through 65535.
        /// </summary>
        private ushort _theValue;
        
        private ParameterDefinitions.Delay.DelayTypes _type;

        public DelayParameterController(IElement theElement) : 
            base(theElement) 
        {
            _dataTypeController = new DataTypeParameterController(theElement, 
                ParameterDefinitions.Delay.ParameterDataTypeName);

            _type = GetTypeFromElement();
            _theValue = GetValueFromElement();
        }

        public void Commit() 
        {
            CommitName();
            CommitDelayType();
            CommitDelayValue();

            _dataTypeController.CommitDataType();
        }

        public bool CanSetDataType(TypeCode datatype) 
        {
            return _dataTypeController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Validates the value as its invariant text, for example 500 as "500", without running the
        /// command or changing the pending value.
        /// </summary>
        public bool CanSetDelayValue(ushort theValue) 
        {
            IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.Delay.ParameterDelayValueName);
            IComand setComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter, XmlConvert.ToString(theValue));
            return setComand.Validate().Result == ComandResult.ResultEnum.Yes;
        }

        private void CommitDelayType() 
        {
            if (_type != GetTypeFromElement())
            {
                IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.Delay.ParameterDelayTypeName);
                IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter,
                    _type.ToString());

                ComandResult result = setCommand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                    throw new ComandResultException(result);

                setCommand.Do();
            }
        }

        /// <summary>
        /// Writes the delay value only when it differs from the number currently parsed from the
        /// element.
        /// </summary>
        private void CommitDelayValue()
        {
            if (_theValue != GetValueFromElement())
            {
                IParameter parameter = LogicElement.GetParameter(ParameterDefinitions.Delay.ParameterDelayValueName);
                IComand setCommand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(parameter,
                    XmlConvert.ToString(_theValue));

                ComandResult result = setCommand.Validate();
                if (result.Result != ComandResult.ResultEnum.Yes)
                    throw new ComandResultException(result);

                setCommand.Do();
            }
        }

        private ParameterDefinitions.Delay.DelayTypes GetTypeFromElement()
        {
            String typestring = LogicElement.GetParameter(
                ParameterDefinitions.Delay.ParameterDelayTypeName).Value;
            return (ParameterDefinitions.Delay.DelayTypes)Enum.Parse(
                typeof(ParameterDefinitions.Delay.DelayTypes), typestring);
        }

        /// <summary>
        /// XmlConvert.ToUInt16 throws when the stored text is not an integer from 0 to 65535, for
        /// example "70000" or "-5".
        /// </summary>
        private ushort GetValueFromElement() 
        {
            String value = LogicElement.GetParameter(ParameterDefinitions.Delay.ParameterDelayValueName).Value;
            return XmlConvert.ToUInt16(value);
        }

        /// <summary>
        /// Refused while either the input or the output point has a link.
        /// </summary>
        public bool IsDataTypeChangeAllowed
        {
            get 
            {
                IInPoint inPoint = this.LogicElement.GetInPoint(ParameterDefinitions.Delay.NameOfIn);
                IOutPoint outPoint = this.LogicElement.GetOutPoint(ParameterDefinitions.Delay.NameOfOut);
                if (inPoint.IsLinked() ||
                    outPoint.IsLinked())
                    return false;

                return true;
            }
        }

        public TypeCode DataType
        {
            get { return _dataTypeController.DataType; }
            set { _dataTypeController.DataType = value; }
        }

        public ushort DelayValue
        {
            get { return _theValue; }
            set { _theValue = value; }
        }
        
        public ParameterDefinitions.Delay.DelayTypes DelayType 
        { 
            get { return _type; }
            set { _type = value; }
        }
    }
}
