/*
 * Wraps a ucMediaPlayer named UcMediaPlayer, passing the component view model to the base control.
 * Dispose releases the base control, then the player, then the template, and clears the template
 * reference.
 */
using System.Windows;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MediaPlayer
{
    /// <summary>
    /// Interaction logic for MediaPlayerControl.xaml
    /// </summary>
    public partial class MediaPlayerControl : SydefenControl
    {
        public MediaPlayerControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            InitializeComponent();
        }

        public override void Dispose()
        {
            base.Dispose();

            UcMediaPlayer.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
    }
}
