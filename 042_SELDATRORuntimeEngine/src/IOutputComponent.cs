/*
 * Output components expose their current signal and the data type it carries.
 */
using System;

namespace SELDATRO.RuntimeEngine
{
    public interface IOutputComponent : IComponent
    {
        Signal CurrentSignal { get; }
        TypeCode DataType { get; }
    }
}
