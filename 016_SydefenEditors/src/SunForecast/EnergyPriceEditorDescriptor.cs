using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.SunForecast;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Grid cell editor for an EnergyPriceChannelList: an ellipsis button opens
    /// EnergyPriceEditorForm and the confirmed list is written back to the cell or property row.
    /// </summary>
    public class EnergyPriceEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public EnergyPriceEditorDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Die Basisklasse für den ButtonEdit initialisieren
        /// </summary>
        /// <param name="AType"></param>
        /// <param name="value"></param>
        protected override void Initialize(Type AType, object value, object AData = null)
        {
            base.Initialize(AType, value, AData);

            // With ImmediateChange set, every value change is posted to the container at once in
            // EditValueChanged.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit rpi = new RepositoryItemButtonEdit();

            EditorButton button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // The cell text cannot be typed into; the value changes only through the dialog.
            rpi.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            rpi.Buttons.Clear();
            rpi.Buttons.Add(button);
            rpi.ButtonClick += ButtonPressed;

            Editor = rpi;
            Editor.EditValueChanged += EditValueChanged;
        }

        /// <summary>
        /// Der Button wurde gedrück
        /// Es wird nach dem deser value gesucht 
        /// Das Formular aufgebaut und bei ok übernommen 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The value is null if the cell holds no EnergyPriceChannelList; the dialog then opens
            // with a null EditValue.
            EnergyPriceChannelList value = (sender as BaseEdit).EditValue as EnergyPriceChannelList;

            // Alle Daten verbinden
            EnergyPriceEditorForm Editor = new EnergyPriceEditorForm();
            // The stored position is applied before showing and saved after closing, whether the
            // dialog was confirmed or cancelled.
            ReadUcPosition(Editor);
            Editor.EditValue = value;
            if (Editor.ShowDialog() == DialogResult.OK)
            {
                // The list is written back only on OK, so Cancel leaves the cell unchanged.
                GetEditValue(sender as BaseEdit, Editor.EditValue);
            }
            WriteUcPosition(Editor);
            Editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }


        /// <summary>
        /// Same dialog without a BaseEdit sender: the result goes through SetEditValue and no
        /// dialog position is read or saved.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            EnergyPriceChannelList value = PropertyValue as EnergyPriceChannelList;

            // Alle Daten verbinden
            EnergyPriceEditorForm Editor = new EnergyPriceEditorForm();
            Editor.EditValue = value;
            if (Editor.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(Editor.EditValue);
            }
            Editor.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Der Wert wird in die Liste geschrieben 
        /// Es muss unterschieden werden, ob sich der Editor im Grid oder im PropertieGrid befindet
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="value"></param>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, vgrid is null, and the exception from
                // the next line is only logged.
                VGridControl vgrid = this.EditorContainer as VGridControl;

                // With an active editor the value goes through the edit control; otherwise the
                // focused row and record are set directly.
                if (vgrid.ActiveEditor != null) // Grid
                {
                    sender.EditValue = value;
                }
                else // PropertiGrid
                {
                    vgrid.SetCellValue(vgrid.FocusedRow, vgrid.FocusedRecord, value);
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Error($"{e1}");
            }
        }

        /// <summary>
        /// Das PostEditor ausführen, wenn sich der Wert geändert hat und ImmediateChange auf true ist 
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception e1)
            {
                SimpleTrace.Warning($"{e1}");
            }
        }

        public override void Dispose()
        {
            // Both handlers attached in Initialize are detached here.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
