/*
 * Attached bool property that turns any change of its value into a forward navigation on a WPF
 * WebBrowser. Flipping the bound value either way calls GoForward, so a view model can trigger it
 * by toggling a flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions;


namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
	public static class WebBrowserNextTriggerAttachedProperty
	{
		#region BindableSource

		public static readonly DependencyProperty BindableSourceProperty =
			DependencyProperty.RegisterAttached("BindableSource", typeof(bool), typeof(WebBrowserNextTriggerAttachedProperty), new UIPropertyMetadata(false, BindableSourcePropertyChanged));

		public static bool GetBindableSource(DependencyObject obj)
		{
			return (bool)obj.GetValue(BindableSourceProperty);
		}

		public static void SetBindableSource(DependencyObject obj, bool value)
		{
			obj.SetValue(BindableSourceProperty, value);
		}

		/// <summary>
		/// Runs on every change, true to false as well as false to true. Targets other than a
		/// WebBrowser are ignored, and a failing GoForward is logged rather than thrown.
		/// </summary>
		public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				if (o is System.Windows.Controls.WebBrowser WB)
				{
					WB.GoForward();
				}
			}
			catch (Exception ex)
			{
				SimpleTrace.Error(ex.ToString());
			}
		}

		#endregion BindableSource
	}
}
