/*
 * Restricts the inherited integer range editor to 0 through 10 for the state request interval,
 * setting both bounds before the base initialization runs.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;

namespace Sydefen.Editors.Dali
{
    public class EditorDescriptorUIntRangeStateRequestInterval : EditorDescriptorIntRange
    { 
        protected override void Initialize(Type AType, object value, object data)
        {
            // StateRequestInterval (0-10s)
            m_MinValue = 0;
            m_MaxValue = 10;

            base.Initialize(AType, value, data);
        }
    }
}
