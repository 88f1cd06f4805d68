/*
 * Three run states with explicit values 0, 1 and 2; an uninitialized field defaults to STOP.
 */
namespace Sydefen.ComponentProvider.Components.HCL
{
    internal enum RunState
    {
        STOP = 0,
        RUN = 1,
        PAUSE = 2
    }
}
