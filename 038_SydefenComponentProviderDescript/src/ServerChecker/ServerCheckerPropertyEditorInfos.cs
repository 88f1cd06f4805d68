namespace Sydefen.ComponentProvider.Descriptions.ServerChecker
{
	using Sydefen.Editors;
	using Sydefen.Editors.ServerChecker;

    /// <summary>
    ///     Editors for the properties of the ServerCheckerComponent.
    /// </summary>
    public class ServerCheckerPropertyEditorInfos {
        /// <summary>
        ///     Initializes the property editor infos of the ServerCheckerComponent.
        /// </summary>
        public static void InitPropertyEditorInfos() {
            // The key must match the Channels property described for ServerCheckerComponent.
            EditorsProvider.Singleton.RegisterEditorDescriptor("ServerCheckerComponent.Channels",
                typeof(EditorDescriptorConnections));
        }
    }
}
