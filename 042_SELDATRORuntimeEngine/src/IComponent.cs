/*
 * Runtime components expose signals per output point, their element and signals, and a state
 * reset; IFindComponent maps elements to components.
 */
using LorviTor;

namespace SELDATRO.RuntimeEngine
{
    public interface IComponent
    {
        Signal GetSignalFor(string outPointName);
        IElement Element { get; }
        PointSignals Signals { get; }
        void ResetState();
    }

    public interface IFindComponent
    {
        Component FindFor(IElement element);
    }
}
