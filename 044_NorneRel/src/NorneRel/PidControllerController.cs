using System.Xml;
using System;

using LorviTor;
using Definitions;

namespace NorneRel
{
    /// <summary>
    /// This is a controller class to work with data in the Parameter-section of the element.
    /// </summary>
    public class PidControllerController : ParameterControllerBase
    {
        /// <summary>
        /// Data type reading and committing is delegated, as in the output controller.
        /// </summary>
        private DataTypeParameterController _dataTypeController;
        private TimeSpan _cycleTime;
        private bool _dataTypeChangeAllowed;
        private ParameterDefinitions.PidController.ControllerType _controllerType;

        /// <summary>
        /// Gets a value indicating whether [allow data type in change].
        /// </summary>
        /// <value>
        ///   <c>true</c> if [allow data type in change]; otherwise, <c>false</c>.
        /// </value>
        public bool IsDataTypeInChangeAllowed
        {
            get { return _dataTypeChangeAllowed; }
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
        /// Gets or sets the cycle time.
        /// </summary>
        /// <value>The cycle time.</value>
        public TimeSpan CycleTime
        {
            get { return _cycleTime; }
            set { _cycleTime = value; }
        }

        /// <summary>
        /// Determines whether the element can be converted to a new data type.
        /// </summary>
        /// <param name="dataType">New data type.</param>
        /// <returns>True if the assignment is possible; False otherwise.</returns>
        public bool CanSetDataType(TypeCode dataType)
        {
            return _dataTypeController.CanSetDataType(dataType);
        }

        /// <summary>
        /// Validates a candidate cycle time without applying it; reason carries the command's
        /// description whatever the result, so callers show it on failure.
        /// </summary>
        public bool CanSetCycleTime(TimeSpan cycleTime, out string reason)
        {
            IParameter cycleTimeParameter = LogicElement.GetParameter(ParameterDefinitions.PidController.ParameterFrequencyName);
            // XmlConvert writes a TimeSpan as an ISO 8601 duration, e.g. 1.5 seconds becomes
            // "PT1.5S", the form the constructor parses back.
            IComand command = LogicRegistry.LogicComandFactory.CreateSetParameterComand(cycleTimeParameter, XmlConvert.ToString(cycleTime));
            ComandResult commandResult = command.Validate();
            reason = commandResult.Description;
            return (commandResult.Result == ComandResult.ResultEnum.OK);
        }

        /// <summary>
        /// Gets or sets the controller type.
        /// </summary>
        /// <value>The controller type.</value>
        public ParameterDefinitions.PidController.ControllerType ControllerType
        {
            get { return _controllerType; }
            set { _controllerType = value; }
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="PidControllerController"/> class.
        /// </summary>
        /// <param name="theElement">The element.</param>
        public PidControllerController(IElement theElement)
            : base(theElement)
        {
            _dataTypeController = new DataTypeParameterController(theElement, ParameterDefinitions.PidController.ParameterDataTypeName);

            // get the parameters form the element
            IParameter cycleTimeParameter = LogicElement.GetParameter(ParameterDefinitions.PidController.ParameterFrequencyName);
            // XmlConvert.ToTimeSpan throws FormatException if the stored text is not an ISO 8601
            // duration.
            _cycleTime = XmlConvert.ToTimeSpan(cycleTimeParameter.Value);
            _dataTypeChangeAllowed = true;

            // get controller type
            _controllerType = (ParameterDefinitions.PidController.ControllerType)Enum.Parse(typeof(ParameterDefinitions.PidController.ControllerType), LogicElement.GetParameter(ParameterDefinitions.PidController.ParameterControllerTypeName).Value, true);

            // Checked once at construction: if the output or any of the E, PFAK or TTC inputs is
            // wired, the data type stays locked for this controller's lifetime, even if links
            // change later.
            if (LogicElement.GetOutPoint(ParameterDefinitions.PidController.NameOfOut).IsLinked()
            || LogicElement.GetInPoint(ParameterDefinitions.PidController.NameOfE).IsLinked()
            || LogicElement.GetInPoint(ParameterDefinitions.PidController.NameOfPFAK).IsLinked()
            || LogicElement.GetInPoint(ParameterDefinitions.PidController.NameOfTTC).IsLinked())
            {
                _dataTypeChangeAllowed = false;
            }
        }

        /// <summary>
        /// Applies the current state to the element. This uses the LogicComands.
        /// </summary>
        public void Commit()
        {
            CommitName();
            _dataTypeController.CommitDataType();
            // Unlike the other commits, the cycle time is written without comparing to the
            // element, so a validation failure throws even when the value is unchanged.
            CommitCycleTime();
            CommitControllerType();
        }

        /// <summary>
        /// Sets the controller type to the element, if the current state is different to the element's state.
        /// </summary>
        private void CommitControllerType()
        {
            // Parses the stored type again, case-insensitively, so a differently cased but equal
            // stored name causes no write.
            if (_controllerType != (ParameterDefinitions.PidController.ControllerType)Enum.Parse(typeof(ParameterDefinitions.PidController.ControllerType), LogicElement.GetParameter(ParameterDefinitions.PidController.ParameterControllerTypeName).Value, true))
            {
                IParameter setControllerTypeParameter = LogicElement.GetParameter(ParameterDefinitions.PidController.ParameterControllerTypeName);
                IComand setControllerTypeComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(setControllerTypeParameter, _controllerType.ToString());
                ComandResult setControllerTypeValidateResult = setControllerTypeComand.Validate();
                if (setControllerTypeValidateResult.Result != ComandResult.ResultEnum.OK)
                {
                    throw new ComandResultException(setControllerTypeValidateResult);
                }

                setControllerTypeComand.Do();
            }
        }

        /// <summary>
        /// Sets the cycle time to the element.
        /// </summary>
        private void CommitCycleTime()
        {
            IParameter cycleTimeParameter = LogicElement.GetParameter(ParameterDefinitions.PidController.ParameterFrequencyName);
            IComand setCycleTimeComand = LogicRegistry.LogicComandFactory.CreateSetParameterComand(cycleTimeParameter, XmlConvert.ToString(_cycleTime));
            ComandResult setCycleTimeValidateResult = setCycleTimeComand.Validate();
            if (setCycleTimeValidateResult.Result != ComandResult.ResultEnum.OK)
            {
                throw new ComandResultException(setCycleTimeValidateResult);
            }

            setCycleTimeComand.Do();
        }
    }
}
