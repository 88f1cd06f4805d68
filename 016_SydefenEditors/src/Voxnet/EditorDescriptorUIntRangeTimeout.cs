/*
 * Restricts an integer range editor to 1 through 10. The bounds are assigned before the base
 * Initialize runs, so any use of them inside it already sees these limits.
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
using DevExpress.XtraEditors.Mask;

namespace Sydefen.Editors.Voxnet
{
    public class EditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange
    {

        protected override void Initialize(Type AType, object value, object data)
        {
            // The lower bound of 1 rules out zero, and the upper bound is 10.
            m_MinValue = 1;
            m_MaxValue = 10;
            base.Initialize(AType, value, data);
        }
    }
}
