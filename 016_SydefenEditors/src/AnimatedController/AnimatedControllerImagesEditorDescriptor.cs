/*
 * Supplies the vertical-grid editor for an AnimatedControllerImageInfoList: a read-only button
 * edit whose button opens the WPF AnimatedControllerEditor as a modal dialog. Before showing the
 * dialog, ButtonPressed switches TranslatorDictionary to the thread's culture and reloads
 * ResourceCache, then restores the previous code and reloads again afterwards. When the dialog is
 * accepted, a copy of the view model's data is written to the cell by GetEditValue and posted
 * right away. When it is cancelled, the brush keys listed in the view model's tmpIDList are
 * removed from the default brush dictionary. Dispose unhooks the button handler that Initialize
 * added.
 */
using DevExpress.Xpf.Core;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;
using DevExpress.XtraVerticalGrid;
using Sydefen.Components.Resources;
using Sydefen.Definitions;
using Sydefen.Definitions.AnimatedController;
using Sydefen.Definitions.EditorDescriptorHelper;
using Sydefen.Utils.Settings;
using Sydefen.Utils.WpfUtils;
using System;
using System.Diagnostics;
using System.Threading;
using System.Windows;

namespace Sydefen.Editors.AnimatedController
{
    /// <summary>
    /// Hiermit wird in VG_Edit dargestellt.
    /// Der Editor soll einfach nur aufzurufen! Jeder Aufruf muss als unterschiedlich bestrachtet werden.
    /// </summary>
    public class AnimatedControllerImagesEditorDescriptor : EditorDescriptor
    {
        /// <inheritdoc />
        public AnimatedControllerImagesEditorDescriptor()
        {
        }

        /// <see cref="SimpleEditorDescriptor.Initialize" />
        protected override void Initialize(Type AType, Object value, Object AData)
        {
            base.Initialize(AType, value, AData);
            ImmediateChange = true;
            CreateMultipleTimes = true;

            RepositoryItemButtonEdit buttonEdit = new RepositoryItemButtonEdit
            {
                TextEditStyle = TextEditStyles.DisableTextEditor
            };
            buttonEdit.ButtonClick += ButtonPressed;
            Editor = buttonEdit;
        }

        /// <summary>
        /// Show Animated Controller Editor
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void ButtonPressed(object sender, ButtonPressedEventArgs e)
        {
            BaseEdit senderBaseEdit = (BaseEdit)sender;
            // An empty cell opens nothing, because the dialog needs an existing list.
            if (senderBaseEdit.EditValue == null)
            {
                return;
            }

            // The current culture code is saved so it can be restored after the dialog closes.
            String tmp = TranslatorDictionary.CurrentCultureCode;
            // The culture name is lowercased, so for example "de-DE" becomes "de-de" before the
            // resource cache is reloaded.
            TranslatorDictionary.CurrentCultureCode = System.Threading.Thread.CurrentThread.CurrentCulture.Name.ToLower();
            ResourceCache.Instance.Reload();

            AnimatedControllerEditor editor = new AnimatedControllerEditor
            {
                DataContext = new AnimatedControllerEditorViewModel(senderBaseEdit.EditValue as AnimatedControllerImageInfoList, _EditorHelper.Width, _EditorHelper.Heigth)
            };

            // If no theme matches the configured skin name, the editor keeps its default look.
            Theme theme = Theme.FindTheme(EditorConfigSettingsManager.Singleton.GetRelevantWpfSkinName());
            if (theme != null)
            {
                ThemeManager.SetTheme(editor, theme);
            }

            // The main window of the current process is passed as the owner handle, and the result
            // is true only when the user accepts.
            var x = editor.ShowDialog(Process.GetCurrentProcess().MainWindowHandle);
            if (x.Value == true)
            {
                // CopyData returns the value that gets stored, rather than the view model's live
                // list.
                var v = ((AnimatedControllerEditorViewModel)editor.DataContext).CopyData();
                GetEditValue(senderBaseEdit, v);
                // The change is posted directly here, because Initialize hooks no EditValueChanged
                // handler.
                PostEditor(EditorContainer);
            }
            else
            {
                // After a cancel, each ID in tmpIDList is removed from the default brush
                // dictionary, but only if that key is present.
                foreach (var item in ((AnimatedControllerEditorViewModel)editor.DataContext).tmpIDList)
                {
                    if (BrushDictSingleton.Singleton.DefaultDict.Contains(item.ToString()))
                    {
                        BrushDictSingleton.Singleton.DefaultDict.Remove(item.ToString());
                    }
                }
            }
                // The saved culture code is restored and the cache reloaded on both the accept and
                // the cancel path.
                TranslatorDictionary.CurrentCultureCode = tmp;
            ResourceCache.Instance.Reload();
        }





        /// <summary>Set Edit Value</summary>
        /// <param name="sender">Sender</param>
        /// <param name="value">Edit value</param>
        private void GetEditValue(BaseEdit sender, Object value)
        {
            try
            {
                VGridControl vgc = EditorContainer as VGridControl;
                // An open in-place editor takes the new value through its EditValue. Otherwise the
                // focused row and record are written directly. Errors are only traced.
                if (vgc.ActiveEditor != null)
                {
                    sender.EditValue = value;
                }
                else
                {
                    vgc.SetCellValue(vgc.FocusedRow, vgc.FocusedRecord, value);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        /// <summary>
        /// Change Value
        /// </summary>
        /// <param name="sender">Sender</param>
        /// <param name="e">EventArgs</param>
        private void EditValueChanged(object sender, EventArgs e)
        {
            try
            {
                if (EditorContainer != null && ImmediateChange)
                {
                    PostEditor(EditorContainer);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Warning(ex.ToString());
            }
        }

        /// <see cref="IDisposable" />

        public override void Dispose()
        {
            // Only ButtonClick is removed, which matches the one handler Initialize attached.
            if (Editor is RepositoryItemButtonEdit)
            {
                (Editor as RepositoryItemButtonEdit).ButtonClick -= ButtonPressed;
            }
            base.Dispose();
        }
    }
}
