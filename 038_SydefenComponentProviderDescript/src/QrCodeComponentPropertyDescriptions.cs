/*
 * Adds the QR code viewer's entries on top of the shared component descriptions and then sets its
 * own full sort order. ForeColor sits on QrCodeViewModel and the other entries sit on
 * QrCodeComponent. Every entry reads its texts from PDRes with keys prefixed "QrCodeViewer."
 * instead of the type key. Of the new entries, only ForeColor and the four settings properties are
 * placed in sort groups. The entries whose names start with SPInOut or SPIn are described but get
 * no group here.
 */
using Sydefen.Editors.Data;
using Sydefen.Resources.PropertyGroup;
using Sydefen.Editors;


namespace Sydefen.ComponentProvider.Descriptions
{
    public class QrCodeComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
      
        public override void InitPropertyDescriptions()
        {
            // Runs the component base first, so shared entries such as Name, Width and BorderBrush
            // are already in the same bag before these are added.
            base.InitPropertyDescriptions();
            // The owning key is QrCodeViewModel but the resource key is "QrCodeViewer.ForeColor".
            // PDRes turns that into "QrCodeViewer.ForeColor.Name" and
            // "QrCodeViewer.ForeColor.Description".
            AddPropertyDescription("QrCodeViewModel", "ForeColor", PDRes.GetPropertyName("QrCodeViewer.ForeColor"), PDRes.GetPropertyDescription("QrCodeViewer.ForeColor"), 0);

            // These four QrCodeComponent properties are the ones SortOrder later places in the
            // settings group.
            AddPropertyDescription("QrCodeComponent", "ServerAccountSetting", PDRes.GetPropertyName("QrCodeViewer.ServerAccountSetting"),PDRes.GetPropertyDescription("QrCodeViewer.ServerAccountSetting"), 0);
            AddPropertyDescription("QrCodeComponent", "TextToEncode", PDRes.GetPropertyName("QrCodeViewer.TextToEncode"),PDRes.GetPropertyDescription("QrCodeViewer.TextToEncode"), 0);
            AddPropertyDescription("QrCodeComponent", "UseServerAccountSettings", PDRes.GetPropertyName("QrCodeViewer.UseServerAccountSettings"), PDRes.GetPropertyDescription("QrCodeViewer.UseServerAccountSettings"), 0);
            AddPropertyDescription("QrCodeComponent", "UseEncryption", PDRes.GetPropertyName("QrCodeViewer.UseEncryption"), PDRes.GetPropertyDescription("QrCodeViewer.UseEncryption"), 0);

            // Each entry below passes flags 0 and no rule or dependency list. The internal name
            // and the resource key suffix are spelled the same, so renaming one without the other
            // makes PDRes look up a different key.
            AddPropertyDescription("QrCodeComponent", "SPInOutTextToEncode", PDRes.GetPropertyName("QrCodeViewer.SPInOutTextToEncode"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutTextToEncode"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerName", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerName"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerName"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerUrl", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerUrl"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerUrl"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerWebSocketPort", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerWebSocketPort"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerWebSocketPort"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerRestPort", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerRestPort"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerRestPort"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerRestPortTls", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerRestPortTls"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerRestPortTls"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerUser", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerUser"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerUser"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutServerPassword", PDRes.GetPropertyName("QrCodeViewer.SPInOutServerPassword"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutServerPassword"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutAccountValid", PDRes.GetPropertyName("QrCodeViewer.SPInOutAccountValid"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutAccountValid"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutUsePortal", PDRes.GetPropertyName("QrCodeViewer.SPInOutUsePortal"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutUsePortal"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutPortalUserName", PDRes.GetPropertyName("QrCodeViewer.SPInOutPortalUserName"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutPortalUserName"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutPortalPassword", PDRes.GetPropertyName("QrCodeViewer.SPInOutPortalPassword"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutPortalPassword"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutPortalIndex", PDRes.GetPropertyName("QrCodeViewer.SPInOutPortalIndex"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutPortalIndex"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutTrigger", PDRes.GetPropertyName("QrCodeViewer.SPInOutTrigger"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutTrigger"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInOutClientTls", PDRes.GetPropertyName("QrCodeViewer.SPInOutClientTls"), PDRes.GetPropertyDescription("QrCodeViewer.SPInOutClientTls"), 0);
            AddPropertyDescription("QrCodeComponent", "SPInInterval", PDRes.GetPropertyName("QrCodeViewer.SPInInterval"), PDRes.GetPropertyDescription("QrCodeViewer.SPInInterval"), 0);
            // The sort order is set after every description has been added, still inside
            // InitPropertyDescriptions.
            SortOrder();

        }
        /// <summary>
        /// Lists the common order inline instead of calling AddBasicProperties, and the result
        /// differs from it. TextFormat is not placed, Effect is the first look entry, and the
        /// background, border, visibility, opacity, tooltip and ForeColor entries follow in the
        /// look group.
        /// </summary>
        private void SortOrder()
        {          
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "Name");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Width");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Height");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "X");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Y");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "Z");
            AddToSortOrder(PropertyGroupRes.ALIGNMENT_CATEGORY_NAME, "RotationAngle");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Effect");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BackgroundBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "CornerRadius");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderBrush");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "BorderThicknessSurrogateValue");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Visible");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "Opacity");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ToolTip");
            AddToSortOrder(PropertyGroupRes.LOOK_CATEGORY_NAME, "ForeColor");
            // Rights goes in the rights group as in AddBasicProperties, and the four QR settings
            // then go into the settings group.
            AddToSortOrder(PropertyGroupRes.RIGHTS_CATEGORY_NAME, "Rights");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ServerAccountSetting");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TextToEncode");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseServerAccountSettings");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UseEncryption");
        }
    }

      
}
