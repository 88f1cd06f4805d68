/*
 * Gives a property grid row a non-typable ellipsis-button editor that picks a template file path
 * through a standard open-file dialog. Initialize builds the button editor and hooks ButtonPressed
 * and EditValueChanged, and Dispose unhooks both. A click starts the dialog from the path already
 * in the cell, or from a default template path under the install location when the cell is empty.
 * On OK, the chosen full path goes to SetEditValue, which writes it into the active in-place
 * editor or the focused grid cell. EditValueChanged then posts the change to the container at
 * once.
 */
using System;

namespace Sydefen.Editors.SunForecast
{
    /// <summary>
    /// Это класс открывает диалог выбора файла шаблона
    /// </summary>
    public class SunForecastTemplateEditorDescriptor : Sydefen.Definitions.EditorDescriptor
    {
        public SunForecastTemplateEditorDescriptor()
        {
            
        }
        #region EditorDescriptor

        /// <summary>
        /// Инициализация
        /// </summary>
        /// <param name="AType">тип свойства, для которого вызывается инициализация.</param>
        /// <param name="value">текущее значение свойства.</param>
        /// <param name="AData">дополнительные данные для инициализации.</param>
        protected override void Initialize(System.Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);
            // EditValueChanged posts each change immediately while this flag is true.
            ImmediateChange = true;
            CreateMultipleTimes = true;
            DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit rei = new DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit();
            DevExpress.XtraEditors.Controls.EditorButton but = new DevExpress.XtraEditors.Controls.EditorButton(DevExpress.XtraEditors.Controls.ButtonPredefines.Ellipsis);
            // Typing is off, so the path can only be changed through the file dialog.
            rei.TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.DisableTextEditor;
            rei.Buttons.Clear();
            rei.Buttons.Add(but);
            rei.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            Editor = rei;
            Editor.EditValueChanged += new EventHandler(EditValueChanged);
        }

        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            string filename = ((DevExpress.XtraEditors.BaseEdit)sender).EditValue as string;
            // If the cell is null or empty, the base folder is the InstallLocation value from a
            // current-user registry key, or the application base directory when that value is
            // missing. The fixed relative template path is then appended to it.
            if (string.IsNullOrEmpty(filename))
            {
                filename = (string)Microsoft.Win32.Registry.GetValue(@"HKEY_CURRENT_USER\SOFTWARE\Northwind Automation\EisBär SCADA 3.0", "InstallLocation", null);
                if (filename == null)
                    filename = AppDomain.CurrentDomain.BaseDirectory;
                filename = filename + @"\gnuplot\scripts\template_plot_time_series.gpl";
            }
            // FileInfo splits the path into the file name and folder that preselect the dialog; a
            // malformed path throws here before any dialog opens.
            System.IO.FileInfo ren = new System.IO.FileInfo(filename);

            System.Windows.Forms.OpenFileDialog fileDialog = new System.Windows.Forms.OpenFileDialog();
            fileDialog.FileName = ren.Name;
            fileDialog.InitialDirectory = ren.DirectoryName;
            // With RestoreDirectory false, the process current directory is left at whatever
            // folder the user browsed to.
            fileDialog.RestoreDirectory = false;
            // The first filter entry lists only .gpl files and is shown first; the second lists
            // all files.
            fileDialog.Filter = "GPL|*.gpl|All Files|*.*";
            if (fileDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK)
            {
                // This calls the private overload below, which writes into the grid, not the base
                // SetEditValue.
                SetEditValue((DevExpress.XtraEditors.BaseEdit)sender, fileDialog.FileName);
            }
            fileDialog.Dispose();
            GC.Collect(GC.MaxGeneration);
        }

        /// <summary>
        /// An open in-place editor receives the path and posts it through its change event;
        /// otherwise the path is set directly into the focused row and record cell. Any exception,
        /// including a null gc when EditorContainer is not a VGridControl, is logged as an error
        /// and the path is discarded.
        /// </summary>
        private void SetEditValue(DevExpress.XtraEditors.BaseEdit sender, object value)
        {
            try
            {
                DevExpress.XtraVerticalGrid.VGridControl gc = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
                if (gc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    gc.SetCellValue(gc.FocusedRow, gc.FocusedRecord, value);
                }
            }
            catch(Exception e)
            {
                Sydefen.Definitions.SimpleTrace.Error(e.ToString());
            }
        }

        /// <summary>
        /// PostEditor commits the pending path to the container, and a failure is only logged as a
        /// warning.
        /// </summary>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    EditorContainer.PostEditor();
                }
            }
            catch (Exception ex)
            {
                Sydefen.Definitions.SimpleTrace.Warning(ex.ToString());
            }
        }
        #endregion EditorDescriptor

        /// <summary>
        /// Очистить объекты, запущенные в этом дескрипторе.
        /// </summary>
        public override void Dispose()
        {
            // Unhooking happens only while Editor is still the button edit item, so it no longer
            // raises events into this descriptor after disposal.
            if (Editor is DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit)
            {
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).ButtonClick -= new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
                (Editor as DevExpress.XtraEditors.Repository.RepositoryItemButtonEdit).EditValueChanged -= new EventHandler(EditValueChanged);
            }
            base.Dispose();
        }
    }
}
