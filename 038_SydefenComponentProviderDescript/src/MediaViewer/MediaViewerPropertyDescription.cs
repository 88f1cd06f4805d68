/*
 * Describes the media viewer properties under two type names, "MediaViewerComponent" and
 * "MediaViewerViewModel", then orders a LOOK_CATEGORY_NAME group and a SETTINGS_CATEGORY_NAME
 * group. InitPropertyDescriptions runs the base setup, adds each description with its name and
 * description from PDRes, and ends with SortOrder. The type name a property is registered under
 * matters, because MediaViewerPropertyEditorInfos attaches editors to SnapshotPath,
 * LastSnapshotPath and PlayList under "MediaViewerViewModel." keys.
 */
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.MediaViewer
{
    public class MediaViewerPropertyDescription : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any media viewer description is added.
            base.InitPropertyDescriptions();
            // MediaSource is registered under the component type, while SnapshotPath is registered
            // under the view model type. In both cases the resource key prefix follows the type
            // name.
            AddPropertyDescription("MediaViewerComponent", "MediaSource", PDRes.GetPropertyName("MediaViewerComponent.MediaSource"), PDRes.GetPropertyDescription("MediaViewerComponent.MediaSource"), 0);
            AddPropertyDescription("MediaViewerViewModel", "SnapshotPath", PDRes.GetPropertyName("MediaViewerViewModel.SnapshotPath"), PDRes.GetPropertyDescription("MediaViewerViewModel.SnapshotPath"), 0);
            // Replay is the only property here with a flag, DontCreateForDesignerItem. Every other
            // call passes 0.
            AddPropertyDescription("MediaViewerComponent", "Replay", PDRes.GetPropertyName("MediaViewerComponent.Replay"), PDRes.GetPropertyDescription("MediaViewerComponent.Replay"), ComponentPropertyFlags.DontCreateForDesignerItem);
            // LastSnapshotPath is registered under "MediaViewerViewModel" but reads the
            // "MediaViewerComponent.LastSnapshotPath" resource key. It has a folder browser editor
            // but is not passed to SortOrder.
            AddPropertyDescription("MediaViewerViewModel", "LastSnapshotPath", PDRes.GetPropertyName("MediaViewerComponent.LastSnapshotPath"), PDRes.GetPropertyDescription("MediaViewerComponent.LastSnapshotPath"), 0);

            // OpenInWindow and CameraWindowTopmost are view model properties. SpInOpenCameraWindow
            // and SpInMediaSourceInWindow further down are registered under the component type.
            AddPropertyDescription("MediaViewerViewModel", "OpenInWindow", PDRes.GetPropertyName("MediaViewerViewModel.OpenInWindow"), PDRes.GetPropertyDescription("MediaViewerViewModel.OpenInWindow"), 0);
            AddPropertyDescription("MediaViewerViewModel", "CameraWindowTopmost", PDRes.GetPropertyName("MediaViewerViewModel.CameraWindowTopmost"), PDRes.GetPropertyDescription("MediaViewerViewModel.CameraWindowTopmost"), 0);
            
            // PlayList belongs to the view model and is edited through PlayListEditorDescriptor.
            // It is passed first in the settings order.
            AddPropertyDescription("MediaViewerViewModel", "PlayList", PDRes.GetPropertyName("MediaViewerViewModel.PlayList"), PDRes.GetPropertyDescription("MediaViewerViewModel.PlayList"), 0);
            // Each SpOut and SpIn property reads a resource key equal to its type and property
            // name joined by a dot.
            AddPropertyDescription("MediaViewerComponent", "SpOutCurrentMediaSource", PDRes.GetPropertyName("MediaViewerComponent.SpOutCurrentMediaSource"), PDRes.GetPropertyDescription("MediaViewerComponent.SpOutCurrentMediaSource"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpOutSnapshotFileName", PDRes.GetPropertyName("MediaViewerComponent.SpOutSnapshotFileName"), PDRes.GetPropertyDescription("MediaViewerComponent.SpOutSnapshotFileName"), 0);

            AddPropertyDescription("MediaViewerComponent", "SpInPlay", PDRes.GetPropertyName("MediaViewerComponent.SpInPlay"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInPlay"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInStop", PDRes.GetPropertyName("MediaViewerComponent.SpInStop"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInStop"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInMediaSource", PDRes.GetPropertyName("MediaViewerComponent.SpInMediaSource"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInMediaSource"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInTriggerSnapshot", PDRes.GetPropertyName("MediaViewerComponent.SpInTriggerSnapshot"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInTriggerSnapshot"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInToggleMute", PDRes.GetPropertyName("MediaViewerComponent.SpInToggleMute"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInToggleMute"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInPause", PDRes.GetPropertyName("MediaViewerComponent.SpInPause"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInPause"), 0);
            // SpInVolume, SpInVolumePlus and SpInVolumeMinus are three separate properties, each
            // with its own resource key.
            AddPropertyDescription("MediaViewerComponent", "SpInVolume", PDRes.GetPropertyName("MediaViewerComponent.SpInVolume"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInVolume"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInVolumePlus", PDRes.GetPropertyName("MediaViewerComponent.SpInVolumePlus"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInVolumePlus"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInVolumeMinus", PDRes.GetPropertyName("MediaViewerComponent.SpInVolumeMinus"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInVolumeMinus"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInReplayOnOff", PDRes.GetPropertyName("MediaViewerComponent.SpInReplayOnOff"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInReplayOnOff"), 0);
            
            AddPropertyDescription("MediaViewerComponent", "SpOutMediaEnded", PDRes.GetPropertyName("MediaViewerComponent.SpOutMediaEnded"), PDRes.GetPropertyDescription("MediaViewerComponent.SpOutMediaEnded"), 0);
            
            AddPropertyDescription("MediaViewerComponent", "SpInOpenCameraWindow", PDRes.GetPropertyName("MediaViewerComponent.SpInOpenCameraWindow"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInOpenCameraWindow"), 0);
            AddPropertyDescription("MediaViewerComponent", "SpInMediaSourceInWindow", PDRes.GetPropertyName("MediaViewerComponent.SpInMediaSourceInWindow"), PDRes.GetPropertyDescription("MediaViewerComponent.SpInMediaSourceInWindow"), 0);

            // Runs only after all descriptions above are added.
            SortOrder();
        }

        private void SortOrder()
        {
            // AddBasicProperties runs before both the look and settings groups.
            AddBasicProperties();
            // None of these seven look names are registered by this method. They are only placed
            // in order here.
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

            // PlayList is passed before MediaSource, although MediaSource is registered first.
            // LastSnapshotPath and the Sp properties are not listed.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "PlayList");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MediaSource");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OpenInWindow");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "CameraWindowTopmost");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SnapshotPath");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Replay");
        }
    }
}
