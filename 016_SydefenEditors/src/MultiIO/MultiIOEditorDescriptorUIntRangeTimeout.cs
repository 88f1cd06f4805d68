using System;
using Sydefen.Utils;
using Sydefen.Definitions;
using Sydefen.Definitions.MultiIO;
using DevExpress.XtraEditors.Repository ;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.MultiIO
{
    /// <summary>
    /// This class is a property editor for a timeout parameter of a <see cref="MultiIOClientItem "></see> entry. 
    /// </summary>
    public class MultiIOEditorDescriptorUIntRangeTimeout : EditorDescriptorIntRange 
    {
        /// <summary>
        /// Accepts timeouts from 0 to 5000. The bounds are assigned before base.Initialize runs.
        /// </summary>
        protected override void Initialize(System.Type AType, object value, object data)
        {
            m_MinValue = 0;
            m_MaxValue = 5000;
            base.Initialize(AType, value, data);
        }

    }
}
