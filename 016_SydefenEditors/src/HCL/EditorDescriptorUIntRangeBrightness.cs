/*
 * Integer range editor descriptor that fixes the allowed range at 10 to 100 before the base range
 * editor initializes.
 */
using System;
using DevExpress.XtraEditors;
using Sydefen.Definitions;

namespace Sydefen.Editors.HCL
{
    #region EditorDescriptorBrightness

     public class EditorDescriptorUIntRangeBrightness : EditorDescriptorIntRange
     {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 10;
            m_MaxValue = 100;
            base.Initialize(AType, value, data);
        }
     }
     #endregion
}
