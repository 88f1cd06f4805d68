/*
 * Restricts the inherited integer range editor to 20 through 500 for the state request delay,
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
    public class EditorDescriptorUIntRangeStateRequestDelay : EditorDescriptorIntRange
    { 
        protected override void Initialize(Type AType, object value, object data)
        {
            // StateRequestDelay 20-500 ms
            m_MinValue = 20;
            m_MaxValue = 500;

            base.Initialize(AType, value, data);
        }
    }
}
