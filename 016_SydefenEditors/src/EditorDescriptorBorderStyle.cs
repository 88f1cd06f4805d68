/*
 * Supplies the three border-style choices as display labels to the enum editor base class. A
 * static constructor gives each label a German default and then looks up a localized text in the
 * shared Editors resources, so the labels are ready once per process before any instance is
 * initialized. Initialize passes them on only when the caller supplies no data of its own.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
  /// <summary>
  /// Dieser Editor-Descriptor stellt eine Combo-Box zur Auswahl des Border-Styles bereit
  /// </summary>
  public class EditorDescriptorBorderStyle : EditorDescriptorEnum
  {
      private static string ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_0_kein; // "Kein"
      private static string ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_1_einfach; // "Einfach"
      private static string ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_2_3deffekt; // "3D-Effekt"

      /// <summary>
      /// The literals are assigned before the resource lookup, so each field keeps a usable label
      /// if ResXHelper.GetString leaves its ref argument unchanged.
      /// </summary>
      static EditorDescriptorBorderStyle()
      {
          ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_0_kein = "Kein";
          ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_1_einfach = "Einfach";
          ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_2_3deffekt = "3D-Effekt";
          InitStaticStrings();
      }

      private static void InitStaticStrings()
      {
          System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_0_kein", ref ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_0_kein);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_1_einfach", ref ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_1_einfach);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_2_3deffekt", ref ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_2_3deffekt);
      }

      protected override void Initialize(System.Type AType, object value, object data)
      {
          if (data == null)
          {
              // The base class receives the labels in this fixed order: none, simple, 3D.
              // Caller-supplied data replaces the whole list.
              data = new string[] {ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_0_kein,ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_1_einfach,ELT_EditorDescriptors_EditorDescriptorBorderStyle_412_2_3deffekt};
          }

          base.Initialize(AType, value, data);
      }
  }
}
