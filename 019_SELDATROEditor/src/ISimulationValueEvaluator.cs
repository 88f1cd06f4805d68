using SELDATRO.Editor.Interfaces;
using SELDATRO.RuntimeEngine;
using System.Drawing;

namespace SELDATRO.Editor
{
    /// <summary>
    /// Use this interface for a singleton or instance class, realizing information hiding regarding the gathering of user
    /// manipulated simulation values, displaying of simualtion outputs and so on.
    /// </summary>
    public interface ISimulationValueEvaluator
    {

        /// <summary>
        /// This function provides a new Value depending on environment specific requests. 
        /// </summary>
        /// <param name="component">InputComponent associated with a new value</param>
        /// <param name="pointOfElement">Location of the GraphicalElement inside the CircuitArea relative to</param>
        /// <param name="newValue">New Value corresponding to the clicked specific Pin of the InputComponent</param>
        /// <returns>True: If a new Value is available, False: If no new value was accepted</returns>
        bool QueryNewValueFor(SELDATRO.RuntimeEngine.IInputComponent component, Point pointOfElement, out Value newValue);

        /// <summary>
        /// This function supports environment specific output routines.
        /// </summary>
        /// <param name="component">A new value and simulation time is readable from the component</param>
        void DisplayComponentValues(SELDATRO.RuntimeEngine.IComponent component);
    }
}
