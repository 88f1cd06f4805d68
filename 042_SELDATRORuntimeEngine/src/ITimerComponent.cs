/*
 * Timer components expose a delay, a started flag and a timeout event; the callback interface
 * receives the component that timed out.
 */
using System;

namespace SELDATRO.RuntimeEngine
{
    public interface ITimerComponent : IComponent
    {
        TimeSpan Delay { get; }
        bool IsStarted { get; }
        event EventHandler TimedOut;
    }

    public interface ITimerComponentCallback
    {
        void OnTimedOut(ITimerComponent component);
    }
}
