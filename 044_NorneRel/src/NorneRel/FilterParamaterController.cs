namespace NorneRel
{
    using System;
    using System.Xml;
    using static Definitions.ParameterDefinitions;
    using Definitions;
    using LorviTor;

    /// <summary>
    /// This class handles the parameter controlling for the Filter element.
    /// </summary>
    public class FilterParamaterController : ParameterControllerBase
    {
        // used for ranges
        private DataTypeParameterController _dataTypeController;
        private double _lowRange;
        private double _highRange;
        private Filter.FilterTypes _type;

        /// <summary>
        /// Initializes a new instance of the <see cref="FilterParamaterController"/> class.
        /// </summary>
        /// <param name="theElement">The element.</param>
        public FilterParamaterController(IElement theElement)
            : base(theElement)
        {
            // The data type is kept by a separate controller bound to this element's data type
            // parameter, so data type edits and commits go through it.
            _dataTypeController = new DataTypeParameterController(theElement, Filter.ParameterDataTypeName);

            // The type is read before the ranges because IsLowRangeAvailable and
            // IsHighRangeAvailable depend on _type.
            _type = GetTypeFromElement();
            _lowRange = GetLowRangeFromElement();
            _highRange = GetHighRangeFromElement();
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

            // set the Filter type
            CommitFilterType();

            // set the low range
            CommitLowRange();

            // set the high range
            CommitHighRange();
        }

        #region Events

        /// <summary>
        /// Occurs when range becomes invalidated.
        /// </summary>
        public event EventHandler RangeInvalidated;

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
            // Whether the data type may change is decided by the data type controller alone;
            // IsDataTypeChangeAllowed is not consulted here.
            return _dataTypeController.CanSetDataType(datatype);
        }

        /// <summary>
        /// Determines whether this instance [can set the lower range of the linear filter element].
        /// </summary>
        /// <param name="theValue">The value.</param>
        /// <returns>
        /// <c>true</c> if this instance [can set the lower range of the linear filter element]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSetLowRange(double theValue)
        {
            // When the current filter type does not use the low range, every value is refused,
            // even one inside the data type limits.
            if (IsLowRangeAvailable)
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

            // Low and high are each checked only against the data type limits; nothing here
            // requires low to stay at or below high.
            return false;
        }

        /// <summary>
        /// Determines whether this instance [can set the high range of the linear filter element].
        /// </summary>
        /// <param name="theValue">The value.</param>
        /// <returns>
        /// <c>true</c> if this instance [can set the high range of the linear filter element]; otherwise, <c>false</c>.
        /// </returns>
        public bool CanSetHighRange(double theValue)
        {
            // The high range is used only by BandPass and LowPass, so every other type
            // refuses any value.
            if (IsHighRangeAvailable)
            {
                // check if we are outside of the allowed range
                double min = ParameterDefinitions.GetMinValueOfDataType(_dataTypeController.DataType);
                double max = ParameterDefinitions.GetMaxValueOfDataType(_dataTypeController.DataType);

                if ((theValue >= min) && (theValue <= max))
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Commit-Methods

        /// <summary>
        /// Commits the type of the filter.
        /// </summary>
        /// <exception cref="ComandResultException"></exception>
        private void CommitFilterType()
        {
            // The command runs only when the edited type differs from the stored one, so an
            // unchanged type issues no command.
            if (_type != GetTypeFromElement())
            {
                // set linear filter type
                IParameter p = LogicElement.GetParameter(Filter.ParameterFilterTypeName);
                // The enum member name is stored as text, matching the Enum.Parse in
                // GetTypeFromElement.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, _type.ToString());

                // validate result
                ComandResult res = c.Validate();
                if (res.Result != ComandResult.ResultEnum.SUCCESS)
                {
                    // Throwing here stops Commit, so the range commits after it do not run; name
                    // and data type changes made before this step stay applied.
                    throw new ComandResultException(res);
                }

                // commit result
                c.Do();
            }
        }

        /// <summary>
        /// Commits the low range.
        /// </summary>
        /// <exception cref="ComandResultException"></exception>
        private void CommitLowRange()
        {
            // changes only possible when the filter type uses the low range
            if (IsLowRangeAvailable && (LowRange != GetLowRangeFromElement()))
            {
                // set the low range value
                IParameter p = LogicElement.GetParameter(Filter.ParameterRangeLowName);
                // XmlConvert writes the double in invariant culture, the same form
                // GetLowRangeFromElement reads back.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, XmlConvert.ToString(LowRange));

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
        /// Commits the high range.
        /// </summary>
        /// <exception cref="ComandResultException"></exception>
        private void CommitHighRange()
        {
            // changes only possible when the filter type uses the high range
            if (IsHighRangeAvailable && (HighRange != GetHighRangeFromElement()))
            {
                // set the high range value
                IParameter p = LogicElement.GetParameter(Filter.ParameterRangeHighName);
                // The high range is only written while the current type uses it; a value left over
                // from another type is never sent.
                IComand c = LogicRegistry.LogicComandFactory.CreateSetParameterComand(p, XmlConvert.ToString(HighRange));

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

        #region Raise Events

        /// <summary>
        /// Raises the RangeInvalidated event.
        /// </summary>
        private void RaiseRangeInvalidated()
        {
            // Copying the delegate first means an unsubscribe between the null check and the call
            // cannot cause a null call.
            EventHandler handler = RangeInvalidated;

            if (handler != null)
            {
                handler(this, new EventArgs());
            }
        }

        #endregion

        #region GetFromElement

        /// <summary>
        /// Gets the type from element.
        /// </summary>
        /// <returns></returns>
        private Filter.FilterTypes GetTypeFromElement()
        {
            string filterType = LogicElement.GetParameter(Filter.ParameterFilterTypeName).Value;
            // Enum.Parse is case-sensitive here and throws if the stored text is not a member of
            // FilterTypes.
            var result = (Filter.FilterTypes)Enum.Parse(typeof(Filter.FilterTypes), filterType);
            return result;
        }

        /// <summary>
        /// Gets the low range from element.
        /// </summary>
        /// <returns></returns>
        private double GetLowRangeFromElement()
        {
            string low = LogicElement.GetParameter(Filter.ParameterRangeLowName).Value;
            return XmlConvert.ToDouble(low);
        }

        /// <summary>
        /// Gets the high range from element.
        /// </summary>
        /// <returns></returns>
        private double GetHighRangeFromElement()
        {
            string high = LogicElement.GetParameter(Filter.ParameterRangeHighName).Value;
            return XmlConvert.ToDouble(high);
        }

        #endregion

        /// <summary>
        /// Validates the range settings.
        /// </summary>
        private void ValidateRangeSettings()
        {
            // The limits come from the data type that was just set, so the ranges are clamped to
            // the new type.
            double min = ParameterDefinitions.GetMinValueOfDataType(_dataTypeController.DataType);
            double max = ParameterDefinitions.GetMaxValueOfDataType(_dataTypeController.DataType);

            bool modified = false;

            // low range
            if (LowRange < min)
            {
                // Clamping corrects a value without refusing it, so callers learn of the change
                // only through RangeInvalidated.
                LowRange = min;
                modified = true;
            }

            if (LowRange > max)
            {
                LowRange = max;
                modified = true;
            }

            // high range
            if (HighRange < min)
            {
                HighRange = min;
                modified = true;
            }

            if (HighRange > max)
            {
                HighRange = max;
                modified = true;
            }

            // The event fires at most once per call, however many values were clamped, and not at
            // all when both were already inside the limits.
            if (modified)
            {
                RaiseRangeInvalidated();
            }
        }

        #region Accessor Methods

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
                IInPoint p = LogicElement.GetInPoint(Filter.NameOfIn);
                IOutPoint p2 = LogicElement.GetOutPoint(Filter.NameOfOut);

                // The data type is locked while either the input or the output is linked, because
                // a change would affect the connected elements.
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
        /// Gets a value indicating whether this instance is low range available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is low range available; otherwise, <c>false</c>.
        /// </value>
        public bool IsLowRangeAvailable
        {
            get
            {
                // Both BandPass and HighPass use the low range; LowPass does not.
                return (_type == Filter.FilterTypes.BandPass) || (_type == Filter.FilterTypes.HighPass);
            }
        }

        /// <summary>
        /// Gets a value indicating whether this instance is high range available.
        /// </summary>
        /// <value>
        /// <c>true</c> if this instance is high range available; otherwise, <c>false</c>.
        /// </value>
        public bool IsHighRangeAvailable
        {
            get
            {
                // Both BandPass and LowPass use the high range; HighPass does not.
                return (_type == Filter.FilterTypes.BandPass) || (_type == Filter.FilterTypes.LowPass);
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

            // set low and high range validate after updating the data type.
            set
            {
                _dataTypeController.DataType = value;
                // Clamping runs only after the new type is stored, because the limits are read
                // from the data type controller.
                ValidateRangeSettings();
            }
        }

        /// <summary>
        /// Gets or sets the low range.
        /// </summary>
        /// <value>
        /// The low range.
        /// </value>
        public double LowRange
        {
            get { return _lowRange; }
            // The setter does no range check; callers are expected to call CanSetLowRange first.
            set { _lowRange = value; }
        }

        /// <summary>
        /// Gets or sets the high range.
        /// </summary>
        /// <value>
        /// The high range.
        /// </value>
        public double HighRange
        {
            get { return _highRange; }
            set { _highRange = value; }
        }

        /// <summary>
        /// Gets or sets the type of the filter.
        /// </summary>
        /// <value>
        /// The type of the filter.
        /// </value>
        public Filter.FilterTypes FilterType
        {
            get { return _type; }
            // Changing the type does not clear or clamp the ranges; a range the new type does not
            // use is simply skipped at commit.
            set { _type = value; }
        }

        #endregion
    }
}
