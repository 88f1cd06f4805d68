/*
 * Code-behind for a user control that only loads its XAML-defined content and holds no state or
 * logic of its own.
 */
using DevExpress.Mvvm.Native;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone;
using Sydefen.Definitions;
using Sydefen.Utils.VoIP;
using Sydefen.Utils.WpfUtils;
using Ozeki.Media.MediaHandlers.Video;
using Ozeki.Media.Video.Controls;
using System.Windows;
using System.Windows.Controls;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.DoorPhone
{
    public partial class DoorPhoneSettingsUC : UserControl
    {
        public DoorPhoneSettingsUC()
        {
            // InitializeComponent builds the element tree from the XAML markup and must run before
            // any named element is used.
            InitializeComponent();
        }
    }
}
