/*
 * Splash window that, once initialized, shows the version of the executing assembly in its
 * lblVersion label.
 */
namespace Sydefen.Client.UI.SplashScreen
{
	using System;
	using System.Windows;

	public partial class SplashScreenWindowV4 : Window
	{
		#region constructor
		public SplashScreenWindowV4()
		{
			this.InitializeComponent();
		}
		#endregion
		
		#region method
		protected override void OnInitialized(EventArgs e)
		{
			base.OnInitialized(e);
			
			this.lblVersion.Content = System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString();
		}
		#endregion
	}
}
