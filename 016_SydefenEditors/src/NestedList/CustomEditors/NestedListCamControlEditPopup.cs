using System;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using Sydefen.Utils.WinForms;
using Sydefen.Definitions.NestedList;

namespace Sydefen.Editors.NestedList.CustomEditors
{
    /// <summary>
    /// Edits the camera settings of a list entry: address, stream type, user name and password,
    /// with OK and Cancel buttons.
    /// </summary>
    public partial class NestedListCamControlEditPopup : UserControl, INestedListEditPopup<NestedListCamControlSetting>
    {
        public event CloseUpEventHandler ButtonClicked;

        private NestedListCamControlSetting _EditValue = new NestedListCamControlSetting();
        private readonly TextEdit txtUrl = new TextEdit();
        private readonly ComboBoxEdit cbCameraType = new ComboBoxEdit();
        private readonly TextEdit txtUserName = new TextEdit();
        private readonly TextEdit txtPassword = new TextEdit();

        public NestedListCamControlEditPopup()
        {
            this.Size = new Size(320, 150);
            AddRow("Url", txtUrl, 0);
            AddRow("Camera type", cbCameraType, 1);
            AddRow("User name", txtUserName, 2);
            AddRow("Password", txtPassword, 3);
            txtPassword.Properties.PasswordChar = '*';
            foreach (CameraType type in Enum.GetValues(typeof(CameraType)))
            {
                if (type != CameraType.Invalid)
                    cbCameraType.Properties.Items.Add(type);
            }
            PopupButtons.Add(this, new EventHandler(btn_Ok_Click), new EventHandler(btnCancel_Click));
        }

        private void AddRow(string caption, Control editor, int row)
        {
            this.Controls.Add(new LabelControl { Text = caption, Location = new Point(8, 10 + row * 26), Size = new Size(90, 20) });
            editor.Location = new Point(100, 8 + row * 26);
            editor.Size = new Size(210, 20);
            this.Controls.Add(editor);
        }

        /// <summary>
        /// Both getter and setter clone, so callers never hold the instance the fields write into.
        /// </summary>
        public NestedListCamControlSetting EditValue
        {
            get
            {
                _EditValue.Url = txtUrl.Text ?? string.Empty;
                _EditValue.CameraTyp = cbCameraType.EditValue is CameraType type ? type : CameraType.Invalid;
                _EditValue.UserName = txtUserName.Text ?? string.Empty;
                _EditValue.Password = txtPassword.Text ?? string.Empty;
                return (NestedListCamControlSetting)_EditValue.Clone();
            }
            set
            {
                // A null value is ignored, so the fields keep showing the previous settings.
                if (value != null)
                {
                    _EditValue = (NestedListCamControlSetting)value.Clone();
                    txtUrl.Text = _EditValue.Url;
                    cbCameraType.EditValue = _EditValue.CameraTyp == CameraType.Invalid ? null : (object)_EditValue.CameraTyp;
                    txtUserName.Text = _EditValue.UserName;
                    txtPassword.Text = _EditValue.Password;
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
