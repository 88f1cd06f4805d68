/*
 * Restricts the inherited integer range editor to 60 through 3600 for the delay between group
 * switches, setting both bounds before the base initialization runs.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;

namespace Sydefen.Editors.Dali
{
    public class EditorDescriptorUIntRangeDelayGroups : EditorDescriptorIntRange
    {    
        protected override void Initialize(Type AType, object value, object data)
        {
            // Delay zwischen Gruppenschaltungen 60s - 3.600s (1h)
            m_MinValue = 60;
            m_MaxValue = 3600;

            base.Initialize(AType, value, data);
        }
    }
}
