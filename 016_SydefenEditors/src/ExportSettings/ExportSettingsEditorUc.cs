/*
 * Edits automatic export settings (activate flag, target file path and an interval of days, hours
 * and minutes) inside a DevExpress popup. The descriptor builds a popup container edit; when it
 * opens, ne_QueryPopUp creates one ExportSettingsEditorUc on first use, gives it the owning edit
 * and loads the current value. Loading clones the value into a committed copy and a separate
 * working copy, and control handlers write only into the working copy. Apply makes the working
 * copy the committed one and closes the popup; Cancel just closes it. On close,
 * ne_QueryResultValue reads the committed copy back into the edit and posts it when
 * ImmediateChange is set.
 */
#region Imports

using Sydefen.Definitions;
using Sydefen.Definitions.Paths;
using Sydefen.Definitions.Plotter;
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;
using Sydefen.Definitions.Date;
using System.IO;
#endregion

namespace Sydefen.Editors.ExportSettings
{
    public partial class ExportSettingsEditorUc : UserControl
    {
        /// <summary>
        /// Assigned by ne_QueryPopUp before each opening; both buttons call ClosePopup on it, so it
        /// must be set before they are pressed.
        /// </summary>
        public DevExpress.XtraEditors.PopupContainerEdit OwnerEdit;

        /// <summary>
        /// Working copy that the handlers change; Apply hands this same instance over as the
        /// committed value.
        /// </summary>
        private AutomaticExportSettings _ExportSettingsDataTmp;

        AutomaticExportSettings _ExportSettingsData;

        /// <summary>
        /// True while FillControl writes the spin edits, so TimeSpanEditChanged ignores the change
        /// events those assignments raise; only TimeSpanEditChanged checks it.
        /// </summary>
        bool bInternal = false;



        /// <summary>
        /// Returns the committed copy: the clone taken on set, or the working copy after Apply.
        /// </summary>
        public AutomaticExportSettings EditValue
        {
            get
            {
                return _ExportSettingsData;
            }
            set
            {
                // A null value is replaced by default settings, and a non-null one is cloned
                // rather than stored.
                if (value != null)
                {
                    _ExportSettingsData = value.Clone() as AutomaticExportSettings;
                }
                else
                {
                    _ExportSettingsData = new AutomaticExportSettings();
                }
                // The control handlers write into a separate working copy, which only becomes
                // the object EditValue returns when Apply is pressed.
                _ExportSettingsDataTmp = _ExportSettingsData.Clone() as AutomaticExportSettings;
                FillControl(_ExportSettingsData);
            }
        }

        public ExportSettingsEditorUc()
        {
            InitializeComponent();
        }

        /// <summary>
        /// The parameter shadows the field, so the controls show the argument; seconds of Interval
        /// are not shown, e.g. 1.02:30:45 displays 1 day, 2 hours, 30 minutes.
        /// </summary>
        public void FillControl(AutomaticExportSettings _ExportSettingsData)
        {
            try
            {
                bInternal = true;

                chkActivate.Checked = _ExportSettingsData.Acitvate;
                txtFilePath.EditValue = _ExportSettingsData.FilePath;

                spinEditDays.EditValue = _ExportSettingsData.Interval.Days;
                spinEditHours.EditValue = _ExportSettingsData.Interval.Hours;
                spinEditMinutes.EditValue = _ExportSettingsData.Interval.Minutes;
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            finally
            {
                bInternal = false;
            }

        }

        private void btnApply_Click(object sender, EventArgs e)
        {
            // After this both fields refer to one object until EditValue is set again on the next
            // opening.
            _ExportSettingsData = _ExportSettingsDataTmp;
            OwnerEdit.ClosePopup();
        }

        private void btnCancel_Click(object sender, EventArgs e)
        {
            // The committed copy is untouched, so closing returns the value as it was when the
            // popup opened.
            OwnerEdit.ClosePopup();
        }

        private void btnFileDialog_Click(object sender, EventArgs e)
        {
            try
            {
                System.Windows.Forms.SaveFileDialog fd = new System.Windows.Forms.SaveFileDialog();
                // An empty path starts the dialog in the common export folder, otherwise in the
                // folder of the current path.
                if (string.IsNullOrEmpty(txtFilePath.EditValue.ToString()))
                {
                    fd.InitialDirectory = PathDef.CommonAppDataExportPath;

                }
                else
                {
                    fd.InitialDirectory = System.IO.Path.GetDirectoryName(txtFilePath.EditValue as string);
                }
                fd.FileName = txtFilePath.EditValue as string;
                fd.RestoreDirectory = true;

                fd.DefaultExt = "csv";
                fd.Filter = "csv (*.csv)|*.csv| (*.*)|*.*";
                // Setting the text also raises txtFilePath_EditValueChanged, which writes the same
                // path into the working copy.
                if (fd.ShowDialog() == DialogResult.OK)
                {
                    txtFilePath.EditValue = fd.FileName;
                    _ExportSettingsDataTmp.FilePath = fd.FileName;
                }

            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }

        }

        private void txtFilePath_EditValueChanged(object sender, EventArgs e)
        {
            _ExportSettingsDataTmp.FilePath = txtFilePath.EditValue as string;
        }

        private void chkActivate_CheckedChanged(object sender, EventArgs e)
        {
            _ExportSettingsDataTmp.Acitvate = chkActivate.Checked;
        }

        private void spinEditDays_EditValueChanged(object sender, EventArgs e)
        {
            TimeSpanEditChanged();
        }

        /// <summary>
        /// Rebuilds the whole interval from all three spin edits on any change; e.g. 2, 5 and 15
        /// give TimeSpan(2, 5, 15, 0) = 2.05:15:00, dropping any seconds the old interval had; a
        /// null spin value converts to 0.
        /// </summary>
        private void TimeSpanEditChanged()
        {
            try
            {
                if (bInternal) return;

                int days = Convert.ToInt32(spinEditDays.EditValue);
                int hours = Convert.ToInt32(spinEditHours.EditValue);
                int minutes = Convert.ToInt32(spinEditMinutes.EditValue);

                _ExportSettingsDataTmp.Interval = new TimeSpan(days, hours, minutes, 0);
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        private void spinEditHours_EditValueChanged(object sender, EventArgs e)
        {
            TimeSpanEditChanged();
        }

        private void spinEditMinutes_EditValueChanged(object sender, EventArgs e)
        {
            TimeSpanEditChanged();
        }
    }


    /// <summary>
    /// Supplies the popup container edit used for AutomaticExportSettings values and connects it to
    /// one reusable ExportSettingsEditorUc.
    /// </summary>
    public class ExportsSettingsEditorDescriptor : EditorDescriptor
    {
        private DevExpress.XtraEditors.PopupContainerControl popupControl;
        private DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit ne;
        private ExportSettingsEditorUc WinFormsControl;

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // Overwrite the ImmediateChange value
            ImmediateChange = true;
            ne = new DevExpress.XtraEditors.Repository.RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += ne_QueryPopUp;
            ne.QueryResultValue += ne_QueryResultValue;
            popupControl = new DevExpress.XtraEditors.PopupContainerControl();
            // The popup also closes when focus leaves or the mouse clicks outside it, which raises
            // QueryResultValue like Apply or Cancel do.
            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            ne.PopupControl = popupControl;

            // Return the local editor
            Editor = ne;
        }




        void valueEditorControl_OnDataChanged(AutomaticExportSettings data)
        {
            try
            {
                popupControl.OwnerEdit.EditValue = data;
                popupControl.OwnerEdit.IsModified = true;
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Runs as the popup closes; the returned value is the control's committed copy, so after
        /// Cancel it equals the value loaded on opening.
        /// </summary>
        void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            object data = WinFormsControl.EditValue;
            e.Value = data;

            ((DevExpress.XtraEditors.TextEdit)sender).EditValue = data;
            ((DevExpress.XtraEditors.TextEdit)sender).IsModified = true;
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                        EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// The control is created once and reused; each opening rebinds the owner and reloads the
        /// value, which also resets the working copy. The edit's value must be null or an
        /// AutomaticExportSettings for the cast.
        /// </summary>
        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new ExportSettingsEditorUc();

                WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
                // The popup takes the control's designed size before it is added and filled.
                popupControl.Size = WinFormsControl.Size;
                popupControl.Controls.Add(WinFormsControl);
            }
            WinFormsControl.OwnerEdit = sender as DevExpress.XtraEditors.PopupContainerEdit;
            WinFormsControl.EditValue = (AutomaticExportSettings)((DevExpress.XtraEditors.ButtonEdit)sender).EditValue;

            e.Cancel = false;
        }

        public override void Dispose()
        {
            if (WinFormsControl != null)
            {
                WinFormsControl.Dispose();
                WinFormsControl = null;
            }

            base.Dispose();
        }
    }
}
