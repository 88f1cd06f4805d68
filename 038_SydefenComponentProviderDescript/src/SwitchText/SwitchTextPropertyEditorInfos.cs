/*
 * Registers TextListEditorDescriptor with EditorsProvider under "SwitchTextComponent.TextList",
 * the component and property names that SwitchTextComponentPropertyDescriptions describes and
 * sorts into the settings category.
 */
using Sydefen.ComponentProvider;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.SwitchText;

namespace Sydefen.ComponentProvider.Descriptions.SwitchText
{
    public class SwitchTextPropertyEditorInfos
    {
        #region Initialisierung PropertyEditorInformations
        public static void InitPropertyEditorInfos()
        {
            EditorsProvider.Singleton.RegisterEditorDescriptor("SwitchTextComponent.TextList", typeof(TextListEditorDescriptor), null);
        }
        #endregion
    }
}
