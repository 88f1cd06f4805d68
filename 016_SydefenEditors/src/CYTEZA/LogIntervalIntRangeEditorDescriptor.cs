/*
 * Sets up an integer-range grid editor with bounds 5 to 10.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using System;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;

namespace Sydefen.Editors.CYTEZA
{
    public class LogIntervalIntRangeEditorDescriptor : EditorDescriptorIntRange 
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are assigned before base.Initialize, so they are already in place when it
            // runs.
            m_MinValue = 5;
            m_MaxValue = 10;
            base.Initialize(AType, value, data);
        }
    }
}
