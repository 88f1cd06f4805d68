/*
 * Registers no editor descriptors: InitPropertyEditorInfos has an empty body, so calling it leaves
 * the EditorsProvider unchanged.
 */
using System.Windows;

using Sydefen.Editors;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Component.Definitions;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.ChargeStationBridge
{
  public class ChargeStationBridgePropertyEditorInfos
  {
    public static void InitPropertyEditorInfos ()
    {
    }
  }
}
