/*
 * Converts lengths between millimetres, centimetres, inches, points and WPF device-independent
 * units at 96 per inch, and reads the DPI from the main window's device transform. Physical DPI
 * comes from the primary screen's pixel size and a diagonal in inches, and dividing it by the
 * system DPI gives a scale factor that matches on-screen sizes to real-world sizes.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Sydefen.Editor.WpfControls
{
	public static class DipHelper
	{
		private const Double DpiBase = 96D;

		public static Double MmToDip(Double mm)
		{
			return CmToDip(mm / 10);
		}

		public static Double CmToDip(Double cm)
		{
			return cm * DpiBase / 2.54;
		}

		public static Double InchToDip(Double inch)
		{
			return inch * DpiBase;
		}

		public static Double DipToInch(Double dip)
		{
			return dip / DpiBase;
		}

		public static Double PtToDip(Double pt)
		{
			return pt * DpiBase / 72;
		}

		public static Double DipToCm(Double dip)
		{
			return dip * 2.54 / DpiBase;
		}

		public static Double DipToMm(Double dip)
		{
			return DipToCm(dip) * 10;
		}

		private static Point GetSystemDpiFactor()
		{
			// Requires the main window to be attached to a presentation source; M11 and M22 are
			// the horizontal and vertical pixels per unit, e.g. 1.25 at 120 DPI.
			Matrix transform = PresentationSource.FromVisual(Application.Current.MainWindow).CompositionTarget.TransformToDevice;

			return new Point(transform.M11, transform.M22);
		}

		public static Point GetSystemDpi()
		{
			Point factor = GetSystemDpiFactor();

			return new Point(factor.X * DpiBase, factor.Y * DpiBase);
		}

		public static Point GetPhysicalDpi(Double diagonalScreenSize)
		{
			Point factor = GetSystemDpiFactor();
			Double w = SystemParameters.PrimaryScreenWidth * factor.X;
			Double h = SystemParameters.PrimaryScreenHeight * factor.Y;
			Double screenRatio = w / h;
			// Follows from d² = h²(r² + 1): a 24-inch 1920×1080 screen at factor 1 gives r ≈
			// 1.778, height ≈ 11.77 in and width ≈ 20.92 in, so both DPI values round to 92.
			Double screenHeight = diagonalScreenSize / Math.Sqrt(screenRatio * screenRatio + 1);
			Double screenWidth = screenRatio * screenHeight;
			Double dpiX = Math.Round(w / screenWidth);
			Double dpiY = Math.Round(h / screenHeight);

			return new Point(dpiX, dpiY);
		}

		public static Point DpiToScaleFactor(Point dpi)
		{
			Point sysDpi = GetSystemDpi();

			return new Point(dpi.X / sysDpi.X, dpi.Y / sysDpi.Y);
		}

		public static Point GetScreenIndependentScaleFactor(Double diagonalScreenSize)
		{
			return DpiToScaleFactor(GetPhysicalDpi(diagonalScreenSize));
		}
	}
}
