using System.Collections;

namespace Sydefen.Definitions.GraphicalLogic
{
    /// <summary>
    /// Implemented by the host of a graphical logic runtime; the runtime reports its start, its
    /// stop and the results of every calculation step through it.
    /// </summary>
    public interface IRuntimeCallback
    {
        void RuntimeStarted();

        void RuntimeStopped();

        /// <summary>
        /// Called after each calculation step with the output element ids as keys and their current
        /// signals as values.
        /// </summary>
        void CalculationStepPerformed(SortedList results);
    }
}
