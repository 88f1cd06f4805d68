/*
 * Registers editors for weather component settings in the shared EditorsProvider. The location and
 * the icon set each get their own editor type, while MapTileX, MapTileY and MapZoom all use
 * EditorDescriptorUIntMapTileIndex. Each registration is keyed by owner type and property name and
 * passes null editor data.
 */
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Data;
using Sydefen.Editors.Weather;

namespace Sydefen.ComponentProvider.Descriptions.Weather
{
    public class WeatherComponentPropertyEditorInfo
    {
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("WeatherComponent.WeatherLocation", typeof(WeatherLocationEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("WeatherComponent.IconSetNumber", typeof(WeatherIconSetNumberEditorDescriptor), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("WeatherComponent.MapTileX", typeof(EditorDescriptorUIntMapTileIndex), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("WeatherComponent.MapTileY", typeof(EditorDescriptorUIntMapTileIndex), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("WeatherComponent.MapZoom", typeof(EditorDescriptorUIntMapTileIndex), null);
        }
    }
}
