/*
 * Provides two property-grid editor descriptors for Loxone settings. The connection editor wraps a
 * popup container. Its content control is built on the first opening, reloaded from the cell's
 * value on every opening, and read back when the popup closes. The device-list editor shows a
 * button-only editor that opens a modal form, then writes the result to the active in-place editor
 * or straight to the focused grid cell. Each Initialize calls the base first, then sets
 * ImmediateChange so that value changes are posted to the editor container at once.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using Sydefen.Definitions.Loxone;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils;
using Sydefen.Utils.Settings;


namespace Sydefen.Editors.Loxone
{
    public class EditorDescriptorConnection : EditorDescriptor
    {
        private PopupContainerControl popupControl;
        /// <summary>
        /// Created by ne_QueryPopUp on the first popup and reused for every later one until Dispose
        /// releases it.
        /// </summary>
        private ConnectionUserControl WinFormsControl = null;

        RepositoryItemPopupContainerEdit ne;
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // With ImmediateChange set, the handlers below call PostEditor so an edited value is
            // committed without the user leaving the cell.
            ImmediateChange = true;
            ne = new RepositoryItemPopupContainerEdit();
            ne.QueryPopUp += new CancelEventHandler(ne_QueryPopUp);
            ne.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();

            ne.CloseOnLostFocus = true;
            ne.CloseOnOuterMouseClick = true;
            // The popup container starts empty; its content is added on the first QueryPopUp.
            ne.PopupControl = popupControl;

            this.Editor = ne;
        }

        /// <summary>
        /// Writes a value into the popup's owning edit, marks it modified and posts it; any failure
        /// is traced as a warning instead of propagating.
        /// </summary>
        private void valueEditorControl_OnDataChanged(ConnectionConfig data)
        {
            try
            {
                ((BaseEdit)popupControl.OwnerEdit).EditValue = data;
                ((BaseEdit)popupControl.OwnerEdit).IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Warning(e.ToString());
            }
        }

        /// <summary>
        /// Runs when the popup closes and relies on QueryPopUp having created the control. The
        /// control's value becomes the editor result and is also written to the edit and marked
        /// modified, so the post below commits it.
        /// </summary>
        void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
            object d = WinFormsControl.EditValue;
            e.Value = d;
            ((BaseEdit)sender).EditValue = d;
            ((BaseEdit)sender).IsModified = true;
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        void ne_QueryPopUp(object sender, CancelEventArgs e)
        {
            if (WinFormsControl == null)
            {
                WinFormsControl = new ConnectionUserControl();
                WinFormsControl.Dock = DockStyle.Fill;
                // Popup size is the control's own size plus configured right and bottom margins.
                // It is set only once, because this block runs only on the first opening.
                popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
                popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
                popupControl.Controls.Add(WinFormsControl);
            }
            // Set on every opening so the control refers to the edit that raised this popup. The
            // hard cast means a non-ConnectionConfig value throws here.
            WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
            WinFormsControl.EditValue = (ConnectionConfig)((BaseEdit)sender).EditValue;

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

 

    public class LoxoneDeviceListEditorDescriptor : EditorDescriptor
    {
        public LoxoneDeviceListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            
            ImmediateChange = true;
            CreateMultipleTimes = true;
            
            RepositoryItemButtonEdit ne = new RepositoryItemButtonEdit();
            
            EditorButton eb = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Combo);
            // Typing is disabled, so the combo button, which opens the form, is the only way to
            // change the value.
            ne.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            ne.Buttons.Clear();
            ne.Buttons.Add(eb);
            ne.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = ne;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }


        void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The as-cast turns a value of any other type into null, which is what the form then
            // receives.
            LoxoneControlsList clientConfig = (((BaseEdit)sender).EditValue) as LoxoneControlsList;
            LoxoneDeviceListEditorForm fm = new LoxoneDeviceListEditorForm();

            // Form position is restored before showing and saved afterwards, whether the dialog
            // was accepted or cancelled.
            ReadUcPosition(fm);
            fm.EditValue = clientConfig;
            if (fm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((BaseEdit)sender, fm.EditValue);
            }
            WriteUcPosition(fm);
            fm.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }

        /// <summary>
        /// If an in-place editor is active, the value goes to it and is posted via
        /// EditValueChanged; otherwise it is written straight to the focused row and record. If the
        /// container is not a VGridControl, the resulting exception is traced as an error.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl vgrid = EditorContainer as VGridControl;
                if (vgrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Opens the same dialog without an in-place editor, so no position is restored or saved
        /// and the result goes through SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            LoxoneControlsList clientConfig = PropertyValue as LoxoneControlsList;

            LoxoneDeviceListEditorForm fm = new LoxoneDeviceListEditorForm();

            fm.EditValue = clientConfig;
            if (fm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(fm.EditValue);
            }
            fm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        /// <summary>
        /// Unhooks the two handlers attached in Initialize; removing via a new delegate works
        /// because delegates compare equal by target and method.
        /// </summary>
        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
