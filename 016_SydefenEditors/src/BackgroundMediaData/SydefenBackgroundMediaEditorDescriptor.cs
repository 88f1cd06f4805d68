/*
 * Gives the editor a popup that edits SydefenEffectData in a hosted EffectEditorUserControl.
 * Initialize sets up the DevExpress popup item. The user control is created the first time the
 * popup is requested, and each popup loads it with the current edit value. Changes the control
 * reports are written back into the owning edit and, because ImmediateChange is set, posted to the
 * editor container at once.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;
using Sydefen.Editors.EffectEditor;
using DevExpress.XtraEditors;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Controls;
using System.ComponentModel;

namespace Sydefen.Editors.BackgroundMediaData
{
    public class SydefenBackgroundMediaEditorDescriptor : EditorDescriptor
    {
        private PopupContainerControl popupControl = null;
        private RepositoryItemPopupContainerEdit _RepositoryItem = null;
        private EffectEditorUserControl valueEditorControl = null;

        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            // Set so that valueEditorControl_OnEffectDataChanged posts each change right away
            // instead of waiting for the popup to close.
            ImmediateChange = true;

            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += ne_QueryPopUp;
            _RepositoryItem.QueryResultValue += ne_QueryResultValue;

            popupControl = new PopupContainerControl();
            _RepositoryItem.CloseOnLostFocus = true;
            // The popup closes when focus leaves it but stays open when the mouse clicks outside
            // it.
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = popupControl;

            _RepositoryItem.ValidateOnEnterKey = true;

            this.Editor = _RepositoryItem;
        }

        private void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Created once and reused on every later popup, so OwnerEdit stays bound to the edit
            // that first opened it.
            if (valueEditorControl == null)
            {
                valueEditorControl = new EffectEditorUserControl();
                valueEditorControl.Dock = DockStyle.Fill;
                valueEditorControl.OwnerEdit = sender as PopupContainerEdit;

                // The popup takes the control's own size, which the control then fills through
                // DockStyle.Fill.
                popupControl.Size = valueEditorControl.Size;
                popupControl.Controls.Add(valueEditorControl);
                valueEditorControl.OnEffectDataChanged += valueEditorControl_OnEffectDataChanged;
            }
            // The cast throws if the edit value is not null and not an SydefenEffectData.
            valueEditorControl.EditValue = (SydefenEffectData)((BaseEdit)sender).EditValue;
            // Leaving Cancel false lets the popup open.
            e.Cancel = false;
        }
        private void valueEditorControl_OnEffectDataChanged(SydefenEffectData sydefenEffectData)
        {
            try
            {
                ((BaseEdit)popupControl.OwnerEdit).EditValue = sydefenEffectData;
                ((BaseEdit)popupControl.OwnerEdit).IsModified = true;
                if ((EditorContainer != null) && (ImmediateChange))
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                // Failures are logged as warnings and swallowed, so the exception never reaches
                // the hosted control.
                SimpleTrace.Warning($"{ ex }");
            }
        }


        private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
        {
        }
    }
}
