/*
 * Supplies six localized docking labels to the enum editor base class: free placement, the four
 * edges, and fill. The static constructor gives each label a German default and then looks it up
 * in the shared Editors resource set, once per process. Initialize hands these labels to the base
 * class when no data is given. Afterwards it turns off system editor priority for every instance.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors
{
  /// <summary>
  /// Der EditorDescriptorDockStyle repraesentiert die DockStyle-Umzetung von Anchor und Dock
  /// </summary>
  public class EditorDescriptorDockStyle : EditorDescriptorEnum
  {
      private static string ELT_EditorDescriptors_EditorDescriptorDockStyle_438_0_frei; // "Frei"
      private static string ELT_EditorDescriptors_EditorDescriptorDockStyle_438_1_oben; // "Oben"
      private static string ELT_EditorDescriptors_EditorDescriptorDockStyle_438_2_unten; // "Unten"
      private static string ELT_EditorDescriptors_EditorDescriptorDockStyle_438_3_links; // "Links"
      private static string ELT_EditorDescriptors_EditorDescriptorDockStyle_438_4_rechts; // "Rechts"
      private static string ELT_EditorDescriptors_EditorDescriptorDockStyle_438_5_füellen; // "Füllen"

      /// <summary>
      /// The defaults are set first, so a field keeps its German text if ResXHelper.GetString does
      /// not assign its ref argument.
      /// </summary>
      static EditorDescriptorDockStyle()
      {
          ELT_EditorDescriptors_EditorDescriptorDockStyle_438_0_frei = "Frei";
          ELT_EditorDescriptors_EditorDescriptorDockStyle_438_1_oben = "Oben";
          ELT_EditorDescriptors_EditorDescriptorDockStyle_438_2_unten = "Unten";
          ELT_EditorDescriptors_EditorDescriptorDockStyle_438_3_links = "Links";
          ELT_EditorDescriptors_EditorDescriptorDockStyle_438_4_rechts = "Rechts";
          ELT_EditorDescriptors_EditorDescriptorDockStyle_438_5_füellen = "Füllen";
          InitStaticStrings();
      }

      private static void InitStaticStrings()
      {
          // A new ResourceManager is created for this lookup alone. It reads from the assembly
          // returned by ResUtil.GetAssembly under the same Editors base name that the border-style
          // and size-mode descriptors use.
          System.Resources.ResourceManager resourceManager = new System.Resources.ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorDockStyle_438_0_frei", ref ELT_EditorDescriptors_EditorDescriptorDockStyle_438_0_frei);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorDockStyle_438_1_oben", ref ELT_EditorDescriptors_EditorDescriptorDockStyle_438_1_oben);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorDockStyle_438_2_unten", ref ELT_EditorDescriptors_EditorDescriptorDockStyle_438_2_unten);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorDockStyle_438_3_links", ref ELT_EditorDescriptors_EditorDescriptorDockStyle_438_3_links);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorDockStyle_438_4_rechts", ref ELT_EditorDescriptors_EditorDescriptorDockStyle_438_4_rechts);
          ResXHelper.GetString(resourceManager, "ELT_EditorDescriptors_EditorDescriptorDockStyle_438_5_füellen", ref ELT_EditorDescriptors_EditorDescriptorDockStyle_438_5_füellen);
      }

      protected override void Initialize(System.Type AType, object value, object data)
      {
          if (data == null)
          {
              // The six labels go in the order free, top, bottom, left, right, fill. A caller's
              // own data array skips these defaults entirely.
              data = new string[] {ELT_EditorDescriptors_EditorDescriptorDockStyle_438_0_frei,ELT_EditorDescriptors_EditorDescriptorDockStyle_438_1_oben,ELT_EditorDescriptors_EditorDescriptorDockStyle_438_2_unten,ELT_EditorDescriptors_EditorDescriptorDockStyle_438_3_links,ELT_EditorDescriptors_EditorDescriptorDockStyle_438_4_rechts,ELT_EditorDescriptors_EditorDescriptorDockStyle_438_5_füellen};
          }
          base.Initialize(AType, value, data);
          // This runs after base.Initialize, so whatever the base assigns to SystemEditorPriority
          // is replaced with false for this descriptor.
          this.SystemEditorPriority = false;
      }
  }
}
