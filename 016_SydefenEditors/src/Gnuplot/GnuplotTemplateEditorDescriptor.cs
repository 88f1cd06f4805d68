/*
 * Supplies a property-grid editor for a gnuplot script path: a button edit with typing disabled,
 * whose button opens a file dialog. An empty current value is replaced by a default template path
 * under an installation folder read from the registry, falling back to the application base
 * directory. A confirmed choice goes through SetEditValue into the grid, and EditValueChanged
 * posts it at once because ImmediateChange is set. Dispose detaches both handlers.
 */
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraTreeList.Helpers;
using Sydefen.Definitions;
using Sydefen.Definitions.Gnuplot;
using Microsoft.Win32;
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;

namespace Sydefen.Editors.Gnuplot
{
    public class GnuplotTemplateEditorDescriptor : EditorDescriptor
    {
        public GnuplotTemplateEditorDescriptor() : base()
        {

        }

        /// <summary>
        /// The default buttons are cleared so the single glyph button is the only control. With the
        /// text editor disabled, the path can change only through the dialog.
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            RepositoryItemButtonEdit item = new RepositoryItemButtonEdit();
            EditorButton button = new EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Glyph);

            item.TextEditStyle = TextEditStyles.DisableTextEditor;
            item.Buttons.Clear();
            item.Buttons.Add(button);

            item.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);

            this.Editor = item;

            this.Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string objectValue = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as string;

            // Null and empty both fall back to the default template. Registry.GetValue yields null
            // when either the key or the value is missing, so the application base directory is
            // then used instead, with the fixed relative script path appended.
            if (string.IsNullOrEmpty(objectValue))
            {
                string path = (string)Registry.GetValue("HKEY_CURRENT_USER\\SOFTWARE\\VellaFen GmbH\\EisBär SCADA 3.0", "InstallLocation", null);
                if (path == null) path = AppDomain.CurrentDomain.BaseDirectory;
                objectValue = path + "\\gnuplot\\scripts\\template_plot_time_series.gpl";
            }

            System.Windows.Forms.OpenFileDialog a_FileOpenDialog = new System.Windows.Forms.OpenFileDialog();

            // FileInfo splits the path so the dialog opens in its folder with its file name
            // preselected.
            FileInfo info = new FileInfo(objectValue);
            a_FileOpenDialog.FileName = info.Name;
            a_FileOpenDialog.InitialDirectory = info.DirectoryName;
            a_FileOpenDialog.RestoreDirectory = false;
            // Script files are offered first and all files second; the stored value is the
            // dialog's full FileName.
            a_FileOpenDialog.Filter = "GPL|*.gpl|All Files|*.*";

            if (a_FileOpenDialog.ShowDialog() == DialogResult.OK)
            {
                // Only OK stores a path, through the private SetEditValue overload that takes the
                // editor.
                this.SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, a_FileOpenDialog.FileName);
            }

            a_FileOpenDialog.Dispose();

            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// With an active in-place editor the value goes to that editor, whose EditValueChanged
        /// then posts it; otherwise it is written into the focused row and record of the
        /// VGridControl. A container that is not a VGridControl leaves ctrl null, and the resulting
        /// exception is logged instead of thrown.
        /// </summary>
        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl ctrl = (EditorContainer as DevExpress.XtraVerticalGrid.VGridControl);

                if (ctrl.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    ctrl.SetCellValue(ctrl.FocusedRow, ctrl.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Posts each change to the container immediately while ImmediateChange is true. Nothing
        /// happens without a container, and errors are logged as warnings.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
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

        /// <summary>
        /// New delegate instances remove the earlier subscriptions because delegates compare by
        /// target and method. The type check guards against Editor holding another kind of
        /// repository item.
        /// </summary>
        public override void Dispose()
        {
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (this.Editor as RepositoryItemButtonEdit).EditValueChanged -= new System.EventHandler(this.EditValueChanged);
            }

            base.Dispose();
        }
    }
}
