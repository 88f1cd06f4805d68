/*
 * Registers the display names and descriptions of the ServerCheckerComponent properties and orders
 * its settings. InitPropertyDescriptions runs the inherited setup, adds five properties with text
 * read from PDRes under ServerChecker keys, and then calls SortProperties.
 */
namespace Sydefen.ComponentProvider.Descriptions.ServerChecker
{
	using Sydefen.Resources.PropertyGroup;

	/// <summary>
	///     Definitions for the properties of the ServerCheckerComponent.
	/// </summary>
	public class ServerCheckerComponentPropertyDescriptions : ComponentTypePropertyDescriptions 
    {
        /// <summary>
        ///     Initializes the property descriptions of the ServerCheckerComponent.
        /// </summary>
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            // Channels passes 1032, the same number the BacNetClientComponent Channels entry
            // passes.
            this.AddPropertyDescription(
                "ServerCheckerComponent",
                "Channels",
                PDRes.GetPropertyName("ServerChecker.Channels"),
                PDRes.GetPropertyDescription("ServerChecker.Channels"),
                1032);
            this.AddPropertyDescription(
                "ServerCheckerComponent",
                "DriverOnOff",
                PDRes.GetPropertyName("ServerChecker.DriverOnOff"),
                PDRes.GetPropertyDescription("ServerChecker.DriverOnOff"));
            this.AddPropertyDescription(
                "ServerCheckerComponent",
                "Debug",
                PDRes.GetPropertyName("ServerChecker.Debug"),
                PDRes.GetPropertyDescription("ServerChecker.Debug"));
            this.AddPropertyDescription(
                "ServerCheckerComponent",
                "CheckAll",
                PDRes.GetPropertyName("ServerChecker.CheckAll"),
                PDRes.GetPropertyDescription("ServerChecker.CheckAll"));
            // SpDriverOnOff reads the same key as DriverOnOff, so both show identical name and
            // description.
            this.AddPropertyDescription(
                "ServerCheckerComponent",
                "SpDriverOnOff",
                PDRes.GetPropertyName("ServerChecker.DriverOnOff"),
                PDRes.GetPropertyDescription("ServerChecker.DriverOnOff"));

            this.SortProperties();
        }

        /// <summary>
        ///     Determines in which order the properties are displayed in the UI.
        /// </summary>
        private void SortProperties()
        {
            // Only Channels and DriverOnOff follow the basic properties; Debug, CheckAll and
            // SpDriverOnOff get no position from this method.
            this.AddBasicProperties();
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            this.AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
    }
}
