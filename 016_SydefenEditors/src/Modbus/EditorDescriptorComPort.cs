/*
 * Supplies the system's serial port names, sorted case-insensitively in the current culture, as
 * the choice list of a string array editor.
 */
using System;

using Sydefen.Utils.ComPortTools;

namespace Sydefen.Editors.Modbus
{
  public class EditorDescriptorComPort : EditorDecriptorStringArray
  {
    public static string[] SystemComPorts;

    protected override void Initialize(System.Type AType, object value, object data)
    {
      // The port lookup runs only while the shared static field is null, so every instance reuses
      // the first result.
      if (EditorDescriptorComPort.SystemComPorts == null)
        EditorDescriptorComPort.SystemComPorts = ComPortTools.GetExsistingCOMPorts();
      if (EditorDescriptorComPort.SystemComPorts != null)
      {
        Array.Sort<string>(EditorDescriptorComPort.SystemComPorts, StringComparer.CurrentCultureIgnoreCase);
        data = EditorDescriptorComPort.SystemComPorts;
      }
      base.Initialize(AType, value, data);
    }
  }
}
