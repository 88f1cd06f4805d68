/*
 * Sets up the property grid for the date-time display. One class registers a time-zone editor for
 * the TimeZoneSurrogate property. The other adds three property descriptions, then calls
 * SortProperties to order entries in the look and settings categories.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.TimeZoneInfoEditor;
using Sydefen.Resources.PropertyGroup;
using System;

namespace Sydefen.ComponentProvider.Descriptions.DateTimeDisplay
{
  public class DateTimeDisplayPropertyEditorInfos
  {
    public static void InitPropertyEditorInfos()
    {
      // The key joins the view-model type name and the property name with a dot, which matches the
      // TimeZoneSurrogate entry described below; no editor data is passed.
      EditorsProvider.Singleton.RegisterEditorDescriptor("DateTimeDisplayViewModel.TimeZoneSurrogate", typeof(EditorDescriptorTimeZoneInfo), (EditorData)null);
    }
  }

  public class DateTimeDisplayPropertyDescriptions : ComponentTypePropertyDescriptions
  {
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      // FormatString and TimeZone use literal text rather than PDRes lookups.
      AddPropertyDescription("DateTimeDisplayViewModel", "FormatString", "Format", "Format");
      AddPropertyDescription("DateTimeDisplayViewModel", "TimeZone", "Zeitzone", "Time Zone");
      // TimeZoneSurrogate reuses the resource keys of AnalogClock.TimeZoneOffset.
      AddPropertyDescription("DateTimeDisplayViewModel", "TimeZoneSurrogate", PDRes.GetPropertyName("AnalogClock.TimeZoneOffset"), PDRes.GetPropertyDescription("AnalogClock.TimeZoneOffset"));

      SortProperties();
    }

    private void SortProperties()
    {
      AddBasicProperties();
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
      AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FormatString");
      AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeZoneSurrogate");
    }
  }
}
