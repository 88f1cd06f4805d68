using Sydefen.Definitions;
using System;

namespace Sydefen.Editors
{
    public class EditorDescriptorHorzAlignmentEnum : EditorDescriptorEnum
    {
        static string EDHA_DEFAULT = "Standard";
        static string EDHA_LEFT = "Links";
        static string EDHA_CENTER = "Mitte";
        static string EDHA_RIGHT = "Rechts";

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resource = new System.Resources.ResourceManager(
                "Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());

            ResXHelper.GetString(resource, "EDHA_DEFAULT", ref EDHA_DEFAULT);
            ResXHelper.GetString(resource, "EDHA_LEFT", ref EDHA_LEFT);
            ResXHelper.GetString(resource, "EDHA_CENTER", ref EDHA_CENTER);
            ResXHelper.GetString(resource, "EDHA_RIGHT", ref EDHA_RIGHT);
        }

        static EditorDescriptorHorzAlignmentEnum ()
        {
            InitStaticStrings();
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Only a null list gets the four alignment names; any other data, even an empty array,
            // passes through unchanged.
            if (data == null) {
                data = new string[] { EDHA_DEFAULT, EDHA_LEFT, EDHA_CENTER, EDHA_RIGHT };
            }
            base.Initialize(AType, value, data);
        }
    }
}
