/*
 * Edits a string property holding a template file path by choosing a file in an OpenFileDialog
 * opened from a read-only ellipsis button. Initialize builds the editor and attaches handlers that
 * Dispose removes. The click handler starts the dialog at the current path, or at a default script
 * path derived from an install location when the value is empty. On OK, the chosen file name goes
 * to the active in-cell editor or to the focused grid cell, and EditValueChanged posts the editor
 * when ImmediateChange is set.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.IO;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraEditors.Controls;
using Sydefen.Definitions;
using DevExpress.XtraVerticalGrid;

namespace Sydefen.Editors.Gnuplot2
{
    public class Gnuplot2TemplateEditorDescriptor : EditorDescriptor
    {
        public Gnuplot2TemplateEditorDescriptor()
        {
        }

        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);

            ImmediateChange = true;

            CreateMultipleTimes = true;

            RepositoryItemButtonEdit AEditor = new RepositoryItemButtonEdit();
            EditorButton AButton = new EditorButton(ButtonPredefines.Elipsis);
            // Disabling typing means a path can only come from the file dialog; the cleared button
            // list is replaced by one ellipsis button.
            AEditor.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            AEditor.Buttons.Clear();
            AEditor.Buttons.Add(AButton);
            AEditor.ButtonClick += new ButtonPressedEventHandler(ButtonPressed);
            Editor = AEditor;
                              
            // Attached to the same repository item Dispose later detaches from.
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }
        
        private void ButtonPressed(Object sender, ButtonPressedEventArgs e)
        {
            string Value = (sender as BaseEdit).EditValue as string;
            
            // Both null and empty values fall back to the default path, so the dialog always opens
            // somewhere.
            if (String.IsNullOrEmpty(Value))
            {
                // The registry lookup returns null when the value is absent, and the application
                // base directory is used instead.
                String Location = Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Example Vendor\EisBär SCADA 3.0", "InstallLocation", null) as String;

                if (Location == null)
                    Location = AppDomain.CurrentDomain.BaseDirectory;

                // For example, a location of D:\Inst gives
                // D:\Inst\Gnuplot\scripts\template_plot_values.gpl, so the dialog opens in
                // D:\Inst\Gnuplot\scripts with template_plot_values.gpl preselected.
                Value = Location + @"\Gnuplot\scripts\template_plot_values.gpl";
            }

            OpenFileDialog FileDialog = new OpenFileDialog();
            // FileInfo splits the path into the file name and directory used to seed the dialog.
            FileInfo FILE = new FileInfo(Value);
            FileDialog.FileName = FILE.Name;
            FileDialog.InitialDirectory = FILE.DirectoryName;
            FileDialog.RestoreDirectory = false;
            // Two filter entries: .gpl files first, then all files.
            FileDialog.Filter = @"GPL|*.gpl|All Files|*.*";

            if (FileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                SetEditValue(sender as BaseEdit, FileDialog.FileName);
            }

            FileDialog.Dispose();
            System.GC.Collect(System.GC.MaxGeneration);
        }
        
        /// <summary>
        /// With an editor open, setting its EditValue triggers EditValueChanged and a post; with
        /// none, SetCellValue writes the focused row and record. Exceptions are traced, not
        /// rethrown.
        /// </summary>
        private void SetEditValue(BaseEdit sender, Object value)
        {
           try
            {
                VGridControl sheet = (EditorContainer as VGridControl);
                
                if (sheet.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    sheet.SetCellValue(sheet.FocusedRow, sheet.FocusedRecord, value);
                }
            }
            catch (Exception e)
            {
                SimpleTrace.Error(e.ToString());
            }
        }

        private void EditValueChanged(Object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception E)
            {
                SimpleTrace.Warning(E.ToString());
            }
        }
        
        public override void Dispose()
        {
            // New delegate instances still unsubscribe, since delegates compare equal by target
            // and method.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= new ButtonPressedEventHandler(ButtonPressed);
                (Editor as RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
