using System;
using System.Xml;

using Definitions;
using LorviTor;

namespace NorneRel
{
    /// <summary>
    /// This is a controller class to work with data in the Parameter-section of the element.
    /// </summary>
    public class OutputParameterController : ParameterControllerBase
    {
        private ParameterDefinitions.Output.SendTypes _sendType;
        private ParameterDefinitions.Output.AdditionalBooleanSendTypes _booleanSendType;
        private DataTypeParameterController _dataTypeController;
        private Type _conversionType;
        private bool _alwaysSendOnStartup;

        /// <summary>
        /// Initializes a new instance of the <see cref="OutputParameterController"/> class.
        /// </summary>
        /// <param name="theElement">The element.</param>
        public OutputParameterController(IElement theElement)
            : base(theElement)
        {
            // The data type is held by its own controller, which reads and commits the parameter
            // named here; this class only forwards to it.
            _dataTypeController = new DataTypeParameterController(theElement, ParameterDefinitions.Output.ParameterDataTypeName);
            // Type.GetType returns null when the stored name cannot be resolved, so the cached
            // conversion type can be null after construction.
            _conversionType = GetConversionTypeFromElement();
            // Enum.Parse throws if the stored text is not a member name or number; parsing ignores
            // case, so any casing written to the element is accepted.
            _booleanSendType = GetAdditiionalBooleanSendTypeFromElement();
            _sendType = GetSendTypeFromElement();
            _alwaysSendOnStartup = GetAlwaysSendOnStartupFromElement();
        }

        /// <summary>
        /// Applies the current state to the element. This uses the LogicComands.
        /// </summary>
        public void Commit()
        {
            // Each step compares cached state with the element and issues a command only on a
            // difference, so an unchanged editor writes nothing. A validation failure throws
            // ComandResultException and leaves the earlier steps already done, since nothing rolls
            // them back.
            CommitName();
            // The data type is committed before conversion and send types, so those commands
            // validate against the new data type.
            _dataTypeController.CommitDataType();
            CommitConversionType();
            CommitSendType();
            CommitAdditionalBooleanSendType();
            CommitAlwaysSendOnStartup();
        }

        /// <summary>
        /// Gets the state of the always send on initialize flag from the element.
        /// </summary>
        /// <returns>State of the always send on initialize flag.</returns>
        private bool GetAlwaysSendOnStartupFromElement()
        {
            string alwaysSendValueString = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterAlwaysSendOnStartup).Value;
            // XmlConvert accepts only "true", "false", "1" or "0" (surrounding whitespace allowed)
            // and throws FormatException on any other text.
            return XmlConvert.ToBoolean(alwaysSendValueString);
        }

        /// <summary>
        /// Determines whether the element can be converted to a new data type.
        /// </summary>
        /// <param name="datatype">New data type.</param>
        /// <returns>
        /// True if the assignment is possible; False otherwise.
        /// </returns>
        public bool CanSetDataType(TypeCode datatype)
        {
            return _dataTypeController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Determines whether the element can be set a new conversion type.
        /// </summary>
        /// <param name="type">New conversion type.</param>
        /// <returns>
        /// True if the change is possible; False otherwise.
        /// </returns>
        public bool CanSetConversionType(Type type)
        {
            // Builds a set command only to run Validate; Do is never called, so the element is
            // left unchanged.
            IParameter conversionParameter = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterMappingTypeName);
            // The full assembly-qualified name is what the parameter stores, matching what
            // Type.GetType reads back.
            IComand command = LogicRegistry.LogicComandFactory.CreateSetParameterComand(conversionParameter, type.AssemblyQualifiedName);
            ComandResult validateResult = command.Validate();
            return validateResult.Result == ComandResult.ResultEnum.OK;
        }

        /// <summary>
        /// Gets the conversion type of the element.
        /// </summary>
        /// <returns>Conversion type of the element.</returns>
        private Type GetConversionTypeFromElement()
        {
            string conversionTypeString = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterMappingTypeName).Value;
            return Type.GetType(conversionTypeString);
        }

        /// <summary>
        /// Gets the additional boolean send type from the element.
        /// </summary>
        /// <returns>Additional boolean send type from the element.</returns>
        private ParameterDefinitions.Output.AdditionalBooleanSendTypes GetAdditiionalBooleanSendTypeFromElement()
        {
            string booleanSendType = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterBooleanAdditionalSendTypeName).Value;
            return (ParameterDefinitions.Output.AdditionalBooleanSendTypes)Enum.Parse(typeof(ParameterDefinitions.Output.AdditionalBooleanSendTypes), booleanSendType, true);
        }

        /// <summary>
        /// Gets the send type from the element.
        /// </summary>
        /// <returns>Send type from the element.</returns>
        private ParameterDefinitions.Output.SendTypes GetSendTypeFromElement()
        {
            string sendType = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterSendTypeName).Value;
            return (ParameterDefinitions.Output.SendTypes)Enum.Parse(typeof(ParameterDefinitions.Output.SendTypes), sendType, true);
        }

        /// <summary>
        /// Sets the conversion type to the element, if the current state is different to the element's state.
        /// </summary>
        private void CommitConversionType()
        {
            // Type instances are compared by reference; one runtime type has one Type object, so
            // equal names compare equal.
            if (_conversionType != GetConversionTypeFromElement())
            {
                IParameter setOutConversionParameter = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterMappingTypeName);
                // Throws NullReferenceException if the cached conversion type is null and differs
                // from the element.
                IComand setConversionComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(setOutConversionParameter, _conversionType.AssemblyQualifiedName);
                ComandResult setConversionValidateResult = setConversionComand.Validate();
                if (setConversionValidateResult.Result != ComandResult.ResultEnum.OK)
                {
                    throw new ComandResultException(setConversionValidateResult);
                }

                setConversionComand.Do();
            }
        }

        /// <summary>
        /// Sets the additional boolean send types to the element, if the current state is different to the element's state.
        /// </summary>
        private void CommitAdditionalBooleanSendType()
        {
            if (_booleanSendType != GetAdditiionalBooleanSendTypeFromElement())
            {
                IParameter booleanSendTypeParameter = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterBooleanAdditionalSendTypeName);
                // ToString writes the member name, which the case-insensitive Enum.Parse in the
                // getter reads back.
                IComand setBooleanSendTypeComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(booleanSendTypeParameter, _booleanSendType.ToString());
                ComandResult setSendTypeValidateResult = setBooleanSendTypeComand.Validate();
                if (setSendTypeValidateResult.Result != ComandResult.ResultEnum.OK)
                {
                    throw new ComandResultException(setSendTypeValidateResult);
                }

                setBooleanSendTypeComand.Do();
            }
        }

        /// <summary>
        /// Sets the send type to the element, if the current state is different to the element's state.
        /// </summary>
        private void CommitSendType()
        {
            if (_sendType != GetSendTypeFromElement())
            {
                IParameter sendTypeParameter = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterSendTypeName);
                IComand setSendTypeComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(sendTypeParameter, _sendType.ToString());
                ComandResult setSendTypeValidateResult = setSendTypeComand.Validate();
                if (setSendTypeValidateResult.Result != ComandResult.ResultEnum.OK)
                {
                    throw new ComandResultException(setSendTypeValidateResult);
                }

                setSendTypeComand.Do();
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether the output component will automatically send a value on
        /// startup.
        /// </summary>
        public bool AlwaysSendOnStartup
        {
            get { return _alwaysSendOnStartup; }
            set { _alwaysSendOnStartup = value; }
        }

        /// <summary>
        /// Sets the always send on startup flag to the element, if the current state is different to the element's state.
        /// </summary>
        private void CommitAlwaysSendOnStartup()
        {
            // Re-reads the element, so a value changed by another command since construction is
            // still compared correctly.
            if (_alwaysSendOnStartup != GetAlwaysSendOnStartupFromElement())
            {
                IParameter setAlwaysSendParameter = LogicElement.GetParameter(ParameterDefinitions.Output.ParameterAlwaysSendOnStartup);
                // XmlConvert.ToString writes "true" or "false", the form the getter parses.
                IComand setAlwaysSendComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(setAlwaysSendParameter, XmlConvert.ToString(_alwaysSendOnStartup));
                ComandResult setAlwaysSendValidateResult = setAlwaysSendComand.Validate();
                if (setAlwaysSendValidateResult.Result != ComandResult.ResultEnum.OK)
                {
                    throw new ComandResultException(setAlwaysSendValidateResult);
                }

                setAlwaysSendComand.Do();
            }
        }

        /// <summary>
        /// Gets or sets the send type.
        /// </summary>
        /// <value>The send type.</value>
        public ParameterDefinitions.Output.SendTypes SendType
        {
            get { return _sendType; }
            set { _sendType = value; }
        }

        /// <summary>
        /// Gets or sets the boolean send type.
        /// </summary>
        /// <value>The boolean send type.</value>
        public ParameterDefinitions.Output.AdditionalBooleanSendTypes BooleanSendType
        {
            get { return _booleanSendType; }
            set { _booleanSendType = value; }
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to change the boolean send type of the element.
        /// </summary>
        public bool IsAdditionalBooleanSendTypeChangeAllowed
        {
            get
            {
                // The boolean send type only matters for boolean outputs; this follows the pending
                // data type, not the committed one.
                return DataType == TypeCode.Boolean;
            }
        }

        /// <summary>
        /// Gets a value indicating whether it is allowed to change the data type of the element.
        /// </summary>
        /// <value><c>true</c> if this instance is data type change allowed; otherwise, <c>false</c>.</value>
        public bool IsDataTypeChangeAllowed
        {
            get
            {
                // Once the input is wired, changing the data type would break the link's type
                // match, so the type is frozen.
                var inValuePoint = this.LogicElement.GetInPoint(ParameterDefinitions.Output.NameOfIn);
                if (inValuePoint.IsLinked() == true)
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
        /// Gets or sets the data type of the element.
        /// </summary>
        /// <value>The data type.</value>
        public TypeCode DataType
        {
            get { return _dataTypeController.DataType; }
            set { _dataTypeController.DataType = value; }
        }

        /// <summary>
        /// Gets or sets the conversion type of the element.
        /// </summary>
        /// <value>The conversion type.</value>
        public Type ConversionType
        {
            get { return _conversionType; }
            set { _conversionType = value; }
        }
    }
}
