/*
 * Supplies a property-grid editor for Sonos player properties, built the same way as the other
 * ellipsis-button descriptors: Initialize creates a button edit with typing disabled and attaches
 * a click handler and a value-changed handler. A click opens a modal form seeded with the cell's
 * current value. On OK, GetEditValue sends the result to the open in-place editor or to the
 * focused grid cell, and EditValueChanged posts it to the container at once when ImmediateChange
 * is set. Dispose removes both handlers before the base cleanup.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using Sydefen.Utils;
using Sydefen.Definitions;

namespace Sydefen.Editors.Sonos
{
    public class SonosPlayerPropertyEditorDescriptor : EditorDescriptor
    {
        #region EditorDescriptor Members

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData); // Call base class initializer.

            // Immediate change of one property will cause change events for all other properties.
            ImmediateChange = true;

            CreateMultipleTimes = true;

            RepositoryItemButtonEdit be = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);

            // With typing disabled and the button list cleared, the ellipsis button is the only
            // way to change the value.
            be.TextEditStyle = TextEditStyles.DisableTextEditor;
            be.Buttons.Clear();
            be.Buttons.Add(eb);
            be.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            Editor = be;

            // The handler is attached to the repository item now held in Editor, the same object
            // that Dispose checks and unsubscribes from.
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        #endregion

        #region Receiving events
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The whole dialog round trip sits inside this try, so a failure while building,
            // showing or applying the form is logged as an error and never reaches the grid.
            try
            {
                // A cell value that is empty or not a SonosPlayerProperty reaches the form as
                // null.
                Sydefen.Definitions.Sonos.SonosPlayerProperty ConversionValue = (sender as DevExpress.XtraEditors.ButtonEdit).EditValue as Sydefen.Definitions.Sonos.SonosPlayerProperty;
                SonosPlayerPropertyEditorForm SonosDiscoveryForm = new SonosPlayerPropertyEditorForm();
                ReadUcPosition(SonosDiscoveryForm);
                SonosDiscoveryForm.EditValue = ConversionValue;
                if (SonosDiscoveryForm.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                {
                    GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, SonosDiscoveryForm.EditValue);
                }
                ReadUcPosition(SonosDiscoveryForm);
                WriteUcPosition(SonosDiscoveryForm);
                SonosDiscoveryForm = null;
                GC.Collect(GC.MaxGeneration);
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
                // Posting only when a container exists and ImmediateChange is on pushes each new
                // value to the grid without waiting for the cell to lose focus.
                if (EditorContainer != null && ImmediateChange)
                    PostEditor();
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion

        #region EditorDescriptor Members
		private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
		{
			try
			{
				DevExpress.XtraVerticalGrid.VGridControl vglist = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

				// An open in-place editor takes the value directly; otherwise it is written into
				// the focused row and record, and any failure, including a container that is not a
				// VGridControl, is logged.
				if ((vglist).ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					(vglist).SetCellValue((vglist).FocusedRow, (vglist).FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

        public override void Dispose()
        {
            // Detaching uses new delegates, which works because delegates with the same target and
            // method compare equal.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
        #endregion
    }
}
