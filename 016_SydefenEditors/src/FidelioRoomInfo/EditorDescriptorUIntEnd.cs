/*
 * Sets up the shared integer range editor to accept 0 to 24, storing both bounds before base
 * initialization runs.
 */
using System;
using Sydefen.Editors;

namespace Sydefen.Editors.FidelioRoomInfo
{
    public class EditorDescriptorUIntEnd : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            this.m_MinValue = 0;
            this.m_MaxValue = 24;
            base.Initialize(AType, value, data);
        }

    }
}
