/*
 * Edits a Connection value through a drop-down popup that hosts a ConnectionEditor control.
 * Initialize builds the popup repository item and wires its events. Opening the popup creates the
 * hosted control on first use, then loads the current edit value into it. Closing it copies the
 * control's value back, marks the editor modified and, when ImmediateChange is set, posts it to
 * the container. Dispose releases the hosted control.
 */
#nullable disable
using System;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Utils.Settings;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;



namespace Sydefen.Editors.Chirp;

public class EditorDescriptorConnection : EditorDescriptor
{
    private PopupContainerControl popupControl;
    private RepositoryItemPopupContainerEdit ne;
    private ConnectionEditor WinFormsControl;

    protected override void Initialize(Type AType, object value, object AData)
    {
        base.Initialize(AType, value, AData);

        // With this set, each value returned from the popup is posted to EditorContainer at once
        // rather than left pending.
        ImmediateChange = true;

        ne = new RepositoryItemPopupContainerEdit();
        ne.QueryPopUp += ne_QueryPopUp;
        ne.QueryResultValue += ne_QueryResultValue;
        popupControl = new PopupContainerControl();

        ne.CloseOnLostFocus = true;
        ne.CloseOnOuterMouseClick = true;
        ne.PopupControl = popupControl;
        Editor = ne;
    }

    private void valueEditorControl_OnDataChanged(Connection data)
    {
        try
        {
            popupControl.OwnerEdit.EditValue = data;
            popupControl.OwnerEdit.IsModified = true;
            if ((EditorContainer != null) && ImmediateChange)
                EditorContainer.PostEditor();
        }
        catch (Exception E)
        {
            SimpleTrace.Warning(E.ToString());
        }
    }

    private void ne_QueryResultValue(object sender, QueryResultValueEventArgs e)
    {
        // Runs as the popup closes, so the editor takes whatever the hosted control holds at that
        // moment.
        object V = WinFormsControl.EditValue;
        e.Value = V;

        var edit = sender as BaseEdit;
        edit.EditValue = V;
        edit.IsModified = true;
        try
        {
            if ((EditorContainer != null) && ImmediateChange)
                EditorContainer.PostEditor();
        }
        catch (Exception E)
        {
            SimpleTrace.Warning(E.ToString());
        }
    }

    private void ne_QueryPopUp(object sender, CancelEventArgs e)
    {
        // The control is built once and reused on later openings, so sizing and adding it happen
        // only the first time.
        if (WinFormsControl == null)
        {
            WinFormsControl = new ConnectionEditor();
            WinFormsControl.Dock = System.Windows.Forms.DockStyle.Fill;
            // The popup is the control's size plus configured margins, e.g. a 300-pixel-wide
            // control with a margin of 10 gives a 310-pixel popup.
            popupControl.Width = WinFormsControl.Width + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerRightMargin();
            popupControl.Height = WinFormsControl.Height + EditorConfigSettingsManager.Singleton.GetEditorPopupContainerBottomMargin();
            popupControl.Controls.Add(WinFormsControl);
        }
        WinFormsControl.OwnerEdit = sender as PopupContainerEdit;
        // A null value passes the cast; a non-null value that is not a Connection throws
        // InvalidCastException.
        WinFormsControl.EditValue = (Connection)((BaseEdit)sender).EditValue;
        e.Cancel = false;
    }

    public override void Dispose()
    {
        if (WinFormsControl != null)
        {
            WinFormsControl.Dispose();
            // Clearing the field means a later popup opening would build a fresh control.
            WinFormsControl = null;
        }
        base.Dispose();
    }
}
