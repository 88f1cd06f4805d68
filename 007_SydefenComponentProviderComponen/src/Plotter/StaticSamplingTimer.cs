/*
 * Raises one process-wide SamplingElapsed event once per second from a System.Timers.Timer that
 * the static constructor creates and starts, so ticks begin on first use of the class and reach
 * subscribers with a null sender.
 */
using System;
using System.Timers;

namespace Sydefen.ComponentProvider.Components.Plotter
{
	public static class StaticSamplingTimer
    {
        private static readonly Timer _Timer;

        /// <summary>
        /// Korrekt mit ElapsedEventArgs.SignalTime
        /// </summary>
        public static event EventHandler<ElapsedEventArgs> SamplingElapsed;

        static StaticSamplingTimer()
        {
            _Timer = new Timer(1000);
            _Timer.Elapsed += (s, e) => OnElapsed(s, e);
            _Timer.Start();

            return;
        }

        private static void OnElapsed(object sender, ElapsedEventArgs e)
        {
            // Copying the delegate first keeps an unsubscribe on another thread from nulling it
            // between the check and the call.
            EventHandler<ElapsedEventArgs> handler = SamplingElapsed;
            if (handler != null)
            {
                handler(null, e);
            }
            return;
        }
    }
}
