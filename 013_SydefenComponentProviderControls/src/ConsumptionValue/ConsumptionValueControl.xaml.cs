/*
 * Code-behind for the consumption value view. Two panel-visibility flags are bound from the
 * consumption view model onto dependency properties of the control. Toggle-button clicks flip
 * those view model flags, and the new values come back to the control through the bindings. Five
 * expanders act as an accordion, so opening one closes the rest. Left clicks are swallowed when
 * the view model reports no usable right, and the expand-all and select-all toggles only swap
 * their captions from the resource cache.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions;
using Sydefen.ComponentModel;
using System.Windows.Threading;
using Sydefen.Definitions;
using Sydefen.ComponentProvider.ViewModelVisible.ConsumptionValue;
using DevExpress.Xpf.Core.Commands;
using Sydefen.Components.Resources;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.ConsumptionValue
{
    /// <summary> Interaktionslogik für ConsumptionValueControl.xaml </summary>
    public partial class ConsumptionValueControl : SydefenControl
    {
        #region DependencyProperties
        /// <summary>
        /// Mirrors the view model's ChannelPanelVisibility for the XAML to use; it is true until
        /// the binding set in the constructor supplies a value.
        /// </summary>
        public static readonly DependencyProperty ChannelPanelVisibilityProperty =
            DependencyProperty.Register("ChannelPanelVisibility",
                                        typeof(bool),
                                        typeof(ConsumptionValueControl),
                                        new PropertyMetadata(true));

        public bool ChannelPanelVisibility
        {
            get { return (bool)GetValue(ChannelPanelVisibilityProperty); }
            set { SetValue(ChannelPanelVisibilityProperty, value); }
        }

        /// <summary>
        /// Mirrors the view model's ChartSettingsPanelVisibility; it is false until the binding
        /// supplies a value.
        /// </summary>
        public static readonly DependencyProperty ChartSettingsPanelVisibilityProperty =
            DependencyProperty.Register("ChartSettingsPanelVisibility",
                                        typeof(bool),
                                        typeof(ConsumptionValueControl),
                                        new PropertyMetadata(false));

        public bool ChartSettingsPanelVisibility
        {
            get { return (bool)GetValue(ChartSettingsPanelVisibilityProperty); }
            set { SetValue(ChartSettingsPanelVisibilityProperty, value); }
        }
        #endregion
        #region Members
        /// <summary>
        /// The same object as the component view model passed to the constructor, held with its
        /// concrete type.
        /// </summary>
        private ConsumptionValueViewModel _ViewModel = null;
        /// <summary>
        /// Expanders that take part in the accordion behaviour; the list is filled in the
        /// constructor.
        /// </summary>
        private List<System.Windows.Controls.Expander> ExpanderCtrls;
        #endregion

        public ConsumptionValueControl( SydefenComponentViewModel ecvm )
            : base( ecvm )
        {
            // The cast throws InvalidCastException for any other view model type, so this control
            // only works with ConsumptionValueViewModel.
            _ViewModel = (ConsumptionValueViewModel) ecvm;
            InitializeComponent();

            // Must run after InitializeComponent, because until then the named expander fields are
            // still null.
            ExpanderCtrls = new List<System.Windows.Controls.Expander>() { ExpChartTypes, 
                                                                            ExpChartSettings, 
                                                                            ExpXAxisSettings, 
                                                                            ExpAmountAxisSettings,
                                                                            ExpCostAxisSettings };

            // The binding is made in code with the view model as source. Neither property is
            // registered to bind two way by default, so values flow from the view model to the
            // control.
            System.Windows.Data.Binding binding1 = new System.Windows.Data.Binding();
            binding1.Path = new PropertyPath("ChannelPanelVisibility");
            binding1.Source = _ViewModel;
            BindingOperations.SetBinding(this,
                                         ConsumptionValueControl.ChannelPanelVisibilityProperty,
                                         binding1);

            System.Windows.Data.Binding binding2 = new System.Windows.Data.Binding();
            binding2.Path = new PropertyPath("ChartSettingsPanelVisibility");
            binding2.Source = _ViewModel;
            BindingOperations.SetBinding(this,
                                         ConsumptionValueControl.ChartSettingsPanelVisibilityProperty,
                                         binding2);
        }

        /// <summary>
        /// The base is disposed before the template, and the template reference is dropped
        /// afterwards.
        /// </summary>
        public override void Dispose()
        {
            base.Dispose();
            SydefenComponentControlTemplate.Dispose();
            SydefenComponentControlTemplate = null;
        }
        
        /// <summary>
        /// Marking the preview event handled stops the left button press before child elements see
        /// it. Without a usable right, nothing in the view reacts to the left mouse button.
        /// </summary>
        private void This_PreviewMouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            if (!_ViewModel.HasUsableRight(_ViewModel.Rights))
            {
                e.Handled = true;
            }
        }

        /// <summary> Event on mouse left click on a indivduell element in the collection </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        [Obsolete]
        private void ButtonBase_OnClick(object sender, RoutedEventArgs e)
        {
            // The source is taken to be a check box whose Tag holds the channel name. The command
            // receives a two-element array holding that name and the check state.
            string name = ((System.Windows.FrameworkElement)(e.OriginalSource)).Tag as string;
            DelegateCommand<Object> proba = _ViewModel.ChannelSelectedChangeCommand as DelegateCommand<Object>;
            proba.Execute(new object[] { name, ((System.Windows.Controls.CheckBox)e.OriginalSource).IsChecked });
        }

        private void Expander_OnExpanded(object sender, RoutedEventArgs e)
        {
            // Passes the expanded expander's name so that every other expander in the list is
            // collapsed.
            CollapseExpanderCtrls(((System.Windows.Controls.Expander)sender).Name);
        }

        /// <summary>
        /// Expanders are matched by Name, so they need distinct names. Setting IsExpanded to false
        /// raises Collapsed, not Expanded, so this loop does not call itself again.
        /// </summary>
        private void CollapseExpanderCtrls(string Name)
        {
            foreach (System.Windows.Controls.Expander exp in ExpanderCtrls)
            {
                if (exp.Name != Name)
                {
                    exp.IsExpanded = false;
                }
            }
        }

        private void TglBtnChannelPanel_OnClick(object sender, RoutedEventArgs e)
        {
            if (_ViewModel != null)
            {
                // Only the view model flag is flipped; the control's property follows through the
                // constructor's binding when the view model signals the change.
                _ViewModel.ChannelPanelVisibility = !_ViewModel.ChannelPanelVisibility;      
            }
        }

        private void TglChartSettingsPanel_OnClick(object sender, RoutedEventArgs e)
        {
            if (_ViewModel != null)
            {
                _ViewModel.ChartSettingsPanelVisibility = !_ViewModel.ChartSettingsPanelVisibility;
            }
        }

        private void TglBtnExpandAll_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                // Only the caption changes: checked offers collapsing, unchecked offers expanding,
                // and an indeterminate state leaves the caption as it is.
                var toggleButton = sender as System.Windows.Controls.Primitives.ToggleButton;
                if (toggleButton != null)
                {
                    if (toggleButton.IsChecked != null)
                    {
                        toggleButton.Content = toggleButton.IsChecked.Value ? ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", "CONSUMPTIONVALUECONTROL_CheckBox_Content_CollapsAll") : 
                                                                            ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", "CONSUMPTIONVALUECONTROL_CheckBox_Content_ExpandAll"); 
                    }
                }
            }
            catch (Exception ex)
            {
                // A failing resource lookup is logged and the caption keeps its old text.
                SimpleTrace.Error(ex.ToString());
            }
        }

        private void TglBtnSelectAll_OnClick(object sender, RoutedEventArgs e)
        {
            try
            {
                var toggleButton = sender as System.Windows.Controls.Primitives.ToggleButton;
                if (toggleButton != null)
                {
                    if (toggleButton.IsChecked != null)
                    {
                        // Checked shows the deselect-all text and unchecked the select-all text;
                        // an indeterminate state keeps the current caption.
                        toggleButton.Content = toggleButton.IsChecked.Value ? ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", "CONSUMPTIONVALUECONTROL_CheckBox_Content_DeSelectAll") :
                                                                            ResourceCache.Instance.GetString("CONSUMPTIONVALUECONTROL", "CONSUMPTIONVALUECONTROL_CheckBox_Content_SelectAll"); 
                    }
                }
            }
            catch (Exception ex)
            {
                SimpleTrace.Error(ex.ToString());
            }
        }
    }
}
