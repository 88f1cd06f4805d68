/*
 * Edits a ChannelList property in a DevExpress vertical property grid through a modal
 * ChannelListEditorForm instead of typed text. Initialize builds a button editor whose ellipsis
 * click runs ButtonPressed. That method passes the chosen list to GetEditValue, which writes it to
 * the open in-place editor or to the focused grid cell. EditValueChanged then posts the value to
 * the grid while ImmediateChange is set. InvokeEditorForm opens the same dialog outside the grid
 * and hands the result to SetEditValue, and Dispose detaches both handlers from the editor.
 */
namespace Sydefen.Editors.ComponentTemplate
{
    using System;
    using System.Windows.Forms;
    using DevExpress.XtraEditors.Controls;
    using DevExpress.XtraVerticalGrid;
    using Sydefen.Definitions;
    using Sydefen.Definitions.ComponentTemplate;

    /// <summary>
    /// This is the EditorDescriptor to edit components in (. XtraVerticalGrid (Property Grid)).
    /// </summary>
    public class ChannelsEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="ChannelsEditorDescriptor"/> class.
        /// </summary>
        public ChannelsEditorDescriptor()
            : base()
        {
        }

        /// <summary>
        /// Initialize the editor descriptor udring the run time.
        /// </summary>
        /// <param name="AType">Type Value Type to deducate from the descriptor.</param>
        /// <param name="value">Object The initial value of the descriptor.</param>
        /// <param name="AData">Object Additional data for the description of the descriptor.</param>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // EditValueChanged posts the editor only while this flag is true.
            ImmediateChange = true;
            CreateMultipleTimes = true;

            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rEditor = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            EditorButton btn = new EditorButton(ButtonPredefines.Ellipsis);

            // With the text box disabled, the value can change only through the ellipsis dialog.
            rEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            rEditor.Buttons.Clear();
            rEditor.Buttons.Add(btn);

            rEditor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            Editor = rEditor;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast yields null when the cell holds no ChannelList, so the dialog then opens
            // with a null EditValue.
            ChannelList OldCL = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as ChannelList;

            ChannelListEditorForm ListForm = new();
            ReadUcPosition(ListForm);
            ListForm.EditValue = OldCL;
            // On any result other than OK the cell keeps its old value, but the form position is
            // still written back and the form is still disposed.
            if (ListForm.ShowDialog() == DialogResult.OK)
            {
                GetEditValue((DevExpress.XtraEditors.BaseEdit)sender, ListForm.EditValue);
            }

            WriteUcPosition(ListForm);
            ListForm.Dispose();

            // Forces a blocking collection of every generation after each dialog closes.
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Calls the external Editor.
        /// </summary>
        /// <param name="PropertyValue">Actual Property value.</param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            // This path bypasses the grid cell logic and the form position calls, and stores the
            // result through SetEditValue.
            ChannelList OldCL = PropertyValue as ChannelList;

            ChannelListEditorForm ListForm = new();
            ListForm.EditValue = OldCL;
            if (ListForm.ShowDialog() == DialogResult.OK)
            {
                SetEditValue(ListForm.EditValue);
            }

            ListForm.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, v is null and the NullReferenceException
                // is caught and traced below.
                VGridControl v = EditorContainer as VGridControl;
                // While an in-place editor is open, setting sender.EditValue raises
                // EditValueChanged, which posts it. With no active editor, the focused row and
                // record cell is set directly.
                if (v.ActiveEditor is not null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    v.SetCellValue(v.FocusedRow, v.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if ((EditorContainer != null) && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <summary>
        /// Freigabe der internen Objkte initieren.
        /// </summary>
        public override void Dispose()
        {
            // Removing works because a new delegate for the same method on this instance compares
            // equal to the one added in Initialize.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }

            base.Dispose();
        }
    }
}
