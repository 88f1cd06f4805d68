using System;

namespace Sydefen.Definitions.ColorShow
{
    /// <summary>
    /// What the colour show and its editor exchange: the component's state (sequence, colour shown,
    /// mode), or an action the editor asks for with its parameter.
    /// </summary>
    [Serializable]
    public class ColorShowToEditorData
    {
        public ColorShowDataSender Sender { get; set; }

        public ColorShowEditorActionRequests Action { get; set; }

        /// <summary>
        /// The action's argument (a ColorEntry, an index, a period, a switch state).
        /// </summary>
        public object ActionParameter { get; set; }

        public ColorShowData ColorShowData { get; set; }

        public ColorEntry CurrentShownColor { get; set; }

        public ColorShowMode ColorMode { get; set; }
    }
}
