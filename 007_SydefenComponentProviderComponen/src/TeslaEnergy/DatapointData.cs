/*
 * Holds one datapoint's name suffix, value type, register number, offset and word count, which
 * defaults to 1.
 */
using System;

namespace Sydefen.ComponentProvider.Components.TeslaEnergy
{
    public class DatapointData
    {
        public string SpNameSuffix;
        public Type Type;
        public ushort RegisterNumber;
        public byte WordCount = 1;
        public int Offset;
    }
}
