/*
 * Describes the camera archive component's properties and arranges most of them in the Settings
 * category. A static list names RelativePathToImage as the dependent property handed to the
 * Configuration File description. InitPropertyDescriptions runs the inherited setup, registers
 * each property under the CameraArchiveComponent type with captions from PDRes, and ends with
 * SortProperties. SortProperties adds the basic properties, files AutoIncrementID under Component
 * and lists seventeen settings. Several property names contain spaces, and the same spaced strings
 * appear in the sort calls and in CameraArchivePropertyEditorInfos.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.Resources.PropertyGroup;

using System.Collections.Generic;

using PGRes = Sydefen.Resources.PropertyGroup.PropertyGroupRes;

namespace Sydefen.ComponentProvider.Descriptions.CameraArchive
{
    public class CameraArchiveComponentPropertyDescription : ComponentTypePropertyDescriptions
    {
        /// <summary>
        /// Because the field is static, every instance passes this same list object to
        /// AddPropertyDescription. Its one name, RelativePathToImage, is also described and is
        /// sorted right after Configuration File.
        /// </summary>
        private static List<string> _DependentProperties = new List<string>()
        {
            "RelativePathToImage"
        };

        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();
            AddPropertyDescription("CameraArchiveComponent", "SendMail", PDRes.GetPropertyName("CameraArchiveComponent.SendMail"), PDRes.GetPropertyDescription("CameraArchiveComponent.SendMail"), 0);
            // ErrorMessages takes its caption from the Error resource key rather than one named
            // after the property.
            AddPropertyDescription("CameraArchiveComponent", "ErrorMessages", PDRes.GetPropertyName("CameraArchiveComponent.Error"), PDRes.GetPropertyDescription("CameraArchiveComponent.Error"), 0);
            // This line holds two calls, for DataPipe and HttpPath. Both, like SendMail,
            // ErrorMessages, TriggerSnapshot and SwitchTimerActive, are described but not placed
            // by SortProperties.
            AddPropertyDescription("CameraArchiveComponent", "DataPipe", PDRes.GetPropertyName("CameraArchiveComponent.DataPipe"), PDRes.GetPropertyDescription("CameraArchiveComponent.DataPipe"), 0); AddPropertyDescription("CameraArchiveComponent", "HttpPath", PDRes.GetPropertyName("CameraArchiveComponent.HttpPath"), PDRes.GetPropertyDescription("CameraArchiveComponent.HttpPath"), 0);
            AddPropertyDescription("CameraArchiveComponent", "TriggerSnapshot", PDRes.GetPropertyName("CameraArchiveComponent.TriggerSnapshot"), PDRes.GetPropertyDescription("CameraArchiveComponent.TriggerSnapshot"), 0);
            AddPropertyDescription("CameraArchiveComponent", "SwitchTimerActive", PDRes.GetPropertyName("CameraArchiveComponent.SwitchTimerActive"), PDRes.GetPropertyDescription("CameraArchiveComponent.SwitchTimerActive"), 0);
            // Ip Address, Cycle Time, Delay Time and Repeat Time contain a space while their
            // resource keys do not; for example, Ip Address maps to
            // CameraArchiveComponent.IpAddress. The sort calls below repeat the spaced form, so a
            // rename has to change both places.
            AddPropertyDescription("CameraArchiveComponent", "Ip Address", PDRes.GetPropertyName("CameraArchiveComponent.IpAddress"), PDRes.GetPropertyDescription("CameraArchiveComponent.IpAddress"), 0);
            AddPropertyDescription("CameraArchiveComponent", "Port", PDRes.GetPropertyName("CameraArchiveComponent.Port"), PDRes.GetPropertyDescription("CameraArchiveComponent.Port"), 0);
            AddPropertyDescription("CameraArchiveComponent", "Cycle Time", PDRes.GetPropertyName("CameraArchiveComponent.CycleTime"), PDRes.GetPropertyDescription("CameraArchiveComponent.CycleTime"), 0);
            AddPropertyDescription("CameraArchiveComponent", "Delay Time", PDRes.GetPropertyName("CameraArchiveComponent.DelayTime"), PDRes.GetPropertyDescription("CameraArchiveComponent.DelayTime"), 0);
            AddPropertyDescription("CameraArchiveComponent", "Repeat Time", PDRes.GetPropertyName("CameraArchiveComponent.RepeatTime"), PDRes.GetPropertyDescription("CameraArchiveComponent.RepeatTime"), 0);

            // Configuration File is the only entry given a dependent-property list. Its sixth
            // argument, which carries an IntegerRangeValidationRule in the button descriptions, is
            // null here, so no validation rule is supplied.
            AddPropertyDescription("CameraArchiveComponent", "Configuration File", PDRes.GetPropertyName("CameraArchiveComponent.ConfigurationFile"), PDRes.GetPropertyDescription("CameraArchiveComponent.ConfigurationFile"), 0, null, _DependentProperties);
            // FilePath is the only entry here with a non-zero integer option, 8, and
            // CameraArchivePropertyEditorInfos pairs it with a folder picker.
            AddPropertyDescription("CameraArchiveComponent", "FilePath", PDRes.GetPropertyName("CameraArchiveComponent.FilePath"), PDRes.GetPropertyDescription("CameraArchiveComponent.FilePath"), 8);
            // RelativePathToImage uses the PathToImage resource key, without the Relative prefix.
            AddPropertyDescription("CameraArchiveComponent", "RelativePathToImage", PDRes.GetPropertyName("CameraArchiveComponent.PathToImage"), PDRes.GetPropertyDescription("CameraArchiveComponent.PathToImage"), 0);
            AddPropertyDescription("CameraArchiveComponent", "User", PDRes.GetPropertyName("CameraArchiveComponent.User"), PDRes.GetPropertyDescription("CameraArchiveComponent.User"), 0);
            AddPropertyDescription("CameraArchiveComponent", "Password", PDRes.GetPropertyName("CameraArchiveComponent.Password"), PDRes.GetPropertyDescription("CameraArchiveComponent.Password"), 0);
            AddPropertyDescription("CameraArchiveComponent", "DirectUrl", PDRes.GetPropertyName("CameraArchiveComponent.DirectUrl"), PDRes.GetPropertyDescription("CameraArchiveComponent.DirectUrl"), 0);
            AddPropertyDescription("CameraArchiveComponent", "IsHttps", PDRes.GetPropertyName("CameraArchiveComponent.IsHttps"), PDRes.GetPropertyDescription("CameraArchiveComponent.IsHttps"), 0);
            AddPropertyDescription("CameraArchiveComponent", "PublishImages", PDRes.GetPropertyName("CameraArchiveComponent.PublishImages"), PDRes.GetPropertyDescription("CameraArchiveComponent.PublishImages"), 0);
            AddPropertyDescription("CameraArchiveComponent", "UserDefinedConnection", PDRes.GetPropertyName("CameraArchiveComponent.UserDefinedConnection"), PDRes.GetPropertyDescription("CameraArchiveComponent.UserDefinedConnection"), 0);
            AddPropertyDescription("CameraArchiveComponent", "UserPublishUrlBase", PDRes.GetPropertyName("CameraArchiveComponent.UserPublishUrlBase"), PDRes.GetPropertyDescription("CameraArchiveComponent.UserPublishUrlBase"), 0);
            AddPropertyDescription("CameraArchiveComponent", "UseUserDefinedConnection", PDRes.GetPropertyName("CameraArchiveComponent.UseUserDefinedConnection"), PDRes.GetPropertyDescription("CameraArchiveComponent.UseUserDefinedConnection"), 0);
            AddPropertyDescription("CameraArchiveComponent", "UseTimestampsOnUserDefinedFtpConnection", PDRes.GetPropertyName("CameraArchiveComponent.UseTimestampsOnUserDefinedFtpConnection"), PDRes.GetPropertyDescription("CameraArchiveComponent.UseTimestampsOnUserDefinedFtpConnection"), 0);


            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();
            // AutoIncrementID is not described above; this call only files it under Component.
            AddToSortOrder(PGRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");

            // Connection entries come first: IsHttps is moved to the top and User and Password are
            // pulled up beside Port, ahead of the three timing values.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "IsHttps");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Ip Address");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Port");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "User");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Password");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Cycle Time");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Delay Time");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Repeat Time");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "Configuration File");
            // RelativePathToImage sits directly after Configuration File, the property that names
            // it as dependent, and before FilePath, though it was registered after FilePath.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "RelativePathToImage");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "FilePath");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "DirectUrl");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "PublishImages");
            // UseUserDefinedConnection precedes UserDefinedConnection, the entry that
            // CameraArchivePropertyEditorInfos gives an FTP endpoint editor.
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "UseUserDefinedConnection");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "UserDefinedConnection");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "UseTimestampsOnUserDefinedFtpConnection");
            AddToSortOrder(PGRes.SETTINGS_CATEGORY_NAME, "UserPublishUrlBase");
        }
    }
}
