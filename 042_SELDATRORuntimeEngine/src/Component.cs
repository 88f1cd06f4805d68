/*
 * Computes the output signals of one circuit element by passing its current input signals to a
 * calculation strategy. At construction it records, for every in point, the out point and element
 * at the other end of the point's first link. Each CalculateSignals uses the finder to look up the
 * source components and reads their current output signals by out point name. It inverts those
 * signals where the in point is inverted, then replaces its own signal list with what the strategy
 * returns. Other components read that list through GetSignalFor, so the calculation order decides
 * whether a reader gets this step's value or the previous one.
 */
using System;
using System.Collections;
using System.Diagnostics;
using System.Text;
using LorviTor;
using System.Resources;

namespace SELDATRO.RuntimeEngine
{
	public class Component : IComponent
	{
		/// <summary>
		/// Records one in point's link when it is built; links changed later are not reflected.
		/// </summary>
		private class InLink
		{
			private IInPoint _inpoint;
			private IOutPoint _outpoint;
			private IElement _elementIfLinkedAtAll;
			
			public InLink(IInPoint inpoint)
			{
				_inpoint = inpoint;

				if (inpoint.IsLinked())
				{
					_outpoint = Component.GetLink(inpoint).GetOutPoint();
					_elementIfLinkedAtAll = _outpoint.GetElement();
				}
			}

			public IOutPoint OutPoint
			{
				get { return _outpoint; }
			}

			public IInPoint InPoint
			{
				get { return _inpoint; }
			}

			public bool IsLinked
			{
				get { return (_elementIfLinkedAtAll != null); }
			}

			public IElement Element
			{
				get { return _elementIfLinkedAtAll; }
			}
		}

		private IElement _element;
		private PointSignals _signalList;
		private ICalculationStrategy _strategy;
		private IFindComponent _finder;
		private ArrayList _linkedInElements = new ArrayList();

		static protected System.Resources.ResourceManager _resource = new ResourceManager(typeof(Component));

		public Component(ICalculationStrategy strategy, IElement element, IFindComponent finder)
		{
			_element = element;
			_finder = finder;
			_strategy = strategy;
			if (strategy != null)
			{
				_signalList = strategy.InitialSignals;
			}

			foreach(IInPoint inpoint in _element.GetInPoints())
				_linkedInElements.Add(new InLink(inpoint));
		}

		public IElement Element
		{
			get { return _element; }
		}

		/// <summary>
		/// A linear search by point name that returns the first match and throws when the current
		/// signals have no entry with that name.
		/// </summary>
		public Signal GetSignalFor(string outPointName)
		{
			foreach(PointSignal signal in _signalList)
				if (signal.NameOfPoint == outPointName)
					return signal.Signal;

			throw new ArgumentException(
				String.Format("outpoint '{0}' could not be found",outPointName),
				"outPointName");
		}

		protected void SetSignals(PointSignals signals)
		{
			_signalList = signals;
		}

		public PointSignals Signals
		{
			get
			{
				return _signalList;
			}
		}

		public void ResetState()
		{
			SetSignals(_strategy.InitialSignals);
		}

		public void CalculateSignals(Clock clock)
		{
			PointSignals newInSignals = new PointSignals();
			// In points with no link add nothing here, so the list passed to the strategy can hold
			// fewer entries than the element has in points.
			foreach(InLink inlink in InLinks)
			{
				if (inlink.IsLinked)
				{
					Component comp = _finder.FindFor(inlink.Element);
					Signal signal = comp.GetSignalFor(inlink.OutPoint.GetName());
					newInSignals.Add(PointSignal.Create(signal, inlink.InPoint));
				}
			}
			
			if (LoggingFramework.LogService.Log.IsInfoLogOn())
			{
				foreach(PointSignal op in newInSignals)
				{
					StringBuilder b = new StringBuilder();
					b.Append("ValueBefore: ");
					b.Append(op.NameOfPoint);
					b.Append(" : ");
					b.Append(op.Signal.Value.ToString());
					LoggingFramework.LogService.Log.Log(b.ToString(), TraceLevel.Verbose);
				}
			}

			_signalList = _strategy.CalculateSignals(clock, newInSignals);

			if (LoggingFramework.LogService.Log.IsInfoLogOn())
			{
				foreach(PointSignal op in _signalList)
				{
					StringBuilder b = new StringBuilder();
					b.Append("ValueAfter: ");
					b.Append(op.NameOfPoint);
					b.Append(" : ");
					b.Append(op.Signal.Value.ToString());
					LoggingFramework.LogService.Log.Log(b.ToString(), TraceLevel.Verbose);
				}
			}
		}

		protected IList InLinks
		{
			get { return _linkedInElements; }
		}

		/// <summary>
		/// Returns the point's first link; the point must have at least one link, which InLink
		/// makes sure of by checking IsLinked first.
		/// </summary>
		public static ILink GetLink(IElementPoint point)
		{
			IEnumerator enumerator = point.Links.GetEnumerator();
			enumerator.Reset();
			enumerator.MoveNext();
			return (ILink)enumerator.Current;
		}

		/// <summary>
		/// Returns the element's first out point, or null when it has none.
		/// </summary>
		public static IOutPoint GetOutPoint(IElement element)
		{
			IEnumerator enumerator = element.GetOutPoints().GetEnumerator();
			enumerator.Reset();
			bool moved = enumerator.MoveNext();
			if (moved)
				return (IOutPoint)enumerator.Current;
			else
				return null;
		}

		public ICalculationStrategy Strategy
		{
			get { return _strategy; }
			set
			{
				// Setting a strategy also replaces the current signals with that strategy's
				// initial ones.
				_strategy = value;
				_signalList = _strategy.InitialSignals;
			}
		}

		protected IFindComponent Finder
		{
			get { return _finder; }
		}

        protected bool OutPointNegated
        {
            get
            {
                IOutPoint outPoint = Component.GetOutPoint(Element);
                return outPoint != null && outPoint.Inverted;
            }
        }

    }
}
