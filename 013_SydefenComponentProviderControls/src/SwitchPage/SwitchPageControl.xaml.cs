/*
 * Page-switch button that plays a press storyboard on mouse down and a release storyboard on mouse
 * up, but only while IsAnimated, which is bound to the view model, is true. On load it replays the
 * release step. After each page switch it tells its SwitchPageViewModel whether that page is
 * active.
 */
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.Controler;
using Sydefen.ComponentProvider.ViewModelVisible.SwitchPage;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using Sydefen.Utils.Settings;
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.SwitchPage
{
    /// <summary>
    /// Interaction logic for SwitchPageControl.xaml
    /// </summary>
    public partial class SwitchPageControl : SydefenControl
    {
        /// <summary>
        /// Defaults to true, so the animations run until the binding set in the constructor
        /// supplies a value.
        /// </summary>
        public static readonly DependencyProperty IsAnimatedProperty =
            DependencyProperty.Register("IsAnimated",
             typeof(bool), typeof(SwitchPageControl),
             new UIPropertyMetadata(true));

        public bool IsAnimated
        {
            get { return (bool)GetValue(IsAnimatedProperty); }
            set { SetValue(IsAnimatedProperty, value); }

        }

        #region Constructors

        public SwitchPageControl(Component.Definitions.SydefenComponentViewModel ecvm) : base(ecvm)
        {
            // The data context is set before InitializeComponent so that bindings from the markup
            // resolve against ecvm as soon as they are created.
            this.DataContext = ecvm;
            InitializeComponent();
            this.SetBinding(IsAnimatedProperty, new System.Windows.Data.Binding("IsAnimated"));
            Loaded += SwitchPageControl_Loaded;
        }

        /// <summary>
        /// Calls the mouse-up handler with null event arguments to play the release animation,
        /// which is why both mouse handlers check e for null. Loaded can fire again when the
        /// control re-enters the visual tree.
        /// </summary>
        private void SwitchPageControl_Loaded(object sender, RoutedEventArgs e)
        {
            SydefenComponentControlTemplate_MouseUp(this, null);
        }
        #endregion

        #region EventHandling
        /// <summary>
        /// FindResource throws when the key is missing; that, and any storyboard failure, is logged
        /// with its message only. Marking the event handled stops it from bubbling to parent
        /// elements.
        /// </summary>
        private void SydefenComponentControlTemplate_MouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            // Perform the animation to move the button in

            try
            {
                if (IsAnimated)
                {
                    Storyboard moveInAnimation = (Storyboard)FindResource("ButtonMouseDown");
                    moveInAnimation.Begin(this); // begin the button moved in animation
                }

                if (e != null)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }

        private void SydefenComponentControlTemplate_MouseUp(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            try
            {
                if (IsAnimated)
                {
                    Storyboard moveInAnimation = (Storyboard)FindResource("ButtonMouseUp");
                    moveInAnimation.Begin(this); // begin the button moved out animation
                }

                if (e != null)
                {
                    e.Handled = true;
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.Message);
            }
        }
        #endregion

        #region OverloadMethods

        /// <summary>
        /// Unhooks Loaded and clears the data context after the base disposal, which drops the
        /// bindings to the view model, IsAnimated included.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            Loaded -= SwitchPageControl_Loaded;
            DataContext = null;
        }

        public override void PrepareSwitchPage(PPCID PageID)
        {
            base.PrepareSwitchPage(PageID);
        }

        /// <summary>
        /// If the view model's selected page has the ID just switched to, the page is set active,
        /// otherwise inactive, and then SetState runs. When the data context is not a
        /// SwitchPageViewModel, as after Dispose, nothing happens. A null link in
        /// PageName.SelectedPage.PageID is caught and logged.
        /// </summary>
        public override void AfterSwitchPageCrtl(PPCID PageID)
        {
            base.AfterSwitchPageCrtl(PageID);
            try
            {
                var cmd = DataContext as SwitchPageViewModel;
                if (cmd != null)
                {
                    cmd.SetIsActivePage(cmd.PageName.SelectedPage.PageID.Equals(PageID));
                    cmd.SetState();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }


        /// <summary>
        /// The same refresh as in the text control: client only, with the setting on, and only when
        /// the box turns visible.
        /// </summary>
        private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                if (!AppFunctions.IsClient())
                    return;

                if (!ClientConfigSettingsManager.Singleton.GetCustomvarPageSwitchRefresh())
                    return;

                if ((bool)e.NewValue)
                {
                    ((TextBox)sender).GetBindingExpression(TextBox.TextProperty).UpdateTarget();
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }
        #endregion

    }
}
