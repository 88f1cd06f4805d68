using Sydefen.Editors;
using Sydefen.Editors.BoseSoundTouch;

namespace Sydefen.ComponentProvider.Descriptions.BoseSoundTouch
{
    /// <summary>
    /// Registers the special editors for the speaker component's settings. Every other setting of
    /// the component is left to whatever default editor the provider picks.
    /// </summary>
    public class BoseSoundTouchPropertyEditorInfos
    {
        #region Static
        /// <summary>
        /// Initialisiert die eigentlichen Editoren von den Properties
        /// Diese initialisierungen sind vom PropertyGroups getrennt, da Komponenten keine Gruppen haben BZW. die Properties gleichen Typs die selbe Gruppe haben 
        /// Es jedoch bei selben Typen verschiedene Editoren unterschiedliche Referenzen haben kannst, der einzig richtige Editor kann nur aus dem Kontext der Komponenten geholt werden.
        /// </summary>
        public static void InitPropertyEditorInfos()
        {
            //Settings
            EditorsProvider.Singleton.RegisterEditorDescriptor("BoseSoundTouchComponent.CyclicStatusUpdateDelay", typeof(EditorDescriptorUIntRangeCyclicUpdate), null);
        }
        #endregion
    }
}
