/*
 * Empty class with only a parameterless constructor; it holds no state.
 */
namespace Sydefen.ComponentUtils.Voxnet {
    public class Timer {
        public Timer() { }
    }
}
