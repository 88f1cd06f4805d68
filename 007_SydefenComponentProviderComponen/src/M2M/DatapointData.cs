/*
 * Mutable data holder pairing a name suffix and type with a register number and offset.
 */
using System;

namespace Sydefen.ComponentProvider.Components.M2M
{
    public class DatapointData 
    {
        public string SpNameSuffix;
        public Type   Type;
        public UInt16 RegisterNumber;
        public Int32  Offset;
    }
}
