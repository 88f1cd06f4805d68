/*
 * Advances a clock and recalculates every component once per step, in the order of the sorted
 * list's keys, while holding a lock on itself. A step is skipped entirely, clock included, while
 * any locking component reports itself locked. The input and output lookups are rebuilt from the
 * component list on every access.
 */
using System;
using System.Collections;
using System.Diagnostics;

namespace SELDATRO.RuntimeEngine
{
	public class Simulator : IDisposable
	{
		private SortedList _components;
		private bool _eventDriven;
		private Clock _clock = new Clock();
		private TimeSpan _interval = new TimeSpan(0,0,0,1,0);

		public Simulator(SortedList components)
		{
			Constructor(components);
		}

		public Simulator(SortedList components, bool eventDriven)
		{
			_eventDriven = eventDriven;
			Constructor(components);
		}

		protected void Constructor(SortedList components)
		{
			_components = components;
			_clock.Reset();
		}

		public void PerformSimulationStep()
		{
			lock (this)
			{
				if (IsLocked)
					return;

				// Event-driven mode moves the clock to the current wall time, so a clock 2.5 s
				// behind DateTime.Now passes 2.5 s; otherwise it advances by the fixed interval,
				// one second by default.
				if (_eventDriven)
					_clock.Pass(DateTime.Now - _clock.TimeStamp);
				else
					_clock.Pass(Interval);

				foreach (Component comp in _components.Keys)
				{
					LoggingFramework.LogService.Log.Log("CalcComp: " + comp.Element.GetName(), TraceLevel.Verbose);
					comp.CalculateSignals(_clock);
				}

				// Raised inside the lock, so handlers finish before another thread can start a
				// step.
				OnSimulationStepCompleted();
			}
		}

		public TimeSpan Interval
		{
			get { return _interval; } 
			set { _interval = value; }
		}

		public DateTime CurrentTime
		{
			get { return _clock.Current; }
		}

		public ICollection Components
		{
			get { return _components.Values; }
		}

		public Hashtable OutElementComponents
		{
			get
			{
				// Hashtable.Add throws if two output components share an element id;
				// InElementComponents does the same for inputs.
				Hashtable result = new Hashtable();
				foreach(Component component in _components.Values)
					if(component is IOutputComponent)
						result.Add(component.Element.GetId(), component);
	
				return result;
			}
		}

		public Hashtable InElementComponents
		{
			get
			{
				Hashtable result = new Hashtable();
				foreach(Component component in _components.Values)
					if(component is IInputComponent)
						result.Add(component.Element.GetId(), component);
	
				return result;
			}
		}

		public void ResetState()
		{
			foreach (IComponent comp in _components.Values)
				comp.ResetState();
		}

		private bool IsLocked 
		{
			get
			{
				foreach (Component comp in _components.Values)
					if (comp is ILockingComponent && (comp as ILockingComponent).IsLocked)
						return true;

				return false;
			}
		}

		public event EventHandler SimulationStepCompleted;

		protected void OnSimulationStepCompleted()
		{
			if (SimulationStepCompleted != null)
				SimulationStepCompleted(this, EventArgs.Empty);
		}

		public void Dispose()
		{
			foreach (IComponent comp in _components.Values)
				if (comp is IDisposable)
					(comp as IDisposable).Dispose();
		}
	}
}
