/*
 * A DevExpress dialog that edits one light scene, bound through the DataContext the caller sets.
 * CloseWithCancel closes it without setting a result, and OnInitialized applies the current
 * application theme before the dialog is first shown.
 */
using System;
using System.Resources;
using DevExpress.Xpf.Core;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.LightSceneDisplayComponent
{
    /// <summary>
    /// Interaction logic for LightSceneScenarioControl.xaml
    /// </summary>
    public partial class LightSceneScenarioControl : DXDialog
    {
        public LightSceneScenarioControl()
        {
            InitializeComponent();
        }
        public void CloseWithCancel()
        {
            Close();
        }

        protected override void OnInitialized(EventArgs e)
        {
            // must be set before display has started 
            base.OnInitialized(e);

            ThemeManager.SetTheme(this, XpfThemeManager.CurrentTheme);
        }
        
    }
}
