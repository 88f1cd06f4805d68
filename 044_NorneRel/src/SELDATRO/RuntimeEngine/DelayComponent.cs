/*
 * Wraps a timer-like calculation strategy in a Component and republishes the strategy's TimedOut
 * event as its own, with the component as sender. The constructor subscribes to the strategy's
 * event, and Dispose unsubscribes before disposing the strategy, so Dispose is what detaches the
 * handler. Delay and IsStarted read through the strategy as a DelayCalculator.
 */
using System;
using LorviTor;
using NorneRel.Runtime;

namespace SELDATRO.RuntimeEngine
    {
    public class DelayComponent : Component, ITimerComponent, IDisposable
        {
        public DelayComponent(IElement element, IFindComponent finder, bool eventDriven, ICalculationStrategy strategy) : 
            base( strategy, element, finder)
            {
            // The strategy is expected to be a DelayCalculator, TimerCalculator or
            // OscillatorCalculator; any other type falls into the last branch and is treated as an
            // OscillatorCalculator.
            if (strategy is DelayCalculator)
                {
                (Strategy as DelayCalculator).TimedOut += new EventHandler(DelayComponent_TimedOut);
                }
            else if (strategy is TimerCalculator)
                {
                (Strategy as TimerCalculator).TimedOut += new EventHandler(DelayComponent_TimedOut);
                }
            else
                {
                (Strategy as OscillatorCalculator).TimedOut += new EventHandler(DelayComponent_TimedOut);
                }
            }

        public TimeSpan Delay
            {
            get
                {
                DelayCalculator delayCalc = this.Strategy as DelayCalculator;
                return delayCalc.Delay;
                }
            }
        #region ITimerComponent Members

        public event EventHandler TimedOut;

        public bool IsStarted
            {
            get
                {
                DelayCalculator delayCalc = this.Strategy as DelayCalculator;
                return delayCalc.IsStarted;
                }
            }

        #endregion
        #region IComponent Explizite
        Signal IComponent.GetSignalFor(string outPointName)
            {
            return base.GetSignalFor(outPointName);
            }
        IElement IComponent.Element
            {
            get { return this.Element; }
            }
        PointSignals IComponent.Signals
            {
            get { return this.Signals; }
            }
        /// <summary>
        /// Resets the wrapped calculator before its initial signals are taken over.
        /// </summary>
        void IComponent.ResetState()
            {
            (Strategy as IComponent).ResetState();
            base.ResetState();
            }
                
        #endregion
        #region IDisposable Members

        public void Dispose()
            {
            // Removing a freshly created delegate works because delegates with the same target and
            // method compare equal.
            if (Strategy is DelayCalculator)
                {
                (Strategy as DelayCalculator).TimedOut -= new EventHandler(DelayComponent_TimedOut);
                }
            else if (Strategy is TimerCalculator)
                {
                (Strategy as TimerCalculator).TimedOut -= new EventHandler(DelayComponent_TimedOut);
                }
            else if (Strategy is OscillatorCalculator)
                {
                (Strategy as OscillatorCalculator).TimedOut -= new EventHandler(DelayComponent_TimedOut);
                }

            // The strategy is disposed only after unhooking, so a timeout raised afterwards no
            // longer reaches this component.
            if (Strategy is IDisposable)
                {
                (Strategy as IDisposable).Dispose();
                }
            }

        #endregion

        /// <summary>
        /// Re-raises with this component as sender, so listeners see the component rather than the
        /// calculator.
        /// </summary>
        private void DelayComponent_TimedOut(object sender, EventArgs e)
            {
            if (TimedOut != null)
                {
                TimedOut(this, EventArgs.Empty);
                }
            }
        }
    }
