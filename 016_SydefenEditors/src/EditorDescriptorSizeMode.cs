/*
 * Supplies four image size mode labels (normal, fit image, fit component, centre) to the enum
 * editor base class. The static constructor runs once per process: it stores German defaults and
 * then offers each field to ResXHelper.GetString under its resource key from the shared Editors
 * resources. Initialize falls back to these labels only when the caller passes no data.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
  /// <summary>
  /// SizeModes einer Image-Component
  /// </summary>
  public class EditorDescriptorSizeMode : EditorDescriptorEnum
  {
      private static string ELT_EditorDescriptors_EditorDescriptorSizeMode_425_0_normal; // "Normal"
      private static string ELT_EditorDescriptors_EditorDescriptorSizeMode_425_1_bild_anpassen; // "Bild anpassen"
      private static string ELT_EditorDescriptors_EditorDescriptorSizeMode_425_2_komponente_anpassen; // "Komponente anpassen"
      private static string ELT_EditorDescriptors_EditorDescriptorSizeMode_425_3_zentrieren; // "Zentrieren"

      /// <summary>
      /// The static constructor runs before any member of the class is used, so Initialize always
      /// finds the labels already prepared.
      /// </summary>
      static EditorDescriptorSizeMode()
      {
          ELT_EditorDescriptors_EditorDescriptorSizeMode_425_0_normal = "Normal";
          ELT_EditorDescriptors_EditorDescriptorSizeMode_425_1_bild_anpassen = "Bild anpassen";
          ELT_EditorDescriptors_EditorDescriptorSizeMode_425_2_komponente_anpassen = "Komponente anpassen";
          ELT_EditorDescriptors_EditorDescriptorSizeMode_425_3_zentrieren = "Zentrieren";
          InitStaticStrings();
      }

      private static void InitStaticStrings()
      {
          // Each resource key string is the field name written out by hand. Renaming one does not
          // rename the other, and a key that no longer matches the resource leaves the lookup
          // without a match.
          System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorSizeMode_425_0_normal", ref ELT_EditorDescriptors_EditorDescriptorSizeMode_425_0_normal);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorSizeMode_425_1_bild_anpassen", ref ELT_EditorDescriptors_EditorDescriptorSizeMode_425_1_bild_anpassen);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorSizeMode_425_2_komponente_anpassen", ref ELT_EditorDescriptors_EditorDescriptorSizeMode_425_2_komponente_anpassen);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorSizeMode_425_3_zentrieren", ref ELT_EditorDescriptors_EditorDescriptorSizeMode_425_3_zentrieren);
      }

      protected override void Initialize(System.Type AType, object value, object data)
      {
          if (data == null)
          {
              // The four labels go in the order normal, fit image, fit component, centre. Unlike
              // the dock style descriptor, SystemEditorPriority is left as the base class sets it.
              data = new string[] { ELT_EditorDescriptors_EditorDescriptorSizeMode_425_0_normal, ELT_EditorDescriptors_EditorDescriptorSizeMode_425_1_bild_anpassen, ELT_EditorDescriptors_EditorDescriptorSizeMode_425_2_komponente_anpassen, ELT_EditorDescriptors_EditorDescriptorSizeMode_425_3_zentrieren };
          }

          base.Initialize(AType, value, data);
      }
  }
}
