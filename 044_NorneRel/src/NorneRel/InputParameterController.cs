namespace NorneRel
{
    using System;
    using System.Xml;
    using static Definitions.ParameterDefinitions;
    using Definitions;
    using LorviTor;

    /// <summary>
    /// This class handles the parameter controlling of the Input element.
    /// </summary>
    public class InputParameterController : ParameterControllerBase
    {
        // private members
        private bool _noTriggerOnNewValue;
        /// <summary>
        /// The value is held as a double so it can be compared with the data type limits from
        /// ParameterDefinitions.
        /// </summary>
        private double _initialValue;

        private DataTypeParameterController _dataTypeController;
        /// <summary>
        /// This field can be null if the stored type name does not resolve, since Type.GetType
        /// returns null in that case.
        /// </summary>
        private Type _conversionType;
        private Input.InitializationTypes _initializationType;

        /// <summary>
        /// Initializes a new instance of the <see cref="InputParameterController" /> class.
        /// </summary>
        /// <param name="theElement">The the element.</param>
        public InputParameterController(IElement theElement)
            : base(theElement)
        {
            // create the private datatype controller
            _dataTypeController = new DataTypeParameterController(theElement, Input.ParameterDataTypeName);

            // The initialization type is read before the initial value because
            // IsInitialValueActive depends on it.
            _conversionType = GetConversionTypeFromElement();
            _initializationType = GetInitializationTypeFromElement();
            _initialValue = GetInitialValueFromElement();
            _noTriggerOnNewValue = GetNoTriggerOnNewValueFromElement();
        }

        #region Get-Methods

        /// <summary>
        /// Gets the initial value from element.
        /// </summary>
        /// <returns></returns>
        private double GetInitialValueFromElement()
        {
            string initialValueString = LogicElement.GetParameter(Input.ParameterInitialValueName).Value;
            return XmlConvert.ToDouble(initialValueString);
        }

        /// <summary>
        /// Gets the no trigger on new value from element.
        /// </summary>
        /// <returns></returns>
        private bool GetNoTriggerOnNewValueFromElement()
        {
            string noTriggerOnNewValueString = this.LogicElement.GetParameter(Input.ParameterNoTriggerOnNewValueName).Value;
            // XmlConvert.ToBoolean accepts only "true", "false", "1" or "0" and throws on anything
            // else.
            return XmlConvert.ToBoolean(noTriggerOnNewValueString);
        }

        /// <summary>
        /// Gets the initialization type from element.
        /// </summary>
        /// <returns></returns>
        private Input.InitializationTypes GetInitializationTypeFromElement()
        {
            string initializationTypeString = this.LogicElement.GetParameter(Input.ParameterInitializationTypeName).Value;
            // This parse ignores case, unlike the other enum reads in these controllers, so stored
            // text in any casing is accepted.
            return (Input.InitializationTypes)Enum.Parse(typeof(Input.InitializationTypes), initializationTypeString, true);
        }

        #endregion

        #region Events

        /// <summary>
        /// Occurs when [range invalidated].
        /// </summary>
        public event EventHandler RangeInvalidated;

        #endregion

        /// <summary>
        /// Commits all changes.
        /// </summary>
        public void Commit()
        {
            // commit name change
            CommitName();

            // commit changes to the datatype
            this._dataTypeController.CommitDataType();

            // commit conversion type
            CommitConversionType();

            // commit Initialization type
            CommitInitializationType();

            // commit Initial Value
            CommitInitialValue();

            // commit no trigger on new value
            this.CommitNoTriggerOnNewValue();
        }

        #region CanSet-Methods

        /// <summary>
        /// Determines whether this instance can set the specified data type.
        /// </summary>
        /// <param name="datatype">The data type.</param>
        /// <returns>
        /// <c>true</c> if this instance [can set the specified data type]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSetDataType(TypeCode datatype)
        {
            // Whether the data type may change is decided by the data type controller alone;
            // IsDataTypeChangeAllowed is not consulted here.
            return _dataTypeController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Determines whether this instance [can set the conversion type].
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// <c>true</c> if this instance [can set the conversion type]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSetConversionType(Type type)
        {
            // check only for the validity of the new type
            IParameter p = LogicElement.GetParameter(Input.ParameterMappingTypeName);
            // A command is built and validated but never run, so checking leaves the element
            // unchanged; a null type throws here.
            IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, type.AssemblyQualifiedName);
            return c.Validate().Result == ComandResult.ResultEnum.SUCCESS;
        }

        #endregion

        #region Private-Methods

        /// <summary>
        /// Gets the type of the conversion from element.
        /// </summary>
        /// <returns></returns>
        private Type GetConversionTypeFromElement()
        {
            string conversionTypeString = LogicElement.GetParameter(Input.ParameterMappingTypeName).Value;
            // An assembly-qualified name is expected, matching what CommitConversionType writes.
            return Type.GetType(conversionTypeString);
        }

        /// <summary>
        /// Raises the range invalidated.
        /// </summary>
        private void RaiseRangeInvalidated()
        {
            EventHandler handler = RangeInvalidated;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion

        #region Commit-Methods

        /// <summary>
        /// Executes the changes, which are necessary if the mapping type has changed.
        /// </summary>
        private void CommitConversionType()
        {
            // Type instances are compared by reference; one loaded type yields the same instance,
            // so an unchanged type issues no command.
            if (_conversionType != GetConversionTypeFromElement())
            {
                // set mapping type
                IParameter p = LogicElement.GetParameter(Input.ParameterMappingTypeName);
                // A null conversion type throws here, before any command is built.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, _conversionType.AssemblyQualifiedName);

                // validate result
                ComandResult res = c.Validate();
                if (res.Result != ComandResult.ResultEnum.SUCCESS)
                {
                    throw new ComandResultException(res);
                }

                // commit result
                c.Do();
            }
        }

        /// <summary>
        /// Commits the no trigger on new value setting.
        /// </summary>
        /// <exception cref="ComandResultException"></exception>
        private void CommitNoTriggerOnNewValue()
        {
            if (_noTriggerOnNewValue != GetNoTriggerOnNewValueFromElement())
            {
                // set no trigger on new value parameter
                IParameter p = LogicElement.GetParameter(Input.ParameterNoTriggerOnNewValueName);
                // XmlConvert writes lowercase "true" or "false", which
                // GetNoTriggerOnNewValueFromElement reads back.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, XmlConvert.ToString(_noTriggerOnNewValue));

                // validate result
                ComandResult res = c.Validate();
                if (res.Result != ComandResult.ResultEnum.SUCCESS)
                {
                    throw new ComandResultException(res);
                }

                // commit result
                c.Do();
            }
        }

        /// <summary>
        /// Commits the initial value.
        /// </summary>
        /// <exception cref="ComandResultException"></exception>
        private void CommitInitialValue()
        {
            // An exact double comparison is used; both sides come from the same XmlConvert round
            // trip.
            if (_initialValue != GetInitialValueFromElement())
            {
                // set initial value parameter
                IParameter p = LogicElement.GetParameter(Input.ParameterInitialValueName);
                // The initial value is written even when the initialization type makes it
                // inactive; InitializationType has set it to 0 in that case.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, XmlConvert.ToString(_initialValue));

                // validate result
                ComandResult res = c.Validate();
                if (res.Result != ComandResult.ResultEnum.SUCCESS)
                {
                    throw new ComandResultException(res);
                }

                // commit result
                c.Do();
            }
        }

        #endregion


        /// <summary>
        /// Determines whether this instance [can set initialization type] the specified type.
        /// </summary>
        /// <param name="type">The type.</param>
        /// <returns>
        /// <c>true</c> if this instance [can set initialization type] the specified type; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSetInitializationType(Input.InitializationTypes type)
        {
            // check the validity of the new type
            IParameter p = LogicElement.GetParameter(Input.ParameterInitializationTypeName);
            // Only validation runs, so the element is not changed by this check.
            IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, type.ToString());
            ComandResult res = c.Validate();
            if (res.Result != ComandResult.ResultEnum.SUCCESS)
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether this instance [can set initial value] the specified value.
        /// </summary>
        /// <param name="theValue">The value.</param>
        /// <returns>
        /// <c>true</c> if this instance [can set initial value] the specified value; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSetInitialValue(double theValue)
        {
            // While the initialization type does not use an initial value, every value is refused.
            if (IsInitialValueActive)
            {
                // check if we are outside of the allowed range
                double min = ParameterDefinitions.GetMinValueOfDataType(_dataTypeController.DataType);
                double max = ParameterDefinitions.GetMaxValueOfDataType(_dataTypeController.DataType);

                // Both limits are inclusive, so exactly min or exactly max is accepted.
                if ((theValue >= min) && (theValue <= max))
                {
                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Executes the changes, which are necessary if the initialization type has changed.
        /// </summary>
        private void CommitInitializationType()
        {
            // set initialization type
            IParameter p = LogicElement.GetParameter(Input.ParameterInitializationTypeName);
            // There is no comparison with the stored value, so this command is validated and run
            // on every Commit, even when nothing changed.
            IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, _initializationType.ToString());

            // validate result
            ComandResult res = c.Validate();
            if (res.Result != ComandResult.ResultEnum.SUCCESS)
            {
                // A failure here stops Commit before the initial value and trigger setting are
                // written.
                throw new ComandResultException(res);
            }

            // commit result
            c.Do();
        }

        #region Accessor-Methods

        /// <summary>
        /// Gets a value indicating whether this instance is data type change allowed.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is data type change allowed; otherwise, <c>false</c>.
        /// </value>
        public bool IsDataTypeChangeAllowed
        {
            get
            {
                IOutPoint p2 = LogicElement.GetOutPoint(Input.NameOfOut);

                // Only the output is checked because the element has no data input point in this
                // check.
                if (p2.IsLinked())
                {
                    return false;
                }
                else
                {
                    return true;
                }
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [no trigger on new value].
        /// </summary>
        /// <value>
        /// <c>true</c> if [no trigger on new value]; otherwise, <c>false</c>.
        /// </value>
        public bool NoTriggerOnNewValue
        {
            get { return _noTriggerOnNewValue; }
            set { _noTriggerOnNewValue = value; }
        }

        /// <summary>
        /// Gets or sets the initial value.
        /// </summary>
        /// <value>
        /// The initial value.
        /// </value>
        public double InitialValue
        {
            get { return _initialValue; }
            // The setter does no range check; callers are expected to call CanSetInitialValue
            // first.
            set { _initialValue = value; }
        }

        /// <summary>
        /// Validates the range settings.
        /// </summary>
        private void ValidateRangeSettings()
        {
            double min = ParameterDefinitions.GetMinValueOfDataType(_dataTypeController.DataType);
            double max = ParameterDefinitions.GetMaxValueOfDataType(_dataTypeController.DataType);

            bool modified = false;

            // initial value
            if (InitialValue < min)
            {
                // A value below the limit is raised to it, for example -5 under a type whose
                // minimum is 0 becomes 0, and RaiseRangeInvalidated reports it.
                InitialValue = min;
                modified = true;
            }

            if (InitialValue > max)
            {
                InitialValue = max;
                modified = true;
            }

            // The event fires only when the value actually changed.
            if (modified)
            {
                RaiseRangeInvalidated();
            }
        }

        /// <summary>
        /// Gets or sets the type of the data.
        /// </summary>
        /// <value>
        /// The type of the data.
        /// </value>
        public TypeCode DataType
        {
            get
            {
                return _dataTypeController.DataType;
            }

            // validate the initial value after updating the data type.
            set
            {
                _dataTypeController.DataType = value;
                // Clamping must follow the type change, because the limits are read from the data
                // type controller.
                ValidateRangeSettings();
            }
        }

        /// <summary>
        /// Gets or sets the type of the conversion.
        /// </summary>
        /// <value>
        /// The type of the conversion.
        /// </value>
        public Type ConversionType
        {
            get { return _conversionType; }
            set { _conversionType = value; }
        }

        /// <summary>
        /// Gets or sets the type of the initialization.
        /// </summary>
        /// <value>
        /// The type of the initialization.
        /// </value>
        public Input.InitializationTypes InitializationType
        {
            get { return _initializationType; }
            set
            {
                _initializationType = value;

                // The check uses the type just set, so switching to a type without an initial
                // value resets it to 0.
                if (!IsInitialValueActive)
                {
                    // The value is set directly, without clamping or RangeInvalidated, even if 0
                    // lies outside the data type limits.
                    _initialValue = 0;
                }
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is initial value active.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is initial value active; otherwise, <c>false</c>.
        /// </value>
        public bool IsInitialValueActive
        {
            get
            {
                // Only InitialValueWithoutTrigger and InitialValueWithTrigger use an initial value; every other initialization type
                // ignores it.
                return this._initializationType == Input.InitializationTypes.InitialValueWithoutTrigger ||
                   _initializationType == Input.InitializationTypes.InitialValueWithTrigger;
            }
        }

        #endregion
    }
}
