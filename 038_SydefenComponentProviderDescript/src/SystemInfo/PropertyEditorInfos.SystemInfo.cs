/*
 * Same editor registration entry point as the other components; its empty body registers no
 * editors.
 */
using Sydefen.Editors;
using Sydefen.ClassProvider.DeviceDescription;

namespace Sydefen.ComponentProvider.Descriptions.SystemInfo
{
    public class SystemInfoPropertyEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {

        }
    }
}
