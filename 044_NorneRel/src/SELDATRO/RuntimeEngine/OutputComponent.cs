/*
 * Wraps an OutputCalculator as the strategy of a Component and exposes its current signal and data
 * type for an output element, which has no out-points of its own.
 */
using System;
using System.ComponentModel;

using LorviTor;
using Editor.Standards;

namespace SELDATRO.RuntimeEngine
{
    /// <summary>
    /// Encapsulates all functionality for handling input and output signals of an output.
    /// </summary>
    public class OutputComponent : Component, IOutputComponent
    {
        #region private/Protected members
        private IElement _element;
        #endregion


        #region ctor/init

        public OutputComponent( IElement element, IFindComponent finder )
            : base( new OutputCalculator( element ), element, finder )
        {
            _element = element;
        }

        #endregion

        #region IOutputComponent

        Signal IOutputComponent.CurrentSignal
        {
            // The strategy is the OutputCalculator given to the base constructor.
            get { return ( this.Strategy as OutputCalculator ).CurrentSignal; }
        }

        public TypeCode DataType
        {
            get { return ( this.Strategy as OutputCalculator ).DataType; }
        }

        #endregion

        #region IComponent Members

        [DebuggerHide(StandardActions.CCodeGeneration_DontPublish)]
        IElement IComponent.Element
        {
            get { return _element; }
        }

        public Signal GetSignalFor(string outPointName)
        {
            // An output produces no point signals, so this returns an empty Signal and Signals
            // returns an empty collection.
            return new Signal();
        }

        /// <summary>
        /// Forwarding makes the next calculation count as the first, so always-send-on-startup
        /// applies again.
        /// </summary>
        public void ResetState()
        {
            (this.Strategy as OutputCalculator).ResetState();
        }

        [DebuggerHide(StandardActions.CCodeGeneration_DontPublish)]
        public PointSignals Signals
        {
            get { return new PointSignals(); }
        }
        #endregion
    }
}
