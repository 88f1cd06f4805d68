/*
 * Runs a Simulator on its own thread: one step right away, then one step per interval until a stop
 * event is set. StartEngine stops any earlier run, clears the queue of new output signals, resets
 * the simulator and starts a fresh thread if needed. StopEngine sets the event, waits up to three
 * intervals, then aborts the thread. After each timed step the worker queues the output components
 * whose signal is new for NextNewSignal, then calls the step callback; the finished callback runs
 * on the worker when the loop ends.
 */
using System;
using System.Collections;
using System.Threading;

namespace SELDATRO.RuntimeEngine
{
	public class ActiveSimulator : IDisposable
	{
		/// <summary>
		/// Create increments this count and Dispose(true) decrements it; all instances share it, so
		/// both changes go through Interlocked.
		/// </summary>
		private static int s_threadCount = 0;

		private Simulator _simulator = null;
		private Thread _thread;
		private AutoResetEvent _stopEvent;
		private NotifyFinished _finishedCallback;
		private NotifyStepPerformed _stepPerformedCallback;		
		private TimeSpan _interval;
		
		/// <summary>
		/// The worker thread writes this queue and NextNewSignal reads it on the caller's thread,
		/// so it is wrapped in a synchronized queue.
		/// </summary>
		private Queue _newOutSignals = Queue.Synchronized(new Queue());		

		public delegate void NotifyFinished();
		public delegate void NotifyStepPerformed();

		public static ActiveSimulator Create(Simulator simulator, NotifyFinished finishedCallback, NotifyStepPerformed stepPerformedCallback, TimeSpan interval)
		{
			Interlocked.Increment(ref s_threadCount);
			return new ActiveSimulator(simulator, finishedCallback, stepPerformedCallback, interval);
		}

		protected ActiveSimulator(Simulator simulator, NotifyFinished finishedCallback, NotifyStepPerformed stepPerformedCallback, TimeSpan interval)
		{
			_finishedCallback = finishedCallback;
			_stepPerformedCallback = stepPerformedCallback;
			_simulator = simulator;
			_simulator.Interval = interval;
			_interval = interval;
			_stopEvent = new AutoResetEvent(false);
			_thread = new Thread(new ThreadStart(ThreadStart));
			_thread.Name = "ActiveSimulator";
		}

		public void StartEngine()
		{
			// A Thread object can be started only once, so a fresh thread is created after a
			// completed run.
			StopEngine();
			_newOutSignals.Clear();
			_simulator.ResetState();
			if (_thread.ThreadState != ThreadState.Unstarted)
			{
				_stopEvent.Reset();
				_thread = new Thread(new ThreadStart(ThreadStart));
				_thread.Name = "ActiveSimulator";
			}
			_thread.Start();
		}

		public void StopEngine()
		{
			if (_thread.IsAlive)
			{
				_stopEvent.Set();
				// Gives the loop three intervals to see the event and exit; with a one-second
				// interval the wait before an abort is three seconds.
				_thread.Join(new TimeSpan(_interval.Ticks * 3));
				if (_thread.IsAlive)
				{
					_thread.Abort();
					_thread.Join();
				}
			}
		}

		public bool IsAlive 
		{
			get
			{
				try
				{
					if (_thread != null)
						return _thread.IsAlive;

					return false;
				}
				catch(ThreadStateException e)
				{
					LoggingFramework.LogService.Log.LogInfo("ThreadStateException in ActiveSimulator.IsRunning. " + e.Message);
					return false;
				}
			}
		}

		protected void ThreadStart()
		{
			try
			{
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
					LoggingFramework.LogService.Log.LogInfo("ActiveSimulator thread started " + Thread.CurrentThread.GetHashCode());

				_simulator.PerformSimulationStep();
				// WaitOne returns false when the interval passes with no stop request, so each
				// pass is one step per interval; it returns true once StopEngine sets the event.
				while (!_stopEvent.WaitOne(_interval, false))
				{
					_simulator.PerformSimulationStep();
					NotifyAboutNewSignals();
				}
			}
			catch (ThreadInterruptedException)
			{}
			catch (ThreadAbortException)
			{
				// Stops the abort from being raised again at the end of this catch, so the thread
				// ends quietly after StopEngine or Dispose aborts it.
				Thread.ResetAbort();
			}
			finally
			{
				if (_finishedCallback != null)
					_finishedCallback();
				
				if (LoggingFramework.LogService.Log.IsInfoLogOn())
					LoggingFramework.LogService.Log.LogInfo("ActiveSimulator thread ended " + Thread.CurrentThread.GetHashCode());
			}
		}
		
		protected void NotifyAboutNewSignals()
		{
			// A component whose signal is new on several steps is queued once per step and stays
			// queued until it is read.
			foreach (IOutputComponent comp in _simulator.OutElementComponents.Values)
				if (comp.CurrentSignal.IsNew)
					_newOutSignals.Enqueue(comp);

			if (_stepPerformedCallback != null)
				_stepPerformedCallback();
		}

		~ActiveSimulator()
		{
			Dispose(false);
		}

		public TimeSpan Interval
		{
			get { return _interval; } 
			set
			{
				// Changing the interval of a running loop is refused; the value applies to both the
				// loop and the simulator's clock on the next start.
				if (_thread.IsAlive)
					throw new NotSupportedException("Can change interval while engine is running");

				_simulator.Interval = value;
				_interval = value;
			}
		}

		public IOutputComponent NextNewSignal
		{
			// Returns null when the queue is empty, so callers loop until null to read every
			// queued signal.
			get	{ return (_newOutSignals.Count > 0) ? (IOutputComponent)_newOutSignals.Dequeue() : null; }
		}

		protected virtual void Dispose(bool isDisposing)
		{
			try
			{
				// The finalizer path only clears references; the count decrement and the thread
				// abort happen only on an explicit Dispose.
				if (isDisposing)
				{
					Interlocked.Decrement(ref s_threadCount);

					if (_thread != null && _thread.IsAlive)
						_thread.Abort();
				
					GC.SuppressFinalize(this);
				}
			}
            catch (ThreadStateException e)
            {
                LoggingFramework.LogService.Log.LogInfo("ThreadStateException in ActiveSimulator.Dispose(). " + e.Message);
            }
			finally
			{
                _thread = null;
				_simulator = null;
                _finishedCallback = null;
                _stepPerformedCallback = null;
            }
		}

		#region IDisposable Members

		public void Dispose()
		{
			Dispose(true);
		}

		#endregion
	}
}
