/*
 * Two callback signatures: one receives a DateTime, one takes nothing.
 */
using System;

namespace Sydefen.Utils.TimeTools
{
    public delegate void RecurrenceEventDel(DateTime dt);
    public delegate void RecurrenceEventDelegate();
}
