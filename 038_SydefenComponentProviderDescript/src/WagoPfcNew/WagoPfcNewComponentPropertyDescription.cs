/*
 * Builds the property descriptions for the WagoPfcNew component and then fixes the display order
 * of a subset of them in the settings category. Each property is paired with a display name and a
 * description, both looked up from PDRes under the same ModbusNew key. InitPropertyDescriptions
 * drives both steps: it calls the base implementation, registers every description, and only then
 * calls SortProperties. Several properties share one resource key, so they are shown with
 * identical names and descriptions.
 */
using Sydefen.Definitions;
using Sydefen.Component.Definitions.CytezaDefinitions;

using Sydefen.Resources.PropertyGroup;
using static Sydefen.Definitions.PropertyFlags;
using static Sydefen.Resources.PropertyGroup.PropertyGroupRes;
using Sydefen.Resources.WagoPfcNew;

namespace Sydefen.ComponentProvider.Descriptions.WagoPfcNew
{
	/// <summary>
	/// Has no fields of its own; everything it records goes through the inherited or imported
	/// AddPropertyDescription, AddBasicProperties and AddToSortOrder calls.
	/// </summary>
	public class WagoPfcNewComponentPropertyDescription : ComponentTypePropertyDescriptions
	{
		public override void InitPropertyDescriptions()
		{
			// The base registrations run first, so the WagoPfcNew entries below are added after
			// them.
			base.InitPropertyDescriptions();

            // Each call passes the component type name, the property name, and then the localized
            // name and description fetched with one ModbusNew key. Channels is the only call that
            // also passes an extra numeric argument.
            AddPropertyDescription("WagoPfcNewComponent", "Channels", PDRes.GetPropertyName("ModbusNew.Channels"), PDRes.GetPropertyDescription("ModbusNew.Channels"), 1032);
            AddPropertyDescription("WagoPfcNewComponent", "DeviceId", PDRes.GetPropertyName("ModbusNew.DeviceId"), PDRes.GetPropertyDescription("ModbusNew.DeviceId"));
            AddPropertyDescription("WagoPfcNewComponent", "AutoUpdateAutoStart", PDRes.GetPropertyName("ModbusNew.CyclicUpdate"), PDRes.GetPropertyDescription("ModbusNew.CyclicUpdate"));
            AddPropertyDescription("WagoPfcNewComponent", "AutoSendAutoStart", PDRes.GetPropertyName("ModbusNew.CyclicSend"), PDRes.GetPropertyDescription("ModbusNew.CyclicSend"));
            AddPropertyDescription("WagoPfcNewComponent", "AutoUpdateDelay", PDRes.GetPropertyName("ModbusNew.UpdateDelay"), PDRes.GetPropertyDescription("ModbusNew.UpdateDelay"));
            AddPropertyDescription("WagoPfcNewComponent", "AutoSendDelay", PDRes.GetPropertyName("ModbusNew.SendDelay"), PDRes.GetPropertyDescription("ModbusNew.SendDelay"));
            AddPropertyDescription("WagoPfcNewComponent", "AutoDisconnect", PDRes.GetPropertyName("ModbusNew.AutoDisconnect"), PDRes.GetPropertyDescription("ModbusNew.AutoDisconnect"));
            AddPropertyDescription("WagoPfcNewComponent", "Connection", PDRes.GetPropertyName("ModbusNew.Connection"), PDRes.GetPropertyDescription("ModbusNew.Connection"));
            AddPropertyDescription("WagoPfcNewComponent", "TimeOut", PDRes.GetPropertyName("ModbusNew.Timeout"), PDRes.GetPropertyDescription("ModbusNew.Timeout"));
            AddPropertyDescription("WagoPfcNewComponent", "UseBlockRead", PDRes.GetPropertyName("ModbusNew.UseBlockRead"), PDRes.GetPropertyDescription("ModbusNew.UseBlockRead"));
            AddPropertyDescription("ModbusComponent", "UseLegacy", PDRes.GetPropertyName("ModbusNew.UseLegacy"), PDRes.GetPropertyDescription("ModbusNew.UseLegacy"));
            AddPropertyDescription("WagoPfcNewComponent", "MaxBlockSize", PDRes.GetPropertyName("ModbusNew.MaxBlockSize"), PDRes.GetPropertyDescription("ModbusNew.MaxBlockSize"));
            AddPropertyDescription("WagoPfcNewComponent", "UseBlockWrite", PDRes.GetPropertyName("ModbusNew.UseBlockWrite"), PDRes.GetPropertyDescription("ModbusNew.UseBlockWrite"));
            AddPropertyDescription("WagoPfcNewComponent", "OnlyReadConnectedObjects", PDRes.GetPropertyName("ModbusNew.OnlyReadConnectedObjects"), PDRes.GetPropertyDescription("ModbusNew.OnlyReadConnectedObjects"));
            AddPropertyDescription("WagoPfcNewComponent", "ImmediateSendOnChange", PDRes.GetPropertyName("ModbusNew.ImmediateSendOnChange"), PDRes.GetPropertyDescription("ModbusNew.ImmediateSendOnChange"));
            AddPropertyDescription("WagoPfcNewComponent", "DriverOnOff", PDRes.GetPropertyName("ModbusNew.DriverOnOff"), PDRes.GetPropertyDescription("ModbusNew.DriverOnOff"));
            // SpDriverOnOff reuses the DriverOnOff key, so both properties show the same name and
            // description.
            AddPropertyDescription("WagoPfcNewComponent", "SpDriverOnOff", PDRes.GetPropertyName("ModbusNew.DriverOnOff"), PDRes.GetPropertyDescription("ModbusNew.DriverOnOff"));
            // The four Cyclic properties reuse the keys of the AutoUpdate and AutoSend properties.
            // For example, CyclicRequestDelay and AutoUpdateDelay both read ModbusNew.UpdateDelay.
            AddPropertyDescription("WagoPfcNewComponent", "CyclicRequestAllChannels", PDRes.GetPropertyName("ModbusNew.CyclicUpdate"), PDRes.GetPropertyDescription("ModbusNew.CyclicUpdate"));
            AddPropertyDescription("WagoPfcNewComponent", "CyclicSendAllChannels", PDRes.GetPropertyName("ModbusNew.CyclicSend"), PDRes.GetPropertyDescription("ModbusNew.CyclicSend"));
            AddPropertyDescription("WagoPfcNewComponent", "CyclicRequestDelay", PDRes.GetPropertyName("ModbusNew.UpdateDelay"), PDRes.GetPropertyDescription("ModbusNew.UpdateDelay"));
            AddPropertyDescription("WagoPfcNewComponent", "CyclicSendDelay", PDRes.GetPropertyName("ModbusNew.SendDelay"), PDRes.GetPropertyDescription("ModbusNew.SendDelay"));
            AddPropertyDescription("WagoPfcNewComponent", "SingleRequestAllChannels", PDRes.GetPropertyName("ModbusNew.SingleUpdateAllChannels"), PDRes.GetPropertyDescription("ModbusNew.SingleUpdateAllChannels"));
            AddPropertyDescription("WagoPfcNewComponent", "SingleSendAllChannels", PDRes.GetPropertyName("ModbusNew.SingleSendAllChannels"), PDRes.GetPropertyDescription("ModbusNew.SingleSendAllChannels"));
            AddPropertyDescription("WagoPfcNewComponent", "Debug", PDRes.GetPropertyName("ModbusNew.Debug"), PDRes.GetPropertyDescription("ModbusNew.Debug"));
            // LastReadTime through PingState are described here, but none of them is given a
            // position by SortProperties.
            AddPropertyDescription("WagoPfcNewComponent", "LastReadTime", PDRes.GetPropertyName("ModbusNew.LastReadTime"), PDRes.GetPropertyDescription("ModbusNew.LastReadTime"));
            AddPropertyDescription("WagoPfcNewComponent", "UpdateInProgress", PDRes.GetPropertyName("ModbusNew.UpdateInProgress"), PDRes.GetPropertyDescription("ModbusNew.UpdateInProgress"));
            AddPropertyDescription("WagoPfcNewComponent", "LastWriteAllTime", PDRes.GetPropertyName("ModbusNew.LastWriteAllTime"), PDRes.GetPropertyDescription("ModbusNew.LastWriteAllTime"));
            AddPropertyDescription("WagoPfcNewComponent", "WriteAllTimeInProgress", PDRes.GetPropertyName("ModbusNew.WriteAllTimeInProgress"), PDRes.GetPropertyDescription("ModbusNew.WriteAllTimeInProgress"));
            AddPropertyDescription("WagoPfcNewComponent", "Connected", PDRes.GetPropertyName("ModbusNew.Connected"), PDRes.GetPropertyDescription("ModbusNew.Connected"));
            AddPropertyDescription("WagoPfcNewComponent", "PingState", PDRes.GetPropertyName("ModbusNew.PingState"), PDRes.GetPropertyDescription("ModbusNew.PingState"));

            // Sorting comes last, after every description above has been added, so each name it
            // orders is already registered.
            SortProperties();
		}

		/// <summary>
		/// Records the display order: it first calls AddBasicProperties, then places sixteen named
		/// properties in the settings category in the sequence of the calls.
		/// </summary>
		private void SortProperties()
		{
			AddBasicProperties();

			AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");

            // This sequence differs from the registration order. Connection and TimeOut follow
            // DeviceId directly, and ImmediateSendOnChange comes right after AutoSendDelay.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DeviceId");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Connection");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TimeOut");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateAutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoUpdateDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendAutoStart");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoSendDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ImmediateSendOnChange");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "AutoDisconnect");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockRead");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseBlockWrite");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MaxBlockSize");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "OnlyReadConnectedObjects");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseLegacy");
            // DriverOnOff ends the list. SpDriverOnOff, Debug, the Cyclic and Single properties
            // and the status values get no place in this order.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "DriverOnOff");
        }
	}
}
