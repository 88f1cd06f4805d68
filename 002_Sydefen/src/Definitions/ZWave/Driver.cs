using System;

namespace Sydefen.Definitions.ZWave
{
    /// <summary>
    /// The gateway the Z-Wave component talks through: a Fibaro Home Center (its REST API; the
    /// trimmers and the info creator name it Fibaro, FIBARO and FibaroZWaveUsb) or the 2016 engine.
    /// </summary>
    [Serializable]
    public enum Driver
    {
        Fibaro,
        FIBARO = Fibaro,
        FibaroZWaveUsb = Fibaro,
        Engine2016,
    }
}
