/*
 * Attached bool property that turns any change of its value into a reload of a WPF WebBrowser.
 * Flipping the bound value either way calls Refresh, so a view model can trigger it by toggling a
 * flag.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Sydefen.Definitions;


namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
	public static class WebBrowserReloadTriggerAttachedProperty
	{
		#region BindableSource

		public static readonly DependencyProperty BindableSourceProperty =
			DependencyProperty.RegisterAttached("BindableSource", typeof(bool), typeof(WebBrowserReloadTriggerAttachedProperty), new UIPropertyMetadata(false, BindableSourcePropertyChanged));

		public static bool GetBindableSource(DependencyObject obj)
		{
			return (bool)obj.GetValue(BindableSourceProperty);
		}

		public static void SetBindableSource(DependencyObject obj, bool value)
		{
			obj.SetValue(BindableSourceProperty, value);
		}

		public static void BindableSourcePropertyChanged(DependencyObject o, DependencyPropertyChangedEventArgs e)
		{
			try
			{
				if (o is System.Windows.Controls.WebBrowser WB)
				{
					// Refresh is skipped while no document is loaded; any other failure is caught
					// and logged below.
					if (WB.Document != null)
					{

						WB.Refresh();
					}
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
