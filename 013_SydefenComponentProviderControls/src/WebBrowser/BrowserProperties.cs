using System;
using System.Windows;
using Sydefen.Definitions;
using CefSharp.Wpf;
using CefSharp;

namespace Sydefen.ComponentProvider.ControlsVisible.WPF.WebBrowser
{
	/// <summary>
	/// Attached properties that expose settings of the ChromiumWebBrowser for binding.
	/// </summary>
	public static class BrowserProperties
	{	
		/// <summary>
		/// Get the current <see cref="ILifeSpanHandler"/> for controlling popups/new windows
		/// </summary>
		/// <param name="obj">Dependency Object</param>
		/// <returns><see cref="ILifeSpanHandler"/></returns>
		public static ILifeSpanHandler GetLifeSpanHandler(DependencyObject obj)
		{
			return (ILifeSpanHandler)obj.GetValue(LifeSpanHandlerProperty);
		}

		/// <summary>
		/// Set the <see cref="ILifeSpanHandler"/> for controlling popups/new windows
		/// </summary>
		/// <param name="obj">Dependency Object</param>
		/// <param name="value"><see cref="ILifeSpanHandler"/></param>
		public static void SetLifeSpanHandler(DependencyObject obj, ILifeSpanHandler value)
		{
			obj.SetValue(LifeSpanHandlerProperty, value);
		}

		/// <summary>
		/// LifeSpanHandler Dependency Property
		/// </summary>
		public static readonly DependencyProperty LifeSpanHandlerProperty =
			DependencyProperty.RegisterAttached("LifeSpanHandler", typeof(ILifeSpanHandler), typeof(BrowserProperties), new PropertyMetadata(null, OnLifeSpanHandlerChanged));

		/// <summary>
		/// Implementation of <see cref="LifeSpanHandlerProperty"/> dependency property changed callback.
		/// Set the value of the <see cref="ChromiumWebBrowser.LifeSpanHandler"/> 
		/// to the new value.
		/// </summary>
		/// <param name="d">Dependency Object</param>
		/// <param name="e">Event parameter</param>
		private static void OnLifeSpanHandlerChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
		{
			// Only a ChromiumWebBrowser is affected. A null new value leaves the browser's current
			// handler in place.
			if (d is ChromiumWebBrowser webBrowserControl)
			{

				if (e.NewValue is ILifeSpanHandler handler)
				{
					webBrowserControl.LifeSpanHandler = handler;
				}
			}
		}
	}
}
