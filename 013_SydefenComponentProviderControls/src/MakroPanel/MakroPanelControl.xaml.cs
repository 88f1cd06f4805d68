/*
 * Shows a macro panel container that places child controls on one of two canvases and shows or
 * hides the lock overlay grdLocked. The overlay depends on edit mode, simulation state and
 * application mode. EditMode is a dependency property that is two-way bound to the view model's
 * EditMode only once the control has loaded, and its change callback toggles the overlay.
 * OnSetEditMode enters edit mode directly, or after a password dialog when the view model holds a
 * password, and reports the result to the parent wrapper. Saving and mouse gating go through the
 * MakroPanelViewModel held in DataContext.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.ComponentProvider.ViewModelVisible.MakroPanel;
using Sydefen.Definitions;
using Sydefen.Definitions.IDs;
using EcvmNS = Sydefen.Component.Definitions;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.MakroPanel
{
    /// <summary>
    /// Interaction logic for MakroPanelControl.xaml
    /// </summary>
    public partial class MakroPanelControl : SydefenContainerControl, IImplementOnSimulationChanged, IImplementOnSave
    {
        /// <summary>
        /// Defaults to false, so the overlay starts in whatever visibility the XAML gives it until
        /// a value change fires OnEditModeChanged.
        /// </summary>
        public static readonly DependencyProperty EditModeProperty =
            DependencyProperty.Register("EditMode", typeof(bool), typeof(MakroPanelControl), new FrameworkPropertyMetadata(false, OnEditModeChanged));

        public bool EditMode
        {
            get { return (bool)GetValue(EditModeProperty); }
            set { SetValue(EditModeProperty, value); }
        }

        /// <summary>
        /// The callback is static, so it recovers the instance from source; true hides the overlay
        /// and false shows it, and exceptions are logged rather than rethrown.
        /// </summary>
        static private void OnEditModeChanged(DependencyObject source, DependencyPropertyChangedEventArgs e)
        {
            try
            {
                MakroPanelControl mpc = source as MakroPanelControl;
                if (mpc != null)
                {
                    if ((bool)e.NewValue)
                    {
                        // Hidden keeps the overlay's layout slot, unlike the Collapsed used in
                        // OnSimulationChanged.
                        mpc.grdLocked.Visibility = Visibility.Hidden;
                    }
                    else
                    {
                        mpc.grdLocked.Visibility = Visibility.Visible;
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// DataContext is not set here, and the Loaded handler does nothing unless DataContext is a
        /// MakroPanelViewModel by then.
        /// </summary>
        public MakroPanelControl(EcvmNS.SydefenComponentViewModel ecvm)
            : base(ecvm)
        {
            InitializeComponent();

            // The binding is deferred to Loaded because it needs the view model from DataContext
            // as its source.
            this.Loaded += new RoutedEventHandler(MakroPanelControl_Loaded);
        }

        void MakroPanelControl_Loaded(object sender, RoutedEventArgs e)
        {
            try
            {
                MakroPanelViewModel vm = DataContext as MakroPanelViewModel;
                if (vm == null)
                {
                    return;
                }


                // TwoWay keeps the view model's EditMode and this property in step in both
                // directions, so setting EditMode in OnSetEditMode writes through to the view
                // model.
                Binding binding = new Binding();
                binding.Source = vm;
                binding.Path = new PropertyPath("EditMode");
                binding.Mode = System.Windows.Data.BindingMode.TwoWay;
                binding.UpdateSourceTrigger = System.Windows.Data.UpdateSourceTrigger.Default;
                BindingOperations.SetBinding(this.MakroPanel, MakroPanelControl.EditModeProperty, binding);

                // A client never shows the overlay, while an editor derives it from the simulation
                // state; any other application mode leaves the overlay as the XAML sets it.
                if (AppFunctions.IsClient())
                {
                    grdLocked.Visibility = Visibility.Collapsed;
                }
                else if (AppFunctions.IsEditor())
                {
                    // visualize lock depending on mode
                    OnSimulationChanged(vm.IsSimulationOn);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        public override void Dispose()
        {
            base.Dispose();
            // A new delegate instance still removes the handler, because delegate equality
            // compares target and method.
            this.Loaded -= new RoutedEventHandler(MakroPanelControl_Loaded);
        }

        /// <summary>
        /// ctrl is expected to be a ContentControl; one wrapping a TextControl goes to
        /// _CanvasOpened and anything else to _Canvas.
        /// </summary>
        public override void AddControl(System.Windows.Controls.Control ctrl)
        {
            if ((ctrl as ContentControl).Content is Text.TextControl)
            {
                this._CanvasOpened.Children.Add(ctrl);
            }
            else
            {
                this._Canvas.Children.Add(ctrl);
            }
        }



        /// <summary>
        /// Uses the same routing as AddControl, so removal looks in the canvas where the control
        /// was added.
        /// </summary>
        public override void RemoveControl(System.Windows.Controls.Control ctrl)
        {
            if ((ctrl as ContentControl).Content is Text.TextControl)
            {
                this._CanvasOpened.Children.Remove(ctrl);
            }
            else
            {
                this._Canvas.Children.Remove(ctrl);
            }
        }

        /// <summary>
        /// Only _Canvas is searched, so a text control on _CanvasOpened stays where it is.
        /// </summary>
        public override void UnloadControl(Control ctrl)
        {
            this._Canvas.Children.Remove(ctrl);
        }


        /// <summary>
        /// Returns only _Canvas children; text controls are reached through GetCanvasOpendChild.
        /// </summary>
        public override UIElementCollection GetChilds()
        {
            return this._Canvas.Children;
        }

        public UIElementCollection GetCanvasOpendChild()
        {
            return this._CanvasOpened.Children;
        }

        public override Canvas GetContainerCanvas()
        {
            return this._Canvas;
        }

        /// <summary>
        /// When simulation is on, the overlay is collapsed; otherwise edit mode collapses it, and
        /// only with both false is it visible. For example, bMode false and EditMode true gives
        /// Collapsed.
        /// </summary>
        public void OnSimulationChanged(bool bMode)
        {
            if (bMode)
            {
                //Actualisation Mode
                this.grdLocked.Visibility = Visibility.Collapsed;
            }
            else if (this.EditMode)
            {
                this.grdLocked.Visibility = Visibility.Collapsed;
            }
            else
            {
                //Running Mode
                this.grdLocked.Visibility = Visibility.Visible;
            }
        }

        /// <summary>
        /// ID receives the view model's ID when there is one; otherwise it keeps the caller's
        /// value.
        /// </summary>
        public void OnSetEditMode(bool EditMode, ref PPCID ID)
        {
            try
            {
                MakroPanelViewModel vm = DataContext as MakroPanelViewModel;
                if (vm != null)
                {
                    ID = vm.ID;
                }
                if (EditMode)
                {
                    string pwd = vm.BindedPwd;

                    // With no password stored, edit mode is entered without a prompt.
                    if (String.IsNullOrEmpty(pwd))
                    {
                        this.EditMode = true;
                        (this.Parent as IWrapperParent).FireEditModeChanged(true, ID);
                    }
                    else
                    {
                        // The dialog is given the expected password; only an OK result enters edit
                        // mode and notifies the parent, and any other result sets EditMode false
                        // without notifying.
                        Sydefen.Editors.AuthForm.AuthPropertyChangeForm apcf = new Sydefen.Editors.AuthForm.AuthPropertyChangeForm();
                        apcf.Pwd = pwd;

                        if (apcf.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                        {
                            this.EditMode = true;
                            (this.Parent as IWrapperParent).FireEditModeChanged(true, ID);
                        }
                        else
                        {
                            this.EditMode = false;
                        }
                    }
                }
                else
                {
                    // Leaving edit mode needs no password and always notifies the parent.
                    this.EditMode = false;
                    (this.Parent as IWrapperParent).FireEditModeChanged(false, ID);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }


        public void OnSave()
        {
            try
            {
                MakroPanelViewModel vm = DataContext as MakroPanelViewModel;

                if (vm != null)
                {
                    // Saving is delegated to the view model.
                    vm.OnSaveAsMakro(false);
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.DebugError(ex.ToString());
            }
        }

        /// <summary>
        /// PreviewMouseDown tunnels before the canvas children see the click, so marking it handled
        /// keeps them from receiving the press and taking focus.
        /// </summary>
        private void _Canvas_PreviewMouseDown(object sender, System.Windows.Input.MouseButtonEventArgs e)
        {
            MakroPanelViewModel vm = DataContext as MakroPanelViewModel;
            if (vm == null)
            {
                return;
            }
            // do not focus when rights are missing
            if (!vm.HasUsableRight(vm.Rights))
            {
                e.Handled = true;
            }
        }
    }
}
