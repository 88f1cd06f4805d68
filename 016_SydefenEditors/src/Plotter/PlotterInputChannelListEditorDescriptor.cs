/*
 * Edits a PlotterChannelList through a modal PlotterChannelListEditorForm. Initialize builds a
 * button edit that hides the text box and shows a single ellipsis button. Clicking the button
 * opens the form with the current list and the plotters supplied by the editor helper. On OK the
 * result is written back through the active editor or straight into the focused grid cell. Value
 * changes are posted to the container because ImmediateChange is set. InvokeEditorForm opens the
 * same form outside a cell and stores the result with SetEditValue.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;

using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using DevExpress.Utils;
using DevExpress.XtraVerticalGrid;

using Sydefen.Definitions;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Plotter;
using Sydefen.Editors;

namespace Sydefen.Editors.Plotter
{
    public class PlotterInputChannelListEditorDescriptor : EditorDescriptor
    {
        public PlotterInputChannelListEditorDescriptor()
            : base()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            this.ImmediateChange = true;

            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit rChannelList = new RepositoryItemButtonEdit();

            EditorButton editorButtonInfo = new EditorButton(ButtonPredefines.Ellipsis);

            // The cell shows no editable text, so the ellipsis button is the only way to change
            // the value.
            rChannelList.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            // Clearing first removes the default button, which leaves exactly one button.
            rChannelList.Buttons.Clear();
            rChannelList.Buttons.Add(editorButtonInfo);
            rChannelList.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = rChannelList;
            // The handler is attached to the repository item, so every cell editor created from it
            // posts its changes.
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            try
            {
                // With as, a value that is not a PlotterChannelList reaches the form as null.
                PlotterChannelList ChannelList = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as PlotterChannelList;

                List<PlotterInfo> listPlotter = GetPlotterInfos();

                PlotterChannelListEditorForm frmEditor = new PlotterChannelListEditorForm(listPlotter);
                // Saved placement is restored before the dialog is shown. The form's name,
                // location and size are stored after it closes, whether the user chose OK or
                // cancelled.
                ReadUcPosition(frmEditor);
                frmEditor.EditValue = ChannelList;

                if (frmEditor.ShowDialog() == DialogResult.OK)
                {
                    GetEditValue((sender as DevExpress.XtraEditors.BaseEdit), frmEditor.EditValue);
                }
                WriteUcPositon(frmEditor.Name, frmEditor.Location.X, frmEditor.Location.Y, frmEditor.Size.Width, frmEditor.Size.Height);
                frmEditor.Dispose();
                // A full collection is forced after the form is disposed.
                GC.Collect(GC.MaxGeneration);
            }
            catch (Exception ex)
            {
                // Any error is logged, and the cell keeps its previous value.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl grid = this.EditorContainer as VGridControl;
                // If an editor is active, the value goes into that edit, and its EditValueChanged
                // handler then posts it. Otherwise the value is written directly to the focused
                // row and record.
                if (grid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    grid.SetCellValue(grid.FocusedRow, grid.FocusedRecord, value);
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
                // A post happens only when a container exists and ImmediateChange is on; other
                // changes stay in the editor.
                if ((EditorContainer != null) && (ImmediateChange))
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            List<PlotterInfo> listPlotter = GetPlotterInfos();

            // Unlike ButtonPressed, this path saves no form placement and writes the result
            // through the base class.
            PlotterChannelList ownChannelList = PropertyValue as PlotterChannelList;
            using (PlotterChannelListEditorForm frmEditor = new PlotterChannelListEditorForm(listPlotter))
            {
                frmEditor.EditValue = ownChannelList;
                if (frmEditor.ShowDialog() == DialogResult.OK)
                {
                    // The value is stored only on OK; a cancelled dialog leaves the property
                    // untouched.
                    SetEditValue(frmEditor.EditValue);
                }
                frmEditor.Dispose();
                GC.Collect(GC.MaxGeneration);
            }
        }

        private List<PlotterInfo> GetPlotterInfos()
        {
            List<PlotterInfo> listPlotter = new List<PlotterInfo>();
            try
            {
                // Without a helper that implements IPlotterEditorDescriptorHelper, the form
                // receives the empty list. If GetPlotterToClone throws, the list also stays empty
                // and the error is logged at debug level.
                if ((_EditorHelper != null) && (_EditorHelper is IPlotterEditorDescriptorHelper))
                {
                    IPlotterEditorDescriptorHelper plotterEditorHelper = _EditorHelper as IPlotterEditorDescriptorHelper;
                    listPlotter = plotterEditorHelper.GetPlotterToClone();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
            return listPlotter;
        }

        public override void Dispose()
        {
            // The editor is cast again here, and handlers are removed only while it is still a
            // RepositoryItemButtonEdit.
            if (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit != null)
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }

    }
}
