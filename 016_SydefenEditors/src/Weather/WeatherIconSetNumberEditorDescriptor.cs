/*
 * Configures an integer-range editor that accepts 1 through 11 and does not apply edits
 * immediately, setting these fields before base initialization runs.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors.Weather
{
    public class WeatherIconSetNumberEditorDescriptor : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            ImmediateChange = false;
            m_MinValue = 1;
            m_MaxValue = 11;
            base.Initialize(AType, value, data);
        }
    }
}
