/*
 * Supplies an enum editor whose two default items, local time and system time, get display names
 * localized once from the shared editors resources when the type is first used.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors
{
    public class EditorDescriptorDateTimeTypeEnum : EditorDescriptorEnum
    {
        static string EDDTTE_LOCALTIME_NAME = "Lokalzeit";
        static string EDDTTE_SYSTEMTIME_NAME = "Systemzeit";
        private static void InitStaticStrings()
        {
            System.Resources.ResourceManager resource = new System.Resources.ResourceManager(
                "Sydefen.Resources.Sydefen.Shared.Editors", Sydefen.Resources.ResUtil.GetAssembly());

            ResXHelper.GetString(resource, "EDDTTE_LOCALTIME_NAME", ref EDDTTE_LOCALTIME_NAME);
            ResXHelper.GetString(resource, "EDDTTE_SYSTEMTIME_NAME", ref EDDTTE_SYSTEMTIME_NAME);
        }

        static EditorDescriptorDateTimeTypeEnum ()
        {
            InitStaticStrings();
        }

        protected override void Initialize(Type AType, object value, object data)
        {
            // Only a null list is replaced, in this order; any data the caller supplies goes to
            // the base editor untouched.
            if (data == null) {
                data = new string[] { EDDTTE_LOCALTIME_NAME, EDDTTE_SYSTEMTIME_NAME };
            }
            base.Initialize(AType, value, data);
        }
    }
}
