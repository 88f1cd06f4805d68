/*
 * Handler type that receives PJLink debug event arguments.
 */
namespace Sydefen.ComponentUtils.PJLink
{
    public delegate void DebugDelegate(DebugEventArgs Args);
}
