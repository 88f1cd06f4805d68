/*
 * Limits the integer range editor to 0 through 600, setting both bounds before base.Initialize
 * runs so they are already in place.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using System.Windows.Forms;

namespace Sydefen.Editors.ZWave
{
    public class EditorDescriptorUIntRangeUpdateInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 600;
            base.Initialize(AType, value, data);
        }
    }
}
