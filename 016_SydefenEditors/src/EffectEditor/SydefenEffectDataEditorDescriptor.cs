/*
 * Provides a vertical-grid cell editor for SydefenEffectData that opens an EffectEditorUserControl
 * in a drop-down popup. Initialize builds the popup repository item and wires its events. The user
 * control is created on the first popup and reused for later ones. Each data change in the control
 * is written straight back to the owning edit and posted to the grid. Dispose detaches the
 * handlers and frees the control.
 */
using System;
using System.ComponentModel;

using DevExpress.XtraVerticalGrid;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors;
using System.Windows.Forms;
using Sydefen.Definitions;
using DevExpress.XtraEditors.Controls;
using Sydefen.UI;

namespace Sydefen.Editors.EffectEditor
{
   	/// <summary>
	/// Descriptor for extended editor
	/// </summary>
    public class SydefenEffectDataEditorDescriptor : EditorDescriptor
    {
        RepositoryItemPopupContainerEdit _RepositoryItem;
        PopupContainerControl popupControl;
        EffectEditorUserControl valueEditorControl = null;
        protected override void Initialize(Type AType, object value, object data)
        {
            base.Initialize(AType, value, data);
            // Enables the immediate PostEditor call in valueEditorControl_OnEffectDataChanged, so
            // edits reach the grid while the popup is still open.
            ImmediateChange = true;
            _RepositoryItem = new RepositoryItemPopupContainerEdit();
            _RepositoryItem.QueryPopUp += new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
            _RepositoryItem.QueryResultValue += new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            popupControl = new PopupContainerControl();

            // The popup closes when focus leaves it, but a mouse click outside the popup does not
            // close it on its own.
            _RepositoryItem.CloseOnLostFocus = true;
            _RepositoryItem.CloseOnOuterMouseClick = false;
            _RepositoryItem.PopupControl = popupControl;
            _RepositoryItem.ValidateOnEnterKey = true;

            Editor = _RepositoryItem;
        }

        void ne_QueryPopUp(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // The user control is built once and reused, so its event subscription is also made
            // only once.
            if (valueEditorControl == null)
            {
                valueEditorControl = new EffectEditorUserControl();
                valueEditorControl.Dock = DockStyle.Fill;
                valueEditorControl.OwnerEdit = sender as PopupContainerEdit;
                // The popup takes the control's initial size, and Dock Fill then keeps the control
                // matching the popup.
                popupControl.Size = valueEditorControl.Size;
                popupControl.Controls.Add(valueEditorControl);
                valueEditorControl.OnEffectDataChanged += new EffectDelegate(valueEditorControl_OnEffectDataChanged);
            }


            // Each open reloads the control from the cell's current value, so it never shows data
            // from an earlier row. The cast throws if the value is not SydefenEffectData.
            valueEditorControl.EditValue = (SydefenEffectData)((PopupContainerEdit)sender).EditValue;

            e.Cancel = false;
        }

        void valueEditorControl_OnEffectDataChanged(SydefenEffectData sydefenEffectData)
        {
            try
            {
                // OwnerEdit is the edit that opened the popup, so the new data lands in the cell
                // being edited. Any exception here is only traced as a warning.
                var test = popupControl.OwnerEdit as PopupContainerEdit;
                test.EditValue = sydefenEffectData;
                // Marking the edit modified makes the grid treat the assigned value as a user
                // change when it is posted.
                test.IsModified = true;
                if (EditorContainer != null && ImmediateChange)
                    EditorContainer.PostEditor();
            }
           catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }


        }

        void ne_QueryResultValue(object sender, DevExpress.XtraEditors.Controls.QueryResultValueEventArgs e)
        {
        }

        public override void Dispose()
        {
            if (_RepositoryItem != null)
            {
                // Removing a newly created delegate works because C# delegates compare equal by
                // target and method.
                _RepositoryItem.QueryPopUp -= new System.ComponentModel.CancelEventHandler(ne_QueryPopUp);
                _RepositoryItem.QueryResultValue -= new DevExpress.XtraEditors.Controls.QueryResultValueEventHandler(ne_QueryResultValue);
            }

            if (valueEditorControl != null)
            {
                valueEditorControl.OnEffectDataChanged -= new EffectDelegate(valueEditorControl_OnEffectDataChanged);
                // Nulling the field after Dispose keeps a later Dispose call from disposing the
                // control twice.
                valueEditorControl.Dispose();
                valueEditorControl = null;
            }

            base.Dispose();
        }
    }
}
