/*
 * Gives an enum-style editor four direction labels: bottom to top, top to bottom, left to right
 * and right to left. The static constructor runs once per type, before first use. It passes each
 * English default by ref to ResXHelper.GetString, together with the shared editors resource set,
 * so a localized label can replace it. Initialize uses these labels whenever the caller supplies
 * no data.
 */
using System;
using System.Text;
using System.Resources;

namespace Sydefen.Editors.LinearGauge
{
    public class LinearGaugeStylePropertyEditor : EditorDescriptorEnum
    {
        private static string BOTTOM_TO_TOP = "Bottom to Top";
        private static string TOP_TO_BOTTOM = "Top to Bottom";
        private static string LEFT_TO_RIGHT = "Left to Right";
        private static string RIGHT_TO_LEFT = "Right to Left";

        private static void InitStaticStrings()
        {
            ResourceManager resMan = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());
            Definitions.ResXHelper.GetString(resMan, "BOTTOM_TO_TOP", ref BOTTOM_TO_TOP);
            Definitions.ResXHelper.GetString(resMan, "TOP_TO_BOTTOM", ref TOP_TO_BOTTOM);
            Definitions.ResXHelper.GetString(resMan, "LEFT_TO_RIGHT", ref LEFT_TO_RIGHT);
            Definitions.ResXHelper.GetString(resMan, "RIGHT_TO_LEFT", ref RIGHT_TO_LEFT);
        }

        static LinearGaugeStylePropertyEditor()
        {
            InitStaticStrings();
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null)
            {
                // Data that the caller does supply is passed to the base class unchanged, with no
                // labels added.
                data = new string[] { BOTTOM_TO_TOP, TOP_TO_BOTTOM, LEFT_TO_RIGHT, RIGHT_TO_LEFT };
            }

            base.Initialize(AType, value, data);
        }
    }
}
