/*
 * Chooses and builds the editor descriptor for a property description. A static constructor fills
 * a process-wide Hashtable from property type to descriptor type before the class is first used.
 * GetEditorDescriptor first asks EditorsProvider.Singleton for a descriptor registered under the
 * property's component type name and internal name. Only when that gives null does it look up the
 * property's type in the table, and GetEditorInstance then creates and initializes a new
 * descriptor by reflection. Either path returns null when nothing fits.
 */
namespace Sydefen.Editors
{
  using System;
  using System.Collections;
  using Sydefen.Definitions;
  using Sydefen.Definitions.Property;
  using Sydefen.UI;
  using Sydefen.Definitions.Graphic;
  using Sydefen.Editors.Colors;
  using Sydefen.Definitions.Colors;
  using Sydefen.Definitions.DataPoint;
  using System.Drawing;
  using System.Windows.Forms;
  using Sydefen.Editors.Graphic;
  using ImageDef;
  using Sydefen.Definitions.IDs;
  using Sydefen.Definitions.Rights;
  using Sydefen.Editors.Sequence;
  using Sydefen.Editors.SwitchPage;
  using Sydefen.Editors.FontEditor;
  using Sydefen.Editors.EffectEditor;
  using Sydefen.Editors.Rights;
  using Sydefen.Resources;
  using Sydefen.Definitions.EditorDescriptorHelper;
  using Microsoft.CSharp.RuntimeBinder;
  using DevExpress.XtraVerticalGrid;

  public class EditorCreator : IDisposable
  {
    /// <summary>
    /// Several types share one descriptor: Int32, ushort and uint all map to EditorDescriptorInt,
    /// and PPCID maps to the plain text editor.
    /// </summary>
    static EditorCreator()
    {
      RegisterEditorForType(typeof(ColorInfo), typeof(SydefenEditorDescriptorColor));
      RegisterEditorForType(typeof(GraphicInfo), typeof(EditorDescriptorImage));
      RegisterEditorForType(typeof(Enum), typeof(EditorDescriptorEnum));
      RegisterEditorForType(typeof(bool), typeof(EditorDescriptorBool));
      RegisterEditorForType(typeof(Int32), typeof(EditorDescriptorInt));
      RegisterEditorForType(typeof(ushort), typeof(EditorDescriptorInt));
      RegisterEditorForType(typeof(uint), typeof(EditorDescriptorInt));
      RegisterEditorForType(typeof(DateTime), typeof(EditorDescriptorDate));
      RegisterEditorForType(typeof(String), typeof(EditorDescriptorText));
      RegisterEditorForType(typeof(Color), typeof(EditorDescriptorColor));
      RegisterEditorForType(typeof(DataPointDataEdit), typeof(EditorDescriptorDataPoint));
      RegisterEditorForType(typeof(double), typeof(EditorDescriptorDouble));
      RegisterEditorForType(typeof(BorderStyle), typeof(EditorDescriptorBorderStyle));
      RegisterEditorForType(typeof(PictureBoxSizeMode), typeof(EditorDescriptorSizeMode));
      RegisterEditorForType(typeof(DockStyle), typeof(EditorDescriptorDockStyle));
      RegisterEditorForType(typeof(AnchorStyles), typeof(EditorDescriptorAnchor));
      RegisterEditorForType(typeof(ContentAlignment), typeof(EditorDescriptorTextAlign));
      RegisterEditorForType(typeof(EditorDescriptorIPAndPort), typeof(EditorDescriptorIPAndPort));
      RegisterEditorForType(typeof(PasswordStringType), typeof(EditorDescriptorPasswordString));
      RegisterEditorForType(typeof(ImageResizeAlignMode), typeof(EditorDescriptorImageResizeAlignMode));
      RegisterEditorForType(typeof(ControlFlatStyle), typeof(EditorDescriptorControlFlatStyle));
      RegisterEditorForType(typeof(HorizontalAlignment), typeof(EditorDescriptorHorizontalAlignment));
      RegisterEditorForType(typeof(DateTimeType), typeof(EditorDescriptorDateTimeTypeEnum));
      RegisterEditorForType(typeof(DevExpress.Utils.HorzAlignment), typeof(EditorDescriptorHorzAlignmentEnum));
      RegisterEditorForType(typeof(PPCID), typeof(EditorDescriptorText));
      RegisterEditorForType(typeof(Definitions.DynamicSequenceCommandSimpleList), typeof(DynamicSequenceCommandSimpleListEditorDescriptor));
      RegisterEditorForType(typeof(Definitions.Info.SwitchPageSolutionInfo), typeof(SwitchPageInfoEditorDescriptor));
      RegisterEditorForType(typeof(SydefenTextFormatData), typeof(SydefenTextSettingsEditorDescriptor));
      RegisterEditorForType(typeof(SydefenEffectData), typeof(SydefenEffectDataEditorDescriptor));
      RegisterEditorForType(typeof(RightsConfiguration), typeof(RightsConfigurationEditorDescriptor));
      RegisterEditorForType(typeof(Definitions.Info.MasterPageSolutionInfo), typeof(MasterPage.MasterPageInfoEditorDescriptor));
    }

    /// <summary>
    /// Shared by all instances for the whole process.
    /// </summary>
    private static Hashtable RegisteredEditors = new Hashtable();
    /// <summary>
    /// Indexer assignment adds or replaces, so a later call for the same type overrides the static
    /// constructor's entry. A null type throws ArgumentNullException.
    /// </summary>
    public static void RegisterEditorForType(Type AType, Type EditorDescriptorType)
    {
      RegisteredEditors[AType] = EditorDescriptorType;
    }

    #region Retrieving Editors
    //=================================
    public EditorDescriptor GetEditorDescriptor(IEditorDescriptorHelper edh, PropertyDescription pd)
    {
      // A descriptor found here takes precedence over the type table. For component type name
      // Button and internal name Text, the key is "Button.Text".
      EditorDescriptor editorDesc = EditorsProvider.Singleton.GetEditorDescriptor(pd.CleanComponentTypeName + "." + pd.InternalName);

      if (editorDesc != null)
      {
        // Reinitialized with the current value and the descriptor's own Data. The type-table path
        // instead passes null data, so that descriptor falls back to its own defaults.
        editorDesc.Init(pd, pd.Value, edh, editorDesc.Data);
      }
      else
      {
        // Lookup is by exact type, so an enum type without its own entry does not reach the Enum
        // entry, which matches only a property typed as System.Enum. The as cast yields null for
        // an unregistered type, and editorDesc then stays null.
        Type t = RegisteredEditors[pd.PropertyType] as Type;
        if (t != null)
        {
          editorDesc = GetEditorInstance(pd, t, edh, null);
        }
      }

      return editorDesc;
    }

    /// <summary>
    /// Assembly.CreateInstance needs a public parameterless constructor. A name it cannot resolve
    /// gives null, and Init then throws; a type that isn't an EditorDescriptor fails the cast.
    /// Either failure, or one inside Init, is logged and turned into a null result rather than
    /// rethrown.
    /// </summary>
    private EditorDescriptor GetEditorInstance(PropertyDescription pd, Type descriptorType, IEditorDescriptorHelper edh, object data)
    {
      if (descriptorType == null) return null;

      EditorDescriptor desc = null;

      try
      {
        desc = (EditorDescriptor)descriptorType.Assembly.CreateInstance(descriptorType.FullName);
        desc.Init(pd, pd.Value, edh, null);
      }
      catch (Exception ex)
      {
        SimpleTrace.Error(ex.ToString());
        desc = null;
      }

      return desc;
    }
    public void Dispose()
    {
      // The type table and the provider singleton are shared by every instance (the provider is
      // disposed by the editor's provider initializer), so one instance has nothing of its own to release.
    }
    #endregion
  }
}
