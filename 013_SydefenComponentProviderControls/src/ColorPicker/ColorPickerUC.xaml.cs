/*
 * Builds a colour picker from the ColorPartUC tabs held in colorList. On load it attaches
 * selectTab to each tab's left-button-down event. A click selects that tab and unselects all the
 * others. It then shows the tab's main brush in selectedColor and raises the bubbling
 * RGBColorChanged routed event with that colour. fanColors opens and closes a fanned layout of the
 * tabs, but only when the view model's rights allow it, and fanOpen records which way the next
 * click goes. Dispose detaches the handlers that were attached on load.
 */
using Sydefen.ComponentProvider.ViewModelVisible.ColorPicker;
using Sydefen.Definitions;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorPicker
{
    public partial class ColorPickerUC : UserControl, IDisposable
    {
        /// <summary>
        /// Because the event bubbles, handlers can be attached on this control or on any ancestor;
        /// its args carry the chosen Color.
        /// </summary>
        public static readonly RoutedEvent RGBColorChangedEvent = EventManager.RegisterRoutedEvent("RGBColorChanged", RoutingStrategy.Bubble
            , typeof(ColorPickerDef.CustomColorPickerColorChangedEventHandler), typeof(ColorPickerUC));

        public event ColorPickerDef.CustomColorPickerColorChangedEventHandler RGBColorChanged
        {
            add { this.AddHandler(RGBColorChangedEvent, value); }
            remove { this.RemoveHandler(RGBColorChangedEvent, value); }
        }

        /// <summary>
        /// Wraps the colour in args bound to RGBColorChangedEvent and raises the event from this
        /// element.
        /// </summary>
        private void RaiseRGBColorChangedEvent(Color color)
        {
            try
            {
                ColorPickerDef.CustomColorPickerColorChangedEventArgs eIn = new ColorPickerDef.CustomColorPickerColorChangedEventArgs(RGBColorChangedEvent, color);
                this.RaiseEvent(eIn);
            }
            catch (Exception eIn1)
            {
                SimpleTrace.Error(eIn1.ToString());
            }
        }

        private void RGBColorChangedMethod(Color color)
        {
            try
            {
                RaiseRGBColorChangedEvent(color);
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }


        public ColorPickerUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Flips on every usable fanColors click. retractColors does not reset it.
        /// </summary>
        private bool fanOpen = false;

        private void selectTab(object sender, MouseButtonEventArgs e)
        {
            try
            {
                // The sender is the tab that ControlLoaded subscribed to. Every item in colorList
                // must be a ColorPartUC, or the foreach cast throws and the error is logged. For
                // example, with three tabs, clicking the second selects it, calls unSelectTab on
                // the first and third, fills selectedColor with the second tab's main brush, and
                // raises the event with its Color.
                ColorPartUC cluc = sender as ColorPartUC;
                cluc.IsSelected = true;
                foreach (ColorPartUC tab in this.colorList.Items)
                {
                    if (tab != cluc)
                    {
                        tab.unSelectTab();
                    }
                }
                this.selectedColor.Fill = cluc.TabMainColor;
                RGBColorChangedMethod(cluc.TabMainColor.Color);
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// Only the items present in colorList at load time get the click handler.
        /// </summary>
        private void ControlLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                foreach (ColorPartUC tab in this.colorList.Items)
                {
                    tab.MouseLeftButtonDown += new MouseButtonEventHandler(selectTab);
                }
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// Casts the view model to SydefenVisibleComponentViewModel and checks its own Rights. A
        /// null DataContext makes this throw, and fanColors catches and logs that exception.
        /// </summary>
        private bool IsUsable( ColorPickerViewModel dataContext )
        {
            return ((Sydefen.ComponentModel.SydefenVisibleComponentViewModel)dataContext).HasUsableRight(((Sydefen.ComponentModel.SydefenVisibleComponentViewModel)dataContext).Rights);
        }

        /// <summary>
        /// The first usable click fans out every tab and starts Storyboard1. The next click only
        /// starts Storyboard2 and does not call fanTabIn on the tabs.
        /// </summary>
        private void fanColors(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if ( IsUsable( this.DataContext as ColorPickerViewModel ) )
                {
                    if (!fanOpen)
                    {
                        foreach (ColorPartUC tab in this.colorList.Items)
                        {
                            tab.fanTabOut();
                        }
                        fanOpen = true;
                        // The storyboard is looked up by resource key. If it is missing, Begin
                        // throws on null and the error is logged, but fanOpen has already flipped.
                        Storyboard sb = this.TryFindResource("Storyboard1") as Storyboard;
                        sb.Begin();
                    }
                    else
                    {
                        fanOpen = false;
                        Storyboard sb = this.TryFindResource("Storyboard2") as Storyboard;
                        sb.Begin();
                    }
                }
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// Moves every tab to the fanIn state but leaves fanOpen unchanged.
        /// </summary>
        public void retractColors()
        {
            try
            {
                foreach (ColorPartUC tab in this.colorList.Items)
                {
                    tab.fanTabIn();
                }
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }


        #region IDisposable Member

        public void Dispose()
        {
            try
            {
                foreach (ColorPartUC tab in this.colorList.Items)
                {
                    // A newly created delegate for the same method and target compares equal to
                    // the one added in ControlLoaded, so this removes it.
                    tab.MouseLeftButtonDown -= new MouseButtonEventHandler(selectTab);
                }
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        #endregion
   }
}
