/*
 * Supplies an enum editor whose default choices are four backend names, localized once from the
 * shared editors resource set. The static constructor loads these strings before any instance
 * exists, and Initialize passes them to the base enum editor only when the caller gives no item
 * list.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors
{
    public class EditorDescriptorAvailableBackendsEnum : EditorDescriptorEnum
    {
        static string EDAB_FT12 = "FT12";
        static string EDAB_IGS = "IGS";
        static string EDAB_USB = "USB";
        static string EDAB_EIBNET = "KNXnet/IP";

        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resource = new System.Resources.ResourceManager(
                "Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());

            // Each field is passed by ref so the resource lookup can overwrite the built-in
            // default text with the localized one.
            ResXHelper.GetString(resource, "EDAB_FT12", ref EDAB_FT12);
            ResXHelper.GetString(resource, "EDAB_IGS", ref EDAB_IGS);
            ResXHelper.GetString(resource, "EDAB_USB", ref EDAB_USB);
            ResXHelper.GetString(resource, "EDAB_EIBNET", ref EDAB_EIBNET);
        }

        public EditorDescriptorAvailableBackendsEnum ()
            : base()
        {
        }

        static EditorDescriptorAvailableBackendsEnum ()
        {
            InitStaticStrings();
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            if (data == null) {
                data = new string[] { EDAB_FT12, EDAB_IGS, EDAB_USB, EDAB_EIBNET };
            }
            base.Initialize(AType, value, data);
        }
    }
}
