/*
 * Declares the element a point belongs to, set and read through methods, and an Inverted flag that
 * can be read and written.
 */
using LorviTor;

namespace GarroNixInternalInterfaces {
    public interface IPointInternal {
        void SetElement(IElement element);
        IElement GetElement();
        bool Inverted {
            get;
            set;
        }
    }
}
