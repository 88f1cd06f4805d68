/*
 * Holds two editor descriptors. ColorShowModeEnumDescriptor offers two localized names for the
 * color show modes, with English defaults replaced from the shared editor resources.
 * EditorDescriptorIntRangeStartColorIndex limits an integer to the range 1 to 10.
 */
using System;
using System.Resources;

namespace Sydefen.Editors.ColorShowEditor
{
    public class ColorShowModeEnumDescriptor : EditorDescriptorEnum
    {
        private static string RGBMode;
        private static string RGBWMode;
        
        static ColorShowModeEnumDescriptor()
        {
            RGBMode = "RGB Mode";
            RGBWMode = "RGB-W Mode";
          
            InitStaticStrings();
        }
        
        private static void InitStaticStrings()
        {
            ResourceManager rs = new ResourceManager("Sydefen.Resources.Sydefen.Shared.Editors", Resources.ResUtil.GetAssembly());
        
            // The English defaults are passed by ref as the starting values.
            Sydefen.Definitions.ResXHelper.GetString(rs, "RGBMode", ref RGBMode);
            Sydefen.Definitions.ResXHelper.GetString(rs, "RGBWMode", ref RGBWMode);
        }
        
        protected override void Initialize(Type AType, object value, object data)
        {
            // Names supplied by the caller take precedence over the two mode names.
            if (data == null)
                data = new string[] {RGBMode, RGBWMode};
        
            base.Initialize(AType, value, data);
            SystemEditorPriority = false;
        }
    }
    
    public class EditorDescriptorIntRangeStartColorIndex : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are set before base.Initialize runs, so they are already in place during
            // it.
            m_MinValue = 1;
            m_MaxValue = 10;
            base.Initialize(AType, value, data);
        }
    }
}
