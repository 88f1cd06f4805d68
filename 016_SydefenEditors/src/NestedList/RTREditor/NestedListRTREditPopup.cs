using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Utils.WinForms;
using Sydefen.Definitions;
using Sydefen.Definitions.DataPoint;
using Sydefen.Editors.DataPoint;

namespace Sydefen.Editors.NestedList.RTREditor
{
    /// <summary>
    /// Edits the six values of an RTR profile: one row a value, each with the data point value
    /// editor as its drop-down, and OK and Cancel buttons.
    /// </summary>
    public partial class NestedListRTREditPopup : UserControl, INestedListEditPopup<NestedListRTRSettings>
    {
        public event CloseUpEventHandler ButtonClicked;

        private NestedListRTRSettings _EditValue = new NestedListRTRSettings();
        private readonly PopupContainerEdit[] _ValueEdits = new PopupContainerEdit[6];
        private static readonly string[] _Captions = { "Comfort on", "Comfort off", "Night on", "Night off", "Standby on", "Standby off" };

        public NestedListRTREditPopup()
        {
            this.Size = new Size(300, 40 + _Captions.Length * 26);
            for (int i = 0; i < _Captions.Length; i++)
            {
                this.Controls.Add(new Label { Text = _Captions[i], Location = new Point(8, 10 + i * 26), Size = new Size(100, 20) });
                _ValueEdits[i] = CreateValueEdit();
                _ValueEdits[i].Location = new Point(110, 8 + i * 26);
                _ValueEdits[i].Size = new Size(180, 20);
                this.Controls.Add(_ValueEdits[i]);
            }
            PopupButtons.Add(this, new EventHandler(btn_Ok_Click), new EventHandler(btnCancel_Click));
        }

        /// <summary>
        /// A value row: its drop-down is a DataPointValueEditorForm that gets the row's value on
        /// open and gives the edited value back on close, as RepositoryItemValueEditor does.
        /// </summary>
        private static PopupContainerEdit CreateValueEdit()
        {
            PopupContainerEdit edit = new PopupContainerEdit();
            DataPointValueEditorForm valueEditor = new DataPointValueEditorForm();
            valueEditor.Dock = DockStyle.Fill;
            PopupContainerControl pcc = new PopupContainerControl();
            pcc.Size = valueEditor.Size;
            pcc.Controls.Add(valueEditor);
            edit.Properties.PopupControl = pcc;
            edit.Properties.CloseOnLostFocus = true;
            edit.Properties.CloseOnOuterMouseClick = false;
            edit.Properties.QueryPopUp += delegate (object sender, System.ComponentModel.CancelEventArgs e)
            {
                valueEditor.OwnerEdit = edit;
                valueEditor.EditValue = edit.EditValue;
                e.Cancel = false;
            };
            edit.Properties.QueryResultValue += delegate (object sender, QueryResultValueEventArgs e)
            {
                e.Value = valueEditor.EditValue;
            };
            edit.Properties.QueryDisplayText += delegate (object sender, QueryDisplayTextEventArgs e)
            {
                e.DisplayText = e.EditValue != null ? e.EditValue.ToString() : string.Empty;
            };
            return edit;
        }

        /// <summary>
        /// Both getter and setter clone, so callers never hold the instance the rows write into.
        /// </summary>
        public NestedListRTRSettings EditValue
        {
            get
            {
                NestedListRTRSettings rtr = (NestedListRTRSettings)_EditValue.Clone();
                rtr.ComfortValueOn = _ValueEdits[0].EditValue as DataPointDataEdit;
                rtr.ComfortValueOff = _ValueEdits[1].EditValue as DataPointDataEdit;
                rtr.NightValueOn = _ValueEdits[2].EditValue as DataPointDataEdit;
                rtr.NightValueOff = _ValueEdits[3].EditValue as DataPointDataEdit;
                rtr.StandbyValueOn = _ValueEdits[4].EditValue as DataPointDataEdit;
                rtr.StandbyValueOff = _ValueEdits[5].EditValue as DataPointDataEdit;
                return rtr;
            }
            set
            {
                // A null value is ignored, so the rows keep showing the previous settings.
                if (value != null)
                {
                    _EditValue = (NestedListRTRSettings)value.Clone();
                    _ValueEdits[0].EditValue = _EditValue.ComfortValueOn;
                    _ValueEdits[1].EditValue = _EditValue.ComfortValueOff;
                    _ValueEdits[2].EditValue = _EditValue.NightValueOn;
                    _ValueEdits[3].EditValue = _EditValue.NightValueOff;
                    _ValueEdits[4].EditValue = _EditValue.StandbyValueOn;
                    _ValueEdits[5].EditValue = _EditValue.StandbyValueOff;
                }
            }
        }

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
                ButtonClicked(this, new CloseUpEventArgs(this.EditValue, true, PopupCloseMode.Normal));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
                ButtonClicked(this, new CloseUpEventArgs(this.EditValue, false, PopupCloseMode.Cancel));
        }
    }
}
