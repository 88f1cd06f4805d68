namespace NorneRel
{
    using System;
    using static Definitions.ParameterDefinitions;
    using LorviTor;

    /// <summary>
    /// This class handles the parameter controlling for the gate element.
    /// </summary>
    public class GateParameterController : ParameterControllerBase
    {
        /// <summary>
        /// The data type is kept by a separate controller, and this class only forwards to it.
        /// </summary>
        private DataTypeParameterController _dataTypeController;
        private Gate.AdditionalFunction _additionalFunction;
        private bool _controlNegated;

        /// <summary>
        /// Initializes a new instance of the <see cref="GateParameterController"/> class.
        /// </summary>
        /// <param name="theElement">The element.</param>
        public GateParameterController(IElement theElement)
            : base(theElement)
        {
            _dataTypeController = new DataTypeParameterController(theElement, Gate.ParameterDataTypeName);
            // The negation state lives on the control input point's Inverted flag, not in a
            // parameter.
            _controlNegated = GetControllerNegatedFromElement();
            _additionalFunction = GetAdditionalFunctionFromElement();
        }

        /// <summary>
        /// Commits all changes.
        /// </summary>
        public void Commit()
        {
            // commit changes to name
            CommitName();

            // commit changes to the datatype
            _dataTypeController.CommitDataType();

            // The inversion commit goes through its own point command and runs before the
            // parameter commit; a failure here skips the additional function commit.
            CommitControlNegated();

            CommitAdditionalFunction();
        }

        #region Commit-Methods

        /// <summary>
        /// Commits the additional function.
        /// </summary>
        private void CommitAdditionalFunction()
        {
            // The command runs only when the value differs from the stored one, so an unchanged
            // setting issues no command.
            if (_additionalFunction != GetAdditionalFunctionFromElement())
            {
                IParameter p = LogicElement.GetParameter(Gate.ParameterAdditionalFunctionName);
                // The enum member name is stored as text, matching the parse in
                // GetAdditionalFunctionFromElement.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, _additionalFunction.ToString());

                ComandResult res = c.Validate();
                if (res.Result != ComandResult.ResultEnum.SUCCESS)
                {
                    // On a failed validation nothing is done for this setting and the exception
                    // reaches the caller of Commit.
                    throw new ComandResultException(res);
                }

                // execute commit
                c.Do();
            }
        }

        /// <summary>
        /// Gets the controller negated from element.
        /// </summary>
        /// <returns></returns>
        private bool GetControllerNegatedFromElement()
        {
            return LogicElement.GetInPoint(Gate.NameOfControlIn).Inverted;
        }

        /// <summary>
        /// Gets the additional function from element.
        /// </summary>
        /// <returns></returns>
        private Gate.AdditionalFunction GetAdditionalFunctionFromElement()
        {
            string param = LogicElement.GetParameter(Gate.ParameterAdditionalFunctionName).Value;
            // Enum.Parse is case-sensitive here and throws when the stored text is not an
            // AdditionalFunction member.
            var res = (Gate.AdditionalFunction)Enum.Parse(typeof(Gate.AdditionalFunction), param);

            return res;
        }
        #endregion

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
            return _dataTypeController.CanSetDataType(datatype);
        }

        #endregion

        private void CommitControlNegated()
        {
            if (_controlNegated != GetControllerNegatedFromElement())
            {
                IInPoint p = LogicElement.GetInPoint(Gate.NameOfControlIn);
                // A point inversion command is used because the flag belongs to the input point,
                // not to a parameter.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetPointInversionComand(p, _controlNegated);

                ComandResult res = c.Validate();
                if (res.Result != ComandResult.ResultEnum.SUCCESS)
                {
                    throw new ComandResultException(res);
                }
                c.Do();
            }
        }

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
                IInPoint p = LogicElement.GetInPoint(Gate.NameOfIn);
                IOutPoint p2 = LogicElement.GetOutPoint(Gate.NameOfOut);

                // The data type is locked while the data input or the output is linked; the
                // control input is not checked.
                if (p.IsLinked() || p2.IsLinked())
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

            set
            {
                // Unlike the other controllers, no value range depends on the gate's data type, so
                // nothing is clamped after the change.
                _dataTypeController.DataType = value;
            }
        }

        /// <summary>
        /// Gets or sets the additional function.
        /// </summary>
        /// <value>
        /// The additional function.
        /// </value>
        public Gate.AdditionalFunction AdditionalFunction
        {
            get { return _additionalFunction; }
            set { _additionalFunction = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether [control negated].
        /// </summary>
        /// <value>
        /// <c>true</c> if [control negated]; otherwise, <c>false</c>.
        /// </value>
        public bool ControlNegated
        {
            get { return _controlNegated; }
            set { _controlNegated = value; }
        }
    }
}
