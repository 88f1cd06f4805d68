/*
 * Registers three custom editors for SnmpTrapAgentComponent in the shared EditorsProvider: the
 * channel list editor and the SNMP version and identity editors. Each is keyed by
 * "Component.Property", with a null third argument.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Snmp;
using Sydefen.Editors.SnmpCommon;

namespace Sydefen.ComponentProvider.Descriptions.SnmpTrapAgent
{
  public class SnmpTrapAgentPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpTrapAgentComponent.Channels", typeof(SnmpTrapAgentChannelListEditorDescriptor), null);

      EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpTrapAgentComponent.VersionAndSecurity", typeof(SnmpVersionEditorDescriptor), null);
      EditorsProvider.Singleton.RegisterEditorDescriptor("SnmpTrapAgentComponent.Identity", typeof(SnmpIdentityEditorDescriptor), null);
    }
  }
}
