/*
 * Limits a frames-per-second integer editor to 0 through 20 by presetting the bounds of the
 * inherited range descriptor.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.MJpegDecoder
{
    public class EditorDescriptorUIntRangeFramesPerSecond : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {
            // The bounds are assigned before base.Initialize runs.
            m_MinValue = 0;
            m_MaxValue = 20;
            base.Initialize(AType, value, data);
        }
    }
}
