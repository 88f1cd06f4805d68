/*
 * Dialog for entering a user log text. It opens with the editor focused. Save and close commands
 * end the dialog with DialogResult true or false. Save is enabled only when the editor's content
 * and its trimmed text are both non-empty. Each failure in that check is caught, so a broken
 * editor state leaves Save disabled or logged instead of crashing command evaluation.
 */
using Sydefen.Definitions;
using Sydefen.Editors.FontEditor;
using System.Windows;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DaliManager.PopUpWindow
{
    /// <summary>
    /// Interaktionslogik für DaliUserLogPopUpWindow.xaml
    /// </summary>
    public partial class DaliUserLogPopUpWindow : DaliBaseEditorWindow
    {
        #region Constructors

        public DaliUserLogPopUpWindow()
        {
            InitializeComponent();
        }

        public DaliUserLogPopUpWindow(object editValue) : base(editValue)
        {
            InitializeComponent();
        }

        protected override void OnInitialized(System.EventArgs e)
        {
            base.OnInitialized(e);
            // Runs after InitializeComponent has created PART_Editor, so the editor exists and can
            // take keyboard focus.
            PART_Editor.Focus();
        }

        #endregion Constructors


        #region Methods

        private void HandleClose(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;

            // False tells the caller of ShowDialog that the entry was cancelled.
            DialogResult = false;
            Close();
        }

        private void HandleSave(object sender, ExecutedRoutedEventArgs e)
        {
            e.Handled = true;
            // True tells the caller to take the edited value.
            DialogResult = true;
            Close();
        }

        private void HandleCanSave(object sender, CanExecuteRoutedEventArgs e)
        {
            try
            {
                // A null Content or inner Content throws here, and the outer catch logs it without
                // changing CanExecute.
                e.CanExecute = !string.IsNullOrEmpty(PART_Editor.Content.Content.ToString());
                try
                {
                    // Whitespace-only text is rejected; any exception from reading Text disables
                    // Save.
                    if (e.CanExecute) e.CanExecute = !string.IsNullOrEmpty(PART_Editor.Text.Trim());
                }
                catch
                {
                    e.CanExecute = false;
                }
            }
            catch (System.Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }

        #endregion Methods

        /// <summary>
        /// Hides the base property but reads and writes the same TextFormatProperty, so both names
        /// share one value.
        /// </summary>
        public new SydefenTextFormatData TextFormat
        {
            get => (SydefenTextFormatData)GetValue(TextFormatProperty);
            set => SetValue(TextFormatProperty, value);
        }
    }
}
