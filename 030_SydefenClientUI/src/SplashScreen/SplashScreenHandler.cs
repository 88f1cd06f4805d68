/*
 * Keeps one SplashScreenForm behind a lazily created static Singleton and shows, hides or queries
 * it. Dispose closes the form and nulls the field, so ShowSplashScreen, HideSplashScreen and
 * Visible must be called only before Dispose.
 */
namespace Sydefen.Client.UI.SplashScreen
{
	using System.Windows;
	using Sydefen.Client.UI.SplashScreenWindow;
	using Sydefen.Definitions;
	using Sydefen.UI.Resources;

	public class SplashScreenHandler
	{
		private static SplashScreenHandler _SplashScreenHandler;

		/// <summary>
		/// The form is created along with the handler, on the first Singleton access.
		/// </summary>
		private SplashScreenForm SplashScreenForm = new SplashScreenForm();

		public static SplashScreenHandler Singleton
		{
			get
			{
				if (_SplashScreenHandler == null)
				{
					_SplashScreenHandler = new SplashScreenHandler();
				}
				return _SplashScreenHandler;
			}
		}

		#region method
		public void ShowSplashScreen()
		{
			this.SplashScreenForm.Show();
		}

		public void HideSplashScreen()
		{
			this.SplashScreenForm.Hide();
		}

		public void Dispose()
		{
			if (this.SplashScreenForm != null)
			{
				this.SplashScreenForm.Hide();
				this.SplashScreenForm.Close();
				// After the field is cleared, a second Dispose call finds it null and does
				// nothing.
				this.SplashScreenForm = null;
			}
		}

		public bool Visible()
		{
			return this.SplashScreenForm.IsVisible;
		}
		#endregion
	}
}
