/*
 * WPF control that hosts a calendar editor, built on a Sydefen component view model passed to the
 * base. Page switches are forwarded to the embedded editor, and disposal releases the base, the
 * template and the bindings.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions.IDs;
using System.Collections.Concurrent;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.CalendarEditor
{
    /// <summary>
    /// Interaktionslogik für CalendarEditorControl.xaml
    /// </summary>
    public partial class CalendarEditorControl : SydefenControl
    {

        public CalendarEditorControl(SydefenComponentViewModel ecvm) : base(ecvm)
        {
            InitializeComponent();
            bool focusable = this.Focusable;

        }

        public override void PrepareSwitchPage(PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);
            // Runs after the base preparation, so the embedded editor is told of the page switch
            // last.
            this.CalendarEditorControlUc_New.PageSwitchOccurs();

        }

        public override void Dispose()
        {
            base.Dispose();

            this.SydefenComponentControlTemplate.Dispose();
            // Cleared after disposing so the disposed template is not reached through this field
            // again.
            this.SydefenComponentControlTemplate = null;

            // Clearing content and data context drops this control's references to its visual tree
            // and view model.
            this.Content = null;
            this.DataContext = null;

        }

        private void CalendarEditorControlUc_New_KeyDown(object sender, KeyEventArgs e)
        {
           
        }
    }
}
