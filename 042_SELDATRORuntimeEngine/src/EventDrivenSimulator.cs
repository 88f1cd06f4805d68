/*
 * Runs simulation steps on demand rather than in a timed loop: after an input is triggered, when a
 * timer component times out, and when trigger events resume. A suspension flag turns these
 * requests into no-ops. The same flag is set during each step, so a request that arrives while a
 * step runs is dropped rather than nested. SimulationStepPerformed is raised after each step.
 */
using System;
using System.Collections;
using System.Threading;

namespace SELDATRO.RuntimeEngine
{
	public class EventDrivenSimulator : ITimerComponentCallback
	{
		#region private/protected members
		private Simulator _simulator;
		private bool _triggerEventsSuspended;
		private Hashtable _timers;
		private Hashtable _inputs;
		private AutoResetEvent _stopThread = new AutoResetEvent(false);
		#endregion

		#region constructors
		public EventDrivenSimulator(Simulator simulator)
		{
			_simulator = simulator;
			LoadEventingComponents();
		}
		#endregion

		#region public interface
		public event EventHandler SimulationStepPerformed;

		public void StartEngine()
		{
			SuspendTriggerEvents();
			_simulator.ResetState();
			ResumeTriggerEvents();
		}

		public void StopEngine()
		{
			SuspendTriggerEvents();
			_simulator.ResetState();
		}
	
		public void SuspendTriggerEvents()
		{
			_triggerEventsSuspended = true;
		}

		public void ResumeTriggerEvents()
		{
			_triggerEventsSuspended = false;
			PerformSimulationStep();
		}

		/// <summary>
		/// The new value is applied even while steps are suspended; only the step is skipped, so
		/// the value takes effect at the next step that runs.
		/// </summary>
		public void TriggerValue(ulong elementID, Value newValue)
		{
			(_simulator.InElementComponents[elementID] as IInputComponent).Trigger(newValue);
			PerformSimulationStep();
		}
		#endregion

		#region protected interface
		private void PerformSimulationStep()
		{
			if (!_triggerEventsSuspended)
			{
				// Setting the flag before the step makes calls from a trigger or timer handler
				// return without stepping.
				_triggerEventsSuspended = true;

				// Perform step. Change of input signals causes change of output
				// signals.
				_simulator.PerformSimulationStep();

				_triggerEventsSuspended = false;

				RaiseSimulationStepPerformed();
			}
		}
		#endregion

		#region private interface
		private void RaiseSimulationStepPerformed()
		{
			if (SimulationStepPerformed != null)
				SimulationStepPerformed(this, EventArgs.Empty);
		}

		private void LoadEventingComponents()
		{
			_inputs = Hashtable.Synchronized(_simulator.InElementComponents);
			_timers = Hashtable.Synchronized(new Hashtable());

			// Load timers and register custom interface
			foreach(IComponent comp in _simulator.Components)
			{
				if (comp is ITimerComponent)
				{
					ITimerComponent timer = comp as ITimerComponent;
					timer.TimedOut += new EventHandler(timerComponent_TimedOut);
					// Hashtable.Add throws if two timer components share an element id.
					_timers.Add(comp.Element.GetId(), timer);
				}
			}
		}

		protected bool TriggerEventsSuspended
		{
			get {return _triggerEventsSuspended;}
		}

		#region ITimerComponentCallback Members

		/// <summary>
		/// Unlike the timer event handler, this path ignores the suspension flag and keeps steps
		/// apart with a lock on this instance.
		/// </summary>
		public void OnTimedOut(ITimerComponent component)
		{
			lock (this)
			{
				// Perform simulation step.
				_simulator.PerformSimulationStep();

				// Notify observer.
				RaiseSimulationStepPerformed();
			}
		}

		#endregion
		private void timerComponent_TimedOut(object sender, EventArgs e)
		{
			PerformSimulationStep();
		}
		#endregion
	}
}
