/*
 * Plain data holder pairing an untyped value with a DateTime timestamp and a SharedProperty
 * reference.
 */
using System;
using Sydefen.Component.Definitions.Communication;

namespace Sydefen.ComponentProvider.Components.CYTEZA
{
    class QueueValuePacket
    {
        public Object Value { get; set; }
        public DateTime TimeStamp { get; set; }
        public SharedProperty sp { get; set; }
    }
}
