/*
 * Describes the grid properties of the MJpegDecoder types, split across two type names,
 * MJpegDecoderViewModel and MJpegDecoderComponent, and orders them into look and settings
 * categories. Most names and descriptions come from PDRes, but four properties pass literal
 * strings equal to the property name instead. Of the description classes here, only this one is
 * marked serializable.
 */
using System;
using Sydefen.Definitions;
using Sydefen.Definitions.ValidationRules;
using Sydefen.Definitions.ValidationRules.Controls;
using Sydefen.Resources.PropertyGroup;
using Sydefen.ComponentProvider.Descriptions.Helper;
using Sydefen.Editors;
using Sydefen.Definitions.GridInformation;
using Sydefen.ComponentProvider.Descriptions;

namespace Sydefen.ComponentProvider.Descriptions.MJpegDecoder
{
  [Serializable]
  public class MJpegDecoderPropertyDescription : ComponentTypePropertyDescriptions
  {
    #region public
    public override void InitPropertyDescriptions()
    {
      base.InitPropertyDescriptions();

      // IpCamUrl is looked up under the bare key "IpCamUrl", while Username and Password use keys
      // prefixed with the view model type name.
      AddPropertyDescription("MJpegDecoderViewModel", "IpCamUrl", PDRes.GetPropertyName("IpCamUrl"), PDRes.GetPropertyDescription("IpCamUrl"));
      AddPropertyDescription("MJpegDecoderViewModel", "Username", PDRes.GetPropertyName("MJpegDecoderViewModel.Username"), PDRes.GetPropertyDescription("MJpegDecoderViewModel.Username"));
      AddPropertyDescription("MJpegDecoderViewModel", "Password", PDRes.GetPropertyName("MJpegDecoderViewModel.Password"), PDRes.GetPropertyDescription("MJpegDecoderViewModel.Password"));
      // FramesPerSecond is validated by an IntegerRangeValidationRule built with 0 and 20.
      AddPropertyDescription("MJpegDecoderViewModel", "FramesPerSecond", PDRes.GetPropertyName("MJpegDecoderViewModel.FramesPerSecond"), PDRes.GetPropertyDescription("MJpegDecoderViewModel.FramesPerSecond"), 0, new IntegerRangeValidationRule(0, 20));

      // These four entries bypass PDRes: the literal string serves as both name and description,
      // so their grid text does not come from the resource lookup.
      AddPropertyDescription("MJpegDecoderViewModel", "VideoSourceDescription", "VideoSourceDescription", "VideoSourceDescription", 512);
      AddPropertyDescription("MJpegDecoderViewModel", "SaveOnMotion", "SaveOnMotion", "SaveOnMotion");
      AddPropertyDescription("MJpegDecoderViewModel", "WithMotionDetection", "WithMotionDetection", "WithMotionDetection");

      AddPropertyDescription("MJpegDecoderComponent", "VideoSavePath", "VideoSavePath", "VideoSavePath");

      // The SP input and output properties belong to MJpegDecoderComponent and are described but
      // not placed in the sort order.
      AddPropertyDescription("MJpegDecoderComponent", "SpInStartStopStreaming", PDRes.GetPropertyName("SpInStartStopStreaming"), PDRes.GetPropertyDescription("SpInStartStopStreaming"));
      AddPropertyDescription("MJpegDecoderComponent", "SPInVideoSourceUrl", PDRes.GetPropertyName("SPInVideoSourceUrl"), PDRes.GetPropertyDescription("SPInVideoSourceUrl"));
      AddPropertyDescription("MJpegDecoderComponent", "SPOutCameraUrl", PDRes.GetPropertyName("MJpegDecoderComponent.SPOutCameraUrl"), PDRes.GetPropertyDescription("MJpegDecoderComponent.SPOutCameraUrl"));

      this.SortProperties();
    }
    #endregion public

    #region private
    private void SortProperties()
    {
      // The look category lists properties, BackgroundBrush through ToolTip, that this class does
      // not register. The settings order mixes view-model properties with VideoSavePath from the
      // component, and leaves SaveOnMotion and VideoSourceDescription unordered.
      this.AddBasicProperties();
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
      this.AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");

      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "IpCamUrl");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Username");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Password");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "FramesPerSecond");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "WithMotionDetection");
      this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "VideoSavePath"); 
    }
    #endregion private
  }
}
