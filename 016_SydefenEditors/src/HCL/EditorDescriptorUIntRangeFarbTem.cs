/*
 * Integer range editor descriptor that sets its bounds to 1000 and 8000 before calling the base
 * range editor's Initialize.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using Sydefen.Editors.HCL;
using Sydefen.Definitions.HCL;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using System.Resources;
using Sydefen.Resources;


namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorFarbTem
    public class EditorDescriptorUIntRangeFarbTem : EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            // Bounds are assigned ahead of base.Initialize, so they are already in place while it
            // runs.
            m_MinValue = 1000;
            m_MaxValue = 8000;
            base.Initialize(AType, value, data);
        }
    }
    #endregion
}
