namespace Sydefen.ComponentProvider.Descriptions.RichText
{
	using Sydefen.Editors.RichText;

	/// <summary>
	///     Editors for the properties of the RichTextComponent.
	/// </summary>
	public class RichTextPropertyEditorInfos
    {
        /// <summary>
        ///     Initializes the property editor infos of the RichTextComponent.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // The key must match a property of that exact name on RichTextComponent; only this one
            // property gets a custom editor here.
            Editors.EditorsProvider.Singleton.RegisterEditorDescriptor("RichTextComponent.PropertySendTrigger", typeof(RichTextSendTriggerEditorDescriptor));
        }
    }
}
