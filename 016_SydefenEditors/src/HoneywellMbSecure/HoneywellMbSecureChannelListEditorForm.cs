using System;
using System.Windows.Forms;
using Sydefen.Definitions.HoneywellMbSecure;

namespace Sydefen.Editors.HoneywellMbSecure
{
    /// <summary>
    /// Dialog of the MB-Secure channels: the name, the object's ID, owner, class name and type,
    /// its address parts and point IDs.
    /// </summary>
    public class HoneywellMbSecureChannelListEditorForm : ChannelGridEditorForm<HoneywellMbSecureChannelList, HoneywellMbSecureChannel>
    {
        public HoneywellMbSecureChannelListEditorForm()
            : base("Honeywell MB-Secure")
        {
            AddColumn(new DataGridViewTextBoxColumn(), "ObjectID", "Object ID");
            AddColumn(new DataGridViewTextBoxColumn(), "Owner", "Owner");
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ClassNames)), ValueType = typeof(ClassNames) }, "ClassName", "Class");
            AddColumn(new DataGridViewComboBoxColumn { DataSource = Enum.GetValues(typeof(ClassTypes)), ValueType = typeof(ClassTypes) }, "ClassType", "Type");
            AddColumn(new DataGridViewTextBoxColumn(), "AP1", "AP1");
            AddColumn(new DataGridViewTextBoxColumn(), "AP2", "AP2");
            AddColumn(new DataGridViewTextBoxColumn(), "PointId", "Point ID");
            AddColumn(new DataGridViewTextBoxColumn(), "PointId2", "Point ID 2");
        }
    }
}
