using System;
using DevExpress.Utils;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.Chirp;
using DevExpress.XtraVerticalGrid;
using System.ComponentModel;
using System.Windows.Forms;

namespace Sydefen.Editors.Chirp
{
	/// <summary>
	/// Klasse beschreibt den ChirpDeviceList-Editor
	/// </summary>
	public class ChirpDeviceListEditorDescriptor : EditorDescriptor
	{
		/// <summary>
		/// Konstruktor
		/// </summary>
		public ChirpDeviceListEditorDescriptor()
		{

		}

		/// <summary>
		/// Initialisieren
		/// </summary>
		/// <param name="AType"></param>
		/// <param name="value"></param>
		protected override void Initialize(Type AType, object value, object AData)
		{
			// Runs first so the base settings exist before this editor's own flags and repository
			// item are set.
			base.Initialize(AType, value, AData);

			ImmediateChange = true;

			CreateMultipleTimes = true;

			RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit();

			EditorButton edB = new EditorButton(ButtonPredefines.Plus);

			// Mit copy/past funktioniert der Editor sonst anders !!!
			buttonEdit.TextEditStyle = TextEditStyles.DisableTextEditor;

			// Removes the default buttons so the plus button, which opens the dialog, is the only
			// one.
			buttonEdit.Buttons.Clear();
			buttonEdit.Buttons.Add(edB);
			buttonEdit.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);

			Editor = buttonEdit;

			// Das Event muss auch hier sub. sein, da man ggf. dem Event initial (kein vorhandener Wert) addresses kein 
			// ChirpDeviceList-Wert liefert, damit liefert man den initialen Wert gleich mit, so dass man man ihn 
			// zwischenspeichern kann.
			Editor.EditValueChanged += new EventHandler(EditValueChanged);
		}


		/// <summary>
		/// Event wenn der Button angeklickt wird -> Start des Editors
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void ButtonPressed(object sender, ButtonPressedEventArgs e)
		{
			// A cell value that is not a ChirpDeviceList arrives here as null, and the dialog
			// opens with null.
			ChirpDeviceList value = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as ChirpDeviceList;

			ChirpDeviceListEditorForm dlg = new ChirpDeviceListEditorForm();
			ReadUcPosition(dlg);

			dlg.EditValue = value;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				// Written back only on OK; on Cancel the cell keeps its old value.
				GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, dlg.EditValue);
			}
			// Stored whatever the dialog result, so the next dialog opens where this one was left.
			WriteUcPosition(dlg);

			dlg.Dispose();

			GC.Collect(GC.MaxGeneration);
		}

		/// <summary>
		/// Start form descriptors method
		/// </summary>
		/// <param name="PropertyValue"></param>
		public override void InvokeEditorForm(object PropertyValue)
		{
			// Unlike the button path, this path neither restores nor stores the dialog position.
			ChirpDeviceList value = PropertyValue as ChirpDeviceList;

			ChirpDeviceListEditorForm dlg = new ChirpDeviceListEditorForm();

			dlg.EditValue = value;
			if (dlg.ShowDialog() == DialogResult.OK)
			{
				SetEditValue(dlg.EditValue);
			}

			dlg.Dispose();

			GC.Collect(GC.MaxGeneration);
		}


		/// <summary>
		/// Übernehmen des editierten Wertes 
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="value"></param>
		private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
		{
			try
			{
				// With an active in-place editor the value goes through it, so its
				// EditValueChanged posts the change; otherwise the focused cell is set directly.
				// Errors are only traced, and the cell keeps its old value.
				VGridControl vg = EditorContainer as VGridControl;
				if (vg.ActiveEditor != null)
				{
					sender.EditValue = value;
				}
				else
				{
					vg.SetCellValue(vg.FocusedRow, vg.FocusedRecord, value);
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		/// <summary>
		/// Event EditValue Changed
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void EditValueChanged(object sender, EventArgs e)
		{
			try
			{
				// Commits the value to the grid at once; nothing is posted without a container.
				if (EditorContainer != null && ImmediateChange)
				{
					EditorContainer.PostEditor();
				}
			}
			catch (Exception E1)
			{
				SimpleTrace.Warning(E1.ToString());
			}
		}

		/// <summary>
		/// Disposer
		/// </summary>
		public override void Dispose()
		{
			// Detaches both handlers so the repository item no longer calls into this descriptor
			// once it is disposed.
			if (Editor is RepositoryItemButtonEdit)
			{
				(Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
				Editor.EditValueChanged -= new EventHandler(EditValueChanged);
			}

			base.Dispose();
		}
	}
}
