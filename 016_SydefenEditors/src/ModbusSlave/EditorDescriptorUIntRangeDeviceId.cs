/*
 * Restricts a device id editor to 0 through 255 by setting the inherited bounds before the base
 * range editor initializes.
 */
using System;
using Sydefen.Definitions;

namespace Sydefen.Editors.ModbusSlave
{
    public class EditorDescriptorUIntRangeDeviceId : Sydefen.Editors.EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 255;
            base.Initialize(AType, value, data);
        }
    }
}
