/*
 * Visual button control for a component view model. The view-model constructor makes the model the
 * DataContext, loads the markup and binds IsAnimated to the model. The press and release handlers
 * then play the ButtonMouseDown and ButtonMouseUp storyboards from the control's resources, but
 * only while IsAnimated is true. On Loaded the release handler runs once with no event args. A
 * separate handler re-reads a TextBox's bound text when the box becomes visible.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Animation;
using System.Windows.Data;
using Sydefen.Definitions;
using Sydefen.Component.Definitions;
using Sydefen.ComponentProvider.BasicControls.WPF;
using Sydefen.Component.Definitions.Enums;
using Sydefen.Component.Definitions.Interfaces;

using Sydefen.Utils.Settings;
using Sydefen.Utils;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.Button
{
	public partial class TriStateButtonControl : SydefenControl
	{
		public TriStateButtonControl() : base() { }

		public static readonly DependencyProperty IsAnimatedProperty = DependencyProperty.Register("IsAnimated", typeof(bool), typeof(TriStateButtonControl), new UIPropertyMetadata(false));
		public bool IsAnimated
		{
			get { return (bool)GetValue(IsAnimatedProperty); }
			set { SetValue(IsAnimatedProperty, value); }
		}

		/// <summary>
		/// Simplify assignment of ViewModel to Control
		/// </summary>
		/// <param name="ecvm"></param>
		public TriStateButtonControl(SydefenComponentViewModel ecvm) : base(ecvm)
		{
			// Set before InitializeComponent so that bindings created by the markup resolve
			// against the view model from the start.
			this.DataContext = ecvm;

			InitializeComponent();
			SetBinding(IsAnimatedProperty, new Binding("IsAnimated"));
			this.Loaded += TriStateButtonControl_Loaded;
		}

		private void TriStateButtonControl_Loaded(object sender, RoutedEventArgs e)
		{
			// Passing null for the args is why both handlers check e before marking it handled;
			// with IsAnimated on, this plays the release storyboard once at load.
			SydefenComponentControlTemplate_MouseUp(this, null);
		}

		public override void Dispose()
		{
			this.Resources.Clear();
			this.Resources = null;
			base.Dispose();
		}

		#region SydefenComponentControlTemplate

		private void SydefenComponentControlTemplate_MouseDown(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (IsAnimated)
				{
					// FindResource throws when the key is missing; the catch below logs that
					// instead of letting it leave the handler.
					Storyboard MyStoryboards = this.FindResource("ButtonMouseDown") as Storyboard;
					MyStoryboards.Begin(this);
				}
				if (e != null)
				{
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}
		private void SydefenComponentControlTemplate_MouseUp(object sender, MouseButtonEventArgs e)
		{
			try
			{
				if (IsAnimated)
				{
					Storyboard MyStoryboards = this.FindResource("ButtonMouseUp") as Storyboard;
					MyStoryboards.Begin(this);
				}
				if (e != null)
				{
					e.Handled = true;
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion SydefenComponentControlTemplate


		private void TextBox_IsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				// The refresh happens only on a client and only when the page-switch refresh
				// setting is on.
				if (!AppFunctions.IsClient())
				{
					return;
				}
				if (!ClientConfigSettingsManager.Singleton.GetCustomvarPageSwitchRefresh())
				{
					return;
				}
				// NewValue is true when the box turns visible; UpdateTarget then pulls the current
				// source value into Text.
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
	}
}
