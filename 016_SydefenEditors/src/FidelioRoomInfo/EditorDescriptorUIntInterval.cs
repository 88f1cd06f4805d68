/*
 * Sets up the shared integer range editor to accept 1 to 1440, storing both bounds before base
 * initialization runs.
 */
using System;
using Sydefen.Editors;

namespace Sydefen.Editors.FidelioRoomInfo
{
    public class EditorDescriptorUIntInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            this.m_MinValue = 1;
            this.m_MaxValue = 1440;
            base.Initialize(AType, value, data);
        }
    }
}
