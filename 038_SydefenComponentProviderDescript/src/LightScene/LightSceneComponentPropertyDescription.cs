/*
 * Registers the property descriptions of LightSceneComponent and the editor types used for two of
 * its properties. InitPropertyDescriptions first runs the base setup. It then adds one description
 * per property, taking the display name and description from PDRes under a LightScene resource
 * key, and finally calls SortProperties to give the category placements. The static
 * InitPropertyEditorInfos is independent of that path: it registers editor descriptors with the
 * EditorsProvider singleton under keys written as type name, dot, property name.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.Actor.TypeRef;

using Sydefen.Editors;
using Sydefen.Editors.LightScene;

using Sydefen.ComponentProvider.LightScene.Components;
using Sydefen.Resources.PropertyGroup;

namespace Sydefen.ComponentProvider.Descriptions.LightScene
{
    /// <summary>
    /// Uses the AddPropertyDescription, AddBasicProperties and AddToSortOrder helpers of its base
    /// type and declares no fields of its own.
    /// </summary>
    public class LightSceneComponentPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            // The base setup runs before any LightScene entry is added, and SortProperties at the
            // end runs after all of them.
            base.InitPropertyDescriptions();

            // Channels is the only property in this class given flags, combined with a bitwise OR.
            // The editor registered for LightSceneComponent.Channels in InitPropertyEditorInfos
            // belongs to this entry.
            AddPropertyDescription("LightSceneComponent", "Channels", PDRes.GetPropertyName("LightScene.Channels"),
                                                                            PDRes.GetPropertyDescription("LightScene.Channels"),
                                                                            PropertyDescriptionFlags.CollectionEditor | PropertyDescriptionFlags.ResizableEditor);

            AddPropertyDescription("LightSceneComponent", "SendDelay", PDRes.GetPropertyName("LightScene.SendDelay"),
                                                                            PDRes.GetPropertyDescription("LightScene.SendDelay"));

            // The property ImportFromSydefen1 uses the resource key ImportSydefen1; the editor
            // registration below uses the property name, not the resource key.
            AddPropertyDescription("LightSceneComponent", "ImportFromSydefen1", PDRes.GetPropertyName("LightScene.ImportSydefen1"),
                                                                           PDRes.GetPropertyDescription("LightScene.ImportSydefen1"));

            AddPropertyDescription("LightSceneComponent", "TriggerXmlExportOnChange", PDRes.GetPropertyName("LightScene.TriggerXmlExportOnChange"),
                                                                            PDRes.GetPropertyDescription("LightScene.TriggerXmlExportOnChange"));

            // Save and recall come as two pairs, SaveScene000/RecallScene000 and
            // SaveSceneXXX/RecallSceneXXX, each reading the resource key of the same name.
            AddPropertyDescription("LightSceneComponent", "SaveScene000", PDRes.GetPropertyName("LightScene.SaveScene000"),
                                                                            PDRes.GetPropertyDescription("LightScene.SaveScene000"));

            AddPropertyDescription("LightSceneComponent", "RecallScene000", PDRes.GetPropertyName("LightScene.RecallScene000"),
                                                                            PDRes.GetPropertyDescription("LightScene.RecallScene000"));

            AddPropertyDescription("LightSceneComponent", "SaveSceneXXX", PDRes.GetPropertyName("LightScene.SaveSceneXXX"),
                                                                            PDRes.GetPropertyDescription("LightScene.SaveSceneXXX"));

            AddPropertyDescription("LightSceneComponent", "RecallSceneXXX", PDRes.GetPropertyName("LightScene.RecallSceneXXX"),
                                                                            PDRes.GetPropertyDescription("LightScene.RecallSceneXXX"));

            AddPropertyDescription("LightSceneComponent", "LightSceneEditor", PDRes.GetPropertyName("LightScene.LightSceneEditor"),
                                                                            PDRes.GetPropertyDescription("LightScene.LightSceneEditor"));

            AddPropertyDescription("LightSceneComponent", "SaveName", PDRes.GetPropertyName("LightScene.SaveName"),
                                                                            PDRes.GetPropertyDescription("LightScene.SaveName"));

            // These two property names carry a LightScene_ prefix that their resource keys lack:
            // LightScene_CurrentSceneNumber reads LightScene.SceneNumber and
            // LightScene_CurrentSceneName reads LightScene.SceneName.
            AddPropertyDescription("LightSceneComponent", "LightScene_CurrentSceneNumber", PDRes.GetPropertyName("LightScene.SceneNumber"),
                                                                            PDRes.GetPropertyDescription("LightScene.SceneNumber"));

            AddPropertyDescription("LightSceneComponent", "LightScene_CurrentSceneName", PDRes.GetPropertyName("LightScene.SceneName"),
                                                                            PDRes.GetPropertyDescription("LightScene.SceneName"));

            AddPropertyDescription("LightSceneComponent", "SceneWasChanged", PDRes.GetPropertyName("LightScene.SceneWasChanged"),
                                                                          PDRes.GetPropertyDescription("LightScene.SceneWasChanged"));

            AddPropertyDescription("LightSceneComponent", "ExportXmlTrigger", PDRes.GetPropertyName("LightScene.ExportXmlTrigger"),
                                                                          PDRes.GetPropertyDescription("LightScene.ExportXmlTrigger"));

            AddPropertyDescription("LightSceneComponent", "ExportXml", PDRes.GetPropertyName("LightScene.ExportXml"),
                                                                           PDRes.GetPropertyDescription("LightScene.ExportXml"));

            AddPropertyDescription("LightSceneComponent", "ImportXml", PDRes.GetPropertyName("LightScene.ImportXml"),
                                                                           PDRes.GetPropertyDescription("LightScene.ImportXml"));
            // Runs after every description above has been added.
            this.SortProperties();
        }

        /// <summary>
        /// Places four properties, in the order called: AutoIncrementID under the component
        /// category and three properties under settings. The other described properties get no
        /// AddToSortOrder call here.
        /// </summary>
        private void SortProperties()
        {
            AddBasicProperties();
            // AutoIncrementID is placed here without being described in this class.
            AddToSortOrder(PropertyGroupRes.COMPONENT_CATEGORY_NAME, "AutoIncrementID");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Channels");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "SendDelay");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "TriggerXmlExportOnChange");
        }
    }

    /// <summary>
    /// InitPropertyEditorInfos is static and must be called separately, because
    /// InitPropertyDescriptions does not call it.
    /// </summary>
    public class LightScenePropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Each key repeats the type and property names passed to AddPropertyDescription, so
            // renaming a property means editing both strings.
            EditorsProvider.Singleton.RegisterEditorDescriptor("LightSceneComponent.Channels", typeof(LightSceneEntryListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("LightSceneComponent.ImportFromSydefen1", typeof(LightSceneImportSydefen1ScenesEditorDescriptor));

        }
    }
}
