/*
 * Exposes a string Value and an IElement, both readable and writable.
 */
using LorviTor;

namespace GarroNixInternalInterfaces  {
    public interface IParameterInternal {
        string Value {
            get;set;
        }

        IElement Element {
            get;set;
        }
    }
}
