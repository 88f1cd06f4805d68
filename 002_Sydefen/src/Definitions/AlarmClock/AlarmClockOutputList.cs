using System;
using System.Collections.Generic;

namespace Sydefen.Definitions.AlarmClock
{
    /// <summary>
    /// The outputs of an alarm clock by their ID as text.
    /// </summary>
    [Serializable]
    public class AlarmClockOutputList : Dictionary<string, AlarmClockOutput>
    {
    }
}
