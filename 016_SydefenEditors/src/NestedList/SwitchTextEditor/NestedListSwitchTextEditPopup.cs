/*
 * Keeps a private, editable copy of the switch-text settings. The EditValue setter clones the
 * incoming settings and fills the controls, each control's change handler writes back into that
 * copy, and the getter returns a fresh clone. The OK and Cancel buttons raise ButtonClicked with
 * AcceptValue set to true or false. The subscriber then closes the popup and reads EditValue.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.NestedList;
using System;
using System.Drawing;

using System.Windows.Forms;
using DevExpress.XtraEditors;
using Sydefen.Utils.WinForms;

namespace Sydefen.Editors.NestedList.SwitchTextEditor
{
    public partial class NestedListSwitchTextEditPopup : UserControl
    {
        public event EventDelegate ButtonClicked;
        public IndexedTextList _IndexedTextList;

        public delegate void EventDelegate(object sender, DevExpress.XtraEditors.Controls.CloseUpEventArgs cuea);
        public NestedListSwitchTextEditPopup()
        {
            this.InitializeComponent();
        }
        public NestedListSwitchTextSettings EditValue
        {
            get
            {
                // Returning a clone keeps callers from changing the working copy while the popup
                // is still open.
                return (NestedListSwitchTextSettings)_EditValue.Clone();
            }
            set
            {
                // A null value is ignored, so the controls keep showing the previous settings.
                if (value != null)
                {
                    _EditValue = (NestedListSwitchTextSettings)value.Clone();
                    // Setting the controls raises their change handlers, which write the same
                    // values back into _EditValue.
                    txtTextOn.Text = _EditValue.TextOn;
                    txtTextOff.Text = _EditValue.TextOff;
                    txtTextUndefined.Text = _EditValue.TextUndefined;
                    calcEditFactor.EditValue = Convert.ToDecimal(_EditValue.Factor);
                    chkShowTextFromList.Checked = _EditValue.ShowTextFromList;
                    _IndexedTextList = _EditValue.IndexedTextList;
                }
            }
        }

        private NestedListSwitchTextSettings _EditValue = new NestedListSwitchTextSettings();

        private void btn_Ok_Click(object sender, EventArgs e)
        {
            // With no subscriber, the click does nothing.
            if (ButtonClicked != null)
                ButtonClicked(this, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(this.EditValue, true, DevExpress.XtraEditors.PopupCloseMode.Cancel));
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            if (ButtonClicked != null)
                ButtonClicked(this, new DevExpress.XtraEditors.Controls.CloseUpEventArgs(this.EditValue, false, DevExpress.XtraEditors.PopupCloseMode.Normal));
        }

        private void txtTextOn_EditValueChanged(object sender, EventArgs e)
        {
            // A null text is stored as an empty string; the same rule applies to TextOff and
            // TextUndefined.
            _EditValue.TextOn = txtTextOn.Text != null ? txtTextOn.Text : String.Empty;
        }

        private void txtTextOff_EditValueChanged(object sender, EventArgs e)
        {
            _EditValue.TextOff = txtTextOff.Text != null ? txtTextOff.Text : String.Empty;
        }

        private void txtTextUndefined_EditValueChanged(object sender, EventArgs e)
        {
            _EditValue.TextUndefined = txtTextUndefined.Text != null ? txtTextUndefined.Text : String.Empty;
        }

        private void calcEditFactor_EditValueChanged(object sender, EventArgs e)
        {
            _EditValue.Factor = Convert.ToDouble(calcEditFactor.EditValue);
        }

        private void btnIndexedTextList_Click(object sender, EventArgs e)
        {
            try
            {
                Rectangle rect = this.Bounds;
                Point loc = this.PointToScreen(Point.Empty);
                // The dialog's top-left corner is placed at the popup's right edge in screen
                // coordinates. For example, a popup at screen point (100, 200) that is 300 wide
                // opens the dialog at (400, 200).
                using (SwitchText.IndexedListEditorForm listEditor = new Editors.SwitchText.IndexedListEditorForm() { StartPosition = FormStartPosition.Manual, EditValue = _EditValue.IndexedTextList })
                {
                    listEditor.Location = new Point(loc.X + rect.Width, loc.Y);

                    // Only an OK result replaces the list; any other result keeps the current one.
                    if (listEditor.ShowDialog() == DialogResult.OK)
                    {
                        _EditValue.IndexedTextList = listEditor.EditValue;
                    }
                }
            }
            catch (Exception ex)
            {
                // Errors from creating or showing the dialog are logged and not rethrown.
                SimpleTrace.Error(ex.ToString());
            }

        }

        private void chkShowTextFromList_CheckedChanged(object sender, EventArgs e)
        {
            _EditValue.ShowTextFromList = chkShowTextFromList.Checked;
        }
    }
}
