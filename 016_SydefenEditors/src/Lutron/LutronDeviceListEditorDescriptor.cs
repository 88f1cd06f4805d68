/*
 * Supplies a property-grid editor for Lutron device component lists: a button edit with typing
 * disabled, whose ellipsis button opens a modal editing form. Initialize must run first, because
 * it builds the repository item and attaches the click and value-changed handlers that the rest of
 * the class relies on. A confirmed dialog result goes through GetEditValue into either the open
 * in-place editor or the focused grid cell, and the value change is posted to the container at
 * once when ImmediateChange is set. InvokeEditorForm opens the same form outside the grid and
 * passes its result to SetEditValue, and Dispose detaches both handlers.
 */
using System;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;

using Sydefen.Utils;
using Sydefen.Definitions;

namespace Sydefen.Editors.Lutron
{
    public class LutronDeviceListEditorDescriptor : EditorDescriptor
    {
        #region Constructor
        /// <summary>
        /// Constructor
        /// </summary>
        public LutronDeviceListEditorDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Descriptors must override this method to init data.
        /// </summary>
        /// <param name="AType">Type of element.</param>
        /// <param name="value">Value of element.</param>
        /// <param name="AData">Additional data of element.</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData); // Call base class initializer.

            // Immediate change of one property will cause change events for all other properties.
            ImmediateChange = true;

            CreateMultipleTimes = true;

            RepositoryItemButtonEdit be = new RepositoryItemButtonEdit();
            EditorButton eb = new EditorButton(ButtonPredefines.Ellipsis);

            // With the text box disabled, the user cannot type a value and has to edit it through
            // the dialog.
            be.TextEditStyle = TextEditStyles.DisableTextEditor;
            // Clearing the collection first leaves exactly one button, the ellipsis.
            be.Buttons.Clear();
            be.Buttons.Add(eb);
            be.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            Editor = be;

            // The handler is attached through Editor after the assignment, so it sits on the same
            // repository item that Dispose later checks and unsubscribes from.
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        #endregion

        #region Receiving events
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast gives null when the cell is empty or holds another type, and the form
            // then receives null as its starting value.
            Sydefen.Definitions.Lutron.LutronDeviceComponentList ConversionValue = (sender as DevExpress.XtraEditors.ButtonEdit).EditValue as Sydefen.Definitions.Lutron.LutronDeviceComponentList;
            LutronDeviceListEditorForm lutronconfig = new LutronDeviceListEditorForm();
            // The stored form position is read before the dialog opens and is written back after
            // it closes, whether or not the user confirmed.
            ReadUcPosition(lutronconfig);
            lutronconfig.EditValue = ConversionValue;
            // Only OK applies the edited value; any other result leaves the cell as it was.
            if (lutronconfig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
				GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, lutronconfig.EditValue);
            }
            WriteUcPosition(lutronconfig);
            lutronconfig.Dispose();
            lutronconfig = null;
            GC.Collect(GC.MaxGeneration);
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // A value is posted only when a container exists and ImmediateChange is on, so
                // each new value reaches the grid without waiting for the cell to lose focus;
                // failures are logged as warnings, not thrown.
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
			// Any exception here, including one caused by an EditorContainer that is not a
			// VGridControl, is logged as an error, and the value is not applied.
			try
			{
				DevExpress.XtraVerticalGrid.VGridControl vglist = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;

				// While an in-place editor is open, the value goes into that editor; otherwise it
				// is written straight into the focused row and record.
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

        /// <summary>
        /// Opens the same form without reading or writing its stored position, and passes a
        /// confirmed value to SetEditValue instead of to the grid.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            Sydefen.Definitions.Lutron.LutronDeviceComponentList ConversionValue = PropertyValue as Sydefen.Definitions.Lutron.LutronDeviceComponentList;
            LutronDeviceListEditorForm lutronconfig = new LutronDeviceListEditorForm();
            lutronconfig.EditValue = ConversionValue;
            if (lutronconfig.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(lutronconfig.EditValue);
            }
            lutronconfig.Dispose();
            lutronconfig = null;
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The type check skips unsubscribing when Editor is null or of another type; removing
            // a newly created delegate works because delegates with the same target and method
            // compare equal.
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
