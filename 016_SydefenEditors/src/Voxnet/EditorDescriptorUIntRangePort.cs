/*
 * Restricts an integer range editor to 1 through 65535, the span of a nonzero unsigned 16-bit
 * value. The bounds are set before the base Initialize runs, so any use of them there sees these
 * limits.
 */
using System;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.ViewInfo;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Runtime.CompilerServices;
using Sydefen.Definitions;
using System.Windows.Forms;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Voxnet
{
    public class EditorDescriptorUIntRangePort : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            // Both bounds are set before the base call below.
            m_MinValue = 1;
            m_MaxValue = 65535;
            base.Initialize(AType, value, data);
        }
    }
}
