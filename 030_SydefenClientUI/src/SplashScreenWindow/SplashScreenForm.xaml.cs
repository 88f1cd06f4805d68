/*
 * Splash window shown and closed by SplashScreenHandler. On initialization it writes the executing
 * assembly's version into its lblVersion label.
 */
namespace Sydefen.Client.UI.SplashScreenWindow
{
	using System;
	using System.Reflection;
	using System.Windows;

	public partial class SplashScreenForm : Window
	{
		public SplashScreenForm()
		{
			this.InitializeComponent();
		}

		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);

			this.lblVersion.Content = Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
	}
}
