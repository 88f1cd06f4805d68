/*
 * Ties the look-up editor's SeparatorChar property to the separator editor descriptor type from
 * the FileLogger editors.
 */
using System;
using Sydefen.Editors;
using Sydefen.ClassProvider.DeviceDescription;

namespace Sydefen.ComponentProvider.Descriptions.LookUpEditorOrg
{
    public class LookUpEditorOrgEditorInfos
    {
        public static void InitPropertyEditorInfos()
        {
            // Separator Char
            EditorsProvider.Singleton.RegisterEditorDescriptor("LookUpEditorOrgComponent.SeparatorChar", typeof(Sydefen.Editors.FileLogger.EditorDescriptorFileLoggerSeparator));
        }
    }
}
