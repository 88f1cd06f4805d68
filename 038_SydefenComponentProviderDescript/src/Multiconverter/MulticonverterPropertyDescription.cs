/*
 * Describes the MulticonverterComponent properties and binds editors to four of them. The input
 * and output entry lists, parser code, Pwd and RestoreNet are added after the base setup.
 * SortProperties then places all five under settings. MulticonverterPropertyEditorInfos separately
 * registers one editor descriptor per key, built from the component type name and the property
 * name.
 */
using Sydefen.ComponentProvider.Multiconverter.Components;
using Sydefen.Definitions;
using Sydefen.Definitions.Actor.TypeRef;
using Sydefen.Editors;
using Sydefen.Editors.Multiconverter;
using Sydefen.Editors.CodeEditor;
using Sydefen.Resources.PropertyGroup;

using Sydefen.Editors.AuthForm;

namespace Sydefen.ComponentProvider.Descriptions.Multiconverter
{
    public class MulticonverterPropertyDescriptions : ComponentTypePropertyDescriptions
    {
        public override void InitPropertyDescriptions()
        {
            base.InitPropertyDescriptions();

            // Every flagged property here also gets an editor descriptor below: the two lists with
            // CollectionEditor and ParserCodeData with CodeEditor.
            AddPropertyDescription("MulticonverterComponent", "MulticonverterInputEntryList", PDRes.GetPropertyName("MulticonverterComponent.MulticonverterInputEntryList"), PDRes.GetPropertyDescription("MulticonverterComponent.MulticonverterInputEntryList"), PropertyDescriptionFlags.CollectionEditor);
            AddPropertyDescription("MulticonverterComponent", "ParserCodeData", PDRes.GetPropertyName("MulticonverterComponent.ParserCodeData"), PDRes.GetPropertyDescription("MulticonverterComponent.ParserCodeData"), PropertyDescriptionFlags.CodeEditor);
            AddPropertyDescription("MulticonverterComponent", "MulticonverterOutputEntryList", PDRes.GetPropertyName("MulticonverterComponent.MulticonverterOutputEntryList"), PDRes.GetPropertyDescription("MulticonverterComponent.MulticonverterOutputEntryList"), PropertyDescriptionFlags.CollectionEditor);

            // Pwd is flagged Password and is paired with PwdChangeEditorDescriptor from the
            // AuthForm editors.
            AddPropertyDescription("MulticonverterComponent", "Pwd", PDRes.GetPropertyName("MulticonverterComponent.Pwd"), PDRes.GetPropertyDescription("MulticonverterComponent.Pwd"), PropertyDescriptionFlags.Password);

            // RestoreNet has no flag and no editor registration.
            AddPropertyDescription("MulticonverterComponent", "RestoreNet", PDRes.GetPropertyName("MulticonverterComponent.RestoreNet"), PDRes.GetPropertyDescription("MulticonverterComponent.RestoreNet"));
            

            SortProperties();
        }

        private void SortProperties()
        {
            AddBasicProperties();

            // The sort order puts the output list before ParserCodeData, whereas the descriptions
            // add ParserCodeData between the two lists.
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MulticonverterInputEntryList");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "MulticonverterOutputEntryList");
            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "ParserCodeData");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "Pwd");

            AddToSortOrder(PropertyGroupRes.SETTINGS_CATEGORY_NAME, "RestoreNet");
            
        }
    }

    public class MulticonverterPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Keys must match the type and property names in the descriptions exactly. RestoreNet
            // is the only described property without a key here.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MulticonverterComponent.MulticonverterInputEntryList", typeof(MulticonverterInputEntryListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MulticonverterComponent.MulticonverterOutputEntryList", typeof(MulticonverterOutputEntryListEditorDescriptor));
            EditorsProvider.Singleton.RegisterEditorDescriptor("MulticonverterComponent.ParserCodeData", typeof(MulticonverterCodeEditorDescriptor));

            EditorsProvider.Singleton.RegisterEditorDescriptor("MulticonverterComponent.Pwd", typeof(PwdChangeEditorDescriptor));

        }
    }
}
