/*
 * Provides a grid editor for a ConsumptionValueStorageChannelList, shown as a button-only edit. A
 * button click, like InvokeEditorForm, opens a themed modal WPF ConsumptionValueEditor that is
 * seeded with the current list and with user names from an attached helper. On confirmation the
 * view model builds a fresh channel list, which is written back, and value changes are posted to
 * the editor container immediately. The cell itself shows only the count of values. Both dialog
 * paths switch the translator's culture code to the thread culture and set the saved code back at
 * the end.
 */
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Repository;
using Sydefen.Definitions;
using Sydefen.Definitions.ConsumptionValueStorage;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Definitions.Info;
using Sydefen.Editor.WpfControls;
using Sydefen.Editor.WpfControls.ConsumptionValueChannelEditor;
using Sydefen.Utils.Settings;
using System;
using System.ComponentModel;
using System.Diagnostics;
using System.Linq;
using System.Windows;
using Sydefen.Utils.WpfUtils;
using WindowExtensions = Sydefen.Utils.WpfUtils.WindowExtensions;

namespace Sydefen.Editors.ConsumptionValue
{
    public class ConsuptionValueInputListEditorDescriptor : EditorDescriptor
    {
        /// <summary>
        /// Konstruktor
        /// </summary>
        public ConsuptionValueInputListEditorDescriptor()
        {
        }

        /// <summary>
        /// wird automatisch beim Erstellen des Descriptors aufgerufen
        /// </summary>
        protected override void Initialize(Type AType, object value, object AData)
        {
            base.Initialize(AType, value, AData);

            // ImmediateChange is the flag that Editor_EditValueChanged checks before posting a
            // changed value to the container.
            this.ImmediateChange = true;
            this.CreateMultipleTimes = true;

            // HideTextEditor leaves only the button, so the user cannot type a value and editing
            // goes through the dialog.
            RepositoryItemButtonEdit buttEdit = new RepositoryItemButtonEdit()
            {
                TextEditStyle = DevExpress.XtraEditors.Controls.TextEditStyles.HideTextEditor
            };

            buttEdit.ButtonClick += new DevExpress.XtraEditors.Controls.ButtonPressedEventHandler(ButtonPressed);
            this.Editor = buttEdit;
            this.Editor.EditValueChanged += new EventHandler(Editor_EditValueChanged);
        }

        private void Editor_EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                // Posting pushes the new value into the container; exceptions are only traced as
                // warnings, so they do not leave the event handler.
                if (EditorContainer != null && ImmediateChange)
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
        /// Dialog path for an active in-place editor; it mirrors InvokeEditorForm but writes the
        /// result through GetEditValue instead of SetEditValue.
        /// </summary>
        private void ButtonPressed(object sender, DevExpress.XtraEditors.Controls.ButtonPressedEventArgs e)
        {
            BaseEdit baseEdit = (BaseEdit)sender;

            // Sprache für den konkreten Editor einstellen
            string cultureLanguage = Components.Resources.TranslatorDictionary.CurrentCultureCode;
            // The previous code was saved just above so it can be set back at the end; the thread
            // culture name is lowercased, e.g. "de-DE" becomes "de-de".
            Components.Resources.TranslatorDictionary.CurrentCultureCode = System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower();
            Components.Resources.ResourceCache.Instance.Reload();

            // GetUserManagerInfo builds a new UserManagerInfo on each call; Select is lazy, so the
            // names are read only when they are enumerated.
            var users = GetUserManagerInfo().Users.Select(c => c.Name);

            var consumptionValueChannelEditor = new ConsumptionValueEditor();
            // EditValue is cast with as, so a value of any other type reaches the view model as
            // null.
            consumptionValueChannelEditor.DataContext = new ConsumptionValueEditorViewModel(baseEdit.EditValue as ConsumptionValueStorageChannelList, users, false, null);

            // The dialog gets the theme matching the configured skin name; if no theme of that
            // name is found, it stays unthemed.
            var theme = DevExpress.Xpf.Core.Theme.FindTheme(EditorConfigSettingsManager.Singleton.GetRelevantWpfSkinName());
            if (theme != null)
            {
                DevExpress.Xpf.Core.ThemeManager.SetTheme(consumptionValueChannelEditor, theme);
            }

            (consumptionValueChannelEditor.DataContext as ConsumptionValueEditorViewModel).ChannelUsers = GetUserManagerInfo().Users.Select(c => c.Name);

            // Blocks until the dialog closes, with the process main window handle passed as its
            // owner.
            bool? dialogResult = consumptionValueChannelEditor.ShowDialog(Process.GetCurrentProcess().MainWindowHandle);
            // Only a true result writes a value; a false result leaves the cell unchanged.
            if (dialogResult.Value)
            {
                // ConstructChannels fills a new, empty list, so the stored value is a fresh object
                // rather than the one handed to the view model.
                ConsumptionValueStorageChannelList channelList = new ConsumptionValueStorageChannelList();
                (consumptionValueChannelEditor.DataContext as ConsumptionValueEditorViewModel).ConstructChannels(channelList, false);
                GetEditValue(sender as DevExpress.XtraEditors.BaseEdit, channelList);
            }

            // Set back after the dialog whether or not it was confirmed.
            Components.Resources.TranslatorDictionary.CurrentCultureCode = cultureLanguage;
        }

        /// <summary>
        /// Writes through the active in-place editor when there is one, which raises
        /// EditValueChanged and so posts the value; otherwise writes straight into the focused cell
        /// of the vertical grid.
        /// </summary>
        private void GetEditValue(BaseEdit sender, object value)
        {
            try
            {
                // If the container is not a VGridControl, gridControl is null; the resulting
                // exception is logged as an error and the value is dropped.
                var gridControl = EditorContainer as DevExpress.XtraVerticalGrid.VGridControl;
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

        /// <summary>
        /// Same dialog flow as ButtonPressed, but it starts from a value passed in rather than from
        /// an editor and stores the result through the base SetEditValue.
        /// </summary>
        public override void InvokeEditorForm(object Value)
        {
            // Sprache für den konkreten Editor einstellen
            string cultureLanguage = Components.Resources.TranslatorDictionary.CurrentCultureCode;
            Components.Resources.TranslatorDictionary.CurrentCultureCode = System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower();
            Components.Resources.ResourceCache.Instance.Reload();

            var users = GetUserManagerInfo().Users.Select(c => c.Name);

            ConsumptionValueEditor consumptionValueChannelEditor = new ConsumptionValueEditor();
            consumptionValueChannelEditor.DataContext = new ConsumptionValueEditorViewModel(Value as ConsumptionValueStorageChannelList, users, false, null);

            var theme = DevExpress.Xpf.Core.Theme.FindTheme(EditorConfigSettingsManager.Singleton.GetRelevantWpfSkinName());
            if (theme != null)
            {
                DevExpress.Xpf.Core.ThemeManager.SetTheme(consumptionValueChannelEditor, theme);
            }

            (consumptionValueChannelEditor.DataContext as ConsumptionValueEditorViewModel).ChannelUsers = GetUserManagerInfo().Users.Select(c => c.Name);

            bool? dialogResult = consumptionValueChannelEditor.ShowDialog(Process.GetCurrentProcess().MainWindowHandle);
            if (dialogResult.Value)
            {
                ConsumptionValueStorageChannelList channelList = new ConsumptionValueStorageChannelList();
                (consumptionValueChannelEditor.DataContext as ConsumptionValueEditorViewModel).ConstructChannels(channelList, false);
                this.SetEditValue(channelList);
            }

            Components.Resources.TranslatorDictionary.CurrentCultureCode = cultureLanguage;
        }

        /// <summary>
        /// Returns no users when no consumption-value helper is attached, so the dialogs above
        /// then open with no user names.
        /// </summary>
        private UserManagerInfo GetUserManagerInfo()
        {
            // Starting with an empty info means callers always get a non-null object, even when no
            // helper is attached.
            UserManagerInfo userManagerInfo = new UserManagerInfo();

            // The is test already excludes null; a helper of any other type is ignored.
            if (this._EditorHelper != null && this._EditorHelper is IConsumptionValueEditorDescriptorHelper)
            {
                IConsumptionValueEditorDescriptorHelper EditorHelper = this._EditorHelper as IConsumptionValueEditorDescriptorHelper;

                // A second new instance replaces the first before the helper fills it.
                userManagerInfo = new UserManagerInfo();
                EditorHelper.FillUserManagerInfo(userManagerInfo);
            }

            return userManagerInfo;
        }

        /// <summary>
        /// The cell shows the number of values in the list, e.g. a list holding three values
        /// displays 3.
        /// </summary>
        protected override object DisplayValue(object value)
        {
            if (value != null)
            {
                ConsumptionValueStorageChannelList consumptionValues = (ConsumptionValueStorageChannelList)value;
                return consumptionValues.Values.Count();
            }

            // A null value is shown as an empty cell.
            return "";
        }

        public override void Dispose()
        {
            // Unhooks the button click handler attached in Initialize before base disposal.
            if (this.Editor is RepositoryItemButtonEdit)
            {
                (this.Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
            }
            base.Dispose();
        }
    }
}
