/*
 * A visible component with a text-color shared property whose current value carries only its
 * visibility.
 */
using System;
using Sydefen.Component.Definitions;
using Sydefen.Component.Definitions.Communication;
using Sydefen.Component.Definitions.Persistency;
using Sydefen.DataPackets;

namespace Sydefen.ComponentProvider.Components.DateTimeDisplay
{
    public class DateTimeDisplay : SydefenVisibleComponent
    {
      public DateTimeDisplay()
        : base()
      {
        HasTextColorSp = true;
      }

      public override SydefenDataPacket GetActualValue(Int32 ClientId)
      {
          // A new packet is built on every call, and ClientId is ignored, so all clients get the
          // same content.
          SydefenDataPacket CommandPacket = new SydefenDataPacket(this.ID);
          SetVisibility(CommandPacket);
          return CommandPacket;
      }
    }
}
