/*
 * Registers the editors for the two MakroPanelComponent properties, Channels and Pwd, with
 * EditorsProvider.Singleton under "ComponentType.Property" keys.
 */
using Sydefen.Editors;
using Sydefen.Editors.AuthForm;
using Sydefen.Editors.MakroPanel;


namespace Sydefen.ComponentProvider.Descriptions.MakroPanel
{
    public class MakroPanelPropertyEditorIInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Register MakroPanelComponent editors

            EditorsProvider.Singleton.RegisterEditorDescriptor("MakroPanelComponent.Channels",
                typeof(MakroPanelChannelEditorDescriptor),
                null);

            // PwdChangeEditorDescriptor comes from the Sydefen.Editors.AuthForm namespace imported
            // above, not from the MakroPanel editors.
            EditorsProvider.Singleton.RegisterEditorDescriptor("MakroPanelComponent.Pwd",
                                                    typeof(PwdChangeEditorDescriptor),
                                                    null);
        }
    }
}
