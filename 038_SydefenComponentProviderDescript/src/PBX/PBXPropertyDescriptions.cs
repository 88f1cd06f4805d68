/*
 * Describes six PBXComponent properties with text from PBXDescriptions.PDRes, where each key is
 * "PBXComponent." followed by the property name. It then places three of them in the settings
 * category. The base setup runs before the additions, and sorting runs last.
 */
using Sydefen.ComponentProvider.Descriptions;
using Sydefen.DescriptionsLanguage;
using Sydefen.Editors.PBX;
using Sydefen.Editors;

namespace Sydefen.ComponentProvider.Descriptions.PBX
{
    public class PBXPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions( )
        {
            base.InitPropertyDescriptions( );
            
            AddPropertyDescription( "PBXComponent", "Activate", 
                PBXDescriptions.PDRes.GetPropertyName( "PBXComponent.Activate"), PBXDescriptions.PDRes.GetPropertyDescription( "PBXComponent.Activate" ) );
            AddPropertyDescription( "PBXComponent", "Port", 
                PBXDescriptions.PDRes.GetPropertyName("PBXComponent.Port"), PBXDescriptions.PDRes.GetPropertyDescription( "PBXComponent.Port" ) );
            AddPropertyDescription( "PBXComponent", "UserAccountList",
                PBXDescriptions.PDRes.GetPropertyName("PBXComponent.UserAccountList"), PBXDescriptions.PDRes.GetPropertyDescription("PBXComponent.UserAccountList") );
            // The property names mix "SP" and "Sp" prefixes, as in SPOutPBXMessages and
            // SpInStartPBX. They are plain strings, so the casing must be kept exactly as written
            // wherever a name is reused.
            AddPropertyDescription("PBXComponent", "SPOutPBXMessages",
                PBXDescriptions.PDRes.GetPropertyName("PBXComponent.SPOutPBXMessages"), PBXDescriptions.PDRes.GetPropertyDescription("PBXComponent.SPOutPBXMessages"));
            AddPropertyDescription("PBXComponent", "SpInStartPBX",
                PBXDescriptions.PDRes.GetPropertyName("PBXComponent.SpInStartPBX"), PBXDescriptions.PDRes.GetPropertyDescription("PBXComponent.SpInStartPBX"));
            AddPropertyDescription("PBXComponent", "SpInImportAccounts", 
                PBXDescriptions.PDRes.GetPropertyName("PBXComponent.SpInImportAccounts"), PBXDescriptions.PDRes.GetPropertyDescription("PBXComponent.SpInImportAccounts"));         

            SortProperties( );
        }
        private void SortProperties()
        {
            // The settings order is UserAccountList, then Activate, then Port, which differs from
            // the description order. The other three properties get no sort entry here.
            AddBasicProperties();

            this.AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "UserAccountList" );
            this.AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Activate" );
            this.AddToSortOrder( Sydefen.Resources.PropertyGroup.PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Port" );           
        }
    }
}
