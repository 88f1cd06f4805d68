/*
 * Links three FeigComponent properties to editor descriptor types by registering each type with
 * EditorsProvider.Singleton. Each key is "FeigComponent.<property>", matching the names in
 * FeigComponentPropertyDescriptions.
 */
using Sydefen.Editors; 
using Sydefen.Editors.Feig;

namespace Sydefen.ComponentProvider.Descriptions.Feig
{
    public class FeigPropertyEditorInfos
    {

        public static void InitPropertyEditorInfos()
        {

            EditorsProvider.Singleton.RegisterEditorDescriptor("FeigComponent.Scanner", typeof(EditorDescriptorScanner), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FeigComponent.Users", typeof(EditorDescriptorUser), null);
            EditorsProvider.Singleton.RegisterEditorDescriptor("FeigComponent.Groups", typeof(EditorDescriptorGroup), null);

        }

    }
}
