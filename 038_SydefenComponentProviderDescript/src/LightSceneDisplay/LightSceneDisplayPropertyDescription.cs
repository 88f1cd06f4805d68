/*
 * Describes the properties of the light scene display component and groups them for the property
 * grid. It follows the same sequence as the other description classes: base setup, then the
 * AddPropertyDescription calls, then SortProperties.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.LightSceneDisplay
{
   /// <summary>
   /// Beschreibt die Eigenschaften der Lichtszenenanzeige-Komponente
   /// </summary>
   public class LightSceneDisplayPropertyDescription : ComponentTypePropertyDescriptions
   {
      /// <summary>
      /// Initialisiert alle Eigenschaften der Komponente
      /// </summary>
      public override void InitPropertyDescriptions()
      {
         base.InitPropertyDescriptions();

         AddPropertyDescription("LightSceneDisplayComponent", "LightSceneDisplaySP", PDRes.GetPropertyName("LightSceneDisplayComponent.LightSceneComponentSp"), PDRes.GetPropertyDescription("LightSceneDisplayComponent.LightSceneComponentSp"), 0, null, null);

         // Lock on LightSceneDisplayComponent and Locked on TouchInputComponent both read the
         // resource key TouchInput.Locked, so they get identical display names and descriptions.
         AddPropertyDescription("LightSceneDisplayComponent", "Lock", PDRes.GetPropertyName("TouchInput.Locked"), PDRes.GetPropertyDescription("TouchInput.Locked"), 0, null, null);

         AddPropertyDescription("TouchInputComponent", "Locked", PDRes.GetPropertyName("TouchInput.Locked"), PDRes.GetPropertyDescription("TouchInput.Locked"), 0, null, null);

         SortProperties();
      }

      /// <summary>
      /// Sortiert die Eigenschaften in der Liste
      /// </summary>
      private void SortProperties()
      {
         AddBasicProperties();

         // Unlike the file picker list, the look category here starts at CornerRadius and has no
         // BackgroundBrush entry. Only Locked is placed in the settings category.
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
         AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

         AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Locked");
      }
   }
}
