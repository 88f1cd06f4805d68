using Sydefen.ComponentProvider.Descriptions;
using Sydefen.ComponentProvider;
using Sydefen.Definitions;
using Sydefen.Editors;
using Sydefen.Editors.Salto;

namespace Sydefen.ComponentProvider.Descriptions.Salto
{
    /// <summary>
    /// Klasse mit der die zu den Eigenschaften der Salto Komponente passenden Editor Infos im EditorsProvider hinterlegt
    /// und mit Default-Property-Attributen versehen werden.
    /// </summary>
    public class SaltoPropertyEditorInfos
    {

        /// <summary>
        /// Hinterlegt bestimmte und veränderte Default Property Attributes im EditorsProvider
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            // Salto EditorDescriptors
            EditorsProvider.Singleton.RegisterEditorDescriptor("SaltoComponent.Entities", typeof(Sydefen.Editors.Salto.EditorDescriptorScanner));
            // Entities is edited through EditorDescriptorScanner from the Salto editor namespace,
            // a type with the same name as the EVIS scanner descriptor; the full namespace
            // prevents ambiguity.
            EditorsProvider.Singleton.RegisterEditorDescriptor("SaltoComponent.Connection", typeof(Sydefen.Editors.Salto.ConnectionEditorDescriptor));
        }
    }

}
