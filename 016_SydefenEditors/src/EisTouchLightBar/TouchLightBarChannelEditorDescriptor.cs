using Sydefen.Definitions.EisTouchLightBar;

namespace Sydefen.Editors.EisTouchLightBar
{
    /// <summary>
    /// Property-grid editor of the light bar controller's channels (EisTouchLightBarController.Channels).
    /// </summary>
    public class TouchLightBarChannelEditorDescriptor : ChannelGridEditorDescriptor<TouchLightBarChannelList, TouchLightBarChannel, TouchLightBarChannelEditorForm>
    {
    }
}
