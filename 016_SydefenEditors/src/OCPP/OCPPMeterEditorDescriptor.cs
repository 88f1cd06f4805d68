/*
 * Supplies a vertical-grid editor for an OCPP meter list: an ellipsis button that opens a modal
 * list editor form. Grid clicks go through ButtonPressed, which writes an accepted result back to
 * the active editor or the focused cell. InvokeEditorForm opens the same form without a grid and
 * passes the result to SetEditValue.
 */
using Sydefen.Definitions;
using DE = Sydefen.Definitions.OCPP;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using System;

namespace Sydefen.Editors.OCPP
{
	/// <summary>Code zur Anzeige im VgridControl um die OCPP-Zählerliste zu ändern</summary>
	public class OCPPMeterEditorDescriptor : EditorDescriptor
	{
		/// <summary>Erstellt den Standardkonstruktor</summary>
		public OCPPMeterEditorDescriptor()
		{
		}

		protected override void Initialize(Type AType, object value, object AData)
		{
			base.Initialize(AType, value, AData);
			ImmediateChange = true;
			CreateMultipleTimes = true;
			RepositoryItemButtonEdit repositoryItemTextEdit = new RepositoryItemButtonEdit();
			EditorButton editorButton = new EditorButton();
			editorButton.Kind = ButtonPredefines.Ellipsis;
			// Hides the text box, so the value can only be changed through the button.
			repositoryItemTextEdit.TextEditStyle = TextEditStyles.HideTextEditor;
			// Removes any default buttons so the single ellipsis button is the only one shown.
			repositoryItemTextEdit.Buttons.Clear();
			repositoryItemTextEdit.Buttons.Add(editorButton);
			repositoryItemTextEdit.ButtonClick += ButtonPressed;
			Editor = repositoryItemTextEdit;
			Editor.EditValueChanged += EditValueChanged;
		}

		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// Yields null if the value is not a meter list, so the form then starts with null.
			DE.OCPPMeterList meterList = ((BaseEdit)sender).EditValue as DE.OCPPMeterList;
			using (OCPPMeterListEditorForm f = new OCPPMeterListEditorForm())
			{
				ReadUcPosition(f);
				f.EditValue = meterList;
				if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					GetEditValue((BaseEdit)sender, f.EditValue);
				}
				// Runs whether or not the dialog was confirmed, so the form position is always
				// stored.
				WriteUcPosition(f);
			}
			GC.Collect(GC.MaxGeneration);
		}

		/// <summary>Öffnet den Editor für die OCPP-Zählerliste</summary>
		public override void InvokeEditorForm(object PropertyValue)
		{
			DE.OCPPMeterList meterList = PropertyValue as DE.OCPPMeterList;
			using (OCPPMeterListEditorForm f = new OCPPMeterListEditorForm())
			{
				f.EditValue = meterList;
				if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
				{
					SetEditValue(f.EditValue);
				}
			}
			GC.Collect(GC.MaxGeneration);
		}

		private void GetEditValue(BaseEdit sender, object value)
		{
			try
			{
				DevExpress.XtraVerticalGrid.VGridControl vgd=EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
				// With an open in-place editor, the value goes through it and EditValueChanged
				// posts it; otherwise it is written straight into the focused cell.
				if (vgd.ActiveEditor!=null)
				{
					sender.EditValue=value;
				}
				else
				{
					vgd.SetCellValue(vgd.FocusedRow,vgd.FocusedRecord,value);
				}
			}
			catch(Exception e)
			{
				Sydefen.Definitions.SimpleTrace.Error(e.ToString());
			}
		}

		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Initialize sets ImmediateChange, so each change is posted to the grid at once.
				if (EditorContainer!=null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception except)
			{
				Sydefen.Definitions.SimpleTrace.Warning(except.ToString());
			}
		}

		public override void Dispose()
		{
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				Editor.EditValueChanged -= new EventHandler(EditValueChanged);
			}
			base.Dispose();
		}
	}
}
