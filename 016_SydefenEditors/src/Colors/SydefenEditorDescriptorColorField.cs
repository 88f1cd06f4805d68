using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Colors;
using System;
using System.ComponentModel;
using System.Windows.Forms;
using Wf=System.Windows.Forms;

namespace Sydefen.Editors.Colors
{
#if REPEATED_DEFINITIONS // HidePopupDelegate is built from IPopupEdit.cs
    public delegate void HidePopupDelegate();
#endif

    public class SydefenEditorDescriptorColor : EditorDescriptor
    {
        private RepositoryItemPopupContainerEdit repItemColEdit;
        private DevExpressColorEditUserControl WPFColorPicker;
        private System.Windows.Forms.Integration.ElementHost elemHost;

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            elemHost = new System.Windows.Forms.Integration.ElementHost();
            elemHost.AutoSize = true;
            this.WPFColorPicker = new DevExpressColorEditUserControl();
            elemHost.Dock = Wf.DockStyle.Fill;
            elemHost.Child = this.WPFColorPicker;
            // Lets the WPF picker close the WinForms popup that hosts it.
            this.WPFColorPicker.OnHidePopup += HidePopup;

            PopupContainerControl pcc = new PopupContainerControl();
            pcc.Controls.Add(elemHost);

            this.repItemColEdit = new RepositoryItemPopupContainerEdit();
            // The popup closes on lost focus but not on an outside mouse click.
            repItemColEdit.CloseOnLostFocus = true;
            repItemColEdit.CloseOnOuterMouseClick = false;
            repItemColEdit.QueryPopUp += repItemColEdit_QueryPopUp;
            repItemColEdit.QueryResultValue += repItemColEdit_QueryResultValue;
            repItemColEdit.UsePopupControlMinSize = true;

            repItemColEdit.UsePopupControlMinSize = true;
            repItemColEdit.PopupControl = pcc;
            repItemColEdit.ValidateOnEnterKey = true;

            this.Editor = repItemColEdit;
            this.Editor.EditValueChanged += EditValueChanged;
        }

        private void HidePopup()
        {
            try
            {
                var containerEdit = (RepositoryItemPopupContainerEdit)this.Editor;

                if (containerEdit.PopupControl.OwnerEdit != null)
                {
                    containerEdit.PopupControl.OwnerEdit.ClosePopup();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer!=null)
                {    
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        private void repItemColEdit_QueryPopUp(object sender, CancelEventArgs e)
        {
            // The popup is always allowed to open; the minimum size keeps the hosted picker fully
            // visible.
            e.Cancel = false;
            var edit = (PopupContainerEdit)sender;
            edit.Properties.PopupFormMinSize = new System.Drawing.Size(200, 230);
        }

        private void repItemColEdit_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
            // The result is taken from the hosted control, not from the popup's own value.
            e.Value = ((DevExpressColorEditUserControl)elemHost.Child).EditValue;
            ((BaseEdit)sender).EditValue = ((DevExpressColorEditUserControl)elemHost.Child).EditValue;
            ((BaseEdit)sender).IsModified = true;

            try
            {
                if (EditorContainer!=null)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            if (this.Editor != null)
            {
                this.Editor.EditValueChanged -= EditValueChanged;
            }

            if (repItemColEdit != null)
            {
                repItemColEdit.QueryPopUp -= repItemColEdit_QueryPopUp;
                repItemColEdit.QueryResultValue -= repItemColEdit_QueryResultValue;

                if (elemHost != null)
                {
                    // The host is disposed here because this descriptor created it in Initialize.
                    this.elemHost.Dispose();
                    this.elemHost = null;
                }
            }
            base.Dispose();
        }
    }
}
