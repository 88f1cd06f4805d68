/*
 * Narrows an inherited integer range editor to values from 5 through 60, with both bounds fixed in
 * code rather than taken from the value or data passed in.
 */
using System;
using Sydefen.Editors;
using Sydefen.Definitions;
using DevExpress.XtraEditors;
using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;

namespace Sydefen.Editors.PushNotificationSender
{
    public class EditorDescriptorUIntRangeCheckInterval : EditorDescriptorIntRange
    {
        protected override void Initialize(Type AType, object value, object data)
        {

            m_MinValue = 5;
            m_MaxValue = 60;

            base.Initialize(AType, value, data);

        }


    }
}
