/*
 * Sets up the media player's property descriptions and their display order. The view model entries
 * cover the media source and start behaviour, and the component entries cover the SP inputs.
 * SortOrder then places the appearance names under the look category and the two view model
 * settings under the settings category.
 */
namespace Sydefen.ComponentProvider.Descriptions.MediaPlayer
{
    public class MediaPlayerPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            AddPropertyDescription("MediaPlayerViewModel", "MediaSource", PDRes.GetPropertyName("MediaPlayerViewModel.MediaSource"), PDRes.GetPropertyDescription("MediaPlayerViewModel.MediaSource"), 0, null, null);
            // AutoStart passes the literal "AutoStart" as both its display name and its
            // description instead of looking them up in PDRes, so its text does not depend on the
            // resources.
            AddPropertyDescription("MediaPlayerViewModel", "AutoStart", "AutoStart", "AutoStart", 0, null, null);

            // The property names are spelled SPIn while the resource keys use SpIn; for example,
            // SPInPlay reads its text from MediaPlayerComponent.SpInPlay. Keep this pairing when
            // adding inputs.
            AddPropertyDescription("MediaPlayerComponent", "SPInPlay", PDRes.GetPropertyName("MediaPlayerComponent.SpInPlay"), PDRes.GetPropertyDescription("MediaPlayerComponent.SpInPlay"), 0, null, null);
            AddPropertyDescription("MediaPlayerComponent", "SPInStop", PDRes.GetPropertyName("MediaPlayerComponent.SpInStop"), PDRes.GetPropertyDescription("MediaPlayerComponent.SpInStop"), 0, null, null);
            AddPropertyDescription("MediaPlayerComponent", "SPInPause", PDRes.GetPropertyName("MediaPlayerComponent.SpInPause"), PDRes.GetPropertyDescription("MediaPlayerComponent.SpInPause"), 0, null, null);
            AddPropertyDescription("MediaPlayerComponent", "SPInMute", PDRes.GetPropertyName("MediaPlayerComponent.SpInMute"), PDRes.GetPropertyDescription("MediaPlayerComponent.SpInMute"), 0, null, null);
            AddPropertyDescription("MediaPlayerComponent", "SPInSource", PDRes.GetPropertyName("MediaPlayerComponent.SpInSource"), PDRes.GetPropertyDescription("MediaPlayerComponent.SpInSource"), 0, null, null);
            AddPropertyDescription("MediaPlayerComponent", "SPInVolume", PDRes.GetPropertyName("MediaPlayerComponent.SpInVolume"), PDRes.GetPropertyDescription("MediaPlayerComponent.SpInVolume"), 0, null, null);

            SortOrder();
        }

        private void SortOrder()
        {
            AddBasicProperties();

            // Visible comes before Opacity here, the reverse of the lookup editor's list, although
            // the set of names is the same.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // Only MediaSource and AutoStart are placed under settings; the SP inputs get no
            // position.
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MediaSource");
            AddToSortOrder(Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoStart");
        }
    }
}
