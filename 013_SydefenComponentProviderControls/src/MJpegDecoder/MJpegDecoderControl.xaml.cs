/*
 * Lets a SydefenControl built from a component view model host the MJPEG decoder view. On disposal
 * it releases the base control first, then UC, then the component control template, and finally
 * clears the template reference.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.Definitions;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions.IDs;




namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MJpegDecoder
{
    /// <summary>
    /// Interaction logic for MJpegDecoderControl.xaml
    /// </summary>
    public partial class MJpegDecoderControl : SydefenControl
    {
        public MJpegDecoderControl(SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            InitializeComponent();

        }


        /// <summary>
        /// Adds nothing after a page switch; the base class handles it.
        /// </summary>
        public override void AfterSwitchPageCrtl(PPCID PageID)
        {
            base.AfterSwitchPageCrtl(PageID);
            
        }
        public override void Dispose()
        {
            base.Dispose();
            UC.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
         }
    }
}
