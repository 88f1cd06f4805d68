/*
 * Gives a property-grid cell an ellipsis button that edits an OPC UA node list in a dialog.
 * Initialize builds a button-only repository item and wires ButtonPressed and EditValueChanged to
 * it. ButtonPressed opens the list form with the cell's current value and, on OK, passes the
 * result to GetEditValue, which writes it into the grid. EditValueChanged then posts the editor so
 * the grid commits the value at once. InvokeEditorForm opens the same dialog outside the grid and
 * hands the result to SetEditValue. Dispose removes both handlers before base disposal.
 */
using Sydefen.Definitions;
using Sydefen.Definitions.OpcUaClient;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using System;
using System.Windows.Forms;

namespace Sydefen.Editors.OpcUaClient
{

    public class OpcUaClientChannelListEditorDescriptor : EditorDescriptor
    {
        public OpcUaClientChannelListEditorDescriptor()
        {

        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // ImmediateChange gates the PostEditor call in EditValueChanged; without it an edited
            // value would stay in the cell editor until the grid posts it some other way.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit EditButton = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            EditorButton NewButton = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // With the text part hidden, the ellipsis button is the only way to change the value.
            EditButton.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            EditButton.Buttons.Clear();
            EditButton.Buttons.Add(NewButton);
            EditButton.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            this.Editor = EditButton;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);

        }

        void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            // The 'as' cast yields null when the cell holds anything other than an
            // OpcUaClientNodeList, and the form then receives null.
            OpcUaClientNodeList ChannelList = ((BaseEdit)sender).EditValue as OpcUaClientNodeList;
            OpcUaClientChannelListEditorForm ListForm = new OpcUaClientChannelListEditorForm();
            // The position calls run before showing the form and after it closes, on OK and on
            // cancel alike.
            ReadUcPosition(ListForm);
            ListForm.EditValue = ChannelList;
            if (ListForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((BaseEdit)sender, ListForm.EditValue);
            }
            WriteUcPosition(ListForm);
            ListForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Writes rather than reads the value. With an in-place editor open, the value goes through
        /// that editor, so its EditValueChanged can post it. With no editor open, the value is set
        /// straight into the focused row and record.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, MyGrid is null; the resulting exception
                // is caught below and only traced.
                VGridControl MyGrid = this.EditorContainer as VGridControl;

                if (MyGrid.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    MyGrid.SetCellValue(MyGrid.FocusedRow, MyGrid.FocusedRecord, value);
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
                // Posting needs a hosting container, so nothing is posted when the descriptor is
                // not attached to one.
                if ((this.EditorContainer != null) && ImmediateChange)
                {
                    this.EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Used when no grid cell is involved. No form position is restored or saved here, and a
        /// cancelled dialog leaves the value unchanged.
        /// </summary>
        public override void InvokeEditorForm(object PropertyValue)
        {
            OpcUaClientNodeList ChannelList = PropertyValue as OpcUaClientNodeList;
            OpcUaClientChannelListEditorForm ListForm = new OpcUaClientChannelListEditorForm();
            ListForm.EditValue = ChannelList;
            if (ListForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(ListForm.EditValue);
            }
            ListForm.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void Dispose()
        {
            // The type check lets Dispose run even when Editor was never set or holds a different
            // repository item.
            if (this.Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
                (this.Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= EditValueChanged;
            }
            base.Dispose();
        }
    }
}
