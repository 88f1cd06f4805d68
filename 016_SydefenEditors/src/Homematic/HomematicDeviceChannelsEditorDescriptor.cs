/*
 * Lets a grid cell holding a HomematicDeviceChannelList be edited through a modal
 * HomematicDeviceChannelListEditorForm rather than by typing. Initialize builds a button-only
 * editor whose click runs ButtonPressed. ButtonPressed opens the form on the cell's current value
 * and, on OK, writes the result back through GetEditValue. InvokeEditorForm opens the same form
 * from outside the grid and passes an OK result to SetEditValue. Dispose detaches both handlers
 * that Initialize attached.
 */
using System;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;
using Sydefen.Definitions.Homematic;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace Sydefen.Editors.Homematic
{
    public class HomematicDeviceChannelsEditorDescriptor : EditorDescriptor
    {
        public HomematicDeviceChannelsEditorDescriptor() : base() { }
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged reads this flag: while it is true, every value change is posted to
            // the container at once instead of waiting for the user to leave the cell.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            RepositoryItemButtonEdit me = new RepositoryItemButtonEdit();
            EditorButton btn = new EditorButton(ButtonPredefines.Combo);
            // The text box is hidden and the default buttons are cleared, so the value can only be
            // changed through the single combo-style button added next.
            me.TextEditStyle = TextEditStyles.HideTextEditor;
            me.Buttons.Clear();
            me.Buttons.Add(btn);
            me.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = me;
            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            // The as-cast yields null when the cell holds anything other than a
            // HomematicDeviceChannelList, and the form then starts from null.
            HomematicDeviceChannelList l = (sender as DevExpress.XtraEditors.BaseEdit).EditValue as HomematicDeviceChannelList;
            HomematicDeviceChannelListEditorForm f = new HomematicDeviceChannelListEditorForm();
            ReadUcPosition(f);
            f.EditValue = l;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, f.EditValue);
            }
            // This runs after the dialog closes on every outcome, OK or not, and pairs with the
            // ReadUcPosition call made before ShowDialog.
            WriteUcPosition(f);
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        public override void InvokeEditorForm(object PropertyValue)
        {
            HomematicDeviceChannelList l = PropertyValue as HomematicDeviceChannelList;

            HomematicDeviceChannelListEditorForm f = new HomematicDeviceChannelListEditorForm();
            f.EditValue = l;
            if (f.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(f.EditValue);
            }
            f.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        void GetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                VGridControl gridControl = EditorContainer as VGridControl;
                // If a cell editor is open, the result goes into that editor. Otherwise it is
                // written straight into the grid's focused row and record. Any exception here is
                // only traced as an error.
                if (gridControl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gridControl.SetCellValue(gridControl.FocusedRow, gridControl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null)
                {
                    if (ImmediateChange)
                    {
                        EditorContainer.PostEditor();
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        public override void Dispose()
        {
            // The two handlers are removed only while the editor is still a button edit;
            // base.Dispose runs in either case.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
