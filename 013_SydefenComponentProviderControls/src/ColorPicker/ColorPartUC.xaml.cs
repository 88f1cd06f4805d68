/*
 * Draws a single colour tab for the picker and drives its look through named visual states on
 * LayoutRoot. Its state lives in three dependency properties: a selected flag, a main brush and a
 * highlight brush. Private mouse handlers move between the mouseOver, mouseLeave, selected and
 * unSelected states. The parent picker calls the public methods to force deselection or to fan the
 * tab out and in. On load the tab fills ColorTab with a gradient built from both brushes. Every
 * method catches any exception and writes it to SimpleTrace instead of letting it propagate.
 */
using Sydefen.Definitions;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Ink;
using System.Windows.Input;
using System.Windows.Media;
using System.Windows.Media.Animation;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ColorPicker
{
    public partial class ColorPartUC : UserControl
    {
        /// <summary>
        /// These are registered with null metadata, so IsSelected defaults to false and both
        /// brushes default to null until they are set.
        /// </summary>
        public static readonly DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(ColorPartUC), null);
        public static readonly DependencyProperty TabMainColorProperty = DependencyProperty.Register("TabMainColor", typeof(SolidColorBrush), typeof(ColorPartUC), null);
        public static readonly DependencyProperty TabHighlightColorProperty = DependencyProperty.Register("TabHighlightColor", typeof(SolidColorBrush), typeof(ColorPartUC), null);

        [Category("ColorBarSettings")]
        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        [Category("ColorBarSettings")]
        public SolidColorBrush TabMainColor
        {
            get { return (SolidColorBrush)GetValue(TabMainColorProperty); }
            set { SetValue(TabMainColorProperty, value); }
        }
        [Category("ColorBarSettings")]
        public SolidColorBrush TabHighlightColor
        {
            get { return (SolidColorBrush)GetValue(TabHighlightColorProperty); }
            set { SetValue(TabHighlightColorProperty, value); }
        }


        public ColorPartUC()
        {
            InitializeComponent();
        }

        /// <summary>
        /// On hover an unselected tab shows mouseOver, while a selected tab goes back to selected
        /// so the hover never replaces its selected look.
        /// </summary>
        private void expandTab(object sender, MouseEventArgs e)
        {
            try
            {
                if (!IsSelected)
                {
                    VisualStateManager.GoToElementState(LayoutRoot, "mouseOver", true);
                }
                else
                {
                    VisualStateManager.GoToElementState(LayoutRoot, "selected", true);
                }
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// On leave only an unselected tab returns to mouseLeave; a selected tab keeps its current
        /// state.
        /// </summary>
        private void retractTab(object sender, MouseEventArgs e)
        {
            try
            {
                if (!IsSelected)
                {
                    VisualStateManager.GoToElementState(LayoutRoot, "mouseLeave", true);
                }
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// Toggles selection: a selected tab becomes unselected and an unselected one becomes
        /// selected, each with its matching visual state.
        /// </summary>
        private void selectTab(object sender, MouseButtonEventArgs e)
        {
            try
            {
                if (IsSelected)
                {
                    this.IsSelected = false;
                    VisualStateManager.GoToElementState(LayoutRoot, "unSelected", true);
                }
                else
                {
                    this.IsSelected = true;
                    VisualStateManager.GoToElementState(LayoutRoot, "selected", true);
                }

            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// Forces the tab into the unselected state without toggling. ColorPickerUC calls it on
        /// every tab except the one that was clicked.
        /// </summary>
        public void unSelectTab()
        {
            try
            {
                this.IsSelected = false;
                VisualStateManager.GoToElementState(LayoutRoot, "unSelected", true);

            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }


        /// <summary>
        /// Only switches the visual state; IsSelected is left unchanged.
        /// </summary>
        public void fanTabOut()
        {
            try
            {
                VisualStateManager.GoToElementState(LayoutRoot, "fanOut", true);
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }
        public void fanTabIn()
        {
            try
            {
                VisualStateManager.GoToElementState(LayoutRoot, "fanIn", true);
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

        /// <summary>
        /// Runs the gradient from StartPoint (1,0), the top-right corner, to EndPoint (0,1), the
        /// bottom-left corner. The main colour sits at offset 0.1 and the highlight at 1, so the
        /// first 10% is solid main colour, which then blends into the highlight. If either brush is
        /// still null, reading .Color throws, the error is logged, and Fill stays unchanged.
        /// </summary>
        private void tabLoaded(object sender, RoutedEventArgs e)
        {
            try
            {
                LinearGradientBrush gradiant = new LinearGradientBrush();
                gradiant.StartPoint = new Point(1, 0);
                gradiant.EndPoint = new Point(0, 1);
                gradiant.GradientStops.Add(new GradientStop(TabHighlightColor.Color, 1));
                gradiant.GradientStops.Add(new GradientStop(TabMainColor.Color, 0.1));
                this.ColorTab.Fill = gradiant;
                this.ColorTab.UpdateLayout();
            }
            catch (Exception eIn)
            {
                SimpleTrace.Error(eIn.ToString());
            }
        }

    }
}
