/*
 * Restricts an integer-range editor to 0 through 255 by setting both bounds before the base class
 * initializes with them.
 */
using Sydefen.Definitions;
using System;

namespace Sydefen.Editors.Weather
{
    public class EditorDescriptorUIntMapTileIndex : EditorDescriptorIntRange
    {        
        protected override void Initialize(Type AType, object value, object data)
        {            
            m_MinValue = 0;
            m_MaxValue = 255;
            base.Initialize(AType, value, data);
        }
    }
}
