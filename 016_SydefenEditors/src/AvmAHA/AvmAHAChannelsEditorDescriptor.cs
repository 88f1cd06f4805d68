using System;
using System.Data.SqlTypes;
using System.ComponentModel;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions;
using Sydefen.Definitions.AvmAHA;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.AvmAHA
{
    /// <summary>
    /// Implements a <see cref="EditorDescriptor"/> which allow display and edit a <see cref="ChannelList"/> object.
    /// </summary>
    public class AvmAHAChannelsEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AvmAHAChannelsEditorDescriptor"/> class.
        /// </summary>
        public AvmAHAChannelsEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, object value, object AData)
        {
            // Call the parent class member
            base.Initialize(AType, value, AData);

            // The value of the underlying property is changed directly after the user changes the edit value.
            ImmediateChange = true;

            // Each inspector row must have a unique editor instance 
            CreateMultipleTimes = true;

            // Create our repository editor.
            RepositoryItemButtonEdit editor = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(ButtonPredefines.Ellipsis);
            editor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor;
            editor.Buttons.Clear();
            editor.Buttons.Add(button);
            editor.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = editor;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            ChannelList channellist = (sender as BaseEdit).EditValue as ChannelList;

            using (AvmAHAChannelListEditorForm editor = new AvmAHAChannelListEditorForm())
            {
                ReadUcPosition(editor);
                editor.EditValue = channellist;
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    GetEditValue((BaseEdit)sender, editor.EditValue);
                }
                WriteUcPosition(editor);
            }

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// Invokes the editor as a modal form.
        /// This procedure is used, if the <see cref="EditorDescriptor"/> should used in case of no grid style properties edit component.
        /// </summary>
        /// <param name="PropertyValue"></param>
        public override void InvokeEditorForm(object PropertyValue)
        {
            ChannelList channelList = PropertyValue as ChannelList;

            using (AvmAHAChannelListEditorForm editor = new AvmAHAChannelListEditorForm())
            {
                editor.EditValue = channelList;
                if (editor.ShowDialog() == DialogResult.OK)
                {
                    SetEditValue(editor.EditValue);
                }
            }

            GC.Collect(GC.MaxGeneration);
        }

        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                VGridControl editor = EditorContainer as VGridControl;
                if (editor.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    editor.SetCellValue(editor.FocusedRow, editor.FocusedRecord, value);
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

        public override void Dispose()
        {
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
